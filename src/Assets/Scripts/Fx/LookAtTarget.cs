using UnityEngine;

/// <summary>
/// 대상 쪽으로 돌아 보는 이펙트 (번개 줄기)
/// </summary>
public class LookAtTarget : MonoBehaviour
{
	public Transform target;

	void Update ()
	{
		if (target == null)
			return;

		Vector3 dir = target.position - transform.position;
		float half = (float)System.Math.Atan2 (dir.y, dir.x) * 0.5f;
		transform.rotation = new Quaternion (0f, 0f, Mathf.Sin (half), Mathf.Cos (half));
	}
}
