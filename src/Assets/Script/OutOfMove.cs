/*
 * Fills the out-of-moves or out-of-time panel on start. Moves mode offers +10 and shows MoveSpr;
 * any other mode offers +20 and shows TimeSpr.
 */
using UnityEngine;

public class OutOfMoveTime : MonoBehaviour 
{
	[SerializeField]
	private UILabel movetime;
	
	[SerializeField]
	private UILabel label1;
	
	[SerializeField]
	private UILabel label2;
	
	[SerializeField]
	private UISprite MoveSpr;
	
	[SerializeField]
	private UISprite TimeSpr;
	

    #region UNITY_FUNCTION
	void Start () 
	{
		UILocalize localize1 = label1.gameObject.GetComponent<UILocalize>();
		UILocalize localize2 = label2.gameObject.GetComponent<UILocalize>();
		
		localize1.key = "Retry2";
		
		if(LevelData.mode == GameMode.Moves)
		{
			movetime.text = string.Format("+{0}",10);
			
			localize2.key = "NotenoughMoves";
			
			// Turning each label off and on lets its UILocalize apply the newly set key before
			// label2's text is formatted.
			label1.gameObject.SetActive(false);
			label1.gameObject.SetActive(true);
			
			label2.gameObject.SetActive(false);
			label2.gameObject.SetActive(true);
			
			// The localized text is used as a format string, so its {0} placeholder, if any,
			// receives 10.
			label2.text = string.Format(label2.text, 10);
			
			MoveSpr.gameObject.SetActive(true);
		}
		else
		{
			movetime.text = string.Format("+{0}",20);
			
			localize2.key = "NotenoughTimes";
			
			label1.gameObject.SetActive(false);
			label1.gameObject.SetActive(true);
			
			label2.gameObject.SetActive(false);
			label2.gameObject.SetActive(true);
			
			label2.text = string.Format(label2.text, 20);

			TimeSpr.gameObject.SetActive(true);	
		}
	}
    #endregion
}
