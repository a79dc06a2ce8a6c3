using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageMain : MonoBehaviour
{
	private const int ITEM_BUY_PRICE = 100;
	public static StageMain instance;
	public GameObject[] m_NaviViewPos;
	public GameObject m_Panel;
	private GameObject m_EnterPopup;
	private GameObject m_SettingPopup;
	private GameObject m_BlockPopup;
	private GameObject m_LockPopup;
	private GameObject m_MissionTutoObj;
	private GameObject m_NeedRubsObj;
	private GameObject m_DailyRewardPopup;

	[SerializeField] UILabel jewelLabel;

	private GameObject m_ClearArea;
	public GameObject anchor;
	public GameObject m_ItemBuyResultPopup;

	private GameObject eventRewardPanel;

	public int m_nSelItemIdx = -1;
	private int[] itemUse = new int[3];
	public int m_nNowStage = 1;
	public int m_nEnterStage = 1;

	public GameObject m_Navi;
	public GameObject[] m_ClearStage;
	public GameObject m_NowBtnObj;
	public GameObject m_ChangeAreaBtn;
	public GameObject areaprevbtn;
	public GameObject areanextbtn;

	private GameObject m_FadeObj;

	private GameObject m_CashShopPopup;

	public GameObject m_Screen;

	private GameObject m_OutOfGame;

	private GameObject m_ItemBuyPopup;

	private GameObject gamecenterPopup;
	private GameObject cloudPopup;
	private GameObject loadingCutObj;

	public System.Collections.Generic.List<ThemeObj> themelist = new System.Collections.Generic.List<ThemeObj>();

	private void Awake()
	{
		WechatManager.getInstance.ShowBanner();

		instance = this;
		Time.timeScale = 1f;
	}

	private void GoLock()
	{
		int saveStage = MyInfo.Instance.SaveStage;
		int lockStart = 4 * MyInfo.Instance.m_nArea;
		int lockEnd = lockStart + 4;
		if (saveStage >= MyInfo.MAX_OPEN_STAGE)
		{
			int themeId = saveStage - MyInfo.MAX_OPEN_STAGE + 1 + MyInfo.Instance.m_nArea;
			int stageId = themeId * 60;
			this.UpdateStageRoadImage(saveStage, true);
			this.UpdateStageRoadImage(stageId, true);
			this.UpdateGroundNewObject(themeId, stageId, true);
		}
		for (int i = lockStart; i < lockEnd; i++)
		{
			int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
			if (MyInfo.Instance.SaveStage == lockStageId)
			{
				int areaOffset = i / 4 * 60;
				this.m_nNowStage = 60 * (i + 1) + 1 + areaOffset;
				break;
			}
		}
		this.SetNavi(false);
		this.SetGround(false);
		this.MoveGround();
		MyInfo.Instance.UpdateSound();
	}

	public void CloseScreen()
	{
		if (this.m_Screen != null) {
			UnityEngine.Object.Destroy(this.m_Screen);
		}
	}

	public void ShowAreaClear()
	{
		GameObject popupObj = GameObject.Find("Popup");
		m_ClearArea = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Area/ClearArea")) as GameObject;
		m_ClearArea.SetParent(popupObj);

		GameObject buttonOk = GameObject.Find("ClearAreaButton (ok)");

		UIEventTrigger buttonOkTrigger = null;
		if(buttonOk.GetComponent<UIEventTrigger>() == null)
		{
			buttonOkTrigger = buttonOk.AddComponent<UIEventTrigger>();
		}
		else
		{
			buttonOkTrigger = buttonOk.GetComponent<UIEventTrigger>();
		}
		if(!buttonOkTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnClearAreaClose")))
			buttonOkTrigger.onClick.Add(new EventDelegate(this,"OnClearAreaClose"));

		MyInfo.Instance.UpdateSound();
	}

	private void OnClearAreaClose()
	{
		Destroy(m_ClearArea);
	}

	private void ReSaveUnlock(int count)
	{
		for(int i=0; i<12; ++i)
		{
			MyInfo.Instance.SetSaveUnLock(i+1, 0);
		}

		for(int i=0; i<count; ++i)
		{
			MyInfo.Instance.SetSaveUnLock(i+1, 1);
		}
	}

	// Use this for initialization
	private void Start()
	{
		MyInfo.Instance.popupstack.Clear();
		this.InitNaviViewPos();
		Transform dragContents = this.m_Panel.transform.FindChild("Drag contents");
		int themeStart = 5 * MyInfo.Instance.m_nArea;
		for (int i = themeStart; i < themeStart + 5; i++)
		{
			GameObject themeObj = dragContents.FindChild(string.Format("Theme{0}", i + 1)).gameObject;
			themeObj.SetActive(true);
		}
		MyInfo.Instance.curGameRevivalCount = 1;

		if (MyInfo.Instance.SaveStage >= MyInfo.MAX_OPEN_STAGE)
		{
			for (int j = 0; j < 12; j++)
			{
				int firstStage = (j == 0) ? 0 : j * 60 + 1;
				int lastStage = (j + 1) * 60;
				int lockStageId = MyInfo.MAX_OPEN_STAGE + j;
				int areaOffset = j / 4 * 60;
				firstStage += areaOffset;
				lastStage += areaOffset;
				if (MyInfo.Instance.SaveStage == lockStageId || (firstStage <= MyInfo.Instance.SaveStage && MyInfo.Instance.SaveStage <= lastStage))
				{
					this.ReSaveUnlock(j);
					break;
				}
			}
		}

		Transform anchorTopRightTransform = GameObject.Find("Anchor (Top Right)").transform;
		GameObject gameCenterButtonObj = anchorTopRightTransform.FindChild("Game_center(Ios)").gameObject;
		gameCenterButtonObj.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);

		if (MyInfo.Instance.m_nRealNowstage != -1)
		{
			for (int k = 0; k < 2; k++)
			{
				int areaFirstStage = 300 * (k + 1) + 1;
				if (MyInfo.Instance.SaveStage == areaFirstStage && MyInfo.Instance.GetSaveClearArea(k + 1) == 0)
				{
					MyInfo.Instance.m_nRealNowstage = MyInfo.Instance.SaveStage;
					this.m_nNowStage = MyInfo.Instance.SaveStage;
					MyInfo.Instance.SetSaveClearArea(k + 1, 1);
					this.ShowThemeList(true);
					this.UpdateRubs();
					break;
				}
			}
		}
		else
		{
			int saveStage = MyInfo.Instance.SaveStage;
			for (int l = 1; l < 3; l++)
			{
				if (saveStage == 300 * l + 1 && MyInfo.Instance.GetSaveClearArea(l) == 0)
				{
					MyInfo.Instance.m_nRealNowstage = MyInfo.Instance.SaveStage;
					this.m_nNowStage = MyInfo.Instance.SaveStage;
					MyInfo.Instance.SetSaveClearArea(l, 1);
					this.ShowThemeList(true);
					break;
				}
			}
		}

		if (MyInfo.Instance.SaveStage <= 300 || MyInfo.Instance.SaveStage == 10001 || MyInfo.Instance.SaveStage == 10002 || MyInfo.Instance.SaveStage == 10003 || MyInfo.Instance.SaveStage == 10004)
		{
			MyInfo.Instance.SetSaveClearArea(1, 0);
			MyInfo.Instance.SetSaveClearArea(2, 0);
			this.m_ChangeAreaBtn.SetActive(false);
		}
		else
		{
			MyInfo.Instance.SetSaveClearArea(1, 1);
			if (MyInfo.Instance.SaveStage >= 601 && MyInfo.Instance.SaveStage != 10005 && MyInfo.Instance.SaveStage != 10006 && MyInfo.Instance.SaveStage != 10007 && MyInfo.Instance.SaveStage != 10008)
			{
				MyInfo.Instance.SetSaveClearArea(2, 1);
				this.SetAreaBtMsg(3);
			}
			else
			{
				this.SetAreaBtMsg(2);
				MyInfo.Instance.SetSaveClearArea(2, 0);
			}
		}
		this.m_nSelItemIdx = -1;
		for (int m = 0; m < this.itemUse.Length; m++)
		{
			this.itemUse[m] = 0;
		}

		this.m_nNowStage = 1;
		
		MyInfo.Instance.UpdateSound();
		MyInfo.Instance.m_nTutoCnt = 0;
		if (MyInfo.Instance.SaveStage == 0)
		{
			MyInfo.Instance.SaveStage = 1;
		}
		this.m_nNowStage = MyInfo.Instance.SaveStage;
		this.ShowThemeList(true);
		if (this.m_nNowStage != MyInfo.Instance.m_nRealNowstage + 1)
		{
			if (MyInfo.Instance.IsLockStage() != 0 && MyInfo.Instance.m_myinfoRealStage == -1)
			{
				if (MyInfo.Instance.m_IsNext)
				{
					this.ShowScreenBlock();
					this.GoLock();
					this.UpdateLockMapSprLoop();
				}
				else
				{
					this.SetNavi(true);
					this.SetGround(false);
					this.UpdateLockMap();
				}
			}
			else
			{
				if (MyInfo.Instance.SaveStage >= MyInfo.MAX_OPEN_STAGE)
				{
					int lockStart = MyInfo.Instance.m_nArea * 4;
					for (int i = lockStart; i < lockStart + 4; i++)
					{
						int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
						if (MyInfo.Instance.SaveStage == lockStageId)
						{
							int areaOffset = i / 4 * 60;
							this.m_nNowStage = 60 * (i + 1) + 1 + areaOffset;
							break;
						}
					}
				}
				this.SetNavi(true);
				this.SetGround(false);
				this.UpdateLockMap();
				if (MyInfo.Instance.m_IsOkNext)
				{
					UnityEngine.Object.Destroy(this.m_BlockPopup);
					string stageName = string.Format("Stage-{0}", MyInfo.Instance.m_nRealNowstage + 1);
					if (MyInfo.Instance.SaveStage >= MyInfo.MAX_OPEN_STAGE)
					{
						int lockStart = MyInfo.Instance.m_nArea * 4;
						for (int i = lockStart; i < lockStart + 4; i++)
						{
							int lockLastStage = 60 * (i + 1);
							if (MyInfo.Instance.m_nRealNowstage == lockLastStage)
							{
								int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
								stageName = string.Format("Stage-{0}", lockStageId);
								break;
							}
						}
					}
					GameObject stageObj = GameObject.Find(stageName);
					if (null != stageObj)
					{
						this.OnMoveStage(stageObj);
					}
				}
			}
		}
		else if (MyInfo.Instance.IsLockStage() != 0)
		{
			this.SetNavi(true);
			this.GoLock();
		}
		else if (MyInfo.Instance.m_IsNext)
		{
			if (!MyInfo.Instance.m_IsAlready)
			{
				if (this.m_nNowStage == 2 || this.m_nNowStage == 3)
				{
					this.ShowScreenBlock();
					this.SetNavi(true);
					this.SetGround(false);
					this.UpdateLockMap();
					this.NextStage();
				}
				else
				{
					this.ShowScreenBlock();
					this.NextStage();
					this.UpdateLockMap();
				}
			}
			else
			{
				this.SetNavi(true);
				this.SetGround(false);
				this.UpdateLockMap();
				if (MyInfo.Instance.m_IsOkNext)
				{
					UnityEngine.Object.Destroy(this.m_BlockPopup);
					string stageName = string.Format("Stage-{0:N0}", MyInfo.Instance.m_nRealNowstage + 1);
					int lockStart = 4 * MyInfo.Instance.m_nArea;
					for (int i = lockStart; i < lockStart + 4; i++)
					{
						int lockStageId = i + MyInfo.MAX_OPEN_STAGE;
						if (MyInfo.Instance.SaveStage == lockStageId)
						{
							stageName = string.Format("Stage-{0}", MyInfo.Instance.SaveStage);
							break;
						}
					}
					GameObject stageObj = GameObject.Find(stageName);
					if (null != stageObj)
					{
						this.OnMoveStage(stageObj);
					}
				}
			}
		}
		else
		{
			this.SetNavi(true);
			this.SetGround(false);
			this.UpdateLockMap();
		}
		this.ShowDailyBonus();
		MyInfo.Instance.UpdateSound();
		this.ShowStartTuto(1);
		FadeInOut.m_IsFade = false;
		if (MyInfo.Instance.SaveStage >= MyInfo.MAX_OPEN_STAGE)
		{
			Transform panelTrans = this.m_Panel.transform;
			int lockStart = 4 * MyInfo.Instance.m_nArea;
			for (int i = lockStart; i < lockStart + 4; i++)
			{
				int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
				int themeId = lockStageId - MyInfo.MAX_OPEN_STAGE + 1 + MyInfo.Instance.m_nArea;
				Transform themeTrans = panelTrans.FindChild(string.Format("Drag contents/Theme{0}", themeId));
				Transform stageTrans = themeTrans.FindChild(string.Format("Stage-{0}", lockStageId));
				this.InitStageBtnMsg(stageTrans, lockStageId);
			}
		}
		ChangeDesert();
		this.UpdateMapTheme();
		this.SetUnLockStageList();
		this.InitLockImage();
		this.InitGroundNewObjList(false, 1);
		MyInfo.Instance.CloseLoadingCut();
		if (MyInfo.Instance.m_IsAreaFirstClear)
		{
			ShowAreaClear();
			MyInfo.Instance.m_IsAreaFirstClear = false;
		}

		bool isRewardReceived = PlayerPrefs.GetInt("EVENT_REWARD_1", 0) == 1;
		if (!isRewardReceived)
		{
			ShowEventReward(250);
			PlayerPrefs.SetInt("EVENT_REWARD_1", 1);
		}
		this.UpdateRubs();
	}

	private void ShowDailyBonus()
	{
		if(MyInfo.Instance.SaveStage > 5) //5스테이지 이후
		{
			int year = DateTime.Now.Year;
			int lastYear = PlayerPrefs.GetInt("SAVE_DAILY_REWARD_YEAR", DateTime.Now.Year);
			int month = DateTime.Now.Month;
			int lastMonth = PlayerPrefs.GetInt("SAVE_DAILY_REWARD_MONTH", DateTime.Now.Month);
			int date = DateTime.Now.Day;
			int lastDate = PlayerPrefs.GetInt("SAVE_DAILY_REWARD_DAY", DateTime.Now.Day-1);
			if(date != lastDate || month != lastMonth || year != lastYear)
			{
				PlayerPrefs.SetInt("SAVE_DAILY_REWARD_YEAR", year);
				PlayerPrefs.SetInt("SAVE_DAILY_REWARD_MONTH", month);
				PlayerPrefs.SetInt("SAVE_DAILY_REWARD_DAY", date);
				PlayerPrefs.Save();

				if (m_DailyRewardPopup != null) return;

				m_DailyRewardPopup = GameObject.Instantiate((GameObject)Resources.Load("Prefabs/Popup/DailyBonus", typeof(GameObject)));
				m_DailyRewardPopup.SetParent(GameObject.Find("HUD"));
				
				int[] rewardTypes = new int[]{ 0, 1, 3, 4 };
				int type = rewardTypes[UnityEngine.Random.Range(0, rewardTypes.Length)];
				int itemCount = MyInfo.Instance.GetItemCount(type);
				MyInfo.Instance.SaveItemCnt(type, itemCount + 1);
				
				Transform contentTrans = m_DailyRewardPopup.transform.FindChild("Panel/Animation");
				UISprite item = m_DailyRewardPopup.transform.FindChild("Panel/Animation/Contents/item/Sprite (Content)").GetComponent<UISprite>();
				item.spriteName = string.Format("Item-{0}", type);
			
				UIEventTrigger okButton = contentTrans.FindChild("Button (NotEnoughEgg)").GetComponent<UIEventTrigger>();
				okButton.onClick.Add(new EventDelegate(this, "OnCloseDailyRewardPopup"));
			}
		}
	}

	private void ShowEventReward(int amount)
	{
		Transform popups = GameObject.Find("Popup").transform;
		eventRewardPanel = GameObject.Instantiate(UnityEngine.Resources.Load("Prefabs/Popup/AdsReward", typeof(GameObject))) as GameObject;
		eventRewardPanel.SetParent(popups.gameObject);

		UILabel rewardAmountLabel = eventRewardPanel.transform.FindChild("Panel/Animation/Window/Reward/Label (Amount)").GetComponent<UILabel>();
		rewardAmountLabel.text = string.Format("x{0}", amount);

		MyInfo.Instance.UpdateJewel(amount);
		
		GameObject okBtn = eventRewardPanel.transform.FindChild("Panel/Animation/Button (NotEnoughEgg)").gameObject;
		var buttonMessage = okBtn.AddComponent<UIButtonMessage>();
		buttonMessage.target = this.gameObject;
		buttonMessage.functionName = "OnRewardPopupCloseBtnClick";
	}

	void OnRewardPopupCloseBtnClick()
	{
		if(eventRewardPanel != null)
		{
			GameObject.Destroy(eventRewardPanel);
		}
	}

	void OnCloseDailyRewardPopup()
	{
		if (m_DailyRewardPopup == null) return;

		Destroy(m_DailyRewardPopup);
	}

	private void SetAreaBtMsg(int count)
	{
		this.m_ChangeAreaBtn.SetActive(true);
		for (int i = 0; i < count; i++)
		{
			if (MyInfo.Instance.m_nArea == i)
			{
				this.areaprevbtn.SetActive(i != 0);
				this.areanextbtn.SetActive(i != count - 1);
				break;
			}
		}
	}

	private void OnNextAreaButtonClick()
	{
		if (FadeInOut.m_IsFade)
		{
			return;
		}
		
		if(null != m_FadeObj)
		{
			Destroy(m_FadeObj);
		}
		
		MyInfo.Instance.m_nArea++;

		this.m_FadeObj = GameObject.Instantiate(Resources.Load("Prefabs/Mgr/FadeObject")) as GameObject;
		m_FadeObj.SetParent(GameObject.Find("Popup"));
		m_FadeObj.name = "FadeObject";
	}

	private void OnPrevAreaButtonClick()
	{
		if (FadeInOut.m_IsFade)
		{
			return;
		}
		
		if(null != m_FadeObj)
		{
			Destroy(m_FadeObj);
		}
		
		MyInfo.Instance.m_nArea--;

		this.m_FadeObj = GameObject.Instantiate(Resources.Load("Prefabs/Mgr/FadeObject")) as GameObject;
		m_FadeObj.SetParent(GameObject.Find("Popup"));
		m_FadeObj.name = "FadeObject";
	}

	private void ShowTuto2(int nSel)
	{
		UnityEngine.Object.Destroy(this.m_MissionTutoObj);
		GameObject popupObj = GameObject.Find("Popup");

		if (nSel == 1)
		{
			this.m_MissionTutoObj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission2)-1")) as GameObject;
		}
		else if (nSel == 2)
		{
			this.m_MissionTutoObj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission2)-2")) as GameObject;
		}
		else if (nSel == 3)
		{
			this.m_MissionTutoObj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission2)-3")) as GameObject;
		}
		else if (nSel == 4)
		{
			this.m_MissionTutoObj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission3)-5")) as GameObject;
		}
		if (null != this.m_MissionTutoObj)
		{
			this.m_MissionTutoObj.SetParent(popupObj);
		}
	}

	private void UpdateLockMapSpr(int nId)
	{
		string lockName = string.Format("Image (Lock)-{0}", nId.ToString());
		GameObject lockObj = GameObject.Find(lockName);
		if (null != lockObj)
		{
			lockObj.SetActive(false);
		}

		string stageName = string.Format("Stage-{0}", nId.ToString());
		GameObject stageObj = GameObject.Find(stageName);
		if (null != stageObj)
		{
			GameObject releaseObj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/MapObject/UnlockStage (Release)")) as GameObject;
			releaseObj.SetParent(stageObj);
		}

		string roadName = string.Format("Sprite (Road)-{0}", nId.ToString());
		GameObject roadObj = GameObject.Find(roadName);
		if (null != roadObj)
		{
			roadObj.SetActive(true);
		}

		string roadDisabledName = string.Format("Sprite (Road) D-{0}", nId.ToString());
		GameObject roadDisabledObj = GameObject.Find(roadDisabledName);
		if (null != roadDisabledObj)
		{
			roadDisabledObj.SetActive(false);
		}
	}

	public void UpdateLockMapSprLoop()
	{
		int lockStart = 4 * MyInfo.Instance.m_nArea;
		for (int i = lockStart; i < lockStart + 4; i++)
		{
			int saveUnLock = MyInfo.Instance.GetSaveUnLock(i + 1);
			if (saveUnLock != 0)
			{
				int areaOffset = i / 4 * 60;
				int lockLastStage = 60 * (i + 1) + areaOffset;
				if (this.m_nNowStage >= lockLastStage)
				{
					for (int j = 0; j < i; j++)
					{
						int nId = MyInfo.MAX_OPEN_STAGE + j;
						this.UpdateLockMapSpr(nId);
					}
					break;
				}
			}
		}
	}

	public void UpdateLockMap()
	{
		if (MyInfo.Instance.SaveStage == MyInfo.MAX_OPEN_STAGE)
		{
			return;
		}
		bool found = false;
		int lockStart = 4 * MyInfo.Instance.m_nArea;
		for (int i = lockStart; i < lockStart + 4; i++)
		{
			int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
			if (MyInfo.Instance.SaveStage == lockStageId)
			{
				this.UpdateLockMapSpr(lockStageId - 1);
				found = true;
				break;
			}
		}
		if (!found)
		{
			this.UpdateLockMapSprLoop();
		}
	}

	private void NextStage()
	{
		if (MyInfo.Instance.nMaxStage < this.m_nNowStage)
		{
			this.SetNavi(true);
			this.SetGround(false);
			if (this.m_BlockPopup != null)
			{
				UnityEngine.Object.Destroy(this.m_BlockPopup);
			}
			return;
		}
		this.UpdateStageRoadImage(this.m_nNowStage - 1, true);
		MyInfo.Instance.m_nRealNowstage = MyInfo.Instance.SaveStage;
		this.SetNavi(false);
		this.SetGround(true);
		this.MoveGround();
	}

	public void ShowStartTuto(int nSel)
	{
		if (MyInfo.Instance.SaveStageTuto1 == 1)
		{
			return;
		}
		if (this.m_nNowStage != 1)
		{
			return;
		}
		UnityEngine.Object.Destroy(this.m_MissionTutoObj);
		GameObject popupObj = GameObject.Find("Popup");
		if (nSel == 1)
		{
			this.m_MissionTutoObj = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (StageStart)-1")) as GameObject);
		}
		else if (nSel == 2)
		{
			this.m_MissionTutoObj = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (StageStart)-2")) as GameObject);
			MyInfo.Instance.SaveStageTuto1 = 1;
		}
		if (null != this.m_MissionTutoObj)
		{
			this.m_MissionTutoObj.SetParent(popupObj);
		}
		MyInfo.Instance.UpdateSound();
	}

	private void OnCloseCashShop()
	{
		UnityEngine.Object.Destroy(this.m_CashShopPopup);
	}

	private void ShowScreen()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GameObject popupObj = GameObject.Find("Popup");
			this.m_Screen = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/Screen")) as GameObject;
			this.m_Screen.SetParent(popupObj);
		}
	}

	private void OnCashItem1()
	{
		ShowScreen();
		OnCloseCashShop();
		WechatManager.getInstance.BuyGoods(1);
	}

	private void OnCashItem2()
	{
		ShowScreen();
		OnCloseCashShop();
		WechatManager.getInstance.BuyGoods(2);
	}

	private void OnCashItem3()
	{
		ShowScreen();
		OnCloseCashShop();
		WechatManager.getInstance.BuyGoods(3);
	}

	private void OnCashItem4()
	{
		ShowScreen();
		OnCloseCashShop();
		WechatManager.getInstance.BuyGoods(4);
	}

	public void OnSuccessCash(int id)
	{
		switch(id)
		{
		case 1:
			MyInfo.Instance.UpdateJewel(250);
			TapjoySystem.Instance.TrackPurchase("Globalcashitem_1", "USD", 1, null);
			break;
		case 2:
			MyInfo.Instance.UpdateJewel(1200);
			TapjoySystem.Instance.TrackPurchase("Globalcashitem_2", "USD", 4, null);
			break;
		case 3:
			MyInfo.Instance.UpdateJewel(3000);
			TapjoySystem.Instance.TrackPurchase("Globalcashitem_3", "USD", 10, null);
			break;
		case 4:
			MyInfo.Instance.UpdateJewel(10000);
			TapjoySystem.Instance.TrackPurchase("Globalcashitem_4", "USD", 30, null);
			break;
		}
		this.UpdateRubs();
		this.UpdateCash();
		this.ShowItemBuyResultPopup(true);
	}

	public void OnRubs()
	{
		if (this.m_CashShopPopup != null)
		{
			return;
		}

		GameObject popupObj = GameObject.Find("Popup");
		this.m_CashShopPopup = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/Shop/CashShopPopup")) as GameObject);
		this.m_CashShopPopup.SetParent(popupObj);

		GameObject closeButton = GameObject.Find("Button (CloseCashItemShop)");
		UIEventTrigger closeTrigger = null;
		if (closeButton.GetComponent<UIEventTrigger>() == null)
		{
			closeTrigger = closeButton.AddComponent<UIEventTrigger>();
		}
		else
		{
			closeTrigger = closeButton.GetComponent<UIEventTrigger>();
		}
		if (!closeTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnCloseCashShop")))
		{
			closeTrigger.onClick.Add(new EventDelegate(this, "OnCloseCashShop"));
		}
		for (int i = 0; i < 4; i++)
		{
			GameObject cashItemObj = GameObject.Find(string.Format("CashItem{0}", i + 1));
			UIEventTrigger cashItemTrigger = null;
			if (cashItemObj.GetComponent<UIEventTrigger>() == null)
			{
				cashItemTrigger = cashItemObj.AddComponent<UIEventTrigger>();
			}
			else
			{
				cashItemTrigger = cashItemObj.GetComponent<UIEventTrigger>();
			}
			if (!cashItemTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, string.Format("OnCashItem{0}", i + 1))))
			{
				cashItemTrigger.onClick.Add(new EventDelegate(this, string.Format("OnCashItem{0}", i + 1)));
			}
		}
		int[] prices = new int[]
		{
			6,
			25,
			60,
			178
		};
		for (int j = 0; j < 4; j++)
		{
			string labelName = string.Format("Label (Price)-Cash-{0}", j);
			GameObject labelObj = GameObject.Find(labelName);
			UILabel priceLabel = labelObj.GetComponent<UILabel>();
			priceLabel.text = prices[j].ToString();
		}

		MyInfo.Instance.UpdateSound();
	}

	public void ShowNeedRubs()
	{
		if (this.m_EnterPopup != null)
		{
			UnityEngine.Object.Destroy(this.m_EnterPopup);
		}
		UnityEngine.Object.Destroy(this.m_BlockPopup);
		GameObject popupObj = GameObject.Find("Popup");
		this.m_NeedRubsObj = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/Need (Rubs)")) as GameObject);
		this.m_NeedRubsObj.SetParent(popupObj);
		GameObject needRubsButton = GameObject.Find("Button (NeedRubs)");
		UIEventTrigger needRubsTrigger = null;
		if (needRubsButton.GetComponent<UIEventTrigger>() == null)
		{
			needRubsTrigger = needRubsButton.AddComponent<UIEventTrigger>();
		}
		else
		{
			needRubsTrigger = needRubsButton.GetComponent<UIEventTrigger>();
		}
		if (!needRubsTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnCloseNeedRubs")))
		{
			needRubsTrigger.onClick.Add(new EventDelegate(this, "OnCloseNeedRubs"));
		}
		MyInfo.Instance.UpdateSound();
	}

	private void OnCloseNeedRubs()
	{
		UnityEngine.Object.Destroy(this.m_NeedRubsObj);
		this.OnRubs();
	}

	public void UpdateRubs()
	{
		jewelLabel.text = MyInfo.Instance.SaveJewel.ToString();
	}

	public void OnOption()
	{
		GameObject popupObj = GameObject.Find("Popup");
		this.m_SettingPopup = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/Option (Map)_2(language)")) as GameObject);
		this.m_SettingPopup.SetParent(popupObj);
		GameObject closeButton = GameObject.Find("Button (CloseSetting)");
		UIEventTrigger closeTrigger = null;
		if (closeButton.GetComponent<UIEventTrigger>() == null)
		{
			closeTrigger = closeButton.AddComponent<UIEventTrigger>();
		}
		else
		{
			closeTrigger = closeButton.GetComponent<UIEventTrigger>();
		}
		if (!closeTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnCloseSetting")))
		{
			closeTrigger.onClick.Add(new EventDelegate(this, "OnCloseSetting"));
		}
		GameObject langUsObj = GameObject.Find("Lang-Us");
		if (null != langUsObj)
		{
			UIEventTrigger langUsTrigger = null;
			if (langUsObj.GetComponent<UIEventTrigger>() == null)
			{
				langUsTrigger = langUsObj.AddComponent<UIEventTrigger>();
			}
			else
			{
				langUsTrigger = langUsObj.GetComponent<UIEventTrigger>();
			}
			if (!langUsTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnLangUs")))
			{
				langUsTrigger.onClick.Add(new EventDelegate(this, "OnLangUs"));
			}
		}
		GameObject langKrObj = GameObject.Find("Lang-Kr");
		if (null != langKrObj)
		{
			UIEventTrigger langKrTrigger = null;
			if (langKrObj.GetComponent<UIEventTrigger>() == null)
			{
				langKrTrigger = langKrObj.AddComponent<UIEventTrigger>();
			}
			else
			{
				langKrTrigger = langKrObj.GetComponent<UIEventTrigger>();
			}
			if (!langKrTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnLangKr")))
			{
				langKrTrigger.onClick.Add(new EventDelegate(this, "OnLangKr"));
			}
		}
		GameObject langCnObj = GameObject.Find("Lang-Cn");
		if (null != langCnObj)
		{
			UIEventTrigger langCnTrigger = null;
			if (langCnObj.GetComponent<UIEventTrigger>() == null)
			{
				langCnTrigger = langCnObj.AddComponent<UIEventTrigger>();
			}
			else
			{
				langCnTrigger = langCnObj.GetComponent<UIEventTrigger>();
			}
			if (!langCnTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnLangCn")))
			{
				langCnTrigger.onClick.Add(new EventDelegate(this, "OnLangCn"));
			}
		}
		GameObject langJpObj = GameObject.Find("Lang-Jp");
		if (null != langJpObj)
		{
			UIEventTrigger langJpTrigger = null;
			if (langJpObj.GetComponent<UIEventTrigger>() == null)
			{
				langJpTrigger = langJpObj.AddComponent<UIEventTrigger>();
			}
			else
			{
				langJpTrigger = langJpObj.GetComponent<UIEventTrigger>();
			}
			if (!langJpTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnLangJp")))
			{
				langJpTrigger.onClick.Add(new EventDelegate(this, "OnLangJp"));
			}
		}

		GameObject verTextObj = GameObject.Find("GameVersion");
		UILabel verTextLabel = verTextObj.GetComponent<UILabel>();
		verTextLabel.text = "Ver " + MyInfo.Instance.strVersion;

		MyInfo.Instance.UpdateSound();
	}

	private void OnLangJp()
	{
		MyInfo.Instance.SaveLanguage = 3;
		this.UpdateLanguage();
	}

	private void OnLangCn()
	{
		MyInfo.Instance.SaveLanguage = 2;
		this.UpdateLanguage();
	}

	private void OnLangKr()
	{
		MyInfo.Instance.SaveLanguage = 0;
		this.UpdateLanguage();
	}

	private void OnLangUs()
	{
		MyInfo.Instance.SaveLanguage = 1;
		this.UpdateLanguage();
	}

	private void OnCloseSetting()
	{
		NGUITools.Destroy(this.m_SettingPopup);
	}

	private void CheatA()
	{
		int saveStage = MyInfo.Instance.SaveStage;
		int lockStage = 60;
		int lockIndex = 0;
		for (int i = 1; i < 1000; i++)
		{
			if (lockStage.Equals(saveStage))
			{
				MyInfo.Instance.SaveStage = MyInfo.MAX_OPEN_STAGE + lockIndex;
				this.GoLock();
				return;
			}
			lockIndex++;
			int remainder = i % 4;

			lockStage = ((remainder != 0) ? (lockStage + 60) : (lockStage + 120));
		}
		int nMaxScore = DataManager.instance.gradeData.data[MyInfo.Instance.SaveStage - 1].Grade3;
		MyInfo.Instance.SetStageScore(MyInfo.Instance.SaveStage - 1, nMaxScore);
		MyInfo.Instance.SaveStage++;
		
		this.m_nNowStage = MyInfo.Instance.SaveStage;
		MyInfo.Instance.m_nRealNowstage = this.m_nNowStage;
		int nTheme = (this.m_nNowStage - 1) / 60 + 1;
		nTheme = Mathf.Min(nTheme, (MyInfo.Instance.m_nArea+1) * 5);
		
		this.UpdateGroundNewObject(nTheme, this.m_nNowStage - 1, true);
		this.NextStage();
	}

	/// <summary>
	/// 모두 초기화
	/// </summary>
	private void CheatB()
	{
		MyInfo.Instance.SaveStage = 1;

		MyInfo.Instance.m_nArea = 0;
		this.m_nNowStage = MyInfo.Instance.SaveStage;
		this.SetNavi(true);
		this.SetGround(true);
		for (int i = 0; i < 12; i++)
		{
			MyInfo.Instance.SetSaveUnLock(i + 1, 0);
		}
		MyInfo.Instance.SaveTuto1 = 0;
		MyInfo.Instance.SaveTuto2 = 0;
		MyInfo.Instance.SaveTuto3 = 0;
		MyInfo.Instance.SaveTuto4 = 0;
		MyInfo.Instance.SaveTuto5 = 0;
		MyInfo.Instance.SaveTuto6 = 0;
		MyInfo.Instance.SaveStageTuto1 = 0;

		MyInfo.Instance.SetSaveClearArea(2, 0);
	}

	/// <summary>
	/// 루비, 플라워 모두 리셋
	/// </summary>
	private void CheatC()
	{
		MyInfo.Instance.InitUpdateJewel();
		this.UpdateRubs();
		for (int i = 0; i < MyInfo.Instance.nMaxStage; i++)
		{
			MyInfo.Instance.SaveClearCnt(i, 0);
			MyInfo.Instance.SetClickObjCash(i, 0);
		}
	}

	private void CheatD()
	{
		MyInfo.Instance.SetSaveClearArea(1, 0);
	}

	private void CheatH()
	{
		MyInfo.Instance.m_nArea = 2;
		MyInfo.Instance.SaveStage = 602;
		this.m_nNowStage = MyInfo.Instance.SaveStage;
		MyInfo.Instance.m_nRealNowstage = this.m_nNowStage;
		int lockStart = MyInfo.Instance.m_nArea * 4;
		for (int i = lockStart; i < lockStart + 4; i++)
		{
			MyInfo.Instance.SetSaveUnLock(i + 1, 1);
		}
		MyInfo.Instance.SetSaveClearArea(1, 1);
		MyInfo.Instance.SetSaveClearArea(2, 1);
		SceneManager.LoadScene(string.Format("Map{0}", MyInfo.Instance.m_nArea + 1));
	}

	private void OutOfGame()
	{
		if (this.m_OutOfGame != null)
		{
			return;
		}
		GameObject popupObj = GameObject.Find("Popup");
		this.m_OutOfGame = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/OutOfGame")) as GameObject);
		this.m_OutOfGame.SetParent(popupObj);

		GameObject okButton = GameObject.Find("Button (KakaoOkCancel)");
		UIEventTrigger okTrigger = null;
		if (okButton.GetComponent<UIEventTrigger>() == null)
		{
			okTrigger = okButton.AddComponent<UIEventTrigger>();
		}
		else
		{
			okTrigger = okButton.GetComponent<UIEventTrigger>();
		}
		if (!okTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OkOutButton")))
		{
			okTrigger.onClick.Add(new EventDelegate(this, "OkOutButton"));
		}
		GameObject cancelButton = GameObject.Find("Button (KakaoCancel)");
		UIEventTrigger cancelTrigger = null;
		if (cancelButton.GetComponent<UIEventTrigger>() == null)
		{
			cancelTrigger = cancelButton.AddComponent<UIEventTrigger>();
		}
		else
		{
			cancelTrigger = cancelButton.GetComponent<UIEventTrigger>();
		}
		if (!cancelTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "CancelGameButton")))
		{
			cancelTrigger.onClick.Add(new EventDelegate(this, "CancelGameButton"));
		}
		MyInfo.Instance.UpdateSound();
	}

	private void OkOutButton()
	{
		Debug.Log("OutOfGame");
		UnityEngine.Object.Destroy(this.m_OutOfGame);
		Application.Quit();
	}

	private void CancelGameButton()
	{
		UnityEngine.Object.Destroy(this.m_OutOfGame);
	}

	private void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(MyInfo.Instance.popupstack.Count > 0)
			{
				while(MyInfo.Instance.popupstack.Count != 0 && MyInfo.Instance.popupstack.Peek() == null)
				{
					MyInfo.Instance.popupstack.Pop();
				}
				if(MyInfo.Instance.popupstack.Count == 0)
				{
					OutOfGame();
				}
				else
				{
					GameObject obj = MyInfo.Instance.popupstack.Peek();
					if(obj.name == "UnlockPopup")
					{
						this.OnUnLockFlower();
					}
					else
					{
						Destroy(obj);
					}
				}
			}
			else
			{
				OutOfGame();
			}
		}
		
#if UNITY_EDITOR
		if(Input.GetKeyUp(KeyCode.Backspace))
		{
			UnityEngine.PlayerPrefs.DeleteKey("SAVE_DAILY_REWARD_YEAR");
			UnityEngine.PlayerPrefs.DeleteKey("SAVE_DAILY_REWARD_MONTH");
			UnityEngine.PlayerPrefs.DeleteKey("SAVE_DAILY_REWARD_DAY");
			UnityEngine.PlayerPrefs.DeleteKey("REVIEW_REWARD");

			UnityEngine.PlayerPrefs.DeleteKey("NICKNANE3");
			UnityEngine.PlayerPrefs.DeleteKey("YOUR_APP_ID/YOUR_USER_ID");
			
			CheatB();
			CheatC();
			CheatD();
		}
		
		if(Input.GetKeyUp(KeyCode.A))
		{
			this.CheatA();
		}
		if(Input.GetKeyUp(KeyCode.H))
		{
			this.CheatH();
		}
#endif
		UpdateMapTheme();
	}

	public void UpdateMapTheme()
	{
		// 현재 스테이지
		int currentStage = MyInfo.Instance.SaveStage;
		if (currentStage >= MyInfo.MAX_OPEN_STAGE)
		{
			int lockStart = MyInfo.Instance.m_nArea * 4;
			for (int i = lockStart; i < lockStart + 4; i++)
			{
				int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
				if (MyInfo.Instance.SaveStage == lockStageId)
				{
					int areaOffset = 60 * (i / 4);
					currentStage = 60 * (i + 1) + areaOffset;
					break;
				}
			}
		}

		float[] themeYPos = new float[]{ 4750f, 10140f, 15450f, 20728f };
		float offset = 900.0f;
		int area = MyInfo.Instance.m_nArea;
		int themeCount = 5;

		Vector3 pos = this.m_Panel.transform.localPosition;
		for (int j = 0; j < themeCount; j++)
		{
			bool enable = false;
			int themeFirstStage = 300 * area + 60 * j + 1;
			
			int themeIndex = j % 5;
			if(j==0)
			{
				enable = pos.y > -(themeYPos[themeIndex] + offset);
			}
			else if(j<(themeCount-1))
			{
				if(pos.y <= -themeYPos[themeIndex-1] && pos.y > -(themeYPos[themeIndex] + offset))
				{
					if(currentStage >= themeFirstStage)
					{
						enable = true;
					}
				}
			}
			else
			{
				enable = pos.y <= -(themeYPos[themeYPos.Length-1] - offset);
				if(currentStage < themeFirstStage)
				{
					enable = false;
				}
			}

			if(themelist[j].themeStage == null) continue;
				
			themelist[j].themeStage.SetActive(enable);
			if (themelist[j].themeObject != null)
			{
				themelist[j].themeObject.SetActive(enable);
			}
		}
	}

	private void UpdateLanguage()
	{
		if (MyInfo.Instance.SaveLanguage == 0)
		{
			Localization.language = "Korean";
		}
		else if (MyInfo.Instance.SaveLanguage == 1)
		{
			Localization.language = "English";
		}
		else if (MyInfo.Instance.SaveLanguage == 2)
		{
			Localization.language = "Chinese";
		}
		else if (MyInfo.Instance.SaveLanguage == 3)
		{
			Localization.language = "Japan";
		}
	}

	public void UpdateGroundObjLock(bool IsAni, string strLock)
	{
		for (int i = 1; i <= 5; i++)
		{
			string nameA = string.Format("Obj-{0}-{1}-A", strLock, i);
			string lowerNameA = string.Format("obj-{0}-{1}-A", strLock, i);
			GameObject objA = GameObject.Find(nameA);
			if (null == objA)
			{
				objA = GameObject.Find(lowerNameA);
			}
			if (null != objA)
			{
				objA.SetActive(false);
				string positionName = string.Format("Position-{0}-{1}", strLock, i);
				GameObject positionObj = GameObject.Find(positionName);
				GameObject prefabB = (GameObject)Resources.Load(string.Format("Prefabs/MapObject/Obj-{0}-{1}-B", strLock, i));
				if (prefabB == null)
				{
					prefabB = (GameObject)Resources.Load(string.Format("Prefabs/MapObject/obj-{0}-{1}-B", strLock, i));
				}
				GameObject objB = Instantiate(prefabB);
				objB.SetParent(positionObj);
				if (IsAni)
				{
					Animation animation = objB.GetComponent<Animation>();
					if (null != animation)
					{
						animation.Play();
					}
					Animation childAnimation = objB.GetComponentInChildren<Animation>();
					if (null != childAnimation)
					{
						childAnimation.Play();
					}
					ParticleSystem particle = objB.GetComponentInChildren<ParticleSystem>();
					if (null != particle)
					{
						particle.Play();
					}
					TweenAlpha tweenAlpha = objB.GetComponentInChildren<TweenAlpha>();
					if (null != tweenAlpha)
					{
						tweenAlpha.Play(true);
					}
				}
				else
				{
					TweenAlpha tweenAlpha = objB.GetComponentInChildren<TweenAlpha>();
					if (null != tweenAlpha)
					{
						tweenAlpha.enabled = false;
					}
				}
			}
		}
	}

	public void InitGroundNewObjList(bool IsAni, int nNextStageId)
	{
		int currentStage = MyInfo.Instance.SaveStage;
		int lockStart = MyInfo.Instance.m_nArea * 4;
		int lockEnd = lockStart + 4;
		if (currentStage >= MyInfo.MAX_OPEN_STAGE)
		{
			for (int i = lockStart; i < lockEnd; i++)
			{
				int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
				if (currentStage == lockStageId)
				{
					int areaOffset = i / 4 * 60;
					currentStage = 60 * (i + 1) + 1 + areaOffset;
					break;
				}
			}
		}
		this.UpdateGroundLockObjectList(lockStart, lockEnd, IsAni);
		int areaStart = MyInfo.Instance.m_nArea * 300;
		int areaEnd = areaStart + 300;
		for (int j = areaStart + 3; j <= areaEnd; j += 3)
		{
			if (areaEnd < j || j > currentStage - nNextStageId)
			{
				break;
			}
			int theme = (j - 1) / 60 + 1;
			this.UpdateGroundNewObject(theme, j, IsAni);
		}
	}

	private void UpdateGroundLockObjectList(int startId, int endId, bool isAni)
	{
		int nArea = MyInfo.Instance.m_nArea;
		for (int i = startId; i < endId; i++)
		{
			int stageId = MyInfo.MAX_OPEN_STAGE + i;
			if (MyInfo.Instance.GetSaveUnLock(i + 1) == 0)
			{
				continue;
			}

			int theme = i + 1 + nArea;
			theme = Mathf.Min(theme, (nArea+1) * 5);

			this.UpdateGroundNewObject(theme, stageId, isAni);
		}
	}

	private void UpdateGroundNewObject(int themeId, int stageId, bool isAni)
	{
		GameObject clickCashPrefab = (GameObject)Resources.Load("Prefabs/Area/ClickCash");

		Transform themeTrans = this.themelist.Find((ThemeObj themeobj) => themeobj.themeObject.name == string.Format("Theme{0}", themeId)).themeObject.transform;

		GameObject positionObj = null;
		GameObject positionGroupBObj = null;

		if (themeTrans != null)
		{
			PositionObjList positionList = themeTrans.GetComponent<PositionObjList>();

			if (positionList != null)
			{
				positionObj = positionList.positionobjlist.Find((GameObject positionobj) => positionobj.name == string.Format("Position-{0}Group", stageId));
				positionGroupBObj = positionList.positionobjlist.Find((GameObject positionobj) => positionobj.name == string.Format("Position-{0}Group_B", stageId));
			}
		}

		if(positionObj == null) return;

		positionObj.SetActive(false);

		if(positionGroupBObj == null) return;

		positionGroupBObj.SetActive(true);

		if (MyInfo.Instance.SaveStage == stageId + 1)
		{
			Animation[] animationsInChildren = positionGroupBObj.GetComponentsInChildren<Animation>();
			for(int i=0; i<animationsInChildren.Length; i++)
			{
				animationsInChildren[i].Play(animationsInChildren[i].clip.name);
			}
		}

		Transform childObject = null;
		for (int i = 0; i < positionGroupBObj.transform.childCount; i++)
		{
			if(1==i)
			{
				childObject = positionGroupBObj.transform.GetChild(i);
				break;
			}
		}
		
		if(childObject == null) return;

		if(stageId%3 == 0 && MyInfo.Instance.GetClickObjCash(stageId) == 0)
		{
			if (null != GameObject.Find("ClickCash-" + stageId))
			{
				return;
			}
			GameObject cameraObj = GameObject.Find("Camera");
			Camera camera = cameraObj.GetComponent<Camera>();
			
			GameObject cashObj = GameObject.Instantiate(clickCashPrefab);
			cashObj.SetParent(childObject.gameObject);

			Vector2 pos = cashObj.transform.localPosition;
			Vector2 worldToScreen = camera.WorldToScreenPoint(childObject.position);

			float screenWidth = Screen.width;
			
			if(worldToScreen.x < 0.0f)
			{
				pos.x += 50.0f;
			}
			if(worldToScreen.x > screenWidth)
			{
				pos.x -= 50.0f;
			}
			
			cashObj.transform.localPosition = pos;
			
			cashObj.name = string.Format("ClickCash-{0}", stageId);
			cashObj.transform.parent = this.m_Panel.transform;
			cashObj.transform.localScale = Vector3.one;
		}
	}

	public void SetGround(bool IsAni)
	{
		UpdateMapScroll();
		int nArea = MyInfo.Instance.m_nArea;
		int currentStage = MyInfo.Instance.SaveStage;
		int lockStart = nArea * 4;
		for (int i = lockStart; i < lockStart + 4; i++)
		{
			int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
			if (lockStageId == MyInfo.Instance.SaveStage)
			{
				int areaOffset = i / 4 * 60;
				currentStage = 60 * (i + 1) + 1 + areaOffset;
				break;
			}
		}

		if((currentStage / 300) > nArea)
		{
			currentStage = 300 * (nArea + 1) + 1; //현재 스테이지가 해당 에어리어를 넘을수 없게 제한
		}
		int areaStart = nArea * 300;
		for (int j = areaStart; j < currentStage - 1; j++)
		{
			string levelName = string.Format("Level-{0}", j + 1);
			GameObject levelObj = GameObject.Find(levelName);
			if (levelObj != null)
			{
				int grade = DataManager.instance.gradeData.data[j].Grade1;
				int grade2 = DataManager.instance.gradeData.data[j].Grade2;
				int grade3 = DataManager.instance.gradeData.data[j].Grade3;
				int stageScore = MyInfo.Instance.GetStageScore(j);
				int clearNum = MyInfo.Instance.GetClearNum(grade, grade2, grade3, stageScore);
				MyInfo.Instance.SaveClearCnt(j, clearNum);
				if (clearNum != 0)
				{
					int clearIndex = j - 300 * MyInfo.Instance.m_nArea;
					if (m_ClearStage[clearIndex] == null)
					{
						string prefabName = string.Format("Prefabs/Stage-Level-{0}", clearNum);
						this.m_ClearStage[clearIndex] = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName));
						this.m_ClearStage[clearIndex].SetParent(levelObj);
						if (j == this.m_nNowStage - 2 && IsAni)
						{
							int animIndex = j - nArea * 300;
							Animation levelAnimation = this.m_ClearStage[animIndex].GetComponent<Animation>();
							levelAnimation.Play("LevelMarkShow");
						}
					}
				}
			}
		}
		int localStage = 0;
		string clearFormat = string.Empty;
		int areaLastStage = 300 * (nArea + 1);
		if (this.m_nNowStage > areaLastStage)
		{
			localStage = 300;
			for (int k = 0; k < 4; k++)
			{
				int lockStageId = MyInfo.MAX_OPEN_STAGE + k;
				if (this.m_nNowStage == lockStageId)
				{
					localStage = 60 * (k + 1) + 1;
				}
			}
		}
		else
		{
			localStage = this.m_nNowStage - nArea * 300;
		}
		if (nArea == 0)
		{
			clearFormat = "Clear-{0}";
		}
		else
		{
			clearFormat = "Clear" + (nArea + 1).ToString() + "-{0}";
		}
		string fromName = string.Format(clearFormat, localStage - 2);
		for (int l = 0; l < 4; l++)
		{
			int lockNextStage = 60 * (l + 1) + 2;
			if (localStage == lockNextStage)
			{
				fromName = string.Format(clearFormat, string.Format("{0}", MyInfo.MAX_OPEN_STAGE + l));
				break;
			}
		}
		string toName = string.Format(clearFormat, (localStage - 1));
		for (int m = 0; m < 3; m++)
		{
			if (MyInfo.Instance.m_nArea == m)
			{
				for (int n = 0; n < 5; n++)
				{
					int unlockIndex = m * 5 + n + 1;
					int themeFirstStage = 60 * (n + 1) + 1;
					if (localStage == themeFirstStage && MyInfo.Instance.GetSaveUnLock(unlockIndex) == 1)
					{
						toName = string.Format(clearFormat, MyInfo.MAX_OPEN_STAGE + n);
					}
				}
			}
		}
		if (MyInfo.Instance.SaveStage == 10001)
		{
			fromName = string.Format(clearFormat, 59);
			toName = string.Format(clearFormat, 60);
		}
		else if (MyInfo.Instance.SaveStage == 10002)
		{
			fromName = string.Format(clearFormat, 119);
			toName = string.Format(clearFormat, 120);
		}
		else if (MyInfo.Instance.SaveStage == 10003)
		{
			fromName = string.Format(clearFormat, 179);
			toName = string.Format(clearFormat, 180);
		}
		else if (MyInfo.Instance.SaveStage == 10004)
		{
			fromName = string.Format(clearFormat, 239);
			toName = string.Format(clearFormat, 240);
		}
		else if (MyInfo.Instance.SaveStage == 10005)
		{
			if (MyInfo.Instance.m_nArea == 0)
			{
				fromName = string.Format(clearFormat, 299);
				toName = string.Format(clearFormat, 300);
			}
			else
			{
				fromName = string.Format(clearFormat, 59);
				toName = string.Format(clearFormat, 60);
			}
		}
		else if (MyInfo.Instance.SaveStage == 10006)
		{
			if (MyInfo.Instance.m_nArea == 0)
			{
				fromName = string.Format(clearFormat, 299);
				toName = string.Format(clearFormat, 300);
			}
			else
			{
				fromName = string.Format(clearFormat, 119);
				toName = string.Format(clearFormat, 120);
			}
		}
		else if (MyInfo.Instance.SaveStage == 10007)
		{
			if (MyInfo.Instance.m_nArea == 0)
			{
				fromName = string.Format(clearFormat, 299);
				toName = string.Format(clearFormat, 300);
			}
			else
			{
				fromName = string.Format(clearFormat, 179);
				toName = string.Format(clearFormat, 180);
			}
		}
		else if (MyInfo.Instance.SaveStage == 10008)
		{
			if (MyInfo.Instance.m_nArea == 0)
			{
				fromName = string.Format(clearFormat, 299);
				toName = string.Format(clearFormat, 300);
			}
			else
			{
				fromName = string.Format(clearFormat, 239);
				toName = string.Format(clearFormat, 240);
			}
		}
		else if (MyInfo.Instance.SaveStage == 10009)
		{
			if (MyInfo.Instance.m_nArea == 0 || MyInfo.Instance.m_nArea == 1)
			{
				fromName = string.Format(clearFormat, 299);
				toName = string.Format(clearFormat, 300);
			}
			else
			{
				fromName = string.Format(clearFormat, 59);
				toName = string.Format(clearFormat, 60);
			}
		}
		else if (MyInfo.Instance.SaveStage == 10010)
		{
			if (MyInfo.Instance.m_nArea == 0 || MyInfo.Instance.m_nArea == 1)
			{
				fromName = string.Format(clearFormat, 299);
				toName = string.Format(clearFormat, 300);
			}
			else
			{
				fromName = string.Format(clearFormat, 119);
				toName = string.Format(clearFormat, 120);
			}
		}
		else if (MyInfo.Instance.SaveStage == 10011)
		{
			if (MyInfo.Instance.m_nArea == 0 || MyInfo.Instance.m_nArea == 1)
			{
				fromName = string.Format(clearFormat, 299);
				toName = string.Format(clearFormat, 300);
			}
			else
			{
				fromName = string.Format(clearFormat, 179);
				toName = string.Format(clearFormat, 180);
			}
		}
		else if (MyInfo.Instance.SaveStage == 10012)
		{
			if (MyInfo.Instance.m_nArea == 0 || MyInfo.Instance.m_nArea == 1)
			{
				fromName = string.Format(clearFormat, 299);
				toName = string.Format(clearFormat, 300);
			}
			else
			{
				fromName = string.Format(clearFormat, 239);
				toName = string.Format(clearFormat, 240);
			}
		}
		GameObject fromObj = GameObject.Find(fromName);
		GameObject toObj = GameObject.Find(toName);
		if (null != fromObj && null != toObj)
		{
			GameObject ground = GameObject.Find("Ground (Green)");
			ground.transform.localPosition = toObj.transform.localPosition;
			GameObject bgTileObj = GameObject.Find("Sprite (BgTile(Green))");
			UISprite bgTile = bgTileObj.GetComponent<UISprite>();
			int totalHeight = 0;
			for (int stage = 1; stage < localStage; stage++)
			{
				string curName = string.Format(clearFormat, stage);
				string prevName = string.Format(clearFormat, stage - 1);
				if (stage == localStage - 2)
				{
					for (int lockIndex = 0; lockIndex < 4; lockIndex++)
					{
						if (localStage == 60 * (lockIndex + 1) + 2)
						{
							int lockStageId = MyInfo.MAX_OPEN_STAGE + lockIndex;
							curName = string.Format(clearFormat, string.Format("{0}", lockStageId));
						}
					}
				}
				else if (stage == localStage - 1)
				{
					for (int lockIndex = 0; lockIndex < 4; lockIndex++)
					{
						if (localStage == 60 * (lockIndex + 1) + 2)
						{
							int lockStageId = MyInfo.MAX_OPEN_STAGE + lockIndex;
							prevName = string.Format(clearFormat, string.Format("{0}", lockStageId));
						}
					}
					for (int lockIndex = 0; lockIndex < 4; lockIndex++)
					{
						int unlockIndex = lockIndex + nArea * 4 + 1;
						int themeFirstStage = 60 * (lockIndex + 1) + 1;
						if (localStage == themeFirstStage && MyInfo.Instance.GetSaveUnLock(unlockIndex) == 1)
						{
							curName = string.Format(clearFormat, string.Format("{0}", MyInfo.MAX_OPEN_STAGE + lockIndex));
						}
					}
					for (int areaIndex = 0; areaIndex < 3; areaIndex++)
					{
						for (int themeIndex = 0; themeIndex < 4; themeIndex++)
						{
							int themeLastStage = 60 * (themeIndex + 1);
							int lockArea = (MyInfo.Instance.SaveStage - MyInfo.MAX_OPEN_STAGE) / 4;
							if (lockArea == 0)
							{
								prevName = string.Format(clearFormat, themeLastStage - 1);
								curName = string.Format(clearFormat, themeLastStage);
							}
							else if (nArea == areaIndex)
							{
								prevName = string.Format(clearFormat, 59);
								curName = string.Format(clearFormat, 60);
							}
							else
							{
								prevName = string.Format(clearFormat, themeLastStage - 1);
								curName = string.Format(clearFormat, themeLastStage);
							}
						}
					}
				}
				GameObject curObj = GameObject.Find(curName);
				GameObject prevObj = GameObject.Find(prevName);
				if (null != curObj && null != prevObj)
				{
					totalHeight += (int)curObj.transform.localPosition.y - (int)prevObj.transform.localPosition.y;
				}
			}
			bgTile.height = 2000 + totalHeight;
		}
	}

	private void MoveGround()
	{
		int localStage = 0;
		string clearFormat = string.Empty;
		if (MyInfo.Instance.m_nArea == 0)
		{
			if (this.m_nNowStage > 300)
			{
				localStage = 300;
			}
			else
			{
				localStage = this.m_nNowStage;
			}
			clearFormat = "Clear-{0}";
		}
		else if (MyInfo.Instance.m_nArea == 1)
		{
			localStage = this.m_nNowStage - 300;
			clearFormat = "Clear2-{0}";
		}
		else if (MyInfo.Instance.m_nArea == 2)
		{
			localStage = this.m_nNowStage - 600;
			clearFormat = "Clear3-{0}";
		}
		string fromName = string.Format(clearFormat, localStage - 2);
		for (int i = 0; i < 4; i++)
		{
			int lockNextStage = 60 * (i + 1) + 2;
			if (localStage == lockNextStage)
			{
				fromName = string.Format(clearFormat, string.Format("{0}", MyInfo.MAX_OPEN_STAGE + i));
				break;
			}
		}
		string toName = string.Format(clearFormat, (localStage - 1));
		int lockStart = 4 * MyInfo.Instance.m_nArea;
		for (int j = lockStart; j < lockStart + 4; j++)
		{
			int lockStageId = MyInfo.MAX_OPEN_STAGE + j;
			if (MyInfo.Instance.SaveStage == lockStageId)
			{
				int themeIndex = j % 4;
				int themeLastStage = 60 * (themeIndex + 1);
				toName = string.Format(clearFormat, themeLastStage);
				fromName = string.Format(clearFormat, themeLastStage - 1);
				break;
			}
		}
		GameObject fromObj = GameObject.Find(fromName);
		GameObject toObj = GameObject.Find(toName);
		if (null != fromObj && null != toObj)
		{
			GameObject ground = GameObject.Find("Ground (Green)");
			ground.transform.localPosition = toObj.transform.localPosition;
			TweenPosition tweenPosition = ground.AddComponent<TweenPosition>();
			tweenPosition.from = fromObj.transform.localPosition;
			tweenPosition.to = toObj.transform.localPosition;
			tweenPosition.eventReceiver = base.gameObject;
			tweenPosition.callWhenFinished = "OnGroundFin";
			tweenPosition.ignoreTimeScale = false;
		}
	}

	private void SetNavi(bool IsStart)
	{
		if (MyInfo.Instance.SaveStage < MyInfo.Instance.nMaxStage)
		{
			string stageName = string.Format("Stage-{0}", MyInfo.Instance.SaveStage);
			GameObject stageObj = GameObject.Find(stageName);
			if (null != stageObj)
			{
				UnityEngine.Object.Destroy(this.m_NowBtnObj);
				this.m_NowBtnObj = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/NowBtn")) as GameObject);
				this.m_NowBtnObj.transform.parent = stageObj.transform.parent;
				this.m_NowBtnObj.transform.localPosition = stageObj.transform.localPosition + new Vector3(0f, 14f, 0f);
				this.m_NowBtnObj.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
		int saveStage = MyInfo.Instance.SaveStage;
		int area = MyInfo.Instance.m_nArea;
		if (saveStage >= MyInfo.MAX_OPEN_STAGE)
		{
			saveStage -= MyInfo.MAX_OPEN_STAGE;
			if (area < saveStage / 4)
			{
				return;
			}
		}
		else
		{
			int stageArea = (saveStage - 1) / 300;
			stageArea = Mathf.Max(0, stageArea);
			if (area < stageArea) { return; }
		}
		int naviStage = m_nNowStage;
		if (naviStage >= MyInfo.MAX_OPEN_STAGE)
		{
			int lockIndex = m_nNowStage - MyInfo.MAX_OPEN_STAGE;
			int areaOffset = lockIndex / 4 * 60;
			naviStage = lockIndex * 60 + areaOffset;
		}
		if (!IsStart)
		{
			naviStage--;
		}
		int prevStage = naviStage - 1;
		string prevName = string.Format("Stage-{0}", prevStage);
		string curName = string.Format("Stage-{0}", naviStage);
		if (MyInfo.Instance.SaveStage >= MyInfo.MAX_OPEN_STAGE)
		{
			int lockStart = MyInfo.Instance.m_nArea * 4;
			for (int i = lockStart; i < lockStart + 4; i++)
			{
				int lockArea = i / 4;
				int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
				if (lockStageId == MyInfo.Instance.SaveStage)
				{
					int lockLastStage = 60 * (i + 1 + lockArea);
					if (IsStart)
					{
						prevName = string.Format("Stage-{0}", lockLastStage);
						curName = string.Format("Stage-{0}", lockStageId);
					}
					else
					{
						prevName = string.Format("Stage-{0}", lockLastStage - 1);
						curName = string.Format("Stage-{0}", lockLastStage);
					}
					break;
				}
			}
		}
		GameObject curObj = GameObject.Find(curName);
		GameObject prevObj = GameObject.Find(prevName);
		if (null != curObj)
		{
			if (null != this.m_Navi)
			{
				UnityEngine.Object.Destroy(this.m_Navi);
			}
			string path = string.Format("Prefabs/Navi{0}", MyInfo.Instance.m_nArea + 1);
			this.m_Navi = UnityEngine.Object.Instantiate((GameObject)Resources.Load(path, typeof(GameObject)));
			this.m_Navi.transform.parent = curObj.transform.parent;
			this.m_Navi.transform.localPosition = curObj.transform.localPosition;
			this.m_Navi.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		if (null != this.m_Navi)
		{
			Animation naviAnimation = this.m_Navi.GetComponentInChildren<Animation>();
			if (null != naviAnimation)
			{
				naviAnimation.Play("Navi-idle");
				bool isFlip = false;
				if (null != curObj && null != prevObj && curObj.transform.localPosition.x > prevObj.transform.localPosition.x)
				{
					isFlip = true;
				}
				if (naviStage == 1 || naviStage == 300)
				{
					isFlip = true;
				}
				Vector3 localScale = Vector3.one;
				if (isFlip)
				{
					localScale.x = -1.0f;
				}
				naviAnimation.transform.localScale = localScale;
			}
		}
		MyInfo.Instance.UpdateSound();
	}

	private void OnGroundFin()
	{
		this.SetNavi(true);
		this.MoveNavi();
	}

	private void MoveNavi()
	{
		if (null != this.m_Navi)
		{
			Animation naviAnimation = this.m_Navi.GetComponentInChildren<Animation>();
			if (null != naviAnimation)
			{
				naviAnimation.Play("Navi-move");
			}
		}
		string fromName = string.Format("Stage-{0}", this.m_nNowStage - 1);
		string toName = string.Format("Stage-{0}", this.m_nNowStage);
		int lockStart = 4 * MyInfo.Instance.m_nArea;
		for (int i = lockStart; i < lockStart + 4; i++)
		{
			int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
			if (MyInfo.Instance.SaveStage == lockStageId)
			{
				int areaOffset = i / 4 * 60;
				int lockLastStage = 60 * (i + 1) + areaOffset;
				fromName = string.Format("Stage-{0}", lockLastStage);
				toName = string.Format("Stage-{0}", lockStageId);
				break;
			}
		}
		GameObject fromObj = GameObject.Find(fromName);
		if (null == fromObj)
		{
			return;
		}
		GameObject toObj = GameObject.Find(toName);
		if (null == toObj)
		{
			return;
		}
		TweenTransform tweenTransform = this.m_Navi.AddComponent<TweenTransform>();
		tweenTransform.eventReceiver = base.gameObject;
		tweenTransform.callWhenFinished = "OnNaviFin";
		tweenTransform.from = fromObj.transform;
		tweenTransform.to = toObj.transform;
		tweenTransform.duration = 1.5f;
		tweenTransform.ignoreTimeScale = false;
	}

	private void OnNaviFin()
	{
		UnityEngine.Object.Destroy(this.m_BlockPopup);
		string stageName = string.Format("Stage-{0}", this.m_nNowStage);
		int lockStart = 4 * MyInfo.Instance.m_nArea;
		for (int i = lockStart; i < lockStart + 4; i++)
		{
			int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
			if (MyInfo.Instance.SaveStage == lockStageId)
			{
				stageName = string.Format("Stage-{0}", lockStageId);
				break;
			}
		}
		GameObject stageObj = GameObject.Find(stageName);
		if (null != stageObj)
		{
			this.OnMoveStage(stageObj);
		}
		Animation naviAnimation = this.m_Navi.GetComponentInChildren<Animation>();
		naviAnimation.Play("Navi-idle");
	}

	public void UpdateMapScroll()
	{
		var currentStage = 1;
		var topStage = 1;
		var currentArea = MyInfo.Instance.m_nArea;

		topStage = this.m_nNowStage;
		if(MyInfo.Instance.SaveStage >= MyInfo.MAX_OPEN_STAGE)
		{
			int lockStart = 4 * MyInfo.Instance.m_nArea;
			for (int i = lockStart; i < lockStart + 4; i++)
			{
				int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
				if (MyInfo.Instance.SaveStage == lockStageId)
				{
					int lockOffset = (lockStageId - MyInfo.MAX_OPEN_STAGE) * 60;
					int areaOffset = (currentArea + 1) * 60;

					topStage = lockOffset + areaOffset + 1;

					break;
				}
			}
		}

		float[] themeYPos = new float[]{ 4771f, 10118f, 15349f, 20728f };
		UIPanel panel = null;
		if (MyInfo.Instance.m_nRealNowstage == -1)
		{
			currentStage = topStage - 1;
			if (topStage > MyInfo.Instance.nMaxStage)
			{
				currentStage = MyInfo.Instance.nMaxStage - 1;
			}
			if (currentStage > 300 * (currentArea + 1) - 1)
			{
				currentStage = 300 * (currentArea + 1) - 1;
			}

			panel = m_Panel.GetComponent<UIPanel>();

			int viewIndex = currentStage - currentArea * 300;
			Vector3 localPosition = Vector3.zero;
			if (m_NaviViewPos[viewIndex] != null)
			{
				localPosition = -m_NaviViewPos[viewIndex].transform.localPosition;
			}
			int lockCount = 4;
			for (int i = currentArea * lockCount; i < currentArea * lockCount + lockCount; i++)
			{
				int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
				if (MyInfo.Instance.SaveStage == lockStageId)
				{
					localPosition = new Vector3(0f, -themeYPos[i % 4], 0f);
					break;
				}
			}
			panel.transform.localPosition = localPosition;
		}
		else
		{
			currentStage = MyInfo.Instance.m_nRealNowstage - 1;
			if (MyInfo.Instance.m_nRealNowstage > MyInfo.Instance.nMaxStage)
			{
				currentStage = MyInfo.Instance.nMaxStage - 1;
			}
			int area = MyInfo.Instance.m_nArea;
			int areaLastIndex = 300 * (area + 1) - 1;
			if (currentStage > areaLastIndex)
			{
				currentStage = areaLastIndex;
			}

			panel = m_Panel.GetComponent<UIPanel>();
			
			int viewIndex = currentStage - area * 300;
			Vector3 localPosition2 = panel.transform.localPosition;
			if (m_NaviViewPos[viewIndex] != null)
			{
				localPosition2 = -m_NaviViewPos[viewIndex].transform.localPosition;
			}
			
			int lockCount = 4;
			int lockStart = area * lockCount;
			for (int i = 0; i < lockCount; i++)
			{
				int lockLastIndex = 60 * (i + 1 + lockStart) - 1;
				if (lockLastIndex == currentStage && MyInfo.Instance.SaveStage == MyInfo.MAX_OPEN_STAGE + i + lockStart)
				{
					localPosition2 = new Vector3(0f, -themeYPos[i], 0f);
					break;
				}
			}
			panel.transform.localPosition = localPosition2;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			panel.baseClipRegion = new Vector4(-panel.transform.localPosition.x, -panel.transform.localPosition.y, 640f, 860f);
			panel.clipOffset = new Vector2(0f, 0f);
		}
		else
		{
			panel.baseClipRegion = new Vector4(-panel.transform.localPosition.x, -panel.transform.localPosition.y, 560f, 960f);
			panel.clipOffset = new Vector2(0f, 0f);
		}
	}

	private void UpdateScore(GameObject obj, int nStage)
	{
		UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();
		int score = MyInfo.Instance.GetStageScore(nStage - 1);
		int maxGrade = DataManager.instance.gradeData.data[nStage - 1].MaxGrade;
		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i].gameObject.name == "Full")
			{
				sprites[i].fillAmount = (float)score / maxGrade;
			}
			if (score > maxGrade && sprites[i].gameObject.name == "Full2")
			{
				sprites[i].fillAmount = (score - maxGrade) / 99999f;
			}
		}
	}

	private void InitNaviViewPos()
	{
		int nArea = MyInfo.Instance.m_nArea;
		int areaStart = nArea * 300;
		int areaEnd = areaStart + 300;
		Transform panelTrans = this.m_Panel.transform;
		for (int i = areaStart; i < areaEnd; i++)
		{
			int themeId = i / 60 + 1;

			themeId = Mathf.Min(themeId, (nArea+1) * 5);

			Transform themeTrans = panelTrans.FindChild(string.Format("Navi Location/Theme{0}", themeId));
			Transform stageTrans = themeTrans.FindChild(string.Format("Stage{0}", i + 1));
			int viewIndex = i - nArea * 300;
			m_NaviViewPos[viewIndex] = stageTrans.gameObject;
		}
	}

	private void ShowEnterPopup()
	{
		int lockStart = 4 * MyInfo.Instance.m_nArea;
		for (int i = lockStart; i < lockStart + 4; i++)
		{
			int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
			if (lockStageId == MyInfo.Instance.SaveStage)
			{
				int lockNextStage = 60 * (i + 1) + 1;
				if (i != 0)
				{
					int areaOffset = i / 4 * 60;
					lockNextStage += areaOffset;
				}
				if (this.m_nEnterStage > lockNextStage)
				{
					return;
				}
				if (lockNextStage == this.m_nEnterStage && MyInfo.Instance.GetSaveUnLock(i + 1) == 0)
				{
					return;
				}
			}
		}
		if (this.m_nEnterStage > MyInfo.Instance.SaveStage)
		{
			return;
		}
		GameObject popupObj = GameObject.Find("Popup");
		if (this.m_nEnterStage >= 901)
		{
			this.m_LockPopup = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/Unlock Stage (ComingSoon)")) as GameObject);
			this.m_LockPopup.SetParent(popupObj);
			GameObject comingSoonButton = GameObject.Find("Button (ComingSoonOk)");
			if (null != comingSoonButton)
			{
				UIEventTrigger comingSoonTrigger = null;
				if (comingSoonButton.GetComponent<UIEventTrigger>() == null)
				{
					comingSoonTrigger = comingSoonButton.AddComponent<UIEventTrigger>();
				}
				else
				{
					comingSoonTrigger = comingSoonButton.GetComponent<UIEventTrigger>();
				}
				if (!comingSoonTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnLockClose")))
				{
					comingSoonTrigger.onClick.Add(new EventDelegate(this, "OnLockClose"));
				}
			}
		}
		else if (this.m_EnterPopup == null)
		{
			this.m_EnterPopup = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/Stage")) as GameObject);
			this.m_EnterPopup.SetParent(popupObj);
			GameObject playButton = GameObject.Find("Button (Play)");
			UIEventTrigger playTrigger = null;
			if (playButton.GetComponent<UIEventTrigger>() == null)
			{
				playTrigger = playButton.AddComponent<UIEventTrigger>();
			}
			else
			{
				playTrigger = playButton.GetComponent<UIEventTrigger>();
			}
			if (!playTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnEnterStage")))
			{
				playTrigger.onClick.Add(new EventDelegate(this, "OnEnterStage"));
			}
			GameObject closeButton = GameObject.Find("Button (Close)");
			UIEventTrigger closeTrigger = null;
			if (closeButton.GetComponent<UIEventTrigger>() == null)
			{
				closeTrigger = closeButton.AddComponent<UIEventTrigger>();
			}
			else
			{
				closeTrigger = closeButton.GetComponent<UIEventTrigger>();
			}
			if (!closeTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnExitStage")))
			{
				closeTrigger.onClick.Add(new EventDelegate(this, "OnExitStage"));
			}
			GameObject stageLabelObj = GameObject.Find("Label (Stage)");
			UILabel stageLabel = stageLabelObj.GetComponent<UILabel>();
			stageLabel.text = string.Format("关卡 {0}", m_nEnterStage);
			LevelData.LoadDataFromLocal(m_nEnterStage - 1);
			UpdateMission();
			UpdateClearGrade(this.m_nEnterStage - 1);
			UpdateItem(this.m_nEnterStage - 1);
			MyInfo.Instance.UpdateSound();
		}
	}

	private void UpdateClearGrade(int nStage)
	{
		GameObject starObj = GameObject.Find("Sprite (Level-Star)");
		int grade = DataManager.instance.gradeData.data[nStage].Grade1;
		int grade2 = DataManager.instance.gradeData.data[nStage].Grade2;
		int grade3 = DataManager.instance.gradeData.data[nStage].Grade3;
		int stageScore = MyInfo.Instance.GetStageScore(nStage);
		int clearNum = MyInfo.Instance.GetClearNum(grade, grade2, grade3, stageScore);
		if (clearNum != 0)
		{
			string prefabName = string.Format("Prefabs/Popup/StagePop-Level-{0}", clearNum);
			GameObject levelObj = (UnityEngine.Object.Instantiate(Resources.Load(prefabName)) as GameObject);
			levelObj.SetParent(starObj);
		}
	}

	private void OnLockClose()
	{
		UnityEngine.Object.Destroy(this.m_LockPopup);
	}

	private void OnNaviFinLock()
	{
		UnityEngine.Object.Destroy(this.m_BlockPopup);
		string stageName = string.Format("Stage-{0}", this.m_nNowStage);
		int lockStart = 4 * MyInfo.Instance.m_nArea;
		for (int i = lockStart; i < lockStart + 4; i++)
		{
			int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
			if (MyInfo.Instance.SaveStage == lockStageId)
			{
				stageName = string.Format("Stage-{0}", lockStageId);
				break;
			}
		}
		GameObject stageObj = GameObject.Find(stageName);
		if (null != stageObj)
		{
			this.OnMoveStage(stageObj);
		}
		Animation naviAnimation = this.m_Navi.GetComponentInChildren<Animation>();
		naviAnimation.Play("Navi-idle");
	}

	private void ChangeDesert()
	{
		GameObject clouds = GameObject.Find("Clouds");
		GameObject desert = GameObject.Find("Sprite (Desert)");
		if (null != clouds && null != desert)
		{
			int[] desertHeights = new int[]
			{
				11150,
				16380,
				21760,
				27052
			};
			float[] cloudsYPos = new float[]
			{
				11150,
				16380,
				21760,
				27052
			};
			int area = MyInfo.Instance.m_nArea;
			for (int i = 0; i < 4; i++)
			{
				int unlockIndex = area * 4 + i + 1;
				if (MyInfo.Instance.GetSaveUnLock(unlockIndex) == 1)
				{
					desert.GetComponent<UISprite>().height = desertHeights[i];
					Vector2 localPosition = clouds.transform.localPosition;
					localPosition.y = cloudsYPos[i];
					clouds.transform.localPosition = localPosition;
				}
			}
		}
	}

	private void ShowThemeList(bool IsStart)
	{
		GameObject clouds = GameObject.Find("Clouds");
		GameObject desert = GameObject.Find("Sprite (Desert)");

		if (!IsStart)
		{
			int[] desertHeights = new int[]
			{
				11150,
				16380,
				21760,
				27052
			};
			float[] cloudsYPos = new float[]
			{
				11150f,
				16380f,
				21760f,
				27052f
			};
			int lockStart = 4 * MyInfo.Instance.m_nArea;
			for (int j = lockStart; j < 4 + lockStart; j++)
			{
				if (MyInfo.Instance.GetSaveUnLock(j + 1) == 0)
				{
					int themeIndex = j - 4 * MyInfo.Instance.m_nArea;
					this.themelist[themeIndex+1].themeStage.SetActive(true);
					this.themelist[themeIndex+1].themeObject.SetActive(true);
					int lockIndex = j % 4;
					Vector3 localPosition = new Vector3(clouds.transform.localPosition.x, cloudsYPos[lockIndex], 0f);
					desert.GetComponent<UISprite>().height = desertHeights[lockIndex];
					clouds.transform.localPosition = localPosition;
					break;
				}
			}
		}
	}

	private void InitLockImage()
	{
		int lockStart = 4 * MyInfo.Instance.m_nArea;
		for (int i = lockStart; i < lockStart + 4; i++)
		{
			if (MyInfo.Instance.GetSaveUnLock(i + 1) == 1)
			{
				this.UpdateLockImage(i);
			}
		}
	}

	private void UpdateLockImage(int index)
	{
		Transform panelTrans = this.m_Panel.transform;
		int themeId = index + index / 4 + 1;
		int lockStageId = MyInfo.MAX_OPEN_STAGE + index;
		Transform themeTrans = panelTrans.FindChild(string.Format("Drag contents/Theme{0}", themeId));
		Transform stageTrans = themeTrans.FindChild(string.Format("Stage-{0}", lockStageId));
		GameObject lockObj = stageTrans.FindChild(string.Format("Image (Lock)-{0}", lockStageId)).gameObject;
		lockObj.SetActive(false);
	}

	private void UpdateStageRoadImage(int stageId, bool isEnable)
	{
		Transform panelTrans = this.m_Panel.transform;
		int themeId = (stageId - 1) / 60 + 1;

		if (stageId >= MyInfo.MAX_OPEN_STAGE)
		{
			themeId = (stageId - 10000) + MyInfo.Instance.m_nArea;
		}

		Transform themeTrans = panelTrans.FindChild(string.Format("Drag contents/Theme{0}", themeId));
		Transform stageTrans = themeTrans.FindChild(string.Format("Stage-{0}", stageId));
		this.InitStageBtnMsg(stageTrans, stageId);
		if (stageId >= MyInfo.MAX_OPEN_STAGE)
		{
			return;
		}
		GameObject roadDisabledObj = stageTrans.FindChild(string.Format("Sprite (Road) D-{0}", stageId)).gameObject;
		GameObject roadObj = stageTrans.FindChild(string.Format("Sprite (Road)-{0}", stageId)).gameObject;
		GameObject stageBtnObj = stageTrans.FindChild(string.Format("StageBtn-{0}", stageId)).gameObject;
		UISprite stageBtnSprite = stageBtnObj.GetComponent<UISprite>();
		stageBtnSprite.spriteName = "StageButton";
		roadDisabledObj.SetActive(!isEnable);
		roadObj.SetActive(isEnable);
	}

	private void InitStageBtnMsg(Transform stageTrans, int stageId)
	{
		UIEventTrigger trigger = null;
		if (stageTrans.GetComponent<UIEventTrigger>() == null)
		{
			trigger = stageTrans.gameObject.AddComponent<UIEventTrigger>();
		}
		else
		{
			trigger = stageTrans.gameObject.GetComponent<UIEventTrigger>();
		}
		EventDelegate eventDelegate = new EventDelegate();
		eventDelegate.SetEx(this, "OnMoveStage", stageTrans.gameObject);
		EventDelegate.Add(trigger.onClick, eventDelegate);
	}

	private void SetUnLockStageList()
	{
		int currentStage = m_nNowStage;
		if (m_nNowStage >= MyInfo.MAX_OPEN_STAGE)
		{
			int lockIndex = m_nNowStage - MyInfo.MAX_OPEN_STAGE;
			int areaOffset = lockIndex / 4 * 60;
			currentStage = 60 * (lockIndex + 1) + 1 + areaOffset;
		}
		int nArea = MyInfo.Instance.m_nArea;
		int firstStage = nArea * 300 + 1;
		for (int i = firstStage; i < firstStage + 300; i++)
		{
			bool isEnable = currentStage > i;
			this.UpdateStageRoadImage(i, isEnable);
		}
	}

	private void UnLockStage()
	{
		ShowThemeList(false);
		Animation naviAnimation = this.m_Navi.GetComponentInChildren<Animation>();
		naviAnimation.Play("Navi-move");
		GameObject lockStageObj = null;
		GameObject nextStageObj = null;
		string clearName = string.Empty;
		GameObject lockClearObj = null;
		GameObject roadObj = null;
		GameObject roadDisabledObj = null;
		this.ShowScreenBlock();
		if (MyInfo.Instance.SaveStage >= MyInfo.MAX_OPEN_STAGE)
		{
			int lockStart = 4 * MyInfo.Instance.m_nArea;
			for (int i = lockStart; i < lockStart + 4; i++)
			{
				int unlockIndex = i + 1;
				if (MyInfo.Instance.GetSaveUnLock(unlockIndex) == 0)
				{
					int nextStage = 60 * unlockIndex + 1;
					int lockArea = i / 4;
					nextStage += lockArea * 60;
					MyInfo.Instance.SetSaveUnLock(unlockIndex, 1);
					MyInfo.Instance.SaveStage = nextStage;
					MyInfo.Instance.m_nRealNowstage = nextStage;
					int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
					lockStageObj = GameObject.Find(string.Format("Stage-{0}", lockStageId));
					nextStageObj = GameObject.Find(string.Format("Stage-{0}", nextStage));
					string clearFormat = MyInfo.Instance.m_nArea == 0 ? "Clear-{0}" : "Clear" + (MyInfo.Instance.m_nArea + 1) + "-{0}";
					clearName = string.Format(clearFormat, nextStage - 1 - 300 * MyInfo.Instance.m_nArea);
					lockClearObj = GameObject.Find(string.Format(clearFormat, MyInfo.MAX_OPEN_STAGE + i % 4));
					roadObj = GameObject.Find(string.Format("Sprite (Road)-{0}", lockStageId));
					roadDisabledObj = GameObject.Find(string.Format("Sprite (Road) D-{0}", lockStageId));
					lockStageObj.GetComponent<BoxCollider>().enabled = false;
					break;
				}
			}
		}
		TweenTransform tweenTransform = this.m_Navi.AddComponent<TweenTransform>();
		tweenTransform.eventReceiver = base.gameObject;
		tweenTransform.from = lockStageObj.transform;
		tweenTransform.to = nextStageObj.transform;
		tweenTransform.duration = 1.5f;
		tweenTransform.ignoreTimeScale = false;
		tweenTransform.callWhenFinished = "OnNaviFinLock";
		this.UpdateMapScroll();
		
		GameObject clearObj = GameObject.Find(clearName);
		if (null != clearObj && null != lockClearObj)
		{
			GameObject ground = GameObject.Find("Ground (Green)");
			ground.transform.localPosition = lockClearObj.transform.localPosition;
			GameObject bgTileObj = GameObject.Find("Sprite (BgTile(Green))");
			UISprite bgTile = bgTileObj.GetComponent<UISprite>();
			int heightGap = (int)lockClearObj.transform.localPosition.y - (int)clearObj.transform.localPosition.y;
			bgTile.height += heightGap;
		}
		GameObject releaseObj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/MapObject/UnlockStage (Release)")) as GameObject;
		releaseObj.SetParent(lockStageObj);
		Animation releaseAnimation = releaseObj.GetComponentInChildren<Animation>();
		if (null != releaseAnimation)
		{
			releaseAnimation.Play();
		}
		ParticleSystem particle = releaseObj.GetComponentInChildren<ParticleSystem>();
		if (null != particle)
		{
			particle.Play();
		}
		if (null != roadObj)
		{
			UISprite roadSprite = roadObj.GetComponent<UISprite>();
			roadSprite.enabled = true;
		}
		if (null != roadDisabledObj)
		{
			UISprite[] roadDisabledSprites = roadDisabledObj.GetComponentsInChildren<UISprite>();
			if (roadDisabledSprites != null)
			{
				for (int j = 0; j < roadDisabledSprites.Length; j++)
				{
					roadDisabledSprites[j].enabled = false;
				}
			}
		}
	}

	private void OnUnLockMoney()
	{
		MyInfo.Instance.SaveJewel -= 50;
		UnityEngine.Object.Destroy(this.m_LockPopup);
		int index = MyInfo.Instance.SaveStage - MyInfo.MAX_OPEN_STAGE;
		int lockStart = 4 * MyInfo.Instance.m_nArea;
		int endId = lockStart + 4;
		this.UpdateLockImage(index);
		this.UnLockStage();
		this.UpdateGroundLockObjectList(lockStart, endId, true);
		MyInfo.Instance.UpdateSound();
		UpdateRubs();
	}

	private void OnNotEnoughFlower()
	{
		UnityEngine.Object.Destroy(this.m_LockPopup);
	}

	private void OnUnLockFlower()
	{
		UnityEngine.Object.Destroy(this.m_LockPopup);
		int needFlowers = 50;
		int flowerCount = 0;
		int lockStart = 4 * MyInfo.Instance.m_nArea;
		int lockEnd = lockStart + 4;
		for (int i = lockStart; i < lockEnd; i++)
		{
			if (MyInfo.Instance.GetSaveUnLock(i + 1) == 0)
			{
				for (int j = 60 * (i + i / 4); j < 60 * (i + i / 4 + 1); j++)
				{
					if (MyInfo.Instance.GetClearCnt(j) == 3)
					{
						flowerCount++;
					}
				}
				break;
			}
		}
		if (flowerCount < needFlowers)
		{
			GameObject popupObj = GameObject.Find("Popup");
			this.m_LockPopup = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/Unlock Stage (NeedFlowers)")) as GameObject);
			m_LockPopup.SetParent(popupObj);
			GameObject notEnoughButton = GameObject.Find("Button (NotEnoughEgg)");
			UIEventTrigger notEnoughTrigger = null;
			if (notEnoughButton.GetComponent<UIEventTrigger>() == null)
			{
				notEnoughTrigger = notEnoughButton.AddComponent<UIEventTrigger>();
			}
			else
			{
				notEnoughTrigger = notEnoughButton.GetComponent<UIEventTrigger>();
			}
			if (!notEnoughTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnNotEnoughFlower")))
			{
				notEnoughTrigger.onClick.Add(new EventDelegate(this, "OnNotEnoughFlower"));
			}
			MyInfo.Instance.UpdateSound();
			return;
		}
		int index = MyInfo.Instance.SaveStage - MyInfo.MAX_OPEN_STAGE;
		this.UpdateLockImage(index);
		this.UnLockStage();
		this.UpdateGroundLockObjectList(lockStart, lockEnd, true);
		MyInfo.Instance.UpdateSound();
	}

	private void OnMoveStage(GameObject obj)
	{
		this.ShowStartTuto(2);
		string[] nameParts = obj.name.Split(new char[]
		{
			'-'
		});
		int stageId = int.Parse(nameParts[1]);
		
		bool isLocked = false;

		int lockStart = 4 * MyInfo.Instance.m_nArea;
		int lockEnd = lockStart + 4;

		for (int i = lockStart; i < lockEnd; i++)
		{
			int lockStageId = MyInfo.MAX_OPEN_STAGE + i;
			if (stageId == lockStageId && MyInfo.Instance.SaveStage == lockStageId && MyInfo.Instance.GetSaveUnLock(i + 1) == 0)
			{
				isLocked = true;
			}
		}
		if (isLocked)
		{
			if (null == this.m_LockPopup)
			{
				int needFlowers = 50;
				int flowerCount = 0;
				for (int j = lockStart; j < lockEnd; j++)
				{
					if (MyInfo.Instance.GetSaveUnLock(j + 1) == 0)
					{
						for (int k = 60 * (j + j / 4); k < 60 * (j + j / 4 + 1); k++)
						{
							if (MyInfo.Instance.GetClearCnt(k) == 3)
							{
								flowerCount++;
							}
						}
						break;
					}
				}
				if (MyInfo.Instance.SaveStage == 10013)
				{
					GameObject popupObj = GameObject.Find("Popup");

					this.m_LockPopup = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/Unlock Stage (ComingSoon)")) as GameObject);

					this.m_LockPopup.SetParent(popupObj);
					GameObject comingSoonButton = GameObject.Find("Button (ComingSoonOk)");
					if (null != comingSoonButton)
					{
						UIEventTrigger comingSoonTrigger = null;
						if (comingSoonButton.GetComponent<UIEventTrigger>() == null)
						{
							comingSoonTrigger = comingSoonButton.AddComponent<UIEventTrigger>();
						}
						else
						{
							comingSoonTrigger = comingSoonButton.GetComponent<UIEventTrigger>();
						}
						if (!comingSoonTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnLockClose")))
						{
							comingSoonTrigger.onClick.Add(new EventDelegate(this, "OnLockClose"));
						}
					}
				}
				else
				{
					GameObject popupObj2 = GameObject.Find("Popup");
					if (flowerCount < needFlowers)
					{
						this.m_LockPopup = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/Unlock Stage (ByRMB)")) as GameObject);
					}
					else
					{
						this.m_LockPopup = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/Unlock Stage")) as GameObject);
						this.m_LockPopup.name = "UnlockPopup";
					}

					m_LockPopup.SetParent(popupObj2);
					MyInfo.Instance.popupstack.Push(m_LockPopup);
					GameObject flowerLabelObj = GameObject.Find("Label (NowFlower)");
					if (null != flowerLabelObj)
					{
						UILabel flowerLabel = flowerLabelObj.GetComponent<UILabel>();
						flowerLabel.text = flowerCount.ToString();
					}
					GameObject closeButton = GameObject.Find("Button (CloseUnlock)");
					if (null != closeButton)
					{
						UIEventTrigger closeTrigger = null;
						if (closeButton.GetComponent<UIEventTrigger>() == null)
						{
							closeTrigger = closeButton.AddComponent<UIEventTrigger>();
						}
						else
						{
							closeTrigger = closeButton.GetComponent<UIEventTrigger>();
						}
						if (!closeTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnLockClose")))
						{
							closeTrigger.onClick.Add(new EventDelegate(this, "OnLockClose"));
						}
					}
					GameObject flowerButton = GameObject.Find("Button (Unlock Flower)");
					if (null != flowerButton)
					{
						UIEventTrigger flowerTrigger = null;
						if (flowerButton.GetComponent<UIEventTrigger>() == null)
						{
							flowerTrigger = flowerButton.AddComponent<UIEventTrigger>();
						}
						else
						{
							flowerTrigger = flowerButton.GetComponent<UIEventTrigger>();
						}
						if (!flowerTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnUnLockFlower")))
						{
							flowerTrigger.onClick.Add(new EventDelegate(this, "OnUnLockFlower"));
						}
					}
					GameObject unlockButton = GameObject.Find("Button (Unlock)");
					if (null != unlockButton)
					{
						UIEventTrigger unlockTrigger = null;
						if (unlockButton.GetComponent<UIEventTrigger>() == null)
						{
							unlockTrigger = unlockButton.AddComponent<UIEventTrigger>();
						}
						else
						{
							unlockTrigger = unlockButton.GetComponent<UIEventTrigger>();
						}
						if (!unlockTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnUnLockMoney")))
						{
							unlockTrigger.onClick.Add(new EventDelegate(this, "OnUnLockMoney"));
						}
					}
				}
			}
		}
		else
		{
			int enterStage = stageId;
			for (int l = lockStart; l < lockEnd; l++)
			{
				int lockStageId = MyInfo.MAX_OPEN_STAGE + l;
				int unlockIndex = l + 1;
				if (stageId == lockStageId && MyInfo.Instance.GetSaveUnLock(unlockIndex) == 1)
				{
					enterStage = 60 * (unlockIndex + l / 4);
					break;
				}
			}

			this.m_nEnterStage = enterStage;

			if (enterStage != 10001 && enterStage != 10002 && enterStage != 10003 && enterStage != 10004 && enterStage != 10005 && enterStage != 10006 && enterStage != 10007 && enterStage != 10008 && enterStage != 10009 && enterStage != 10010 && enterStage != 10011 && enterStage != 10012)
			{
				if (enterStage > MyInfo.Instance.nMaxStage)
				{
					enterStage = MyInfo.Instance.nMaxStage;
				}
				this.ShowEnterPopup();
			}
		}
		MyInfo.Instance.UpdateSound();
	}

	private void OnEnterStage()
	{
		SceneManager.LoadScene("Main");
		MyInfo.Instance.m_nStage = StageMain.instance.m_nEnterStage - 1;
		if (MyInfo.Instance.m_nStage + 1 == MyInfo.Instance.SaveStage)
		{
			MyInfo.Instance.m_IsAlready = false;
		}
		else
		{
			MyInfo.Instance.m_IsAlready = true;
		}
		MyInfo.Instance.m_nRealNowstage = MyInfo.Instance.m_nStage + 1;
	}

	private void OnExitStage()
	{
		UnityEngine.Object.Destroy(this.m_EnterPopup);
	}

	private void UpdateItemDesc(int nItem)
	{
		GameObject descTxtObj = GameObject.Find("Label (ItemDescTxt)");
		UILabel descTxtLabel = descTxtObj.GetComponent<UILabel>();
		GameObject nameObj = GameObject.Find("Label (ItemName)");
		UILabel nameLabel = nameObj.GetComponent<UILabel>();
		GameObject priceObj = GameObject.Find("Label (ItemPrice)");
		UILabel priceLabel = priceObj.GetComponent<UILabel>();
		GameObject quantityObj = GameObject.Find("Label (ItemQuantity)");
		UILabel quantityLabel = quantityObj.GetComponent<UILabel>();
		GameObject descObj = GameObject.Find("Label (ItemDesc)");
		UILabel descLabel = descObj.GetComponent<UILabel>();
		GameObject itemSpriteObj = GameObject.Find("Sprite (Desc Item-0)");
		UISprite itemSprite = itemSpriteObj.GetComponent<UISprite>();
		GameObject priceTxtObj = GameObject.Find("Label (ItemPriceTxt)");
		UILabel priceTxtLabel = priceTxtObj.GetComponent<UILabel>();
		if (nItem == -1)
		{
			descTxtLabel.enabled = false;
			nameLabel.text = string.Empty;
			priceLabel.text = string.Empty;
			quantityLabel.text = string.Empty;
			descLabel.text = string.Empty;
			priceTxtLabel.text = string.Empty;
			itemSprite.enabled = false;
		}
		else
		{
			descTxtLabel.enabled = true;
			if (MyInfo.Instance.SaveLanguage == 0)
			{
				nameLabel.text = MyInfo.Instance.GetItemMgrKor().m_strItemName[nItem];
				priceLabel.text = MyInfo.Instance.GetItemMgrKor().m_strItemPrice[nItem];
				descLabel.text = MyInfo.Instance.GetItemMgrKor().m_strItemDesc[nItem];
			}
			else if (MyInfo.Instance.SaveLanguage == 1)
			{
				nameLabel.text = MyInfo.Instance.GetItemMgrEng().m_strItemName[nItem];
				priceLabel.text = MyInfo.Instance.GetItemMgrEng().m_strItemPrice[nItem];
				descLabel.text = MyInfo.Instance.GetItemMgrEng().m_strItemDesc[nItem];
			}
			else if (MyInfo.Instance.SaveLanguage == 2)
			{
				nameLabel.text = MyInfo.Instance.GetItemMgr().m_strItemName[nItem];
				priceLabel.text = MyInfo.Instance.GetItemMgr().m_strItemPrice[nItem];
				quantityLabel.text = MyInfo.Instance.GetItemMgr().m_strItemCnt[nItem];
				descLabel.text = MyInfo.Instance.GetItemMgr().m_strItemDesc[nItem];
			}
			else if (MyInfo.Instance.SaveLanguage == 3)
			{
				nameLabel.text = MyInfo.Instance.GetItemMgrJP().m_strItemName[nItem];
				priceLabel.text = MyInfo.Instance.GetItemMgrJP().m_strItemPrice[nItem];
				descLabel.text = MyInfo.Instance.GetItemMgrJP().m_strItemDesc[nItem];
			}
			itemSprite.enabled = true;
			string spriteName = string.Format("Item-{0:N0}", nItem);
			itemSprite.spriteName = spriteName;
		}
	}

	private void OnItem1()
	{
		this.UpdateItemDesc(0);
		this.m_nSelItemIdx = 0;
		this.OnBuyItem();
	}

	private void OnItem2()
	{
		this.UpdateItemDesc(1);
		this.m_nSelItemIdx = 1;
		this.OnBuyItem();
	}

	private void OnItem3()
	{
		this.UpdateItemDesc(2);
		this.m_nSelItemIdx = 2;
		this.OnBuyItem();
	}

	private void OnItem4()
	{
		this.UpdateItemDesc(3);
		this.m_nSelItemIdx = 3;
		this.OnBuyItem();
	}

	private void OnItem5()
	{
		this.UpdateItemDesc(4);
		this.m_nSelItemIdx = 4;
		this.OnBuyItem();
	}

	private void OnItem6()
	{
		this.UpdateItemDesc(5);
		this.m_nSelItemIdx = 5;
		this.OnBuyItem();
	}

	private void OnBuyItem()
	{
		this.ShowItemBuyPopup();
		ItemBuy itemBuy = this.m_ItemBuyPopup.GetComponent<ItemBuy>();
		itemBuy.id = this.m_nSelItemIdx;
	}

	public void ShowItemBuyResultPopup(bool IsSuccess)
	{
		UnityEngine.Object.Destroy(this.m_BlockPopup);
		GameObject popupObj = GameObject.Find("Popup");
		if (IsSuccess)
		{
			this.m_ItemBuyResultPopup = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/Shop/Purchase Ok")) as GameObject);
		}
		else
		{
			this.m_ItemBuyResultPopup = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/Shop/Purchase Fail")) as GameObject);
		}

		m_ItemBuyResultPopup.SetParent(popupObj);
		GameObject purchaseButton = GameObject.Find("Button (Purchase)");
		UIEventTrigger purchaseTrigger = null;
		if (purchaseButton.GetComponent<UIEventTrigger>() == null)
		{
			purchaseTrigger = purchaseButton.AddComponent<UIEventTrigger>();
		}
		else
		{
			purchaseTrigger = purchaseButton.GetComponent<UIEventTrigger>();
		}
		if (!purchaseTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnCloseBuyResult")))
		{
			purchaseTrigger.onClick.Add(new EventDelegate(this, "OnCloseBuyResult"));
		}
		MyInfo.Instance.UpdateSound();
	}

	private void OnCloseBuyResult()
	{
		UnityEngine.Object.Destroy(this.m_ItemBuyResultPopup);
	}

	public void SuccessBuyItem(int count)
	{
		MyInfo.Instance.UpdateAddItemCount(this.m_nSelItemIdx, count);
	}

	public void UpdateItemCount()
	{
		this.UpdateItemCnt();
	}

	public void UpdateItemCnt()
	{
		for (int i = 0; i < this.itemUse.Length; i++)
		{
			GameObject labelObj = GameObject.Find(string.Format("Label (ItemQuanty-{0})", i));
			if (labelObj == null)
			{
				return;
			}
			UILabel countLabel = labelObj.GetComponent<UILabel>();
			countLabel.text = string.Format("{0}", MyInfo.Instance.GetItemCount(itemUse[i] - 1));
		}
	}

	private void UpdateItem(int nStage)
	{
		for (int i = 0; i < itemUse.Length; i++)
		{
			itemUse[i] = DataManager.instance.itemData.data[nStage].items[i];
		}
		
		int _nItemUse1 = itemUse[0];
		int _nItemUse2 = itemUse[1];
		int _nItemUse3 = itemUse[2];

		GameObject buyButton = GameObject.Find("Button (ItemBuy)");
		GameObject itemBox0 = GameObject.Find("ItemBox-0");
		GameObject itemBoxLock0 = GameObject.Find("ItemBox-Lock-0");
		GameObject itemSpriteObj0 = GameObject.Find("Sprite (Item)-0");
		GameObject itemCountObj0 = GameObject.Find("Label (ItemQuanty-0)");
		if (_nItemUse1 == 0)
		{
			buyButton.SetActive(false);
			itemBox0.SetActive(false);
			itemBoxLock0.SetActive(true);
			this.UpdateItemDesc(-1);
		}
		else
		{
			buyButton.SetActive(true);
			UIEventTrigger buyTrigger = null;
			if (buyButton.GetComponent<UIEventTrigger>() == null)
			{
				buyTrigger = buyButton.AddComponent<UIEventTrigger>();
			}
			else
			{
				buyTrigger = buyButton.GetComponent<UIEventTrigger>();
			}
			if (!buyTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnBuyItem")))
			{
				buyTrigger.onClick.Add(new EventDelegate(this, "OnBuyItem"));
			}
			itemBox0.SetActive(true);
			itemBoxLock0.SetActive(false);
			UIEventTrigger itemBoxTrigger0 = null;
			if (itemBox0.GetComponent<UIEventTrigger>() == null)
			{
				itemBoxTrigger0 = itemBox0.AddComponent<UIEventTrigger>();
			}
			else
			{
				itemBoxTrigger0 = itemBox0.GetComponent<UIEventTrigger>();
			}
			if (!itemBoxTrigger0.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, string.Format("OnItem{0:N0}", _nItemUse1))))
			{
				itemBoxTrigger0.onClick.Add(new EventDelegate(this, string.Format("OnItem{0:N0}", _nItemUse1)));
			}
			UISprite itemSprite0 = itemSpriteObj0.GetComponent<UISprite>();
			string spriteName = string.Format("Item-{0:N0}", _nItemUse1 - 1);
			itemSprite0.spriteName = spriteName;
			UILabel itemCountLabel0 = itemCountObj0.GetComponent<UILabel>();
			itemCountLabel0.text = MyInfo.Instance.GetItemCount(_nItemUse1 - 1).ToString();
		}


		GameObject itemBox1 = GameObject.Find("ItemBox-1");
		GameObject itemBoxLock1 = GameObject.Find("ItemBox-Lock-1");
		GameObject itemSpriteObj1 = GameObject.Find("Sprite (Item)-1");
		GameObject itemCountObj1 = GameObject.Find("Label (ItemQuanty-1)");
		if (_nItemUse2 == 0)
		{
			itemBox1.SetActive(false);
			itemBoxLock1.SetActive(true);
		}
		else
		{
			itemBox1.SetActive(true);
			itemBoxLock1.SetActive(false);
			UIEventTrigger itemBoxTrigger1 = null;
			if (itemBox1.GetComponent<UIEventTrigger>() == null)
			{
				itemBoxTrigger1 = itemBox1.AddComponent<UIEventTrigger>();
			}
			else
			{
				itemBoxTrigger1 = itemBox1.GetComponent<UIEventTrigger>();
			}
			if (!itemBoxTrigger1.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, string.Format("OnItem{0:N0}", _nItemUse2))))
			{
				itemBoxTrigger1.onClick.Add(new EventDelegate(this, string.Format("OnItem{0:N0}", _nItemUse2)));
			}
			UISprite itemSprite1 = itemSpriteObj1.GetComponent<UISprite>();
			string spriteName = string.Format("Item-{0:N0}", _nItemUse2 - 1);
			itemSprite1.spriteName = spriteName;
			UILabel itemCountLabel1 = itemCountObj1.GetComponent<UILabel>();
			itemCountLabel1.text = MyInfo.Instance.GetItemCount(_nItemUse2 - 1).ToString();
		}
		GameObject itemBox2 = GameObject.Find("ItemBox-2");
		GameObject itemBoxLock2 = GameObject.Find("ItemBox-Lock-2");
		GameObject itemSpriteObj2 = GameObject.Find("Sprite (Item)-2");
		GameObject itemCountObj2 = GameObject.Find("Label (ItemQuanty-2)");
		if (_nItemUse3 == 0)
		{
			itemBox2.SetActive(false);
			itemBoxLock2.SetActive(true);
		}
		else
		{
			itemBox2.SetActive(true);
			itemBoxLock2.SetActive(false);
			UIEventTrigger itemBoxTrigger2 = null;
			if (itemBox2.GetComponent<UIEventTrigger>() == null)
			{
				itemBoxTrigger2 = itemBox2.AddComponent<UIEventTrigger>();
			}
			else
			{
				itemBoxTrigger2 = itemBox2.GetComponent<UIEventTrigger>();
			}
			if (!itemBoxTrigger2.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, string.Format("OnItem{0:N0}", _nItemUse3))))
			{
				itemBoxTrigger2.onClick.Add(new EventDelegate(this, string.Format("OnItem{0:N0}", _nItemUse3)));
			}
			UISprite itemSprite2 = itemSpriteObj2.GetComponent<UISprite>();
			string spriteName = string.Format("Item-{0:N0}", _nItemUse3 - 1);
			itemSprite2.spriteName = spriteName;
			UILabel itemCountLabel2 = itemCountObj2.GetComponent<UILabel>();
			itemCountLabel2.text = MyInfo.Instance.GetItemCount(_nItemUse3 - 1).ToString();
		}
	}

	private string UpdateBigBossIcon()
	{
		string result = Loader.StageResourcesLoader.Instance.GetBigBossResourceName(m_nEnterStage - 1, "Prefabs/Mission/Mission-BB-{0}{1}-icon", string.Empty);
		if (result.Equals(string.Empty))
		{
			result = "Prefabs/Mission/Mission-BB-1A-icon";
		}
		return result;
	}

	private void UpdateMission()
	{
		int missionCount = 0;
		bool hasScoreMission = false;
		if (MyInfo.Instance.m_nMissionScore != 0)
		{
			hasScoreMission = true;
			missionCount++;
		}
		if (MyInfo.Instance.m_nMissionBlockCnt_box != 0)
		{
			missionCount++;
		}
		if (MyInfo.Instance.m_nMissionBlockCnt_plate != 0)
		{
			missionCount++;
		}
		string bossSuffix = string.Empty;
		if (1 <= DataManager.instance.bossData.data[m_nEnterStage - 1].Boss1MoveTurn)
		{
			bossSuffix = "-ninja";
		}
		else if (DataManager.instance.bossData.data[m_nEnterStage - 1].Boss1AttactTurn >= 0 && DataManager.instance.bossData.data[m_nEnterStage - 1].Boss1AttactTurn <= 3)
		{
			bossSuffix = "-girl";
		}
		else if (DataManager.instance.bossData.data[m_nEnterStage - 1].Boss1AttactTurn >= 4 && DataManager.instance.bossData.data[m_nEnterStage - 1].Boss1AttactTurn <= 6)
		{
			bossSuffix = string.Empty;
		}
		else if (DataManager.instance.bossData.data[m_nEnterStage - 1].Boss1AttactTurn >= 7)
		{
			bossSuffix = "-mister";
		}
		int mission1Type = DataManager.instance.stageIndexdata.list[m_nEnterStage - 1].mission1Type;
		int mission2Type = DataManager.instance.stageIndexdata.list[m_nEnterStage - 1].mission2Type;
		int mission3Type = DataManager.instance.stageIndexdata.list[m_nEnterStage - 1].mission3Type;
		int mission1Cnt = DataManager.instance.stageIndexdata.list[m_nEnterStage - 1].mission1Cnt;
		int mission2Cnt = DataManager.instance.stageIndexdata.list[m_nEnterStage - 1].mission2Cnt;
		int mission3Cnt = DataManager.instance.stageIndexdata.list[m_nEnterStage - 1].mission3Cnt;
		if (mission1Type != 0)
		{
			missionCount++;
		}
		if (mission2Type != 0)
		{
			missionCount++;
		}
		if (mission3Type != 0)
		{
			missionCount++;
		}
		if (missionCount == 1)
		{
			GameObject icon = GameObject.Find("Icon-1-0");
			string iconName = string.Empty;
			GameObject labelObj = GameObject.Find("Label (Mission)-1-0");
			UILabel label = labelObj.GetComponent<UILabel>();
			if (MyInfo.Instance.m_nMissionBlockCnt_box == 0 && MyInfo.Instance.m_nMissionBlockCnt_plate == 0)
			{
				if (mission1Type == 200)
				{
					iconName = string.Format("Prefabs/Mission/Mission-{0:N0}" + bossSuffix, mission1Type);
				}
				else if (mission1Type == 210)
				{
					iconName = this.UpdateBigBossIcon();
				}
				else
				{
					iconName = string.Format("Prefabs/Mission/Mission-{0:N0}", mission1Type);
				}
				label.text = mission1Cnt.ToString();
			}
			else if (MyInfo.Instance.m_nMissionBlockCnt_plate != 0)
			{
				iconName = "Prefabs/Mission/Dish";
				label.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();
			}
			else
			{
				iconName = "Prefabs/Mission/Box";
				label.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();
			}
			GameObject missionObj = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(iconName));
			missionObj.transform.parent = icon.transform.parent;
			missionObj.transform.localPosition = icon.transform.localPosition;
			missionObj.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else if (missionCount == 2)
		{
			GameObject icon0 = GameObject.Find("Icon-2-0");
			GameObject icon1 = GameObject.Find("Icon-2-1");
			string iconName0 = string.Empty;
			string iconName1 = string.Empty;
			GameObject labelObj0 = GameObject.Find("Label (Mission)-2-0");
			UILabel label0 = labelObj0.GetComponent<UILabel>();
			GameObject labelObj1 = GameObject.Find("Label (Mission)-2-1");
			UILabel label1 = labelObj1.GetComponent<UILabel>();
			if (MyInfo.Instance.m_nMissionBlockCnt_box == 0 && MyInfo.Instance.m_nMissionBlockCnt_plate == 0)
			{
				if (hasScoreMission)
				{
					if (mission1Type == 200)
					{
						iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}" + bossSuffix, mission1Type);
					}
					else if (mission1Type == 210)
					{
						iconName0 = this.UpdateBigBossIcon();
					}
					else
					{
						iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission1Type);
					}
					iconName1 = string.Format("Prefabs/Mission/Mission-Score");
					label0.text = mission1Cnt.ToString();
				}
				else
				{
					if (mission1Type == 200)
					{
						iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}" + bossSuffix, mission1Type);
					}
					else if (mission1Type == 210)
					{
						iconName0 = this.UpdateBigBossIcon();
					}
					else
					{
						iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission1Type);
					}
					iconName1 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission2Type);
					label0.text = mission1Cnt.ToString();
					label1.text = mission2Cnt.ToString();
				}
			}
			else if (MyInfo.Instance.m_nMissionBlockCnt_plate != 0)
			{
				if (mission1Type == 200)
				{
					iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}" + bossSuffix, mission1Type);
				}
				else if (mission1Type == 210)
				{
					iconName0 = this.UpdateBigBossIcon();
				}
				else
				{
					iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission1Type);
				}
				iconName1 = "Prefabs/Mission/Dish";
				label0.text = mission1Cnt.ToString();
				label1.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();
			}
			else
			{
				if (mission1Type == 200)
				{
					iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}" + bossSuffix, mission1Type);
				}
				else if (mission1Type == 210)
				{
					iconName0 = this.UpdateBigBossIcon();
				}
				else
				{
					iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission1Type);
				}
				iconName1 = "Prefabs/Mission/Box";
				label0.text = mission1Cnt.ToString();
				label1.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();
			}
			GameObject missionObj0 = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(iconName0));
			missionObj0.transform.parent = icon0.transform.parent;
			missionObj0.transform.localPosition = icon0.transform.localPosition;
			missionObj0.transform.localScale = new Vector3(1f, 1f, 1f);
			GameObject missionObj1 = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(iconName1));
			missionObj1.transform.parent = icon1.transform.parent;
			missionObj1.transform.localPosition = icon1.transform.localPosition;
			missionObj1.transform.localScale = new Vector3(1f, 1f, 1f);
			if (hasScoreMission)
			{
				UILabel scoreLabel = GameObject.Find("Label Mission-Score").GetComponent<UILabel>();
				scoreLabel.text = MyInfo.Instance.m_nMissionScore.ToString();
			}
		}
		else if (missionCount == 3)
		{
			GameObject icon0 = GameObject.Find("Icon-3-0");
			GameObject icon1 = GameObject.Find("Icon-3-1");
			GameObject icon2 = GameObject.Find("Icon-3-2");
			string iconName0 = string.Empty;
			string iconName1 = string.Empty;
			string iconName2 = string.Empty;
			GameObject labelObj0 = GameObject.Find("Label (Mission)-3-0");
			UILabel label0 = labelObj0.GetComponent<UILabel>();
			GameObject labelObj1 = GameObject.Find("Label (Mission)-3-1");
			UILabel label1 = labelObj1.GetComponent<UILabel>();
			GameObject labelObj2 = GameObject.Find("Label (Mission)-3-2");
			UILabel label2 = labelObj2.GetComponent<UILabel>();
			if (MyInfo.Instance.m_nMissionBlockCnt_box == 0 && MyInfo.Instance.m_nMissionBlockCnt_plate == 0)
			{
				if (hasScoreMission)
				{
					if (mission1Type == 200)
					{
						iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}" + bossSuffix, mission1Type);
					}
					else if (mission1Type == 210)
					{
						iconName0 = this.UpdateBigBossIcon();
					}
					else
					{
						iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission1Type);
					}
					iconName1 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission2Type);
					iconName2 = string.Format("Prefabs/Mission/Mission-Score");
					label0.text = mission1Cnt.ToString();
					label1.text = mission2Cnt.ToString();
				}
				else
				{
					if (mission1Type == 200)
					{
						iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}" + bossSuffix, mission1Type);
					}
					else if (mission1Type == 210)
					{
						iconName0 = this.UpdateBigBossIcon();
					}
					else
					{
						iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission1Type);
					}
					iconName1 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission2Type);
					iconName2 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission3Type);
					label0.text = mission1Cnt.ToString();
					label1.text = mission2Cnt.ToString();
					label2.text = mission3Cnt.ToString();
				}
			}
			else if (MyInfo.Instance.m_nMissionBlockCnt_plate != 0)
			{
				if (mission1Type == 200)
				{
					iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}" + bossSuffix, mission1Type);
				}
				else if (mission1Type == 210)
				{
					iconName0 = this.UpdateBigBossIcon();
				}
				else
				{
					iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission1Type);
				}
				if (MyInfo.Instance.m_nMissionBlockCnt_box != 0)
				{
					iconName1 = "Prefabs/Mission/Box";
					iconName2 = "Prefabs/Mission/Dish";
					label0.text = mission1Cnt.ToString();
					label1.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();
					label2.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();
				}
				else if (hasScoreMission)
				{
					iconName1 = "Prefabs/Mission/Dish";
					iconName2 = string.Format("Prefabs/Mission/Mission-Score");
					label0.text = mission1Cnt.ToString();
					label1.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();
				}
				else
				{
					iconName1 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission2Type);
					iconName2 = "Prefabs/Mission/Dish";
					label0.text = mission1Cnt.ToString();
					label1.text = mission2Cnt.ToString();
					label2.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();
				}
			}
			else
			{
				if (mission1Type == 200)
				{
					iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}" + bossSuffix, mission1Type);
				}
				else if (mission1Type == 210)
				{
					iconName0 = this.UpdateBigBossIcon();
				}
				else
				{
					iconName0 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission1Type);
				}
				if (hasScoreMission)
				{
					iconName1 = "Prefabs/Mission/Box";
					iconName2 = string.Format("Prefabs/Mission/Mission-Score");
					label0.text = mission1Cnt.ToString();
					label1.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();
				}
				else
				{
					iconName1 = string.Format("Prefabs/Mission/Mission-{0:N0}", mission2Type);
					iconName2 = "Prefabs/Mission/Box";
					label0.text = mission1Cnt.ToString();
					label1.text = mission2Cnt.ToString();
					label2.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();
				}
			}
			GameObject missionObj0 = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(iconName0));
			missionObj0.transform.parent = icon0.transform.parent;
			missionObj0.transform.localPosition = icon0.transform.localPosition;
			missionObj0.transform.localScale = new Vector3(1f, 1f, 1f);
			GameObject missionObj1 = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(iconName1));
			missionObj1.transform.parent = icon1.transform.parent;
			missionObj1.transform.localPosition = icon1.transform.localPosition;
			missionObj1.transform.localScale = new Vector3(1f, 1f, 1f);
			GameObject missionObj2 = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(iconName2));
			missionObj2.transform.parent = icon2.transform.parent;
			missionObj2.transform.localPosition = icon2.transform.localPosition;
			missionObj2.transform.localScale = new Vector3(1f, 1f, 1f);
			if (hasScoreMission)
			{
				UILabel scoreLabel = GameObject.Find("Label Mission-Score").GetComponent<UILabel>();
				scoreLabel.text = MyInfo.Instance.m_nMissionScore.ToString();
			}
		}
	}

	private void OnTuto2End()
	{
		this.ShowTuto2(0);
		this.ShowTuto2(3);
	}

	private void ShowItemBuyPopup()
	{
		if (null != this.m_ItemBuyPopup)
		{
			return;
		}
		GameObject popupObj = GameObject.Find("Popup");
		this.m_ItemBuyPopup = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/ItemBuy")) as GameObject);
		this.m_ItemBuyPopup.SetParent(popupObj);
		GameObject closeButton = GameObject.Find("ItemBuyClose");
		UIEventTrigger closeTrigger = null;
		if (closeButton.GetComponent<UIEventTrigger>() == null)
		{
			closeTrigger = closeButton.AddComponent<UIEventTrigger>();
		}
		else
		{
			closeTrigger = closeButton.GetComponent<UIEventTrigger>();
		}
		if (!closeTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnItemBuyClose")))
		{
			closeTrigger.onClick.Add(new EventDelegate(this, "OnItemBuyClose"));
		}
		GameObject buyButton = GameObject.Find("ItemBuyButton");
		UIEventTrigger buyTrigger = null;
		if (buyButton.GetComponent<UIEventTrigger>() == null)
		{
			buyTrigger = buyButton.AddComponent<UIEventTrigger>();
		}
		else
		{
			buyTrigger = buyButton.GetComponent<UIEventTrigger>();
		}
		if (!buyTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnBuyButton")))
		{
			buyTrigger.onClick.Add(new EventDelegate(this, "OnBuyButton"));
		}
		GameObject buy5Button = GameObject.Find("ItemBuyButton5");
		UIEventTrigger buy5Trigger = null;
		if (buy5Button.GetComponent<UIEventTrigger>() == null)
		{
			buy5Trigger = buy5Button.AddComponent<UIEventTrigger>();
		}
		else
		{
			buy5Trigger = buy5Button.GetComponent<UIEventTrigger>();
		}
		if (!buy5Trigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnBuyButton5")))
		{
			buy5Trigger.onClick.Add(new EventDelegate(this, "OnBuyButton5"));
		}
		GameObject myCashObj = GameObject.Find("MyCash");
		UIEventTrigger myCashTrigger = null;
		if (myCashObj.GetComponent<UIEventTrigger>() == null)
		{
			myCashTrigger = myCashObj.AddComponent<UIEventTrigger>();
		}
		else
		{
			myCashTrigger = myCashObj.GetComponent<UIEventTrigger>();
		}
		if (!myCashTrigger.onClick.Exists((EventDelegate value) => value == new EventDelegate(this, "OnRubs")))
		{
			myCashTrigger.onClick.Add(new EventDelegate(this, "OnRubs"));
		}
		UpdateCash();
		MyInfo.Instance.UpdateSound();
	}

	private void UpdateCash()
	{
		GameObject cashLabelObj = GameObject.Find("Label(MyCash)");
		if (null != cashLabelObj)
		{
			UILabel cashLabel = cashLabelObj.GetComponent<UILabel>();
			cashLabel.text = MyInfo.Instance.SaveJewel.ToString();
		}
	}

	private void OnItemBuyClose()
	{
		UnityEngine.Object.Destroy(this.m_ItemBuyPopup);
	}

	private void ShowScreenBlock()
	{
		GameObject popupObj = GameObject.Find("Popup");
		this.m_BlockPopup = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Screen Block")) as GameObject);
		this.m_BlockPopup.SetParent(popupObj);
	}

	private void OnBuyButton()
	{
		UnityEngine.Object.Destroy(this.m_ItemBuyPopup);
		if (MyInfo.Instance.SaveJewel >= ITEM_BUY_PRICE)
		{
			MyInfo.Instance.SaveJewel -= ITEM_BUY_PRICE;
			this.UpdateRubs();
			this.ShowItemBuyResultPopup(true);
			this.SuccessBuyItem(1);
			this.UpdateItemCount();
		}
		else
		{
			this.ShowNeedRubs();
		}
	}

	private void OnBuyButton5()
	{
		UnityEngine.Object.Destroy(this.m_ItemBuyPopup);
		if (MyInfo.Instance.SaveJewel >= 500)
		{
			MyInfo.Instance.SaveJewel -= 500;
			this.UpdateRubs();
			this.ShowItemBuyResultPopup(true);
			this.SuccessBuyItem(5);
			this.UpdateItemCount();
		}
		else
		{
			this.ShowNeedRubs();
		}
	}

	private void OnGUI() { }

	public void OnGamecenterButtonClick()
	{
		if (gamecenterPopup != null)
		{
			return;
		}
		
		gamecenterPopup = Instantiate(Resources.Load("Prefabs/Popup/Game Center_ios", typeof(GameObject))) as GameObject;
		gamecenterPopup.SetParent(anchor.transform.FindChild("Panel (NoneDrag)/Popup"));

		Transform windowTrans = gamecenterPopup.transform.FindChild("Window(Setting)");

		SetGamecenterPopupButtonMsg(windowTrans);

		MyInfo.Instance.UpdateSound();
	}

	public void OnGooglePlayButtonClick()
	{
		if (gamecenterPopup != null)
		{
			return;
		}

		gamecenterPopup = Instantiate(Resources.Load("Prefabs/Popup/Game Center_google", typeof(GameObject))) as GameObject;
		gamecenterPopup.SetParent(anchor.transform.FindChild("Panel (NoneDrag)/Popup"));

		Transform windowTrans = gamecenterPopup.transform.FindChild("Window(Setting)");

		Transform saveButton = windowTrans.FindChild("Button (Save)");
		Transform loadButton = windowTrans.FindChild("Button (Load)");
		Transform achiveButton = windowTrans.FindChild("Button (Achive)");
		Transform rankButton = windowTrans.FindChild("Button (Rank)");

		bool isLogged = Social.localUser.authenticated;

		SetButtonEnabled(saveButton, isLogged);
		SetButtonEnabled(loadButton, isLogged);
		SetButtonEnabled(achiveButton, isLogged);
		SetButtonEnabled(rankButton, isLogged);

		UILabel googleLoginLabel = windowTrans.FindChild("Button (Login)/Background/Label (Bgm)").GetComponent<UILabel>();

		if (isLogged) 
		{
			googleLoginLabel.text = "Sign out with Google";
		}
		else
		{
			googleLoginLabel.text = "Sign in with Google";
		}

		SetGamecenterPopupButtonMsg(windowTrans);
		SetButtonMessage(windowTrans.FindChild("Button (Login)"), this, "OnGooglePlayLoginButtonClick");

		MyInfo.Instance.UpdateSound();
	}

	void OnLoginSuccess()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

		Transform windowTrans = gamecenterPopup.transform.FindChild("Window(Setting)");
		UILabel googleLoginLabel = windowTrans.FindChild("Button (Login)/Background/Label (Bgm)").GetComponent<UILabel>();
		googleLoginLabel.text = "Sign out with Google";

		Transform saveButton = windowTrans.FindChild("Button (Save)");
		Transform loadButton = windowTrans.FindChild("Button (Load)");
		Transform achiveButton = windowTrans.FindChild("Button (Achive)");
		Transform rankButton = windowTrans.FindChild("Button (Rank)");

		SetButtonEnabled(saveButton, true);
		SetButtonEnabled(loadButton, true);
		SetButtonEnabled(achiveButton, true);
		SetButtonEnabled(rankButton, true);
	}

	void OnLogoutSuccess()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		
		Transform windowTrans = gamecenterPopup.transform.FindChild("Window(Setting)");
		UILabel googleLoginLabel = windowTrans.FindChild("Button (Login)/Background/Label (Bgm)").GetComponent<UILabel>();
		googleLoginLabel.text = "Sign in with Google";

		Transform saveButton = windowTrans.FindChild("Button (Save)");
		Transform loadButton = windowTrans.FindChild("Button (Load)");
		Transform achiveButton = windowTrans.FindChild("Button (Achive)");
		Transform rankButton = windowTrans.FindChild("Button (Rank)");

		SetButtonEnabled(saveButton, false);
		SetButtonEnabled(loadButton, false);
		SetButtonEnabled(achiveButton, false);
		SetButtonEnabled(rankButton, false);
	}

	void SetButtonEnabled(Transform buttonObj, bool isEnable)
	{
		BoxCollider col = buttonObj.GetComponent<BoxCollider>();
		col.enabled = isEnable;

		buttonObj.FindChild("Background").gameObject.SetActive(isEnable);
		buttonObj.FindChild("off_blind").gameObject.SetActive(!isEnable);
	}

	void OnGooglePlayLoginButtonClick()
	{
		if (Social.localUser.authenticated)
		{
			GamecenterMgr.Instance.LogOut();
		}
		else
		{
			GamecenterMgr.Instance.Login();
		}
		MyInfo.Instance.UpdateSound();
	}

	void OnLeaderboardButtonClick()
	{
		GamecenterMgr.Instance.ShowLeaderboard();
	}

	void OnAchivementButtonClick()
	{ 
		GamecenterMgr.Instance.ShowAchievement();
	}

	void OnSaveToCloudButtonClick()
	{
		if (cloudPopup != null)
		{
			return;
		}
		
		Transform popupsTransform = GameObject.Find("Popup").transform;

		cloudPopup = GameObject.Instantiate(Resources.Load("Prefabs/Popup/CloudeSavePopup") as GameObject);
		cloudPopup.SetParent(popupsTransform.gameObject);

		Transform buttonContainer = cloudPopup.transform.FindChild("Animation/Button");
		
		UIEventTrigger okButtonTrigger = buttonContainer.FindChild("Button (Yes)").GetComponent<UIEventTrigger>();
		if(!okButtonTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnSaveYesButtonClick")))
		{
			okButtonTrigger.onClick.Add(new EventDelegate(this, "OnSaveYesButtonClick"));
		}

		UIEventTrigger noButtonTrigger = buttonContainer.FindChild("Button (No)").GetComponent<UIEventTrigger>();
		if(!noButtonTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnCloudPopupCloseButtonClick")))
		{
			noButtonTrigger.onClick.Add(new EventDelegate(this, "OnCloudPopupCloseButtonClick"));
		}

		MyInfo.Instance.UpdateSound();
	}

	void OnSaveYesButtonClick()
	{
		if (cloudPopup != null) Destroy(cloudPopup);

		CloudSaveMgr.Instance.Save();
	}

	void OnLoadFromCloudButtonClick()
	{
		Transform popupsTransform = GameObject.Find("Popup").transform;
		
		cloudPopup = GameObject.Instantiate(Resources.Load("Prefabs/Popup/CloudeLoadPopup") as GameObject);
		cloudPopup.SetParent(popupsTransform.gameObject);

		Transform buttonContainer = cloudPopup.transform.FindChild("Animation/Button");

		UIEventTrigger okButtonTrigger = buttonContainer.FindChild("Button (Yes)").GetComponent<UIEventTrigger>();
		if(!okButtonTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnLoadYesButtonClick")))
		{
			okButtonTrigger.onClick.Add(new EventDelegate(this, "OnLoadYesButtonClick"));
		}

		UIEventTrigger noButtonTrigger = buttonContainer.FindChild("Button (No)").GetComponent<UIEventTrigger>();
		if(!noButtonTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnCloudPopupCloseButtonClick")))
		{
			noButtonTrigger.onClick.Add(new EventDelegate(this, "OnCloudPopupCloseButtonClick"));
		}

		MyInfo.Instance.UpdateSound();
	}

	void OnLoadYesButtonClick()
	{
		if (cloudPopup != null) Destroy(cloudPopup);

		loadingCutObj = Instantiate(Resources.Load("Prefabs/Popup/LoadingCut", typeof(GameObject))) as GameObject;

		loadingCutObj.transform.parent = anchor.transform.FindChild("Panel (NoneDrag)/Popup");
		
		CloudSaveMgr.Instance.loadingSuccessCallback += OnDataLoadedComplete;
		CloudSaveMgr.Instance.loadingFailedCallback += OnDataLoadedFailed;
		CloudSaveMgr.Instance.Load();
	}

	void OnCloudPopupCloseButtonClick()
	{
		if (cloudPopup != null) Destroy(cloudPopup);
	}

	void OnDataLoadedComplete()
	{
		Debug.Log("LOADING SUCCESS");
		CloudSaveMgr.Instance.loadingSuccessCallback -= OnDataLoadedComplete;
		CloudSaveMgr.Instance.loadingFailedCallback -= OnDataLoadedFailed;
	}

	void OnDataLoadedFailed()
	{
		if (loadingCutObj != null)
		{
			Destroy(loadingCutObj);
			loadingCutObj = null;

			Debug.Log("LOADING FAILED");
		}

		CloudSaveMgr.Instance.loadingSuccessCallback -= OnDataLoadedComplete;
		CloudSaveMgr.Instance.loadingFailedCallback -= OnDataLoadedFailed;
	}

	void OnGamcenterPopupCloseButtonClick()
	{
		if (gamecenterPopup == null) { return; }

		if (Application.platform == RuntimePlatform.Android)
		{
			GamecenterMgr.Instance.loginCallback -= OnLoginSuccess;
			GamecenterMgr.Instance.logoutCallback -= OnLogoutSuccess;
		}

		Destroy(gamecenterPopup);
		gamecenterPopup = null;
	}

	void SetGamecenterPopupButtonMsg(Transform windowTrans)
	{
		SetButtonMessage(windowTrans.FindChild("Button (CloseSetting)"), this, "OnGamcenterPopupCloseButtonClick");
		SetButtonMessage(windowTrans.FindChild("Button (Save)"), this, "OnSaveToCloudButtonClick");
		SetButtonMessage(windowTrans.FindChild("Button (Load)"), this, "OnLoadFromCloudButtonClick");
		SetButtonMessage(windowTrans.FindChild("Button (Achive)"), this, "OnAchivementButtonClick");
		SetButtonMessage(windowTrans.FindChild("Button (Rank)"), this, "OnLeaderboardButtonClick");
	}

	void SetButtonMessage(Transform button, MonoBehaviour target, string funcName)
	{
		UIEventTrigger uiEvent = button.gameObject.GetComponent<UIEventTrigger>();
		if (!uiEvent.onClick.Exists(value => value == new EventDelegate(target, funcName)))
		{
			uiEvent.onClick.Add(new EventDelegate(this, funcName));
		}
	}
}
