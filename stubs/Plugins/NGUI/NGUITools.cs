// Replacement for NGUI's NGUITools: the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	// takes the object out of its parent at once, and destroys it
	public static void Destroy(Object obj)
	{
		if (obj is GameObject go)
			go.transform.parent = null;
		Object.Destroy(obj);
	}
}
