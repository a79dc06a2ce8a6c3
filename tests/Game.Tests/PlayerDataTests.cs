/*
 * Checks the player-facing panels and the shipped data without a board. Components are built on
 * bare GameObjects, their children are read through Part, and one frame of Run lets their start-up
 * code fill labels and sprites. Settings and counts go through MyInfo, which the tests show
 * surviving an engine reset and a scene load. The last tests read DataManager's tables stage by
 * stage against the maps LevelData loads.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// the option window, the item buy panel, sprite localization, the out-of-moves panel and the mission
	// scores, on the player data (MyInfo) and the data that ships with the game
	public class PlayerDataTests : EngineTest
	{
		static bool Muted(string name)
		{
			return GameObject.Find(name).GetComponent<AudioSource>().mute;
		}

		[Fact]
		public void OptionWindowShowsTheSavedSettingsAndSavesChanges()
		{
			MyInfo.Instance.IsBGSound = 1;
			MyInfo.Instance.IsEffSound = 0;
			var option = new GameObject("Option").AddComponent<OptionWindow>();
			// Each setting shows the button that changes it: background sound 1 shows bgmoff,
			// effects 0 shows fxsoundon.
			Assert.True(Part(option, "bgmoff").activeSelf);
			Assert.False(Part(option, "bgmon").activeSelf);
			Assert.True(Part(option, "fxsoundon").activeSelf);
			Assert.False(Part(option, "fxsoundoff").activeSelf);

			option.OnBgmOff();
			option.OnFxSoundOn();
			Assert.True(Part(option, "bgmon").activeSelf);
			Assert.True(Part(option, "fxsoundoff").activeSelf);
			Assert.True(Muted("BGM"));
			Assert.False(Muted("SoundEffect"));

			// The new values outlive a reset, so the option window saved them.
			Engine.Reset();
			Assert.Equal(0, MyInfo.Instance.IsBGSound);
			Assert.Equal(1, MyInfo.Instance.IsEffSound);
		}

		[Fact]
		public void HelpOpensUnderThePopupsAndItsCloseButtonClosesIt()
		{
			var option = new GameObject("Option").AddComponent<OptionWindow>();
			Transform popups = GameObject.Find("Popup").transform;
			option.SendMessage("OnHelp");
			// The help popup goes in as child 0 of the Popup object.
			Assert.Equal("HelpPopup(Clone)", popups.GetChild(0).name);
			GameObject.Find("CloseButton (Help)").SendMessage("OnClick");
			Run(Frame);
			Assert.Equal(0, popups.childCount);
		}

		static ItemBuy ShowItem(int id, int language)
		{
			MyInfo.Instance.SaveLanguage = language;
			var buy = new GameObject("ItemBuy").AddComponent<ItemBuy>();
			buy.id = id;
			// The image starts at Item-0 so the asserts show the panel replaced it.
			Part(buy, "image").GetComponent<UISprite>().spriteName = "Item-0";
			Run(Frame);
			return buy;
		}

		static string Text(Component owner, string field)
		{
			return Part(owner, field).GetComponent<UILabel>().text;
		}

		[Fact]
		public void ItemBuyShowsTheItemInTheChosenLanguage()
		{
			ItemBuy buy = ShowItem(3, 0);
			Assert.Equal("십자 폭탄", Text(buy, "title"));
			Assert.Equal("고른 펫의 가로줄과 세로줄을 모두 없앱니다.", Text(buy, "description"));
			Assert.Equal("100", Text(buy, "price"));
			Assert.Equal("Item-3", Part(buy, "image").GetComponent<UISprite>().spriteName);
			Assert.True(Part(buy, "piece1").activeSelf);

			buy = ShowItem(6, 1);
			Assert.Equal("Heart", Text(buy, "title"));
			Assert.Equal("Continue the stage when you run out of moves or time.", Text(buy, "description"));
			Assert.Equal("50", Text(buy, "price"));
			Assert.Equal("Heart", Part(buy, "image").GetComponent<UISprite>().spriteName);
			// Item 6 hides piece1 and moves num1 to x 10.
			Assert.False(Part(buy, "piece1").activeSelf);
			Assert.Equal(10f, Part(buy, "num1").transform.localPosition.x);

			buy = ShowItem(7, 1);
			Assert.Equal("Egg", Text(buy, "title"));
			Assert.Equal("100", Text(buy, "price"));
			Assert.Equal("Egg", Part(buy, "image").GetComponent<UISprite>().spriteName);
		}

		[Fact]
		public void SpriteLocalizationAddsGlobalOutsideChinese()
		{
			// Language 1 gets the _Global suffix; language 2 keeps the plain name.
			foreach (var (language, name) in new[] { (1, "Title_Global"), (2, "Title") })
			{
				MyInfo.Instance.SaveLanguage = language;
				var go = new GameObject("Title");
				go.AddComponent<UISprite>().spriteName = "Title";
				go.AddComponent<SpriteLocalization>();
				Run(Frame);
				Assert.Equal(name, go.GetComponent<UISprite>().spriteName);
			}
		}

		[Fact]
		public void OutOfMoveTimeOffersMovesOrSecondsByTheLevelMode()
		{
			Localization.language = "English";
			foreach (var (mode, plus, text, shown) in new[] {
				(GameMode.Moves, "+10", "Out of moves! Get 10 more moves and keep going?", "MoveSpr"),
				(GameMode.TimeLimit, "+20", "Out of time! Get 20 more seconds and keep going?", "TimeSpr") })
			{
				LevelData.mode = mode;
				var panel = new GameObject("OutOfMovesPopup").AddComponent<OutOfMoveTime>();
				// Both sprites start off, so the panel must turn on the one for its mode.
				Part(panel, "MoveSpr").SetActive(false);
				Part(panel, "TimeSpr").SetActive(false);
				Run(Frame);
				Assert.Equal(plus, Text(panel, "movetime"));
				Assert.Equal("Keep playing?", Text(panel, "label1"));
				Assert.Equal(text, Text(panel, "label2"));
				Assert.True(Part(panel, shown).activeSelf);
				Assert.False(Part(panel, shown == "MoveSpr" ? "TimeSpr" : "MoveSpr").activeSelf);
			}
		}

		[Fact]
		public void MissionScoresCountByTypeAndWinOnTheLevelsScore()
		{
			LevelData.requestMissions = new List<Mission> { new Mission(1000, MissionType.COLLECT1), new Mission(5, MissionType.CAGE) };
			MyInfo.Instance.m_nMissionScore = 1000;
			var missions = new MissionManager();
			missions.InitScore(LevelData.requestMissions);
			missions.AddScore(600, MissionType.COLLECT1);
			missions.AddScore(2, MissionType.CAGE);
			// VACCINE was not requested, so its score is dropped and GetMission returns null.
			missions.AddScore(7, MissionType.VACCINE);
			Assert.Equal(600, missions.GetMission(MissionType.COLLECT1).amount);
			Assert.Equal(2, missions.GetMission(MissionType.CAGE).amount);
			Assert.Null(missions.GetMission(MissionType.VACCINE));
			Assert.False(MissionManager.Instance.IsWin());
			missions.AddScore(400, MissionType.COLLECT1);
			// The win comes at 600 + 400 = 1000, the level's score, while CAGE is still 2 of 5.
			Assert.True(MissionManager.Instance.IsWin());
		}

		[Fact]
		public void PlayerDataAndTheLoadingCutOutliveASceneLoad()
		{
			MyInfo info = MyInfo.Instance;
			info.m_nStage = 3;
			info.ShowLoadingCut();
			Engine.LoadScene("Main");
			Assert.Same(info, MyInfo.Instance);
			Assert.Equal(3, MyInfo.Instance.m_nStage);
			// The loading cut is a child of MyInfo's object, so it lasts through the load with it.
			Assert.Equal(1, info.transform.childCount);
			info.CloseLoadingCut();
			Run(Frame);
			Assert.Equal(0, info.transform.childCount);
		}

		[Fact]
		public void StageTablesAreReadByStage()
		{
			Assert.Equal(900, MyInfo.Instance.nMaxStage);
			Assert.Equal(new[] { 1, 0, 0 }, DataManager.instance.itemData.data[1].items);
			Assert.Equal(2500, DataManager.instance.gradeData.data[3].Grade1);
			Assert.Equal(-1, DataManager.instance.bonusTrunData.data[0].NMaxCnt);
			// A score of 4000 meets all three grades and gives 3; 999 is below the first and gives
			// 0.
			Assert.Equal(3, MyInfo.Instance.GetClearNum(1000, 2500, 4000, 4000));
			Assert.Equal(0, MyInfo.Instance.GetClearNum(1000, 2500, 4000, 999));
		}

		// the map and the board read every table at each stage below the saved one: each stage ships its level
		// map and a row in every table, with boss data where its map holds bosses, and grades that rise
		[Fact]
		public void EveryStageShipsItsLevelAndItsRows()
		{
			DataManager data = DataManager.instance;
			int stages = MyInfo.Instance.nMaxStage;
			Assert.All(new[] { data.itemData.data.Count, data.gradeData.data.Count, data.bonusTrunData.data.Count, data.bossData.data.Count,
				data.bigbossData.data.Count, data.vaccineData.data.Count, data.shieldData.data.Count }, n => Assert.Equal(stages, n));
			for (int i = 0; i < stages; i++)
			{
				LevelData.LoadDataFromLocal(i);
				Assert.Equal(Map.maxRow * Map.maxCol, LevelData.map.Length);
				BossData.Attribute boss = data.bossData.data[i];
				// Boss squares on the map match the number of bosses with positive life.
				Assert.Equal(LevelData.map.Count(v => v == (int)SquareType.block_boss), new[] { boss.Boss1Life, boss.Boss2Life, boss.Boss3Life }.Count(l => l > 0));
				Assert.Equal(LevelData.map.Contains((int)SquareType.block_BigBoss1), data.bigbossData.data[i].bigBossLife > 0);
				GradeData.Attribute grade = data.gradeData.data[i];
				// Grades rise strictly and the top one stays within MaxGrade.
				Assert.True(grade.Grade1 < grade.Grade2 && grade.Grade2 < grade.Grade3 && grade.Grade3 <= grade.MaxGrade);
			}
		}
	}
}
