using UnityEngine;

/// <summary>
/// 꽃 장애물: 턴마다 자라서 (1, 2, 3 단계) 핀 꽃이 맞으면 보스를 공격하거나 치료한다.
/// </summary>
public class Flower : MonoBehaviour
{
	[SerializeField]
	private GameObject step1;
	[SerializeField]
	private GameObject step2;
	[SerializeField]
	private GameObject step3;

	void Start ()
	{
		InitFlowerFunc ();
	}

	private void InitAni ()
	{
		step1.SetActive (false);
		step2.SetActive (false);
		step3.SetActive (false);
	}

	/// <summary>
	/// 처음 단계 (공격, 치료 뒤 다시 자란다)
	/// </summary>
	public void InitFlowerFunc ()
	{
		InitAni ();
		step1.SetActive (true);
	}

	/// <summary>
	/// 한 단계 자람
	/// </summary>
	public void OneStepFunc ()
	{
		InitAni ();
		step2.SetActive (true);
	}

	/// <summary>
	/// 다 핀 꽃
	/// </summary>
	public void InitBackStep ()
	{
		InitAni ();
		step3.SetActive (true);
	}
}
