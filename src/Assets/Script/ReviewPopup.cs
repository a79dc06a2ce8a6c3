/*
 * Show instantiates the popup prefab under the given parent, records it on MyInfo's popupstack and
 * attaches this component; Start then hooks both buttons, and either click destroys the popup.
 */
using UnityEngine;

/// <summary>
/// 평가 부탁 팝업: 나중에, 평가하기 버튼 둘 다 팝업을 닫는다.
/// </summary>
public class ReviewPopup : MonoBehaviour
{
	public static ReviewPopup Show (GameObject parent)
	{
		GameObject popup = (GameObject)Instantiate (Resources.Load ("Prefabs/Popup/ReviewPopup"));
		popup.name = "ReviewPopup";
		// Setting parent keeps world placement, so the next two lines put the popup at the
		// parent's origin at unit scale.
		popup.transform.parent = parent.transform;
		popup.transform.localPosition = Vector3.zero;
		popup.transform.localScale = Vector3.one;
		MyInfo.Instance.popupstack.Push (popup);
		return popup.AddComponent<ReviewPopup> ();
	}

	void Start ()
	{
		AddClick ("Button (Later)", "OnLater");
		AddClick ("Button (Review)", "OnReview");
	}

	void AddClick (string name, string method)
	{
		UIEventTrigger trigger = transform.Find (name).GetComponent<UIEventTrigger> ();
		if (!trigger.onClick.Exists (value => value == new EventDelegate (this, method)))
			trigger.onClick.Add (new EventDelegate (this, method));
	}

	void OnLater ()
	{
		Destroy (gameObject);
	}

	void OnReview ()
	{
		Debug.Log ("review: open the store page");
		Destroy (gameObject);
	}
}
