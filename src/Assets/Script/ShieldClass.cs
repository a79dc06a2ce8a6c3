/*
 * Switches a shield among three animation objects. PlayAttackAni shows the attack one, then Update
 * returns to the default one after 1.8 seconds. PlayBrickRotate shows the rotate one and cancels
 * that pending return.
 */
using UnityEngine;

public class ShieldClass : MonoBehaviour 
{
	public UILabel shieldnum;
	
	// 1턴 블록 밀기 애님
	[SerializeField]
	private GameObject defaultani;
	
	// 방어도로 공격 애님
	[SerializeField]
	private GameObject attackani;
	
	// 블록 회전시 보여줄 애님
	[SerializeField]
	private GameObject brickRoateAni;
	
	/// <summary>
	/// Seconds counted since the attack animation began, compared against attackbackdefault.
	/// </summary>
	private float times;
	private bool isani;
	private float attackbackdefault;
	

	void InitAni()
	{
		defaultani.SetActive(false);
		attackani.SetActive(false);
		brickRoateAni.SetActive(false);
	}

    #region UNITY_FUNCTION
	void Update ()
	{
		if(isani)
		{
			times += Time.deltaTime;	
			if(times > attackbackdefault)
			{
				isani = false;
				times = 0;
				InitAni();
				defaultani.SetActive(true);
			}
		}
	}
    #endregion

	public void PlayAttackAni()
	{
		InitAni();	
		attackani.SetActive(true);
		isani = true;
		attackbackdefault = 1.8f;
	}
	
	public void PlayBrickRotate()
	{
		isani = false;
		times = 0;
		
		InitAni();
		brickRoateAni.SetActive(true);
	}
}
