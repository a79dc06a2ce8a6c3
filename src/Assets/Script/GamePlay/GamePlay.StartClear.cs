/*
 * Handles the end and start of a level in GamePlay: the clear popup and saved progress, level
 * setup and reset, the step-by-step tutorial popups, and the health bars over boss squares.
 * AddClearPopup builds the clear popup once and hooks its buttons to OnExitClearPopup,
 * OnClearReStart, OnNext and OnShare. It also records best and accumulated scores, shows a rank
 * percentage and advances MyInfo.SaveStage, which the two exit handlers later read to pick the Map
 * scene to load. StartLevel clears per-level counters and boss state, loads LevelData and starts
 * delayed coroutines that attach an HP bar to each boss square. The tutorial handlers form a
 * chain: each click handler registers the next handler on the next circle object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SWS;
using System.IO;

public partial class GamePlay : MonoBehaviour {
    /// <summary>
    /// Called when a level is cleared. The popup-building part runs only while m_ClearPopup is
    /// null. The progress update and the tutorial flags further down run on every call that passes
    /// the first guard.
    /// </summary>
    private void AddClearPopup() 
    {
        // A clear never overlays an open fail or revival popup. In that case nothing runs,
        // including the ads and the saved progress.
        if (m_FailPopup != null ||
            m_RevivalPopup != null) {
                return;
            }

    	// The ads coroutine starts before the m_ClearPopup check, so it runs on every call that
    	// passes the guard.
    	StartCoroutine(ShowClearAds());


        // These achievement checks read SaveStage before the progress block below changes it.
        if (MyInfo.Instance.SaveStage == 6) {
            GamecenterMgr.Instance.ReportAchievement("YOUR_CLEAR_ACHIEVEMENT_ID_1", 100);
        }
        if (MyInfo.Instance.SaveStage == 300) {
            GamecenterMgr.Instance.ReportAchievement("YOUR_CLEAR_ACHIEVEMENT_ID_2", 100);
        }
        if (MyInfo.Instance.SaveStage == 600) {
            GamecenterMgr.Instance.ReportAchievement("YOUR_CLEAR_ACHIEVEMENT_ID_3", 100);
        }
        if (MyInfo.Instance.SaveStage == 900) {
            GamecenterMgr.Instance.ReportAchievement("YOUR_CLEAR_ACHIEVEMENT_ID_4", 100);
        }

        // A clear resets the fail counter.
        m_nFailCnt = 0;
        
        // Every popup and overlay in this method is parented under the scene object named "Popup".
        GameObject target = GameObject.Find("Popup");

        bool doTutorial = false;
        // The clear tutorial overlay appears only for stage index 0 or 1, and only while that
        // stage's tutorial flag is still 0. Those flags are set to 1 at the end of this method, so
        // the overlay appears on the first clear only.
        int tutorialstage = MyInfo.Instance.m_nStage;
        if( tutorialstage == 0 && MyInfo.Instance.SaveTuto1 == 0)
        {
            doTutorial = true;
        }
        else if( tutorialstage == 1 && MyInfo.Instance.SaveTuto2 == 0)
        {
            doTutorial = true;
        }

        if( doTutorial == true )
        {
            // The overlay is created on every qualifying call, whether or not m_ClearPopup already
            // exists.
            var ClearTuto  = (GameObject)Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial-Clear"));
            ClearTuto.SetParent (target);
        }

        // A popup that already exists is not rebuilt. In Unity, a destroyed popup also compares
        // equal to null, so it is built again after OnClearReStart destroys it.
        if (null == m_ClearPopup) 
        {
            Mission mission = missionManager.GetMission(MissionType.Score);
            m_ClearPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Clear"));
            m_ClearPopup.SetParent (target);
			m_ClearPopup.name = "ClearPopup";
			// The popup is pushed onto MyInfo's popup stack so it can be found there as the
			// topmost popup.
			MyInfo.Instance.popupstack.Push(m_ClearPopup);

            // Buttons are found by object name, so these names must match the objects in the Clear
            // prefab. The close button gets a newly added UIEventTrigger, while the other three
            // buttons use the trigger already on them.
            GameObject closetrigger = GameObject.Find("Button (Close)");
            UIEventTrigger uievent2;
            uievent2 = closetrigger.AddComponent<UIEventTrigger>();
            // The handler is added only if no equal EventDelegate is already in onClick, so a
            // trigger that persists does not fire it twice.
            if (!uievent2.onClick.Exists(value => value == new EventDelegate(this, "OnExitClearPopup"))) {
                uievent2.onClick.Add(new EventDelegate(this, "OnExitClearPopup"));
            }

            GameObject restarttrigger = GameObject.Find("Button (Restart)");
            UIEventTrigger uievent4;
            uievent4 = restarttrigger.GetComponent<UIEventTrigger>();
            if (!uievent4.onClick.Exists(value => value == new EventDelegate(this, "OnClearReStart"))) {
                uievent4.onClick.Add(new EventDelegate(this, "OnClearReStart"));
            }

            GameObject nexttrigger = GameObject.Find("Button (Next)");
            UIEventTrigger uievent;
            uievent = nexttrigger.GetComponent<UIEventTrigger>();
            if (!uievent.onClick.Exists(value => value == new EventDelegate(this, "OnNext"))) {
                uievent.onClick.Add(new EventDelegate(this, "OnNext"));
            }

            GameObject sendtrigger = GameObject.Find("Button (Share)");
            UIEventTrigger uievent3;
            uievent3 = sendtrigger.GetComponent<UIEventTrigger>();
            if (!uievent3.onClick.Exists(value => value == new EventDelegate(this, "OnShare"))) {
                uievent3.onClick.Add(new EventDelegate(this, "OnShare"));
            }
            // The share button is visible only when WechatManager reports that the WeChat app is
            // installed.
            sendtrigger.SetActive(WechatManager.getInstance.isInstalledWechatApplication());

            GameObject findstagelabel = GameObject.Find("Label (Stage)");
            UILabel stagelabel = findstagelabel.GetComponent<UILabel>();
            // m_nStage is zero-based. Stage index 0 displays as 1.
            stagelabel.text = string.Format("关卡 {0}", (MyInfo.Instance.m_nStage + 1).ToString());
            
            GameObject findscorelabel = GameObject.Find("Label (Score)");
            UILabel scorelabel = findscorelabel.GetComponent<UILabel>();
            // If there is no Score mission, the score label, the best-score save and the rank text
            // are all left unchanged.
            if (mission != null) 
            {
                int curscore = mission.amount;
                scorelabel.text = curscore.ToString();

                // The stored best is replaced only by a higher score. For example, a stored 1200
                // and a current 1500 store 1500 for this stage.
                int stagescore = MyInfo.Instance.GetStageScore(MyInfo.Instance.m_nStage);
                if( stagescore < curscore )
                {
                    MyInfo.Instance.SetStageScore(MyInfo.Instance.m_nStage, curscore);

                    int accumulatescore = MyInfo.Instance.GetAccumulateScore();
                    // Only the improvement is added to the accumulated total. Continuing the
                    // example, an accumulated 10000 becomes 10000 + (1500 - 1200) = 10300, which
                    // is saved and posted.
                    int totalscore = accumulatescore + (curscore - stagescore);
                    if(accumulatescore < totalscore)
                    {
                        MyInfo.Instance.SetAccumulateScore(totalscore);
                        MyInfo.Instance.DoPostScore(totalscore);
                    }
                }

                // gradeData is indexed by the zero-based stage, so it needs an entry for every
                // playable m_nStage.
                GradeData.Attribute mdata = DataManager.instance.gradeData.data[MyInfo.Instance.m_nStage];
				int grade1 = mdata.Grade1;
				int grade3 = mdata.Grade3;
                // The rank scale tops out at twice the Grade3 threshold.
                int max = grade3 * 2;


                int percent = 0;
               

                // Example with Grade1 1000 and Grade3 3000, so max is 6000. A score of 4500 gives
                // 4500/6000*100 = 75. A score of 6000 or more is capped at 99. A score of 800,
                // below Grade1, gives 0. The int cast truncates, so 74.9 shows as 74.
                if(curscore>=max)
                    percent = 99;
                else if(grade1>curscore)
                    percent = 0;
                else
                {
					float fPercent = (float)curscore/(float)max;
					fPercent = fPercent *100;
                    percent = (int)fPercent;
                }

                Transform rankalert = GameObject.Find("RankAlert").transform;                
                UILabel labelRankAlert = rankalert.FindChild("Label").GetComponent<UILabel>();
                // The RankAlertTitle localization string is used as a format with the percentage
                // as argument {0}.
                labelRankAlert.text = string.Format (Localization.Get("RankAlertTitle"), percent);

            }
            // The high stage is posted only while SaveStage is below MyInfo.MAX_OPEN_STAGE.
            if (MyInfo.Instance.SaveStage < MyInfo.MAX_OPEN_STAGE) {
                MyInfo.Instance.DoPostHighStage(MyInfo.Instance.SaveStage);
            }

            GameObject findstarobj = GameObject.Find("Sprite (Clear-Star)");

            // m_nClearNum is zeroed by StartLevel. When it is still 0, no star prefab is added.
            // Otherwise ClearPop-Level-N is attached under the clear-star sprite.
            int clearNum = m_nClearNum;
            if (clearNum != 0)
            {
                string str = string.Format("Prefabs/Popup/ClearPop-Level-{0}", clearNum);
                var NewObject  = (GameObject)Instantiate(Resources.Load (str));
                NewObject.SetParent (findstarobj);
            }

            // "Rubs" is optional in the scene. It is hidden only when found.
            GameObject rubs = GameObject.Find("Rubs");
            if( null != rubs )
            {
                rubs.SetActive(false);
            }
        }
        // Progress advances only when the cleared stage is the newest one reached. For example,
        // clearing index 59 (shown as 60) with SaveStage 60 passes, because 59 + 1 >= 60.
        // Replaying an older stage does not pass.
        if (MyInfo.Instance.m_nStage + 1 >= MyInfo.Instance.SaveStage) {
            // At SaveStage 60, 120, 180, 240, 360, 420, 480, 540, 660, 720, 780 and 840, SaveStage
            // is replaced by the codes 10001 to 10012 in that order, and m_myinfoRealStage is set
            // to -1. 300 and 600 are not in this list and take the else branch.
            if (MyInfo.Instance.SaveStage == 60) {
                    MyInfo.Instance.SaveStage = 10001;
                    MyInfo.Instance.m_myinfoRealStage = -1;
            }
            else if (MyInfo.Instance.SaveStage == 120) {
                    MyInfo.Instance.SaveStage = 10002;
                    MyInfo.Instance.m_myinfoRealStage = -1;
            }
            else if (MyInfo.Instance.SaveStage == 180) {
                    MyInfo.Instance.SaveStage = 10003;
                    MyInfo.Instance.m_myinfoRealStage = -1;
            }
            else if (MyInfo.Instance.SaveStage == 240) {
                    MyInfo.Instance.SaveStage = 10004;
                    MyInfo.Instance.m_myinfoRealStage = -1;
            }
            else if (MyInfo.Instance.SaveStage == 360) {
                    MyInfo.Instance.SaveStage = 10005;
                    MyInfo.Instance.m_myinfoRealStage = -1;
            }
            else if (MyInfo.Instance.SaveStage == 420) {
                    MyInfo.Instance.SaveStage = 10006;
                    MyInfo.Instance.m_myinfoRealStage = -1;
            }
            else if (MyInfo.Instance.SaveStage == 480) {
                    MyInfo.Instance.SaveStage = 10007;
                    MyInfo.Instance.m_myinfoRealStage = -1;
            }
            else if (MyInfo.Instance.SaveStage == 540) {
                    MyInfo.Instance.SaveStage = 10008;
                    MyInfo.Instance.m_myinfoRealStage = -1;
            }
            else if (MyInfo.Instance.SaveStage == 660) {
                    MyInfo.Instance.SaveStage = 10009;
                    MyInfo.Instance.m_myinfoRealStage = -1;
            }
            else if (MyInfo.Instance.SaveStage == 720) {
                    MyInfo.Instance.SaveStage = 10010;
                    MyInfo.Instance.m_myinfoRealStage = -1;
            }
            else if (MyInfo.Instance.SaveStage == 780) {
                    MyInfo.Instance.SaveStage = 10011;
                    MyInfo.Instance.m_myinfoRealStage = -1;
            }
            else if (MyInfo.Instance.SaveStage == 840) {
                    MyInfo.Instance.SaveStage = 10012;
                    MyInfo.Instance.m_myinfoRealStage = -1;
            }
            else {
                MyInfo.Instance.m_myinfoRealStage = 0;
                
                // Checks the four ids MAX_OPEN_STAGE + i belonging to the current area, with i
                // running from m_nArea * 4 to m_nArea * 4 + 3. If SaveStage equals one of them and
                // unlock slot i + 1 is set, SaveStage moves to 60 * (i + 1 + i / 4) + 1. So i = 0
                // gives 61, i = 3 gives 241, and i = 4 gives 60 * 6 + 1 = 361.
                int testidnum = MyInfo.Instance.m_nArea * 4;
                for (int i = testidnum; i < testidnum + 4; ++i) {
                    int testid = MyInfo.MAX_OPEN_STAGE + i;
                    if (MyInfo.Instance.SaveStage == testid) {
                        if (MyInfo.Instance.GetSaveUnLock(i + 1) == 1) {
                            MyInfo.Instance.SaveStage = 60 * (i + 1 + (i / 4)) + 1;
                        }
            
                    }
                }

                // SaveStage grows by one only while it is at or below nMaxStage. The Tapjoy event
                // then logs the new value.
                if (MyInfo.Instance.SaveStage <= MyInfo.Instance.nMaxStage) {
                    MyInfo.Instance.SaveStage = MyInfo.Instance.SaveStage + 1;

                    TapjoySystem.Instance.TrackEvent("Stage " + MyInfo.Instance.SaveStage.ToString());
                    TapjoySystem.Instance.UserLog();
                }
            }
        }

        // Tutorial flags 1 to 6 are set by the cleared level index 0 to 5. These flags are what
        // stop the clear overlay above, and AddTutorialPopup checks SaveTuto1.
        if(currentLevel == 0)
        {
            MyInfo.Instance.SaveTuto1 = 1;
        }
        if(currentLevel == 1)
        {
            MyInfo.Instance.SaveTuto2 = 1;
        }
        if(currentLevel == 2)
        {
            MyInfo.Instance.SaveTuto3 = 1;
        }
        if(currentLevel == 3)
        {
            MyInfo.Instance.SaveTuto4 = 1;
        }
        if(currentLevel == 4)
        {
            MyInfo.Instance.SaveTuto5 = 1;
        }
        if(currentLevel == 5)
        {
            MyInfo.Instance.SaveTuto6 = 1;
        }

        // Sound state is reapplied after the new popup objects are added.
        MyInfo.Instance.UpdateSound();

    }

    /// <summary>
    /// The old screenshot is deleted first. Otherwise delayedShare would find the stale file at
    /// once and share the previous image.
    /// </summary>
    void OnShare()
    {
        var screenShotPath = Application.persistentDataPath + "/" + ScreenshotName;
        if (File.Exists (screenShotPath))
            File.Delete (screenShotPath);
        // CaptureScreenshot writes the file later, not during this call. That is why sharing waits
        // in a coroutine that polls the same persistentDataPath path built above.
        Application.CaptureScreenshot(ScreenshotName);
        StartCoroutine (delayedShare (screenShotPath));
    }

    /// <summary>
    /// Polls every 0.05 s with no time limit. It sends to the WeChat timeline as soon as the file
    /// exists.
    /// </summary>
    IEnumerator delayedShare(string screenShotPath) {
        while(!File.Exists(screenShotPath)) {
            yield return new WaitForSeconds (0.05f);
        }
        Debug.Log ("unity screenshot finish");
        WechatManager.getInstance.SendMessageToWechatTimeline (screenShotPath);
    }

    /// <summary>
    /// The Next button. It sets the next-stage flags with m_IsOkNext true (OnExitClearPopup sets it
    /// false), advances m_nCurStageId, unpauses, and loads a Map scene.
    /// </summary>
    void OnNext()
    {
        MyInfo.Instance.ShowLoadingCut();

        MyInfo.Instance.m_IsNext = true;
        MyInfo.Instance.m_IsOkNext = true;
        MyInfo.Instance.m_nCurStageId ++;

        isOption = false;
        Time.timeScale = 1.0f;

        // Areas span 300 levels each. For area index 0, nArea is 1 and the area's last level is 1
        // * 300 - 1 = 299.
        int nArea = MyInfo.Instance.m_nArea + 1;
        int nlastid = nArea * 300 - 1;
        // Level 899 loads the current area's map directly, skipping the area-change branch below.
        if (currentLevel == 899) {
            SceneManager.LoadScene(string.Format("Map{0}", nArea));
            return;
        }

        // After the last level of an area, the next area is selected. For currentLevel 299, nArea
        // = 300 / 300 + 1 = 2, m_nArea becomes 1, and Map2 loads. The first-clear flag is set if
        // area 2 has no saved clear yet.
        if(currentLevel == nlastid)
        {
            nArea = (currentLevel + 1) / 300 + 1;
                    
          MyInfo.Instance.m_nArea = nArea - 1;

          MyInfo.Instance.m_nRealNowstage = -1;
          if(MyInfo.Instance.GetSaveClearArea(nArea) == 0)
          {
            MyInfo.Instance.m_IsAreaFirstClear = true;
          }
        }

        SceneManager.LoadScene(string.Format("Map{0}", nArea));
    }

    /// <summary>
    /// Any of the four popups that exist are destroyed before RestartStage. The fields are not set
    /// to null here, but Unity's null check treats destroyed objects as null afterwards.
    /// </summary>
    void OnClearReStart()
    {
        if( m_ExitPopup != null )
        {
            Object.Destroy(m_ExitPopup);
        }
        if( m_FailPopup != null )
        {
            Object.Destroy(m_FailPopup);
        }
        if( m_BonusPopup != null )
        {
            Object.Destroy(m_BonusPopup);
        }
        if( m_ClearPopup != null )
        {
            Object.Destroy(m_ClearPopup);
        }

         RestartStage();
    }

    /// <summary>
    /// The fail popup's restart goes through OnRestartPopup instead of restarting directly.
    /// </summary>
    void OnFailReStart()
    {
        OnRestartPopup();
    }

    /// <summary>
    /// The clear popup's close button. It returns to a map with m_IsOkNext false. It goes to the
    /// next area's map only right after that area's boundary was crossed.
    /// </summary>
    void OnExitClearPopup()
    {
        MyInfo.Instance.ShowLoadingCut();

        MyInfo.Instance.m_IsNext = true;
        MyInfo.Instance.m_IsOkNext = false;
        isOption = false;
        Time.timeScale = 1.0f;

        int mysaveval = MyInfo.Instance.SaveStage;
        // nowarea is the zero-based area of the cleared level, for example 299 / 300 = 0.
        int nowarea = currentLevel / 300;
        // The loop covers the first two area boundaries (300 and 600). A boundary is skipped until
        // SaveStage - 1 reaches it.
        for(int i = 0; i < 2; ++i)
        {
            if(mysaveval - 1 < 300 * (i + 1))
            {
                continue;
            }

            // Example: clearing level 299 leaves SaveStage at 301. For i = 0, 300 is not below
            // 300, and 301 == 299 + 2. If area 1 has no saved clear, m_nArea becomes 1 and Map2
            // loads. Otherwise the fallback below loads Map1.
            if(mysaveval == (currentLevel + 2))
            {
                if(MyInfo.Instance.GetSaveClearArea(i+1) == 0)
                {
                    MyInfo.Instance.m_nArea = nowarea + 1;
                    MyInfo.Instance.m_IsAreaFirstClear = true;
                    MyInfo.Instance.m_nRealNowstage = -1;
                    SceneManager.LoadScene(string.Format("Map{0}", (nowarea + 2)));
                    return;
                }
            }
        }

        SceneManager.LoadScene(string.Format("Map{0}", (nowarea +1)));
    }

    void OnTutoClose()
    {
        // Unlike OnTuto4, this leaves m_TutorialPopup pointing at the destroyed object. Unity's
        // null check treats that object as null once it is destroyed.
        Object.Destroy(m_TutorialPopup);
        MyInfo.Instance.m_nTutoCnt = 100; // 같은조건 다시 안나오게
    }
    /// <summary>
    /// Opens the tutorial prefab Tutorial-{stage}-{step}, for example Tutorial-1-4. Once SaveTuto1
    /// is 1, no tutorial is shown at all, whatever the stage.
    /// </summary>
    public void AddTutorialPopup(int nStage, int nStep, bool IsClose)
    {
        if( MyInfo.Instance.SaveTuto1 == 1 )
        {
            return;
        }

        GameObject target = GameObject.Find("Popup");
        string str = string.Format("Prefabs/Tutorial/Tutorial-{0:N0}-{1:N0}", nStage,nStep);

        // Only one tutorial popup exists at a time. If one is open, this call creates nothing and
        // only refreshes sound.
        if (null == m_TutorialPopup)
        {
            m_TutorialPopup = (GameObject)Instantiate(Resources.Load(str));
            m_TutorialPopup.SetParent (target);
            // The popup is placed 30 units above the parent's centre.
            m_TutorialPopup.transform.localPosition = new Vector3(0,30,0);
        
            // With IsClose, the step circles t1 and t4 get their handlers, but only if those
            // objects are present. t1 starts the chain t1 → t2 → t3. t4 closes the popup.
            if(IsClose == true)
            {
                GameObject circle = GameObject.Find("Fx-Circle_t1");
                if(null != circle )
                {
                    UIEventTrigger uievent;
                    uievent = circle.GetComponent<UIEventTrigger>();
                    if (!uievent.onClick.Exists(value => value == new EventDelegate(this, "OnTuto1"))) {
                        uievent.onClick.Add(new EventDelegate(this, "OnTuto1"));
                    }
                }

                GameObject circle2 = GameObject.Find("Fx-Circle_t4");
                if(null != circle2 )
                {
                    UIEventTrigger uievent;
                    uievent = circle2.GetComponent<UIEventTrigger>();
                    if (!uievent.onClick.Exists(value => value == new EventDelegate(this, "OnTuto4"))) {
                        uievent.onClick.Add(new EventDelegate(this, "OnTuto4"));
                    }
                }
            }
        }

        MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// Registers the next step on circle t2. Fx-Circle_t2 must exist when this runs, because there
    /// is no null check before GetComponent.
    /// </summary>
    void OnTuto1()
    {
        GameObject circle = GameObject.Find("Fx-Circle_t2");
        UIEventTrigger uievent;
        uievent = circle.GetComponent<UIEventTrigger>();
        if (!uievent.onClick.Exists(value => value == new EventDelegate(this, "OnTuto2"))) {
            uievent.onClick.Add(new EventDelegate(this, "OnTuto2"));
        }
    }

    /// <summary>
    /// Registers the final step of the chain on circle t3. The same precondition applies to
    /// Fx-Circle_t3.
    /// </summary>
    void OnTuto2()
    {
        GameObject circle = GameObject.Find("Fx-Circle_t3");
        UIEventTrigger uievent;
        uievent = circle.GetComponent<UIEventTrigger>();
        if (!uievent.onClick.Exists(value => value == new EventDelegate(this, "OnTuto3"))) {
            uievent.onClick.Add(new EventDelegate(this, "OnTuto3"));
        }
    }

    /// <summary>
    /// Replaces the current tutorial with step 1-4. Passing IsClose true makes Fx-Circle_t4 close
    /// it through OnTuto4.
    /// </summary>
    void OnTuto3()
    {
        MyInfo.Instance.m_nTutoCnt = 3;
        EndTutorialPopup();
        AddTutorialPopup(1,4,true);
    }

    void OnTuto4()
    {
        // The field is cleared so that a later AddTutorialPopup can create a new popup.
        Object.Destroy(m_TutorialPopup);
        m_TutorialPopup = null;
        MyInfo.Instance.m_nTutoCnt = 100; // 같은조건 다시 안나오게
    }

    /// <summary>
    /// Closes the current tutorial without changing m_nTutoCnt. Setting the field to null lets the
    /// next AddTutorialPopup create a popup right away.
    /// </summary>
    public void EndTutorialPopup()
    {
        Object.Destroy(m_TutorialPopup);
        m_TutorialPopup = null;
    }
    
    /// <summary>
    /// Resumes the current level without reloading its data or resetting the score. It removes the
    /// blocking overlay and revival popup, grants a fresh limit of 10 in Moves mode or 20
    /// otherwise, and returns to Playing.
    /// </summary>
    public void ReStartLevel(string response)
    {
        if (m_ScreenBlock != null)
        {
            Object.Destroy(m_ScreenBlock);
        }

        if (m_RevivalPopup != null) 
        {
            Object.Destroy(m_RevivalPopup);
        }
        if( LevelData.mode == GameMode.Moves)
            LevelData.limitAmount = 10;
        else
            LevelData.limitAmount = 20;

        IsEnd = false;
		currentState = GameState.Playing;

        isOption = false;
        Time.timeScale = 1.0f;
        enableOption = true;


        // The hint list is rebuilt for the board as it stands.
        FindHintItems();

        // Timer and input flags are reset so input and the timed checks start cleanly after
        // resuming.
        secondTimer = 0;
        m_IsStartTime = false;

        isBlockedInput = false;
        m_IsMoveCheck = false;
	}

    /// <summary>
    /// Resets all per-level state, then loads and starts the given level.
    /// </summary>
    private void StartLevel(int level)
    {
        isnotOption = false;
        BGMONOFF(true);
        if (m_ScreenBlock != null)
        {
            Object.Destroy(m_ScreenBlock);
        }
       
        if (m_RevivalPopup != null) 
        {
            Object.Destroy(m_RevivalPopup);
        }
        // Both boss-life flags start true.
        ishalfbigbosslife = true;
        isquabigbosslife = true;
        // Counters for bosses, bonus, fails and the clear star count are zeroed. AddClearPopup
        // reads m_nClearNum to pick the star prefab.
        m_nNoMoreMatchCheckCnt = 0;
        isOption = false;
        Time.timeScale = 1.0f;
        enableOption = true;

        m_nBigBossCnt = 0;
		bossCnt = 0;
        m_IsBonusEnd = false;
        m_IsBonusTime = false;
        m_nFailCnt = 0;
        m_nBossDamage = 0;
        m_nClearNum = 0;
        MyInfo.Instance.m_myinfoRealStage = 0;
        
        Map.Instance.m_nVaccineCnt1 = 0;
        Map.Instance.m_nowVaccineCnt1 = 0;
        Map.Instance.m_nVaccineCnt2 = 0;
        Map.Instance.m_nowVaccineCnt2 = 0;

        MyInfo.Instance.m_nCheckClearGrade = 0;

        onBoss1Stun = false;
        onBoss2Stun = false;
        onBoss3Stun = false;
        onBoss1DamageCnt = 0;
        onBoss2DamageCnt = 0;
        onBoss3DamageCnt = 0;

        shieldid = 0;

        m_nCheckBoss1AttackTurn = 0;
        m_nCheckBoss2AttackTurn = 0;
        m_nCheckBoss3AttackTurn = 0;
        m_nCheckBoss1MoveTurn = 0;
        m_nCheckBoss2MoveTurn = 0;
        m_nCheckBoss3MoveTurn = 0;
        m_nCheckBigBoss1Attack1Turn = 0;
        m_nCheckBigBoss1Attack2Turn = 0;
        m_nCheckBigBoss1Attack3Turn = 0;

        // The hint countdown restarts from the configured delay.
        _timeHintNextMove = timeHintNextMove;
        // The boss HP bar fields are cleared so the OnTimeBoss coroutines below build new bars for
        // this level. The big boss bar field is not cleared here.
        m_BossHpProgress = null;
		m_Boss2HpProgress = null;
		m_Boss3HpProgress = null;
        m_IsStartTime = false;
        secondTimer = 0;

        // Boss lives are refilled from their data values.
        m_nBoss1Life = m_nBoss1DataLife;
        m_nBoss2Life = m_nBoss2DataLife;
        m_nBoss3Life = m_nBoss3DataLife;
        m_nBigBoss1Life = m_nBigBoss1DataLife;

        // The coroutines are started by name, so they can be stopped by the same string. Each one
        // waits before doing anything, so the level loading below, which runs in this same call,
        // finishes before they look up boss squares.
        StartCoroutine("OnTimeNoMoreMatchCheck",1.0f);
        StartCoroutine("OnTimeBigBoss",0.01f);
        StartCoroutine("OnTimeBoss",0.01f);
		StartCoroutine("OnTimeBoss2",0.01f);
		StartCoroutine("OnTimeBoss3",0.01f);


        currentLevel = level;


        
        // In testing mode LevelData is kept as already set, and nothing is loaded from local data.
        if(isTesting == false )
        {
            LevelData.LoadDataFromLocal(currentLevel);
            
        }
        // The level waits in WaitConfirm. Missions are initialised from the newly loaded
        // requestMissions.
        currentState = GameState.WaitConfirm;

        missionManager.InitScore(LevelData.requestMissions);
        IsEnd = false;

        Object.Destroy(m_MissionCheck1);
        Object.Destroy(m_MissionCheck2);
        Object.Destroy(m_MissionCheck3);


        // Mission UI, mission counts and the grade progress bar are rebuilt from zero. Any
        // previous grade star object is removed.
        UpdateMission();
        MyInfo.Instance.InitMissionCnt();
        UpdateGradeProgress(0);
        Object.Destroy(m_GradeLevel);

        InitBonusTurn();


        m_IsBossHahaSound1 = false;
        m_IsBossHahaSound2 = false;
        m_IsBossHahaSound3 = false;
        m_IsBigBossHahaSound = false;

        // Star markers are placed along a 95-unit span offset by -46.5, in proportion to grade /
        // Grade3. For example, 1000 / 3000 gives 95 * 0.333 - 46.5 ≈ -14.8. If m_nCheckGrade3 is
        // 0, the float division yields Infinity or NaN.
        star1.transform.localPosition = new Vector3((190/ 2.0f)*((float)m_nCheckGrade1 / (float)m_nCheckGrade3) - 46.5f, 0, 0);
        star2.transform.localPosition = new Vector3((190/ 2.0f)*((float)m_nCheckGrade2 / (float)m_nCheckGrade3) - 46.5f, 0, 0);

        // The top UI animation plays on every 60th stage, that is, at zero-based indices 59, 119,
        // and so on.
        if( (MyInfo.Instance.m_nStage+1) % 60 == 0 )
            UpdateTopUiAni();
    }

    /// <summary>
    /// Rescans the whole board and refills m_nSpecialItems with an ItemType index for each special
    /// item found. Returns how many were recorded.
    /// </summary>
    private int IsSpecialItem()
    {
        m_nSpecialItems.Clear();

        for (int i = 0; i < Map.maxRow; ++i)
        {
            for (int j = 0; j < Map.maxCol; ++j)
            {
                Square square = Map.Instance.GetSquare(i, j);
                if (square.item != null)
                {
                    // IsSpecialImgType classifies the item's image. In the cases below, 1 maps to
                    // the horizontal line type, 2 to the vertical line type, and any other value
                    // to the cross type.
                    int nCheck = IsSpecialImgType(square.item.defaultImage);
                    if (nCheck != SpecialType.none)
                    {
                        // Items marked noReGenItem are not recorded.
                        if (square.item.noReGenItem)
                            continue;

                        int idx = 0;
                        bool IsUnusedColor = false;
                        switch (square.item.type)
                        {
                            case ItemData.Type.BrownBear:
                                {
                                    if (nCheck == 1)
                                    {
                                        idx = (int)ItemType.hbline;
                                    }
                                    else if (nCheck == 2)
                                    {
                                        idx = (int)ItemType.vbline;
                                    }
                                    else
                                    {
                                        idx = (int)ItemType.bcross;
                                    }
                                }
                                break;
                            case ItemData.Type.MonoCube:
                                {
                                    if (nCheck == 1)
                                    {
                                        idx = (int)ItemType.hgline;
                                    }
                                    else if (nCheck == 2)
                                    {
                                        idx = (int)ItemType.vgline;
                                    }
                                    else
                                    {
                                        idx = (int)ItemType.gcross;
                                    }
                                }
                                break;
                            case ItemData.Type.GreenFrog:
                                {
                                    if (nCheck == 1)
                                    {
                                        idx = (int)ItemType.hpline;
                                    }
                                    else if (nCheck == 2)
                                    {
                                        idx = (int)ItemType.vpline;
                                    }
                                    else
                                    {
                                        idx = (int)ItemType.pcross;
                                    }
                                }
                                break;
                            case ItemData.Type.PurpleCow:
                                {
                                    if (nCheck == 1)
                                    {
                                        idx = (int)ItemType.hrline;
                                    }
                                    else if (nCheck == 2)
                                    {
                                        idx = (int)ItemType.vrline;
                                    }
                                    else
                                    {
                                        idx = (int)ItemType.rcross;
                                    }
                                }
                                break;
                            case ItemData.Type.TriRabbit:
                                {
                                    if (nCheck == 1)
                                    {
                                        idx = (int)ItemType.hyline;
                                    }
                                    else if (nCheck == 2)
                                    {
                                        idx = (int)ItemType.vyline;
                                    }
                                    else
                                    {
                                        idx = (int)ItemType.ycross;
                                    }
                                }
                                break;
                            case ItemData.Type.PitKitty:
                                {
                                    // PitKitty specials are left out while m_nMaxCnt is 5 or less.
                                    if(m_nMaxCnt <= 5)
                                    {
                                        IsUnusedColor = true;
                                    }
                                    if (nCheck == 1)
                                    {
                                        idx = (int)ItemType.holine;
                                    }
                                    else if (nCheck == 2)
                                    {
                                        idx = (int)ItemType.voline;
                                    }
                                    else
                                    {
                                        idx = (int)ItemType.ocross;
                                    }
                                }
                                break;
                            // Any other item type is recorded as Special when the check is 4.
                            // Otherwise idx stays 0 and 0 is added.
                            default:
                                if (nCheck == 4)
                                {
                                    idx = (int)ItemType.Special;
                                }
                                break;
                        }

                        if(IsUnusedColor == false)
                            m_nSpecialItems.Add(idx);
                    }
                }
            }
        }

        return m_nSpecialItems.Count;
    }

    /// <summary>
    /// Replaces any previous grade star with the Star-{nLevel} prefab under the "Level" object.
    /// </summary>
    public void ShowGradeLevel(int nLevel)
    {
        GameObject target = GameObject.Find("Level");

        if (null != m_GradeLevel)
        {
            Object.Destroy(m_GradeLevel);
        }
       
        string str = string.Format("Prefabs/Star-{0:N0}", nLevel);

        m_GradeLevel = (GameObject)Instantiate(Resources.Load(str));
        
        m_GradeLevel.SetParent (target);
        MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// After the delay, attaches an HP bar to the big boss square at m_nBigBoss1Row/Col if no bar
    /// exists yet. The bar is parented to the child label named ZombieHP of the square's first
    /// block object. Unlike the other three boss coroutines, it updates the life display
    /// immediately.
    /// </summary>
    IEnumerator OnTimeBigBoss(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        if (null == m_BigBossHpProgress)
        {
            Square _Square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col); 
            GameObject BossHpProgressObj = null;
            if (_Square != null)
            {
                // Only children that carry a UILabel are searched. The first one named exactly
                // ZombieHP is used.
                UILabel[] BossHpProgressObjs = _Square.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
                if(BossHpProgressObjs != null)
                {
                    for(int i = 0; i < BossHpProgressObjs.Length; ++i)
                    {
                        if(BossHpProgressObjs[i].name.CompareTo("ZombieHP") == 0)
                        {
                            BossHpProgressObj = BossHpProgressObjs[i].gameObject;
                            break;
                        }
                    }
                }
            }
           

            // If the square or label is not found, no bar is created, and m_BigBossHpProgress
            // stays null.
            if (null != BossHpProgressObj)
            {
                m_BigBossHpProgress = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHp-2"));

                m_BigBossHpProgress.SetParent(BossHpProgressObj);

                UpdateBigBossLife(true);

            }
        }
    }

    /// <summary>
    /// Same lookup as OnTimeBoss2 and OnTimeBoss3, for boss 1 at m_nStartBoss1Row/Col. StartLevel
    /// sets m_BossHpProgress to null first, so a new bar is built for each level.
    /// </summary>
    IEnumerator OnTimeBoss(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (null == m_BossHpProgress)

        {

            Square _Square = Map.Instance.GetSquare(m_nStartBoss1Row, m_nStartBoss1Col);

            GameObject BossHpProgressObj = null;
            if (_Square != null)


            {
            // A found square must have at least one block object, because blockObjects[0] is read
            // directly.
            UILabel[] BossHpProgressObjs = _Square.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
                if(BossHpProgressObjs != null)
                {
                    for(int i = 0; i < BossHpProgressObjs.Length; ++i)
                    {
                        if(BossHpProgressObjs[i].name.CompareTo("ZombieHP") == 0)
                        {
                            BossHpProgressObj = BossHpProgressObjs[i].gameObject;
                            break;
                        }
                    }
                }
        }


            if (null != BossHpProgressObj)

            {


                m_BossHpProgress = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHp-2"));


                m_BossHpProgress.SetParent(BossHpProgressObj);

                yield return new WaitForSeconds(0.01f); // wait for a while before updating these labels, in order to display correctly.

                

                UpdateBossLife(true);


            }


        }
    }


	/// <summary>
	/// Boss 2 version, using m_nStartBoss2Row/Col, m_Boss2HpProgress and UpdateBoss2Life.
	/// </summary>
	IEnumerator OnTimeBoss2(float delayTime)
	{   
		yield return new WaitForSeconds(delayTime);
		if (null == m_Boss2HpProgress)
		{
			Square _Square = Map.Instance.GetSquare(m_nStartBoss2Row, m_nStartBoss2Col);


            GameObject Boss2HpProgressObj = null;
            if (_Square != null)
            {
                UILabel[] Boss2HpProgressObjs = _Square.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
                if(Boss2HpProgressObjs != null)
                {
                    for(int i = 0; i < Boss2HpProgressObjs.Length; ++i)
                    {
                        if(Boss2HpProgressObjs[i].name.CompareTo("ZombieHP") == 0)
                        {
                            Boss2HpProgressObj = Boss2HpProgressObjs[i].gameObject;
                            break;
                        }
                    }
                }
            }
            

            // With no ZombieHP label on the boss 2 square, the field stays null and no life
            // display is set.
            if (null != Boss2HpProgressObj)
			{


				m_Boss2HpProgress = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHp-2"));


				m_Boss2HpProgress.SetParent(Boss2HpProgressObj);

                yield return new WaitForSeconds(0.01f); // wait for a while before updating these labels, in order to display correctly.

                UpdateBoss2Life(true);


            }


		}
	}

	/// <summary>
	/// Boss 3 version, using m_nStartBoss3Row/Col, m_Boss3HpProgress and UpdateBoss3Life.
	/// </summary>
	IEnumerator OnTimeBoss3(float delayTime)
	{   
		yield return new WaitForSeconds(delayTime);
		if (null == m_Boss3HpProgress)
		{
			Square _Square = Map.Instance.GetSquare(m_nStartBoss3Row, m_nStartBoss3Col);

            GameObject Boss3HpProgressObj = null;
			if (_Square != null)
			{                
                UILabel[] Boss3HpProgressObjs = _Square.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
                if(Boss3HpProgressObjs != null)
                {
                    for(int i = 0; i < Boss3HpProgressObjs.Length; ++i)
                    {
                        if(Boss3HpProgressObjs[i].name.CompareTo("ZombieHP") == 0)
                        {
                            Boss3HpProgressObj = Boss3HpProgressObjs[i].gameObject;
                            break;
                        }
                    }
                }
            }
            

            // As with the other bosses, the life display is updated only after a bar has been
            // attached.
            if (null != Boss3HpProgressObj)
			{


				m_Boss3HpProgress = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHp-2"));


				m_Boss3HpProgress.SetParent(Boss3HpProgressObj);

                yield return new WaitForSeconds(0.01f); // wait for a while before updating these labels, in order to display correctly.

                UpdateBoss3Life(true);


            }


		}
    }
    /// <summary>
    /// Ends the level as failed by a bomb obstacle. It marks the game over at once, then opens the
    /// fail popup one second later. Once that popup exists, AddClearPopup returns without doing
    /// anything.
    /// </summary>
    IEnumerator OnBombObstacleFail()
    {
        // Options stay enabled during the game-over delay.
        enableOption = true;

        IsEnd = true;
        hintItems.Clear(); // 힌트가 보이지 않도록 리스트 삭제
        currentState = GameState.GameOver;

        // The one-second pause comes before the fail popup is shown.
        yield return new WaitForSeconds(1.0f);
        AddFailPopup();
    }
}
