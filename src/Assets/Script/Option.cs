/*
 * Drives the sound options panel from MyInfo's IsBGSound and IsEffSound flags. Awake shows one
 * object of each on/off pair to match its flag, and each button handler swaps its pair, writes the
 * flag and calls UpdateSound. A flag of 1 shows the off object and hides the on object, the same
 * mapping the handlers set. OnHelp opens a help popup and wires its close button to OnCloseHelp.
 */
using UnityEngine;

public class OptionWindow : MonoBehaviour 
{
	[SerializeField]
	private GameObject bgmon;		// 배경음 버튼이 켜져 있는 상태
	
	[SerializeField]
	private GameObject bgmoff;		// 배경음 버튼이 꺼져 있는 상태
	
	[SerializeField]
	private GameObject fxsoundon;	// 효과음 버튼이 켜져 있는 상태
	
	[SerializeField]
	private GameObject fxsoundoff;	// 이펙트음 버튼이 꺼져 있는 상태
	
	/// <summary>
	/// Holds only the most recently opened help popup, which OnCloseHelp destroys.
	/// </summary>
	private GameObject m_HelpPopup;
	
	
    #region UNITY_FUNCTION
	void Awake ()
	{
		if(MyInfo.Instance.IsBGSound == 1)
		{
			bgmon.SetActive(false);
			bgmoff.SetActive(true);	
		}
		else
		{
			bgmon.SetActive(true);
			bgmoff.SetActive(false);	
		}
		
		if(MyInfo.Instance.IsEffSound == 1)
		{
			fxsoundon.SetActive(false);
			fxsoundoff.SetActive(true);
		}
		else
		{
			fxsoundon.SetActive(true);
			fxsoundoff.SetActive(false);
		}
	}
    #endregion

	public void OnBgmOff()
	{
		bgmoff.SetActive(false);
		bgmon.SetActive(true);	
		
		MyInfo.Instance.IsBGSound = 0;
		MyInfo.Instance.UpdateSound();
	}
	
	public void OnBgmOn()
	{
		bgmoff.SetActive(true);
		bgmon.SetActive(false);	
		
		MyInfo.Instance.IsBGSound = 1;
		MyInfo.Instance.UpdateSound();	
	}
	
	public void OnFxSoundOff()
	{
		fxsoundoff.SetActive(false);
		fxsoundon.SetActive(true);	
		
		MyInfo.Instance.IsEffSound = 0;
		MyInfo.Instance.UpdateSound();	
	}
	
	public void OnFxSoundOn()
	{
		fxsoundoff.SetActive(true);
		fxsoundon.SetActive(false);	
		
		MyInfo.Instance.IsEffSound = 1;
		MyInfo.Instance.UpdateSound();	
	}
	
	void OnHelp ()
	{
		GameObject popup = GameObject.Find("Popup");	
		
		m_HelpPopup = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Popup/HelpPopup"));
        m_HelpPopup.SetParent(popup);
		
		// Looked up by name only after the popup is instantiated, since GameObject.Find sees only
		// objects already in the scene.
		GameObject helpclosebtn = GameObject.Find("CloseButton (Help)");
		
		UIEventTrigger helpclosebtn_eventtrigger = null;
		
		// Reuses an existing UIEventTrigger on the button or adds one, so the onClick list below
		// always has a trigger to hold the handler.
		if(!helpclosebtn.GetComponent<UIEventTrigger>())
		{
			helpclosebtn_eventtrigger = helpclosebtn.AddComponent<UIEventTrigger>();	
		}
		else
		{
			helpclosebtn_eventtrigger = helpclosebtn.GetComponent<UIEventTrigger>();	
		}
		
		if(!helpclosebtn_eventtrigger.onClick.Exists(value => value == new EventDelegate(this, "OnCloseHelp")))
		{
			helpclosebtn_eventtrigger.onClick.Add(new EventDelegate(this, "OnCloseHelp"));
		}
		
		MyInfo.Instance.UpdateSound();
	}
	
	void OnCloseHelp()
	{
		if(m_HelpPopup != null)
		{
			Destroy(m_HelpPopup);	
		}
	}
}
