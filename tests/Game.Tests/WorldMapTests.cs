/*
 * Drives the world map through the scenes Map1 to Map3. Each test sets the area and saved stage in
 * MyInfo, and each load runs AddMap, which fills the StageMain it creates with stage arrays,
 * themes and placed stage buttons. Tests then click stage, lock, booster, shop, language and area
 * buttons and read MyInfo, the labels and the children of the Popup object. The sceneLoaded
 * handler is added per test and removed in Dispose. Engine.Reset with PlayerPrefs.DeleteAll starts
 * a second case fresh inside one test.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	// the world map (StageMain in the scenes Map1 to Map3): the map, entering a stage and its menus
	public class WorldMapTests : EngineTest
	{
		public WorldMapTests()
		{
			SceneManager.sceneLoaded += AddMap;
			// The first test deletes this key and then expects the AdsReward popup on the map.
			PlayerPrefs.SetInt("EVENT_REWARD_1", 1);
		}

		public override void Dispose()
		{
			// sceneLoaded is a static event, so the handler must come off here or later map loads
			// would run it again.
			SceneManager.sceneLoaded -= AddMap;
			base.Dispose();
		}

		// the map scene as the example holds it: StageMain, its arrays sized a place for each of the area's 300
		// stages, the area's five themes and the stage buttons up the map
		static void AddMap(Scene scene, LoadSceneMode mode)
		{
			if (!scene.name.StartsWith("Map"))
				return;
			// Map2 gives area 1, whose themes are 6 to 10 and whose stages are 301 to 600.
			int area = int.Parse(scene.name.Substring(3)) - 1;
			StageMain map = new GameObject("StageMain").AddComponent<StageMain>();
			map.m_NaviViewPos = new GameObject[300];
			map.m_ClearStage = new GameObject[300];
			Transform contents = map.m_Panel.transform.Find("Drag contents");
			for (int i = 5 * area + 1; i <= 5 * area + 5; i++)
				map.themelist.Add(new ThemeObj { themeObject = contents.Find("Theme" + i).gameObject, themeStage = contents.Find("ThemeStage" + i).gameObject });
			for (int i = 0; i < 300; i++)
				contents.Find(string.Format("Theme{0}/Stage-{1}", 5 * area + i / 60 + 1, 300 * area + i + 1)).localPosition = new Vector3(0f, 88f * i, 0f);
		}

		static StageMain Open(int area, int saveStage)
		{
			// Area and saved stage are set before the load so the scene opens with them.
			MyInfo.Instance.m_nArea = area;
			MyInfo.Instance.SaveStage = saveStage;
			Engine.LoadScene("Map" + (area + 1));
			Run(Frame);
			return StageMain.instance;
		}

		// the stages (from 0) cleared with three stars: a score at their third grade
		static void ThreeStars(int first, int count)
		{
			for (int i = first; i < first + count; i++)
				MyInfo.Instance.SetStageScore(i, DataManager.instance.gradeData.data[i].Grade3);
		}

		static GameObject StageButton(StageMain map, int stage)
		{
			// Lock buttons (10001 and up) sit in theme stage - 10000 + (stage - 10001) / 4: 10001
			// goes in Theme1 and 10005 in Theme6, so Theme5 and Theme10 get no lock. Regular
			// stages take (stage - 1) / 60 + 1, putting stage 61 in Theme2.
			return map.m_Panel.transform.Find(string.Format("Drag contents/Theme{0}/Stage-{1}", stage >= 10001 ? stage - 10000 + (stage - 10001) / 4 : (stage - 1) / 60 + 1, stage)).gameObject;
		}

		static void Click(string name)
		{
			GameObject.Find(name).SendMessage("OnClick");
			Run(Frame);
		}

		static string Text(string name)
		{
			return GameObject.Find(name).GetComponent<UILabel>().text;
		}

		static string[] Popups()
		{
			Transform popups = GameObject.Find("Popup").transform;
			var names = new string[popups.childCount];
			for (int i = 0; i < names.Length; i++)
				names[i] = popups.GetChild(i).name;
			return names;
		}

		[Fact]
		public void MapOpensAtTheSavedStageWithTheClearedStagesGrades()
		{
			PlayerPrefs.DeleteKey("EVENT_REWARD_1");
			MyInfo.Instance.SetStageScore(0, 4000);
			MyInfo.Instance.SetStageScore(1, 3000);
			MyInfo.Instance.SetStageScore(2, 2000);
			StageMain map = Open(0, 4);
			// Scores 4000, 3000 and 2000 give the grade 3, 2 and 1 markers. Index 3 has no score
			// and no marker.
			Assert.Equal("Stage-Level-3(Clone)", map.m_ClearStage[0].name);
			Assert.Equal("Stage-Level-2(Clone)", map.m_ClearStage[1].name);
			Assert.Equal("Stage-Level-1(Clone)", map.m_ClearStage[2].name);
			Assert.Null(map.m_ClearStage[3]);
			// The navigator stands on the button of saved stage 4.
			Assert.Equal(StageButton(map, 4).transform.localPosition, map.m_Navi.transform.localPosition);
			Assert.Equal("250", Part(map, "jewelLabel").GetComponent<UILabel>().text);
			Assert.Contains("AdsReward(Clone)", Popups());

			// the keys that clear, reset or skip stages are the editor's, not the player's
			Input.ReleaseKey(KeyCode.A);
			Input.ReleaseKey(KeyCode.H);
			Input.ReleaseKey(KeyCode.Backspace);
			Run(Frame);
			// Releasing the three keys leaves the saved stage and area as they were.
			Assert.Equal(4, MyInfo.Instance.SaveStage);
			Assert.Equal(0, MyInfo.Instance.m_nArea);
		}

		[Fact]
		public void EnteringAStageShowsItsMissionsAndStartLoadsMainWithIt()
		{
			StageMain map = Open(0, 5);
			StageButton(map, 3).SendMessage("OnClick");
			Assert.Contains("Stage(Clone)", Popups());
			Assert.Equal("关卡 3", Text("Label (Stage)"));
			Assert.Equal("15", Text("Label (Mission)-2-0"));
			Assert.Equal("2000", Text("Label Mission-Score"));
			Click("Button (Play)");
			Assert.Equal("Main", SceneManager.GetActiveScene().name);
			// The stage 3 button is stored as 2, since m_nStage counts from 0.
			Assert.Equal(2, MyInfo.Instance.m_nStage);
			Assert.True(MyInfo.Instance.m_IsAlready);
		}

		[Fact]
		public void ABoosterIsBoughtWithEnoughJewelsAndRefusedWithout()
		{
			MyInfo.Instance.SaveJewel = 150;
			StageMain map = Open(0, 5);
			StageButton(map, 5).SendMessage("OnClick");
			map.SendMessage("OnItem1");
			// The price is 100: 150 jewels become 50 and the stock rises to 4. The second try,
			// with 50 jewels, is refused.
			Click("ItemBuyButton");
			Assert.Equal(50, MyInfo.Instance.SaveJewel);
			Assert.Equal(4, MyInfo.Instance.GetItemCount(0));
			Assert.Equal("4", Text("Label (ItemQuanty-0)"));
			Assert.Contains("Purchase Ok(Clone)", Popups());

			map.SendMessage("OnItem1");
			Click("ItemBuyButton");
			Assert.Equal(50, MyInfo.Instance.SaveJewel);
			Assert.Equal(4, MyInfo.Instance.GetItemCount(0));
			Assert.Contains("Need (Rubs)(Clone)", Popups());
		}

		[Fact]
		public void TheCashShopPurchaseStaysUnpaidWhileOnSuccessCashCreditsTheJewels()
		{
			StageMain map = Open(0, 5);
			map.OnRubs();
			Assert.Equal("25", Text("Label (Price)-Cash-1"));
			Click("CashItem2");
			// Clicking a cash item credits nothing. Only OnSuccessCash(2) adds the 1200 jewels and
			// updates the label.
			Assert.Equal(0, MyInfo.Instance.SaveJewel);
			Assert.DoesNotContain("CashShopPopup(Clone)", Popups());

			map.OnSuccessCash(2);
			Assert.Equal(1200, MyInfo.Instance.SaveJewel);
			Assert.Equal("1200", Part(map, "jewelLabel").GetComponent<UILabel>().text);
			Assert.Contains("Purchase Ok(Clone)", Popups());
		}

		// a theme lock stands after stage 60: its stars (flowers) are the stages of the theme cleared with 3 stars
		static StageMain OpenAtThemeLock(int flowers)
		{
			ThreeStars(0, flowers);
			return Open(0, 10001);
		}

		[Fact]
		public void AThemeUnlocksWithEnoughFlowersOrRubsAndNotWithout()
		{
			StageMain map = OpenAtThemeLock(50);
			// Fifty flowers are enough: the lock opens and the saved stage moves to 61, the first
			// stage of the next theme.
			StageButton(map, 10001).SendMessage("OnClick");
			Assert.Contains("UnlockPopup", Popups());
			Assert.Equal("50", Text("Label (NowFlower)"));
			Click("Button (Unlock Flower)");
			Assert.Equal(1, MyInfo.Instance.GetSaveUnLock(1));
			Assert.Equal(61, MyInfo.Instance.SaveStage);

			// Reset and DeleteAll drop everything the first half saved, so the 49-flower case
			// starts clean.
			Engine.Reset();
			PlayerPrefs.DeleteAll();
			map = OpenAtThemeLock(49);
			StageButton(map, 10001).SendMessage("OnClick");
			Assert.Contains("Unlock Stage (ByRMB)(Clone)", Popups());
			Click("Button (Unlock Flower)");
			// Forty-nine flowers fall one short, so the flower button only brings the NeedFlowers
			// popup.
			Assert.Contains("Unlock Stage (NeedFlowers)(Clone)", Popups());
			Assert.Equal(0, MyInfo.Instance.GetSaveUnLock(1));
			Assert.Equal(10001, MyInfo.Instance.SaveStage);
			Click("Button (NotEnoughEgg)");

			MyInfo.Instance.SaveJewel = 80;
			StageButton(map, 10001).SendMessage("OnClick");
			// Eighty jewels pay the 50 this unlock costs, leaving 30.
			Click("Button (Unlock)");
			Assert.Equal(30, MyInfo.Instance.SaveJewel);
			Assert.Equal(1, MyInfo.Instance.GetSaveUnLock(1));
			Assert.Equal(61, MyInfo.Instance.SaveStage);
		}

		[Fact]
		public void TheAreaButtonsChangeTheArea()
		{
			StageMain map = Open(0, 301);
			Assert.True(map.areanextbtn.activeSelf);
			Assert.False(map.areaprevbtn.activeSelf);
			map.SendMessage("OnNextAreaButtonClick");
			GameObject fade = GameObject.Find("FadeObject");
			// The fade component is added between the two clicks. After the second click the area
			// is 1, and a second later Map2 is open with the fade finished.
			fade.AddComponent<FadeInOut>();
			map.SendMessage("OnNextAreaButtonClick");
			Assert.Equal(1, MyInfo.Instance.m_nArea);
			Run(1f);
			Assert.Equal("Map2", SceneManager.GetActiveScene().name);
			Assert.False(FadeInOut.m_IsFade);
			// In Map2, with saved stage 301, the previous-area button shows and the next-area
			// button hides.
			Assert.True(StageMain.instance.areaprevbtn.activeSelf);
			Assert.False(StageMain.instance.areanextbtn.activeSelf);

			StageMain.instance.SendMessage("OnPrevAreaButtonClick");
			GameObject.Find("FadeObject").AddComponent<FadeInOut>();
			Run(1f);
			Assert.Equal("Map1", SceneManager.GetActiveScene().name);
			Assert.Equal(0, MyInfo.Instance.m_nArea);
		}

		[Fact]
		public void TheLanguageButtonsSwitchTheLabels()
		{
			// Localization.language is static, so the finally block restores it for later tests.
			string before = Localization.language;
			try
			{
				StageMain map = Open(0, 5);
				map.OnOption();
				GameObject title = GameObject.Find("Label (Title)");
				// The title gets a label and a localize key so the language buttons have text to
				// rewrite.
				title.AddComponent<UILabel>();
				title.AddComponent<UILocalize>().key = "Retry2";
				Click("Lang-Us");
				// Lang-Us stores 1 and Lang-Kr stores 0.
				Assert.Equal(1, MyInfo.Instance.SaveLanguage);
				Assert.Equal("Keep playing?", title.GetComponent<UILabel>().text);
				Click("Lang-Kr");
				Assert.Equal(0, MyInfo.Instance.SaveLanguage);
				Assert.Equal("계속 도전할까요?", title.GetComponent<UILabel>().text);
			}
			finally
			{
				Localization.language = before;
			}
		}

		[Fact]
		public void EscapeAsksBeforeQuitting()
		{
			Open(0, 5);
			Input.ReleaseKey(KeyCode.Escape);
			Run(Frame);
			Assert.Contains("OutOfGame(Clone)", Popups());
			// Cancel closes the popup without quitting. Only the second Escape, followed by the OK
			// button, quits.
			Click("Button (KakaoCancel)");
			Assert.DoesNotContain("OutOfGame(Clone)", Popups());
			Assert.False(Application.isQuitting);
			Input.ReleaseKey(KeyCode.Escape);
			Run(Frame);
			Click("Button (KakaoOkCancel)");
			Assert.True(Application.isQuitting);
		}

		[Fact]
		public void StagesPastTheSavedOneAndPastALockedThemeDoNotOpen()
		{
			StageMain map = Open(0, 3);
			// With stage 3 saved, stage 4's button opens nothing.
			StageButton(map, 4).SendMessage("OnClick");
			Assert.DoesNotContain("Stage(Clone)", Popups());

			Engine.Reset();
			PlayerPrefs.DeleteAll();
			map = OpenAtThemeLock(0);
			// With no flowers the lock at 10001 stays shut, so stage 61 beyond it does not open.
			StageButton(map, 61).SendMessage("OnClick");
			Assert.DoesNotContain("Stage(Clone)", Popups());
		}

		[Fact]
		public void ALockInTheNextAreaCountsTheFlowersOfTheThemeBeforeIt()
		{
			// Stages 301 to 350 at three stars make 50 flowers in Theme6, the theme before lock
			// 10005 in Map2.
			ThreeStars(300, 50);
			StageMain map = Open(1, 10005);
			StageButton(map, 10005).SendMessage("OnClick");
			Assert.Contains("UnlockPopup", Popups());
			Assert.Equal("50", Text("Label (NowFlower)"));
			Click("Button (Unlock Flower)");
			Assert.Equal(1, MyInfo.Instance.GetSaveUnLock(5));
			Assert.Equal(361, MyInfo.Instance.SaveStage);

			// the unlocked lock opens the theme's last stage
			Run(3f);
			StageButton(map, 10005).SendMessage("OnClick");
			// 360 is Theme6's last stage.
			Assert.Equal(360, map.m_nEnterStage);
		}

		[Fact]
		public void TheAreaButtonsStayWithinTheAreasReached()
		{
			// With stage 300 saved, Map1 hides the area button. With 601 saved, area 1 shows both
			// arrows and area 2 only the previous one.
			Assert.False(Open(0, 300).m_ChangeAreaBtn.activeSelf);
			StageMain map = Open(1, 601);
			Assert.True(map.m_ChangeAreaBtn.activeSelf);
			Assert.True(map.areaprevbtn.activeSelf);
			Assert.True(map.areanextbtn.activeSelf);
			map = Open(2, 601);
			Assert.True(map.areaprevbtn.activeSelf);
			Assert.False(map.areanextbtn.activeSelf);
		}
	}
}
