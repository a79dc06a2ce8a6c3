// Replacement for NGUI's UICamera: the camera that sees the UI. The host delivers the touches that
// UICamera would send (OnPress, OnClick) as messages to the object under the pointer.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera mainCamera
	{
		get { return Camera.main; }
	}
}
