// Replacement for NGUI's UILocalize: sets its label's text from its key, when enabled and when the
// language changes.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	void OnEnable()
	{
		OnLocalize();
	}

	void OnLocalize()
	{
		if (string.IsNullOrEmpty(key))
			return;
		foreach (UILabel label in GetComponents<UILabel>())
			label.text = Localization.Get(key);
	}
}
