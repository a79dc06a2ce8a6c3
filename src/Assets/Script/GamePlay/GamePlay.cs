/*
 * Runs one stage of a match-puzzle board and holds the shared state that the other methods of this
 * partial class read and write. Awake publishes the singleton Instance and creates the
 * MissionManager. Start then reads the stage index from MyInfo, loads that stage's move limit,
 * grades, missions, bosses, vaccine, shield and bonus settings from DataManager into the public
 * fields, picks a bonus-turn pet, starts the level and begins the first tutorial and the timer
 * coroutine. After that, popups and tutorial steps move forward through NGUI click triggers and
 * tween callbacks that call the OnMissionClose and OnTuto…End handlers by method name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour {
	private const int	ITEM_BUY_PRICE			= 100;
	public GameObject	m_Back1;
	public GameObject	m_Back2;
	public GameObject	m_Back3;
	/// <summary>
	/// Static, so its value is shared by every GamePlay instance and survives scene reloads.
	/// </summary>
	public static bool	isTesting				= false;
	public int			currentLevel;
	//full
	public int			m_nBigBoss1Attack1Turn_full;
	public int			m_nBigBoss1Attack2Turn_full;
	public int			m_nBigBoss1Attack3Turn_full;
	//half
	public int			m_nBigBoss1Attack1Turn_half;
	public int			m_nBigBoss1Attack2Turn_half;
	public int			m_nBigBoss1Attack3Turn_half;
	//qua
	public int			m_nBigBoss1Attack1Turn_qua;
	public int			m_nBigBoss1Attack2Turn_qua;
	public int			m_nBigBoss1Attack3Turn_qua;
	//full
	public int			m_nBigBoss1Attack1Type_full;
	public int			m_nBigBoss1Attack2Type_full;
	public int			m_nBigBoss1Attack3Type_full;
	//half
	public int			m_nBigBoss1Attack1Type_half;
	public int			m_nBigBoss1Attack2Type_half;
	public int			m_nBigBoss1Attack3Type_half;
	//qua
	public int			m_nBigBoss1Attack1Type_qua;
	public int			m_nBigBoss1Attack2Type_qua;
	public int			m_nBigBoss1Attack3Type_qua;
	/// <summary>
	/// Set in Start from snackMaxCr; it is the upper bound for the random bonus-turn pet number,
	/// which runs from 1 to this value.
	/// </summary>
	public int			m_nMaxCnt;
	/// <summary>
	/// The mission type and count fields are copied in Start from the stageIndexdata entry for
	/// currentLevel.
	/// </summary>
	public int			nMission1;
	public int			nMission2;
	public int			nMission3;
	public int			nMission1Cnt;
	public int			nMission2Cnt;
	public int			nMission3Cnt;
	public int			m_VaccineCnt1;
	public int			m_VaccineCnt2;
	/// <summary>
	/// Grade score thresholds from gradeData for the current stage.
	/// </summary>
	public int			m_nCheckGrade1;
	public int			m_nCheckGrade2;
	public int			m_nCheckGrade3;
	public int			m_nBossDamage;
	public int			m_nFailCnt;
	public int			m_blockitemrate;
	public int			m_boomitemrate;
	public int			m_boomitemcnt;
	public int			m_flowerattack;
	public int			m_flowerheal;
	public int			m_shieldcounter1;
	public int			m_shieldcounter2;
	public int			m_shieldcounter3;
	public float		_fMx					= 0f;
	public float		_fMy					= 0f;
	public bool			m_IsMakeChoco;
	public bool			m_IsMakeBossAttack;
	public bool			m_IsMakeBossMove;
	public bool			IsEnd					= false;
	public bool			isBlockedInput			= false;
	public bool			IsItemUse				= false;
	public bool			IsItemUse2				= false;
	public bool			m_IsBonusTime			= false;
	public bool			IsCheckBossAttack;
	public bool			IsCheckBossMove;
	public bool			IsCheckDUnicon			= false;
	public bool			isnotOption				= false;
	public GameObject	spriteNoMatchMore;
	public UILabel		scoreLabel;
	public UILabel		moveNumber;
	public UILabel		moveText;
	public UILabel		InfiniteMoveText;
	public GameObject	clockIcon;
	public GameObject	moveIcon;
	public int			shieldid;

	/// <summary>
	/// Defaults to chocolate and is only a serialized starting value.
	/// </summary>
	public ItemType m_TestItemType = ItemType.Item_Chocolate;
	public Item selectedItem;
	public GameState currentState = GameState.Wait;
	public MissionManager missionManager;
	private GameObject	m_TutorialPopup;
	private GameObject	m_ClearPopup;
	private GameObject	m_FailPopup;
	private GameObject	m_RevivalPopup;
	private GameObject	m_MissionPopup;
	private GameObject	m_MissionCheck1;
	private GameObject	m_MissionCheck2;
	private GameObject	m_MissionCheck3;
	private GameObject	m_BonusTurnPet;
	private GameObject	m_BossHpProgress; //HP-Bar 1
	private GameObject	m_Boss2HpProgress; //HP-Bar 2
	private GameObject	m_Boss3HpProgress; //HP-Bar 3
	private GameObject	m_BigBossHpProgress; //HP-Bar Big
	public List<int>	m_nSpecialItems = new List<int>();
	private GameObject	m_BuyFailPopup;
	private GameObject	m_GradeLevel;
	private GameObject	m_ExitPopup;
	private GameObject	m_ItemChoice;
	private GameObject	m_ScreenBlock;
	private GameObject	m_PlayItem1;
	private GameObject	m_ItemBuyResultPopup;
	private GameObject	m_MissionTutoObj;
	private GameObject	m_RanMakeSItem;
	private GameObject	m_BonusPopup;
	/// <summary>
	/// Holds one entry per item slot; Start copies the first three item values from itemData for
	/// the current stage, so that data must have at least three entries.
	/// </summary>
	private int[]		itemUse = new int[3];
	/// <summary>
	/// Starts at -1, which lies outside any valid list or array index.
	/// </summary>
	private int			m_nSelItemIdx = -1;
	//직선
	private int			m_nDcsRow1 = -1;
	private int			m_nDcsCol1 = -1;
	private int			m_nDcsRow2 = -1;
	private int			m_nDcsCol2 = -1;
	//item1
	private int			m_nItem1Row = -1;
	private int			m_nItem1Col = -1;
	private bool		m_IsUpdateBreak;
	private bool		IsItem1Use				= false;
	private bool		IsItem1Use2				= false;
	//item2
	private bool		IsItem2Use1				= false;
	private bool		IsItem2Use2				= false;
	//item4
	private bool		IsItem4Use				= false;
	//item5
	private bool		IsItem5Use				= false;
	//Bonus Turn
	private bool		m_IsCheckUpdateBonusTurn;
	private Vector2		moveDirection			= Vector2.zero;
	public float		timeHintNextMove		= 3f;
	
	
	//Boss Click Attack
	//initial pos
	public int			m_nBigBoss1Row			= -1;
	public int			m_nBigBoss1Col			= -1;

	public int			m_nBigBoss2Row			= -1;
	public int			m_nBigBoss2Col			= -1;

	public int			m_nBigBoss3Row			= -1;
	public int			m_nBigBoss3Col			= -1;

	public int			m_nBigBoss4Row			= -1;
	public int			m_nBigBoss4Col			= -1;

	public int			m_nStartBoss1Row		= -1;
	public int			m_nStartBoss1Col		= -1;

	public int			m_nStartBoss2Row		= -1;
	public int			m_nStartBoss2Col		= -1;

	public int			m_nStartBoss3Row		= -1;
	public int			m_nStartBoss3Col		= -1;

	// boss life
	public int			m_nBoss1DataLife		= 1;
	public int			m_nBoss1Life			= 1;
	public int			m_nBoss1AttackTurn		= 1;

	public int			m_nBoss2DataLife		= 1;
	public int			m_nBoss2Life			= 1;
	public int			m_nBoss2AttackTurn		= 1;

	public int			m_nBoss3DataLife		= 1;
	public int			m_nBoss3Life			= 1;
	public int			m_nBoss3AttackTurn		= 1;

	/// <summary>
	/// Replaced in Start by bigBossLife from bigbossData.
	/// </summary>
	public int			m_nBigBoss1DataLife		= 1;
	public int			m_nBigBoss1Life			= 1;

	/// <summary>
	/// The move-turn values are replaced in Start from bossData.
	/// </summary>
	public int			m_nBoss1MoveTurn		= 1;
	public int			m_nBoss2MoveTurn		= 1;
	public int			m_nBoss3MoveTurn		= 1;

	public int			buringTimeHour			= 12;
	
	private int			m_nCheckBoss1AttackTurn;
	private int			m_nCheckBoss2AttackTurn;
	private int			m_nCheckBoss3AttackTurn;

	private int			m_nCheckBigBoss1Attack1Turn;
	private int			m_nCheckBigBoss1Attack2Turn;
	private int			m_nCheckBigBoss1Attack3Turn;

	private int			m_nCheckBoss1MoveTurn;
	private int			m_nCheckBoss2MoveTurn;
	private int			m_nCheckBoss3MoveTurn;

	private int			m_nMaxGrade;

	private List<Item>	m_BonusSpecialItems		= new List<Item>(); //보너스 턴 스페셜 아이템들
	private List<Item>	m_BonusLineRowItems		= new List<Item>(); //보너스 턴 라인, 로우 아이템들
	private List<Item>	m_BonusLineColItems		= new List<Item>(); //보너스 턴 라인, 컬럼 아이템들
	private List<Item>	m_BonusAreaItems		= new List<Item>(); //보너스 턴 경계선 아이템들
	List			 <Square> ChocoItems		= new List<Square>(); //초코블럭들
	List			 <Square> ChocoplateItems	= new List<Square>(); //초코플레이트
	List			 <Square> RanMoveItems		= new List<Square>();
	private int			m_nBonusTurnPet;
	GameObject			m_ItemBuyPopup;
	private GameObject	m_CashShopPopup;
	public GameObject	m_Screen;
	private bool		IsCheckLineElec1;
	private bool		IsCheckLineElec2;
	private bool		m_IsBonusEnd;
	private bool		IsCheckLineASpecial;
	private bool		IsCheckLineBSpecial;
	private int			nShowScoreIdx;
	/// <summary>
	/// Starts equal to the public timeHintNextMove default of 3 seconds.
	/// </summary>
	private float		_timeHintNextMove		= 3f;
	private int			m_nItem3TurnCnt;
	private bool		IsShowTuto33			= false;
	private bool		IsShowTuto34			= false;
	private int			m_nSkill;
	private int			nPerBonus;
	private int			nBonusTurnCnt;
	/// <summary>
	/// The default of 10 holds only until Start loads NMaxCnt from bonusTrunData.
	/// </summary>
	private int			nBonusTurnMaxCnt		= 10;
	/// <summary>
	/// Both flags start true and are not changed by the code in this file.
	/// </summary>
	private bool		ishalfbigbosslife		= true;
	private bool		isquabigbosslife		= true;
	/// <summary>
	/// Three stage numbers kept in one array; the values are stored as they are.
	/// </summary>
	public int[]		eventStageNum			= new int[3]{50, 100, 200};
	int					m_nClearNum;
	[SerializeField] private GameObject star1;
	[SerializeField] private GameObject star2;
	public int			bossCnt = 0;

	//Making pictures(worldmap)
	public string ScreenshotName = "screenshot.png";
	private int boss1row = -1;
	private int boss1col = -1;
	private int boss2row = -1;
	private int boss2col = -1;
	private int boss1moverow = -1;
	private int boss1movecol = -1;
	private int boss2moverow = -1;
	private int boss2movecol = -1;
	List<Square> bossAttacklist		= new List<Square>(); //보스공격아이템들
	List<Square> doublelinebosslist	= new List<Square>(); //더블라인블럭들
	List<Square> doublecolorlist	= new List<Square>();

	// 캐쉬 온리 ads
	private GameObject adsBgObject = null;
	
	// 정글의 법칙 스테이지 팝업
	private GameObject clickJackpotPopup = null;
	
	private bool ishellitem = false;
	public int m_limitAmount;
	private bool m_IsInfinite;

	private bool	m_IsBossHahaSound1 = false;
	private bool	m_IsBossHahaSound2 = false;
	private bool	m_IsBossHahaSound3 = false;
	private bool	m_IsBigBossHahaSound = false;
	private float secondTimer = 0.0f;
	public int		m_nBigBossCnt;
	public bool		IsTimeBreakCheck;
	private bool	doublecolorfinishani = false;

	private List<GameObject> missionlist	= new List<GameObject> ();
	public int		m_nNoMoreMatchCheckCnt	= 0;
	public bool		m_IsMoveCheck			= false;
	public bool		m_IsStartTime			= false;
	private bool	isOption				= false;
	private bool	isonce50hp				= false;
	private bool	isonce25hp				= false;
	public bool		enableOption			= true;
	private bool	ischeckcombine			= false;
	public bool		isFindHint				= false;
	public float	findHintDelayTime;
	private bool	isReGen					= false;
	private float	regenDelayTime;
	public bool		onBoss1Damage;
	public bool		onBoss1Stun;
	public int		onBoss1DamageCnt;
	public bool		onBoss2Damage;
	public bool		onBoss2Stun;
	public int		onBoss2DamageCnt;
	public bool		onBoss3Damage;
	public bool		onBoss3Stun;
	public int		onBoss3DamageCnt;
	public bool		checkflowerA;
	public bool		checkflowerH;
	
	// 배경 산에 쿠킹몹 넘버
	[SerializeField] private GameObject BlockNumber_3_1;
	[SerializeField] private GameObject BlockNumber_3_2;
	[SerializeField] private GameObject BlockNumber_3_3;
	[SerializeField] private GameObject BlockNumber_2_1;
	[SerializeField] private GameObject BlockNumber_2_2;
	[SerializeField] private GameObject BlockNumber_1_1;
	private GameObject bossAliveObj;
	private GameObject bossDeadObj;
	/// <summary>
	/// Set in Awake. Start reads the shield data through Instance.currentLevel, which works because
	/// Unity runs Awake on this object before its Start.
	/// </summary>
	public static GamePlay Instance;
	
	
	//Warp
	public static GameObject m_WarpEff1;
	public static GameObject m_WarpEff2;
	
	//Particle
	public static GameObject m_ParticleEff1;
	public static GameObject m_ParticleEff2;
	
	private Item m_UseMoveItem;

	/// <summary>
	/// Because the last GamePlay to wake overwrites Instance, only one should be alive at a time. A
	/// new MissionManager is created for each stage.
	/// </summary>
	private void Awake() {
		Instance = this;
		missionManager = new MissionManager();
	}

	/// <summary>
	/// Shows the ad, then yields once so the coroutine ends on the next frame.
	/// </summary>
	IEnumerator ShowClearAds() {
		WechatManager.getInstance.ShowAds();
		yield return null;
	}

	/// <summary>
	/// Shows the device activity indicator and the ad background for a fixed 10 seconds and then
	/// hides both, whatever the ad is doing meanwhile.
	/// </summary>
	IEnumerator OnAdsBGOnOff() {
		Handheld.StartActivityIndicator ();
		adsBgObject.SetActive (true);
		yield return new WaitForSeconds (10);
		Handheld.StopActivityIndicator ();
		adsBgObject.SetActive (false);
	}
	
	/// <summary>
	/// Destroys the jackpot popup and clears the field so a later check against null sees that it
	/// is gone.
	/// </summary>
	private void OnJackpotPopupCloseButtonClick() {
		Destroy( clickJackpotPopup);
		clickJackpotPopup = null;
	}
	
	/// <summary>
	/// Only empties the lists and drops the popup references; it does not destroy the popup objects
	/// themselves.
	/// </summary>
	private void OnDestroy()
	{

		m_nSpecialItems.Clear ();
		selectedItem=null;
		hintItems.Clear ();
		m_TutorialPopup=null;
		m_ClearPopup=null;
		m_FailPopup=null;
		m_RevivalPopup=null;
		m_MissionPopup=null;
		m_MissionCheck1=null;
		m_MissionCheck2=null;
		m_MissionCheck3=null;
		m_BonusTurnPet=null;
		m_BossHpProgress=null;
		m_Boss2HpProgress=null;
		m_Boss3HpProgress=null;
		m_BuyFailPopup=null;
		m_GradeLevel=null;
		m_ExitPopup=null;
		m_ItemChoice=null;
		m_ScreenBlock=null;
		m_PlayItem1=null;
		m_ItemBuyResultPopup=null;
		m_MissionTutoObj=null;
		m_RanMakeSItem=null;
		m_BonusPopup=null;
		m_UseMoveItem=null;
	}
	
	/// <summary>
	/// Cleared in OnDestroy along with the other lists.
	/// </summary>
	public List<Item> hintItems = new List<Item> ();

	//미션 팝업
	void AddMissionPopup()
	{
		// GameObject.Find returns only active objects, so the "Popup" parent must exist and be
		// active when this runs.
		GameObject obj = GameObject.Find("Popup");
		
		// Does nothing if a mission popup already exists, so calling it twice creates only one
		// popup.
		if(null == m_MissionPopup)
		{
			m_MissionPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/ShowMission"));
			
			m_MissionPopup.SetParent(obj);
			
			Animation anim = m_MissionPopup.GetComponentInChildren<Animation>();
			anim.Play("NoMatchMore");
			
			// The one-second TweenTransform calls OnMissionClose by name when it finishes, so the
			// popup closes on its own even if the player never clicks.
			TweenTransform tween = m_MissionPopup.AddComponent<TweenTransform>();
			tween.eventReceiver = this.gameObject;
			tween.callWhenFinished = "OnMissionClose";
			tween.duration = 1f;
			tween.ignoreTimeScale = false;

			GameObject popObj = GameObject.Find ("ShowMissionPop");
			UIEventTrigger eventTrigger = null;
			
			// Reuses an existing UIEventTrigger on "ShowMissionPop" or adds one, so repeated setup
			// never stacks a second trigger component.
			if (popObj.GetComponent<UIEventTrigger> () == null) {
				eventTrigger = popObj.AddComponent<UIEventTrigger> ();			
			} else {
				eventTrigger = popObj.GetComponent<UIEventTrigger> ();
			}
			
			// Adds the click handler only when onClick has no entry that compares equal to a new
			// delegate for the same target and method.
			if (!eventTrigger.onClick.Exists (value => value == new EventDelegate (this, "OnMissionClose"))) {
				eventTrigger.onClick.Add (new EventDelegate (this, "OnMissionClose"));
			}
		}
		
		MyInfo.Instance.UpdateSound ();
	}
	
	/// <summary>
	/// Can be reached from the tween callback or from a click. It destroys the popup and then
	/// starts the guide that belongs to the zero-based stage index.
	/// </summary>
	void OnMissionClose()
	{
		Destroy(m_MissionPopup);
		// Stage indices are zero-based: index 2 is shown to the player as level 3, because the
		// labels in Start display currentLevel + 1.
		int nowStage = MyInfo.Instance.m_nStage;
		
		//Guide Popup Tuto 0 = 레벨 0의 가이드 팝업
		if(nowStage == 0)
		{
			AddTutorialPopup(1, 1, false); //다음 단계인 레벨1의 가이드 팝업 튜토 1 보여줌
		}
		
		//Tuto - Line + Line
		if(nowStage == 2)
		{
			// Each tutorial for stages 2 to 5 starts only if no mission tutorial object exists
			// yet, which keeps a second close from starting it twice.
			if(null == m_MissionTutoObj)
			{
				ShowTuto4(1);
			}
		}
		//Tuto - Line + Area (가로줄 + 경찰차)
		else if(nowStage == 3)
		{
			if(null == m_MissionTutoObj)
			{
				ShowTuto5(1);
			}
		}
		//Tuto - Area + Area
		else if(nowStage == 4)
		{
			if(null == m_MissionTutoObj)
			{
				ShowTuto6(1);
			}
		}
		else if(nowStage == 5)
		{
			if(null == m_MissionTutoObj)
			{
				ShowTuto7(1);
			}
		}
	}
	
	void Start()
	{
		// Clears the popup stack left over from an earlier scene before any popup of this stage is
		// opened.
		MyInfo.Instance.popupstack.Clear();
		
		m_limitAmount = LevelData.limitAmount;
		// A limit of -1 means the stage has unlimited moves. In that case the move number is
		// hidden and m_IsInfinite is set; otherwise the label for unlimited moves is hidden
		// instead.
		if (m_limitAmount == -1) {
			moveNumber.enabled = false;
			m_IsInfinite = true;
		} else {
			InfiniteMoveText.enabled = false;
		}

		m_Back1.SetActive(false);
		m_Back2.SetActive(false);
		m_Back3.SetActive(false);

		// Chooses one of three backgrounds by stage index: above 599 uses Back3, 300 to 599 uses
		// Back2, and anything lower uses Back1. For example, index 450 fails the first test,
		// passes 299 < 450, and gets Back2.
		if ( 599 < MyInfo.Instance.m_nStage) {
			m_Back3.SetActive(true);
		} else if (299 < MyInfo.Instance.m_nStage) {
			m_Back2.SetActive(true);
		} else {
			m_Back1.SetActive(true);
		}

		// Any device whose model name contains "iPad" gets an orthographic camera size of 1.
		if (SystemInfo.deviceModel.Contains ("iPad")) { //아이패드용
			Camera.main.orthographicSize = 1f;
		}
		
		MyInfo.Instance.m_nTutoCnt = 0;
		MyInfo.Instance.m_IsNext = false;
		
		// The mission popup opens before currentLevel is assigned; it reads the stage only later,
		// in OnMissionClose, from MyInfo.
		AddMissionPopup();

		currentLevel = MyInfo.Instance.m_nStage;

		isonce50hp = false;
		isonce25hp = false;

		GameObject obj = GameObject.Find("NowStage");
		UILabel nowStage = obj.GetComponent<UILabel>();
		nowStage.text = (currentLevel+1).ToString();

		// Every lookup below is indexed by currentLevel, so each DataManager table must have an
		// entry for this stage index or the lookup throws.
		for(int i = 0; i < itemUse.Length; i++)
		{
			itemUse[i] = DataManager.instance.itemData.data[currentLevel].items[i];
		}
		
		GameObject gameobj = GameObject.Find("StageNumber");
		UILabel stagenumber = gameobj.GetComponent<UILabel>();
		stagenumber.text = (currentLevel+1).ToString();
		
		// ishellitem is set only on stage index 1 when SaveTuto2 is still 0.
		if(currentLevel == 1 && MyInfo.Instance.SaveTuto2 == 0)
		{
			ishellitem = true;
		}
		
		// In Moves mode the move icon and a moves label are shown; every other mode shows the
		// clock and a time label. Language value 2 selects the Chinese text.
		if(LevelData.mode == GameMode.Moves) {
			clockIcon.SetActive(false);
			moveIcon.SetActive(true);
			if(MyInfo.Instance.SaveLanguage == 2) {
				moveText.text = "步数";
			}
			else
				moveText.text = "MOVES";
		}
		else {
			clockIcon.SetActive(true);
			moveIcon.SetActive(false);
			if(MyInfo.Instance.SaveLanguage == 2) {
				moveText.text = "时间";
			}
			else
				moveText.text = "TIME";
		}
		
		// Called before the grade, mission and boss data below are loaded, so UpdateItem cannot
		// rely on those fields yet.
		UpdateItem(currentLevel);
		
		m_nCheckGrade1		= DataManager.instance.gradeData.data[currentLevel].Grade1;
		m_nCheckGrade2		= DataManager.instance.gradeData.data[currentLevel].Grade2;
		m_nCheckGrade3		= DataManager.instance.gradeData.data[currentLevel].Grade3;
		// Used as the divisor in UpdateGradeProgress.
		m_nMaxGrade			= DataManager.instance.gradeData.data[currentLevel].MaxGrade;
		nBonusTurnMaxCnt	= DataManager.instance.bonusTrunData.data[currentLevel].NMaxCnt;
		m_nMaxCnt = DataManager.instance.stageIndexdata.list [currentLevel].snackMaxCr;
		
		nMission1		= DataManager.instance.stageIndexdata.list[currentLevel].mission1Type; // 획득 x
		nMission2		= DataManager.instance.stageIndexdata.list[currentLevel].mission2Type;
		nMission3		= DataManager.instance.stageIndexdata.list[currentLevel].mission3Type;
		
		nMission1Cnt	= DataManager.instance.stageIndexdata.list[currentLevel].mission1Cnt;
		nMission2Cnt	= DataManager.instance.stageIndexdata.list[currentLevel].mission2Cnt;
		nMission3Cnt	= DataManager.instance.stageIndexdata.list[currentLevel].mission3Cnt;

		m_nBoss1DataLife		= DataManager.instance.bossData.data[currentLevel].Boss1Life;
		m_nBoss1AttackTurn		= DataManager.instance.bossData.data[currentLevel].Boss1AttactTurn;
		m_nBoss1MoveTurn		= DataManager.instance.bossData.data[currentLevel].Boss1MoveTurn;

		m_nBoss2DataLife		= DataManager.instance.bossData.data[currentLevel].Boss2Life;
		m_nBoss2AttackTurn		= DataManager.instance.bossData.data[currentLevel].Boss2AttactTurn;
		m_nBoss2MoveTurn		= DataManager.instance.bossData.data[currentLevel].Boss2MoveTurn;

		m_nBoss3DataLife		= DataManager.instance.bossData.data[currentLevel].Boss3Life;
		m_nBoss3AttackTurn		= DataManager.instance.bossData.data[currentLevel].Boss3AttactTurn;
		m_nBoss3MoveTurn		= DataManager.instance.bossData.data[currentLevel].Boss3MoveTurn;

		m_nBigBoss1DataLife		= DataManager.instance.bigbossData.data[currentLevel].bigBossLife;
		//full
		m_nBigBoss1Attack1Turn_full		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack1Turn_full;
		m_nBigBoss1Attack2Turn_full		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack2Turn_full;
		m_nBigBoss1Attack3Turn_full		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack3Turn_full;
		//half
		m_nBigBoss1Attack1Turn_half		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack1Turn_half;
		m_nBigBoss1Attack2Turn_half		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack2Turn_half;
		m_nBigBoss1Attack3Turn_half		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack3Turn_half;
		//qua
		m_nBigBoss1Attack1Turn_qua		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack1Turn_qua;
		m_nBigBoss1Attack2Turn_qua		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack2Turn_qua;
		m_nBigBoss1Attack3Turn_qua		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack3Turn_qua;
		//full
		m_nBigBoss1Attack1Type_full		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack1Type_full;
		m_nBigBoss1Attack2Type_full		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack2Type_full;
		m_nBigBoss1Attack3Type_full		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack3Type_full;
		//half
		m_nBigBoss1Attack1Type_half		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack1Type_half;
		m_nBigBoss1Attack2Type_half		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack2Type_half;
		m_nBigBoss1Attack3Type_half		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack3Type_half;
		//qua
		m_nBigBoss1Attack1Type_qua		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack1Type_qua;
		m_nBigBoss1Attack2Type_qua		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack2Type_qua;
		m_nBigBoss1Attack3Type_qua		= DataManager.instance.bigbossData.data[currentLevel].bigBossAtttack3Type_qua;

		m_VaccineCnt1 = DataManager.instance.vaccineData.data[currentLevel].VaccineCnt1;
		m_VaccineCnt2 = DataManager.instance.vaccineData.data[currentLevel].VaccineCnt2;
		
		m_blockitemrate=DataManager.instance.vaccineData.data[currentLevel].BlockItemRate;
		m_boomitemrate=DataManager.instance.vaccineData.data[currentLevel].BoomItemRate;
		
		m_boomitemcnt=DataManager.instance.vaccineData.data[currentLevel].BoomItemCnt;
		
		m_flowerattack=DataManager.instance.vaccineData.data[currentLevel].FlowerAttack;
		m_flowerheal=DataManager.instance.vaccineData.data[currentLevel].FlowerHeal;

		// Reads through GamePlay.Instance rather than this; both refer to the same object once
		// Awake has run.
		m_shieldcounter1=DataManager.instance.shieldData.data[GamePlay.Instance.currentLevel].shield1;
		m_shieldcounter2=DataManager.instance.shieldData.data[GamePlay.Instance.currentLevel].shield2;
		m_shieldcounter3=DataManager.instance.shieldData.data[GamePlay.Instance.currentLevel].shield3;
		
		// The integer Random.Range excludes its upper bound, so nRan runs from 0 to m_nMaxCnt - 1
		// and the pet number from 1 to m_nMaxCnt. With m_nMaxCnt = 4 the pet can be 1 to 4; with 0
		// or 1 it is always 1.
		int nRan = UnityEngine.Random.Range(0, m_nMaxCnt);
		m_nBonusTurnPet = nRan+1;
		GameObject obj2 = GameObject.Find("Bonus Turn (Pet)");
		
		// The N0 format writes the number with no decimals, so pet 3 loads
		// "Prefabs/BounsTrun/Pet-3".
		string strFileName = string.Format("Prefabs/BounsTrun/Pet-{0:N0}", m_nBonusTurnPet);
		m_BonusTurnPet = (GameObject)Instantiate(Resources.Load(strFileName));
		// The pet is parented under "Bonus Turn (Pet)" and reset to a local position of zero and a
		// scale of one so it sits exactly on that anchor.
		m_BonusTurnPet.transform.parent = obj2.transform;
		m_BonusTurnPet.transform.localPosition =    new Vector3(0f, 0f, 0);
		m_BonusTurnPet.transform.localScale =       new Vector3(1f, 1f, 1f);
		
		// The level is built before the first tutorial step is shown, and the click hook on
		// "Fx-Circle" is looked up after ShowTuto3(1).
		StartLevel(currentLevel);
		
		ShowTuto3(1);
		
		GameObject boardObj = GameObject.Find("Fx-Circle");
		if(null != boardObj) {
			UIEventTrigger eventTrigger = null;
			// Reuses an existing trigger or adds one, then registers OnTuto31End only once, so a
			// click on the circle moves on to tutorial step 2.
			if(boardObj.GetComponent<UIEventTrigger>() == null) {
				eventTrigger = boardObj.AddComponent<UIEventTrigger>();
			}
			else {
				eventTrigger = boardObj.GetComponent<UIEventTrigger>();
			}
			
			if(!eventTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnTuto31End"))){
				eventTrigger.onClick.Add(new EventDelegate(this, "OnTuto31End"));
			}
		}
		
		// Started by its string name with a 10-second argument, so it can later be stopped by that
		// same name.
		StartCoroutine("OnTimeCheck", 10f);
		
		MyInfo.Instance.UpdateSound();
	}
	
	void UpdateTopUiAni()
	{
		// Enables and replays the animation on the active "TopUi-Ani" object.
		GameObject obj = GameObject.Find("TopUi-Ani");
		Animation ani = obj.GetComponent<Animation>();
		ani.enabled = true;
		ani.Play();
	}
	
	/// <summary>
	/// After the delay, picks a random cell with x from 0 to 8 and y from 0 to 9, since Range
	/// excludes its upper bound. If that cell has an item with an object, it fires
	/// LineDoubleSpecial on it; otherwise it tries again every 0.2 seconds, so it keeps retrying as
	/// long as no such cell is found.
	/// </summary>
	IEnumerator OnTestShot(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		int _nRanX = UnityEngine.Random.Range(0, 9);
		int _nRanY = UnityEngine.Random.Range(0, 10);
		
		Square _TestSquare = Map.Instance.GetSquare(_nRanX, _nRanY);
		
		if(_TestSquare != null && _TestSquare.item != null && null != _TestSquare.item.itemObject)
		{
			LineDoubleSpecial(_TestSquare.item.itemObject);
		}
		else
		{
			StartCoroutine("OnTestShot", 0.2f);   
		}
	}
	
	
	/// <summary>
	/// Each OnTuto…End handler moves a tutorial to a fixed step; several pass 0 as the step.
	/// </summary>
	void OnTuto31End()
	{
		ShowTuto3(2);
	}
	
	void OnTuto34End()
	{
		ShowTuto3(5);
	}
	
	void OnTuto342End()
	{
		ShowTuto3(7);
	}
	
	void OnTuto344End()
	{
		ShowTuto3(0);
	}
	
	void OnTuto41End()
	{
		ShowTuto4(3);
	}
	
	void OnTuto44End()
	{
		ShowTuto4(0);
	}
	
	void OnTuto52End()
	{
		ShowTuto5(3);
	}
	
	void OnTuto54End()
	{
		ShowTuto5(0);
	}
	
	void OnTuto62End()
	{
		ShowTuto6(3);
	}
	
	void OnTuto64End()
	{
		ShowTuto6(0);
	}
	
	/// <summary>
	/// The stage-5 tutorial is a chain: each step shows the next stage, then hooks the next
	/// numbered "Fx-Circle" object to the following handler, from 2 through 4, and ends with
	/// ShowTuto7(0).
	/// </summary>
	void OnTuto71End()
	{
		ShowTuto7(2);
		
		// The lookup runs after ShowTuto7(2) because GameObject.Find ignores inactive objects. If
		// the circle cannot be found, the null check skips the hook and the chain stops here.
		GameObject boardObj = GameObject.Find("Fx-Circle-2");
		if(null != boardObj) {
			UIEventTrigger eventTrigger = null;
			if(boardObj.GetComponent<UIEventTrigger>() == null) {
				eventTrigger = boardObj.AddComponent<UIEventTrigger>();
			}
			else {
				eventTrigger = boardObj.GetComponent<UIEventTrigger>();
			}
			
			if(!eventTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnTuto72End"))){
				eventTrigger.onClick.Add(new EventDelegate(this, "OnTuto72End"));
			}
		}
	}
	
	/// <summary>
	/// Same pattern one step later: it shows step 3 and links "Fx-Circle-3" to OnTuto73End.
	/// </summary>
	void OnTuto72End()
	{
		ShowTuto7(3);
		
		GameObject boardObj = GameObject.Find("Fx-Circle-3");
		if(null != boardObj) {
			UIEventTrigger eventTrigger = null;
			if(boardObj.GetComponent<UIEventTrigger>() == null) {
				eventTrigger = boardObj.AddComponent<UIEventTrigger>();
			}
			else {
				eventTrigger = boardObj.GetComponent<UIEventTrigger>();
			}
			
			if(!eventTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnTuto73End"))){
				eventTrigger.onClick.Add(new EventDelegate(this, "OnTuto73End"));
			}
		}
	}
	
	/// <summary>
	/// Shows step 4 and links "Fx-Circle-4" to the handler that ends the stage-5 tutorial.
	/// </summary>
	void OnTuto73End()
	{
		ShowTuto7(4);
		
		GameObject boardObj = GameObject.Find("Fx-Circle-4");
		if(null != boardObj) {
			UIEventTrigger eventTrigger = null;
			if(boardObj.GetComponent<UIEventTrigger>() == null) {
				eventTrigger = boardObj.AddComponent<UIEventTrigger>();
			}
			else {
				eventTrigger = boardObj.GetComponent<UIEventTrigger>();
			}
			
			if(!eventTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnTuto74End"))){
				eventTrigger.onClick.Add(new EventDelegate(this, "OnTuto74End"));
			}
		}
	}
	
	void OnTuto74End()
	{
		ShowTuto7(0);
	}
	
	/// <summary>
	/// Sets the "Progress Bar" slider to the score as a fraction of the stage's maximum grade. For
	/// example, 1500 / 3000 gives 0.5.
	/// </summary>
	public void UpdateGradeProgress(int nScore)
	{
		GameObject barobj = GameObject.Find("Progress Bar");
		UISlider gradeProgress = barobj.GetComponent<UISlider>();
		
		// Float division does not throw: a zero m_nMaxGrade gives Infinity, or NaN when the score
		// is also 0.
		float fNow = (float)nScore / (float)m_nMaxGrade;
		
		gradeProgress.value = fNow;
	}
	
	/// <summary>
	/// Both coordinates start at -1, which is never a valid board cell.
	/// </summary>
	int	m_nMakeRSItemRow = -1;
	int	m_nMakeRSItemCol = -1;
}
