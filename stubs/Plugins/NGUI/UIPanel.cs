// Replacement for NGUI's UIPanel: keeps its clipping.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;
}
