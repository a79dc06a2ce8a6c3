using System.Collections.Generic;
using UnityEngine;

// 내 정보: 저장된 진행(스테이지, 별, 점수, 보석, 아이템, 잠금 해제, 튜토리얼), 설정(소리, 언어)과
// 플레이 중의 상태. 처음 부를 때 만들어지고 씬이 바뀌어도 남는다. 저장 값은 PlayerPrefs에 둔다.
public class MyInfo : MonoBehaviour
{
	// 잠긴 테마의 스테이지 번호: 10001부터 (테마 잠금 i는 10001 + i)
	public const int MAX_OPEN_STAGE = 10001;

	// 새 플레이어의 아이템 수와 보석
	const int START_ITEM_COUNT = 3;
	const int START_JEWEL = 0;

	static MyInfo s_Instance;

	public static MyInfo Instance
	{
		get
		{
			if (s_Instance == null)
			{
				GameObject go = new GameObject("MyInfo");
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<MyInfo>();
			}
			return s_Instance;
		}
	}

	public string strVersion = "1.0.0";

	// 플레이 중의 상태
	public int m_nStage;				// 지금 스테이지 (0부터)
	public int m_nArea;					// 지금 지역 (0: Map1, 1: Map2, 2: Map3)
	public int m_nRealNowstage = -1;	// 맵에서 내비가 서 있는 스테이지 (-1: 지역이 바뀜)
	public int m_myinfoRealStage;		// -1: 방금 테마의 마지막 스테이지를 깸
	public int m_nCurStageId;
	public int m_nCheckClearGrade;		// 이번 판에서 보여 준 별 수
	public int m_nTutoCnt;
	public int curGameRevivalCount;
	public bool m_IsNext;				// 게임에서 맵으로 돌아옴
	public bool m_IsOkNext;				// 다음 스테이지로 바로 들어감
	public bool m_IsAlready;			// 이미 깬 스테이지를 다시 함
	public bool m_IsAreaFirstClear;

	// 지금 스테이지의 미션 목표 (LevelData가 채운다)
	public int m_nMissionScore;
	public int m_nMissionBlockCnt_box;
	public int m_nMissionBlockCnt_plate;

	public Stack<GameObject> popupstack = new Stack<GameObject>();

	Dictionary<int, int> m_MissionCnt = new Dictionary<int, int>();
	Dictionary<int, int> m_MaxRow = new Dictionary<int, int>();
	Dictionary<int, int> m_MaxRow2 = new Dictionary<int, int>();
	Dictionary<int, int> m_MaxCol = new Dictionary<int, int>();
	ItemMgr m_ItemMgr;
	ItemMgr m_ItemMgrKor;
	ItemMgr m_ItemMgrEng;
	ItemMgr m_ItemMgrJP;
	GameObject m_LoadingCut;

	// 지금 지역의 맵 씬
	public string mapscene
	{
		get { return string.Format("Map{0}", m_nArea + 1); }
	}

	// 마지막 스테이지: 스테이지 표에 있는 스테이지 수
	public int nMaxStage
	{
		get { return DataManager.instance.stageIndexdata.list.Count; }
	}

	#region SAVE
	// 열린 스테이지 중 가장 높은 것 (1부터), 테마가 잠겨 있으면 그 잠금 번호 (10001부터)
	public int SaveStage
	{
		get { return PlayerPrefs.GetInt("SAVE_STAGE", 1); }
		set { PlayerPrefs.SetInt("SAVE_STAGE", value); }
	}

	public int SaveJewel
	{
		get { return PlayerPrefs.GetInt("SAVE_JEWEL", START_JEWEL); }
		set { PlayerPrefs.SetInt("SAVE_JEWEL", value); }
	}

	// 0: 한국어, 1: 영어, 2: 중국어, 3: 일본어
	public int SaveLanguage
	{
		get { return PlayerPrefs.GetInt("SAVE_LANGUAGE", 2); }
		set { PlayerPrefs.SetInt("SAVE_LANGUAGE", value); }
	}

	// 1: 켜짐, 0: 꺼짐
	public int IsBGSound
	{
		get { return PlayerPrefs.GetInt("SAVE_BG_SOUND", 1); }
		set { PlayerPrefs.SetInt("SAVE_BG_SOUND", value); }
	}

	public int IsEffSound
	{
		get { return PlayerPrefs.GetInt("SAVE_EFF_SOUND", 1); }
		set { PlayerPrefs.SetInt("SAVE_EFF_SOUND", value); }
	}

	// 튜토리얼을 마쳤으면 1
	public int SaveTuto1
	{
		get { return PlayerPrefs.GetInt("SAVE_TUTO1", 0); }
		set { PlayerPrefs.SetInt("SAVE_TUTO1", value); }
	}

	public int SaveTuto2
	{
		get { return PlayerPrefs.GetInt("SAVE_TUTO2", 0); }
		set { PlayerPrefs.SetInt("SAVE_TUTO2", value); }
	}

	public int SaveTuto3
	{
		get { return PlayerPrefs.GetInt("SAVE_TUTO3", 0); }
		set { PlayerPrefs.SetInt("SAVE_TUTO3", value); }
	}

	public int SaveTuto4
	{
		get { return PlayerPrefs.GetInt("SAVE_TUTO4", 0); }
		set { PlayerPrefs.SetInt("SAVE_TUTO4", value); }
	}

	public int SaveTuto5
	{
		get { return PlayerPrefs.GetInt("SAVE_TUTO5", 0); }
		set { PlayerPrefs.SetInt("SAVE_TUTO5", value); }
	}

	public int SaveTuto6
	{
		get { return PlayerPrefs.GetInt("SAVE_TUTO6", 0); }
		set { PlayerPrefs.SetInt("SAVE_TUTO6", value); }
	}

	// 맵의 첫 튜토리얼
	public int SaveStageTuto1
	{
		get { return PlayerPrefs.GetInt("SAVE_STAGE_TUTO1", 0); }
		set { PlayerPrefs.SetInt("SAVE_STAGE_TUTO1", value); }
	}

	public int GetItemCount(int idx)
	{
		return PlayerPrefs.GetInt("SAVE_ITEM_" + idx, START_ITEM_COUNT);
	}

	public void SaveItemCnt(int idx, int count)
	{
		PlayerPrefs.SetInt("SAVE_ITEM_" + idx, count);
	}

	public void UpdateAddItemCount(int idx, int count)
	{
		SaveItemCnt(idx, GetItemCount(idx) + count);
	}

	public void UpdateSubItemCount(int idx, int count)
	{
		SaveItemCnt(idx, Mathf.Max(0, GetItemCount(idx) - count));
	}

	public void UpdateJewel(int amount)
	{
		SaveJewel += amount;
	}

	public void InitUpdateJewel()
	{
		SaveJewel = START_JEWEL;
	}

	// 스테이지(0부터)에서 받은 별 수
	public int GetClearCnt(int stage)
	{
		return PlayerPrefs.GetInt("SAVE_CLEAR_CNT_" + stage, 0);
	}

	public void SaveClearCnt(int stage, int count)
	{
		PlayerPrefs.SetInt("SAVE_CLEAR_CNT_" + stage, count);
	}

	// 스테이지(0부터)의 최고 점수
	public int GetStageScore(int stage)
	{
		return PlayerPrefs.GetInt("SAVE_STAGE_SCORE_" + stage, 0);
	}

	public void SetStageScore(int stage, int score)
	{
		PlayerPrefs.SetInt("SAVE_STAGE_SCORE_" + stage, score);
	}

	// 모든 스테이지 최고 점수의 합
	public int GetAccumulateScore()
	{
		return PlayerPrefs.GetInt("SAVE_ACCUMULATE_SCORE", 0);
	}

	public void SetAccumulateScore(int score)
	{
		PlayerPrefs.SetInt("SAVE_ACCUMULATE_SCORE", score);
	}

	// 지역(1, 2)의 첫 클리어를 보여 줬으면 1
	public int GetSaveClearArea(int area)
	{
		return PlayerPrefs.GetInt("SAVE_CLEAR_AREA_" + area, 0);
	}

	public void SetSaveClearArea(int area, int value)
	{
		PlayerPrefs.SetInt("SAVE_CLEAR_AREA_" + area, value);
	}

	// 테마 잠금(1부터)을 풀었으면 1
	public int GetSaveUnLock(int idx)
	{
		return PlayerPrefs.GetInt("SAVE_UNLOCK_" + idx, 0);
	}

	public void SetSaveUnLock(int idx, int value)
	{
		PlayerPrefs.SetInt("SAVE_UNLOCK_" + idx, value);
	}

	// 맵의 스테이지 보석을 주웠으면 1
	public int GetClickObjCash(int stage)
	{
		return PlayerPrefs.GetInt("SAVE_CLICK_CASH_" + stage, 0);
	}

	public void SetClickObjCash(int stage, int value)
	{
		PlayerPrefs.SetInt("SAVE_CLICK_CASH_" + stage, value);
	}
	#endregion

	// 테마 잠금에 서 있으면 그 잠금 번호 (1부터), 아니면 0
	public int IsLockStage()
	{
		return SaveStage >= MAX_OPEN_STAGE ? SaveStage - MAX_OPEN_STAGE + 1 : 0;
	}

	// 점수에 따른 별 수
	public int GetClearNum(int grade1, int grade2, int grade3, int score)
	{
		if (score >= grade3)
			return 3;
		if (score >= grade2)
			return 2;
		if (score >= grade1)
			return 1;
		return 0;
	}

	#region MISSION
	// 미션 동작 (특수 아이템 11~63, 색 특수 100, 보스 200, 빅보스 210, 백신 300/301, 꽃 500/501) 횟수
	public void CheckMission(int mission)
	{
		m_MissionCnt[mission] = GetCheckMission(mission) + 1;
	}

	public int GetCheckMission(int mission)
	{
		int count;
		return m_MissionCnt.TryGetValue(mission, out count) ? count : 0;
	}

	public void InitMissionCnt()
	{
		m_MissionCnt.Clear();
	}
	#endregion

	#region BOARD
	// 열(col)에서 칸이 있는 가장 아래 줄
	public void SetMaxRow(int col, int row)
	{
		m_MaxRow[col] = row;
	}

	public int GetMaxRow(int col)
	{
		int row;
		return m_MaxRow.TryGetValue(col, out row) ? row : 0;
	}

	public void SetMaxRow2(int col, int row)
	{
		m_MaxRow2[col] = row;
	}

	public int GetMaxRow2(int col)
	{
		int row;
		return m_MaxRow2.TryGetValue(col, out row) ? row : 0;
	}

	// 줄(row)에서 칸이 있는 가장 오른쪽 열
	public void SetMaxCol(int row, int col)
	{
		m_MaxCol[row] = col;
	}
	#endregion

	// 보너스 턴: 1~3 이동(시간) 추가, 4~6 특수 펫
	public int GetBonusTurnSkill()
	{
		return Random.Range(1, 7);
	}

	// 시간이 거의 없을 때: 시간 추가만
	public int GetBonusTurnSkill2()
	{
		return Random.Range(1, 4);
	}

	#region ITEM_TEXT
	public ItemMgr GetItemMgr()
	{
		if (m_ItemMgr == null)
			m_ItemMgr = new ItemMgr("Chinese");
		return m_ItemMgr;
	}

	public ItemMgr GetItemMgrKor()
	{
		if (m_ItemMgrKor == null)
			m_ItemMgrKor = new ItemMgr("Korean");
		return m_ItemMgrKor;
	}

	public ItemMgr GetItemMgrEng()
	{
		if (m_ItemMgrEng == null)
			m_ItemMgrEng = new ItemMgr("English");
		return m_ItemMgrEng;
	}

	public ItemMgr GetItemMgrJP()
	{
		if (m_ItemMgrJP == null)
			m_ItemMgrJP = new ItemMgr("Japan");
		return m_ItemMgrJP;
	}
	#endregion

	// 배경음은 "BGM", 효과음은 "SoundEffect" 오브젝트의 소리: 설정이 꺼져 있으면 끈다
	public void UpdateSound()
	{
		GameObject.Find("BGM").GetComponent<AudioSource>().mute = IsBGSound == 0;
		GameObject.Find("SoundEffect").GetComponent<AudioSource>().mute = IsEffSound == 0;
	}

	// 씬을 바꾸는 동안의 로딩 화면: 이 오브젝트 밑에 두어 씬이 바뀌어도 남는다
	public void ShowLoadingCut()
	{
		if (m_LoadingCut == null)
		{
			m_LoadingCut = (GameObject)Instantiate(Resources.Load("Prefabs/LoadingCut"));
			m_LoadingCut.SetParent(gameObject);
		}
	}

	public void CloseLoadingCut()
	{
		if (m_LoadingCut != null)
		{
			Destroy(m_LoadingCut);
			m_LoadingCut = null;
		}
	}

	// 리더보드: 로그인해야 올린다
	public void DoPostScore(int score)
	{
		if (!Social.localUser.authenticated)
			Debug.Log("leaderboard: not signed in, total score " + score + " not posted");
	}

	public void DoPostHighStage(int stage)
	{
		if (!Social.localUser.authenticated)
			Debug.Log("leaderboard: not signed in, stage " + stage + " not posted");
	}
}
