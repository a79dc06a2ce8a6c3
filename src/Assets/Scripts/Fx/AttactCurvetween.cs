using UnityEngine;

/// <summary>
/// 시작 위치에서 끝 위치까지 곡선으로 날아가는 공격 이펙트.
/// 도착하면 맞은 아이템에 점수를 보이고 사라진다.
/// </summary>
public class AttactCurvetween : MonoBehaviour
{
	public Transform startPosition;
	public Transform finishPosition;
	public Item item;
	public int _score;
	public bool isflowerA;

	public float duration = 0.8f;
	public float height = 100f;

	private float times;
	private Vector3 from;
	private bool isStart;

	void Update ()
	{
		if (startPosition == null || finishPosition == null)
			return;

		if (!isStart) {
			isStart = true;
			from = startPosition.position;
		}

		times += Time.deltaTime;
		float t = Mathf.Min (1f, times / duration);
		Vector3 pos = Vector3.Lerp (from, finishPosition.position, t);
		pos.y += height * 4f * t * (1f - t);
		if (isflowerA)	// 꽃의 공격은 더 높이 돌아서 간다
			pos.y += height * 4f * t * (1f - t);
		transform.position = pos;

		if (t >= 1f) {
			if (item != null && item.itemObject != null && _score > 0)
				item.ShowScore (item.itemObject, _score);
			Destroy (gameObject);
		}
	}
}
