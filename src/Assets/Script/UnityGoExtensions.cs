using UnityEngine;

// GameObject 확장: 부모 밑으로 옮기되 로컬 위치와 크기는 그대로 둔다 (NGUI 팝업, 아이콘 붙이기)
public static class UnityGoExtensions
{
	/// <summary>
	/// A null parent throws here rather than moving the object to the root.
	/// </summary>
	public static void SetParent(this GameObject go, GameObject parent)
	{
		go.SetParent(parent.transform);
	}

	public static void SetParent(this GameObject go, Transform parent)
	{
		go.transform.SetParent(parent, false);
	}
}
