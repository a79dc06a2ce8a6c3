// Replacement for NGUI's widgets: they keep their values; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}
