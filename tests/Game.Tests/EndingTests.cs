/*
 * Plays stages to their ends and checks what the popups show and what is saved. Click and Escape
 * each add two frames so the popup reacts before the next check, Open searches popups by name, and
 * Stars reads the grade shown on the clear popup. One test switches off a stage table's first
 * mission and restores it, with isTesting, in a finally block.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	// the rules under clear, fail, pause and the guides: grade stars, revival and fail paths, popups closed
	// newest first, the guides of stages 2 and 5
	public class EndingTests : BoardTest
	{
		static void Click(string name)
		{
			GameObject.Find(name).SendMessage("OnClick");
			Run(Frame * 2);
		}

		static void Escape()
		{
			Input.ReleaseKey(KeyCode.Escape);
			Run(Frame * 2);
		}

		static bool Open(string name)
		{
			return Popups().Any(t => t.name == name);
		}

		static string Stars()
		{
			Transform stars = GameObject.Find("Sprite (Clear-Star)").transform;
			// The name of the last child tells the grade shown.
			return stars.GetChild(stars.childCount - 1).name;
		}

		[Fact]
		public void MissionsCountDownStarsFollowTheScoreTheBestGradeStaysAndNextGoesToTheMap()
		{
			StartStage(7, 3);
			Game.missionManager.GetMission(MissionType.MBlock_).amount = 10;
			Run(Frame);
			Assert.Equal("4", GameObject.Find("BlockNumber_3_2").GetComponent<UILabel>().text);
			Game.missionManager.GetMission(MissionType.Score).amount = 6500;
			Game.SendMessage("ClearGame");
			Run(Frame);
			Assert.Equal("ClearPop-Level-2(Clone)", Stars());
			// The grade is saved under index 6, the 0-based stage.
			Assert.Equal(2, MyInfo.Instance.GetClearCnt(6));

			Click("Button (Restart)");
			Assert.False(Open("ClearPopup"));
			Game.missionManager.GetMission(MissionType.Score).amount = 3000;
			Game.SendMessage("ClearGame");
			Run(Frame);
			Assert.Equal("ClearPop-Level-1(Clone)", Stars());
			// The worse second clear leaves the saved best at 2.
			Assert.Equal(2, MyInfo.Instance.GetClearCnt(6));

			Click("Button (Next)");
			Assert.Equal("Map1", SceneManager.GetActiveScene().name);
			Assert.True(MyInfo.Instance.m_IsOkNext);
		}

		[Fact]
		public void WithoutAFirstMissionBoxesAndPlatesCountOnTheLabelsShown()
		{
			StageIndexData.Attribute row = DataManager.instance.stageIndexdata.list[7];
			int type = row.mission1Type;
			row.mission1Type = 0;
			GamePlay.isTesting = true;
			try
			{
				// stage 8 with no first mission: boxes and a score, boxes and plates, both and a score, plates and a score
				foreach (var (score, box, plate, label, left) in new[] { (4000, 6, 0, "BlockNumber_1_1", "2"),
					(0, 6, 14, "BlockNumber_2_2", "10"), (4000, 6, 14, "BlockNumber_3_1", "2"), (4000, 0, 14, "BlockNumber_1_1", "10") })
				{
					// LevelData is reloaded each round so the plate mission added below does not
					// pile up from earlier rounds.
					LevelData.LoadDataFromLocal(7);
					LevelData.requestMissions.Add(new Mission(plate, MissionType.MBlock_));
					MyInfo.Instance.m_nMissionScore = score;
					MyInfo.Instance.m_nMissionBlockCnt_box = box;
					MyInfo.Instance.m_nMissionBlockCnt_plate = plate;
					StartStage(8, 3);
					Game.missionManager.GetMission(MissionType.MBox_).amount = 4;
					Game.missionManager.GetMission(MissionType.MBlock_).amount = 4;
					Game.missionManager.GetMission(MissionType.Score).amount = 5000;
					Run(Frame);
					// Each label shows the target less the 4 done, e.g. boxes 6 - 4 = "2" and
					// plates 14 - 4 = "10"; which label that is depends on the round's missions.
					Assert.Equal(left, GameObject.Find(label).GetComponent<UILabel>().text);
				}
			}
			finally
			{
				row.mission1Type = type;
				GamePlay.isTesting = false;
			}
		}

		[Fact]
		public void RevivalBuysTenMovesElseOpensTheShopAndClosingItFailsToHome()
		{
			StartStage(7, 5);
			LevelData.limitAmount = 1;
			HintSwap();
			Run(2f);
			// With no jewels the revival button opens the shop.
			Click("Button (OutOfMoves)");
			Assert.True(Open("CashShopPopup(Clone)"));
			Escape();
			Assert.False(Open("CashShopPopup(Clone)"));
			Assert.True(Open("OutOfMovesPopup"));

			// Five jewels pay for a revival, leaving 0.
			MyInfo.Instance.SaveJewel = 5;
			Click("Button (OutOfMoves)");
			Assert.Equal(10, LevelData.limitAmount);
			Assert.Equal(0, MyInfo.Instance.SaveJewel);
			Assert.False(Open("OutOfMovesPopup"));

			LevelData.limitAmount = 1;
			HintSwap();
			Run(2f);
			// Escape on the out-of-moves popup declines revival and fails the stage.
			Escape();
			Assert.True(Open("FailPopup"));
			Click("Button (Home)");
			Assert.Equal("Map1", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void TimeRunsFromTheFirstSwapAndRevivalAddsTwentySeconds()
		{
			StartStage(6, 5);
			// Time does not run before the first swap: still 60 after two idle seconds.
			Run(2f);
			Assert.Equal(60, LevelData.limitAmount);
			HintSwap();
			Run(2f);
			Assert.InRange(LevelData.limitAmount, 56, 59);

			LevelData.limitAmount = 1;
			Run(4f);
			// The time-mode panel behaviour is added to the open popup so its label shows the
			// seconds offered.
			Popups().First(t => t.name == "OutOfMovesPopup").gameObject.AddComponent<OutOfMoveTime>();
			Run(Frame);
			Assert.Equal("+20", GameObject.Find("movetime").GetComponent<UILabel>().text);
			MyInfo.Instance.SaveJewel = 5;
			Click("Button (OutOfMoves)");
			Run(2f);
			Assert.Equal(20, LevelData.limitAmount);
			Assert.Equal(GameState.Playing, Game.currentState);
		}

		[Fact]
		public void GuidesOfStagesTwoFiveAndSixGoOnWithTheirClicks()
		{
			StartStage(2, 7);
			Run(1f);
			Assert.True(Open("Tutorial (Mission3)-1(Clone)"));
			Click("Fx-Circle");
			Assert.True(Open("Tutorial (Mission3)-2(Clone)"));
			Game.SendMessage("OnItem1");
			Run(Frame);
			Assert.True(Open("Tutorial (Mission3)-3(Clone)"));
			Swap(4, 4, 0, 0);
			Run(4f);
			Assert.True(Open("Tutorial (Mission3)-4(Clone)"));
			Click("Fx-Circle-1");
			Assert.True(Open("Tutorial (Mission3)-4(Special)-1(Clone)"));
			Game.SendMessage("OnTuto342End");
			Run(Frame);
			Assert.True(Open("Tutorial (Mission3)-4(Special)-3(Clone)"));
			Game.SendMessage("OnTuto344End");
			Run(Frame);
			Assert.DoesNotContain(Popups(), t => t.name.StartsWith("Tutorial"));

			StartStage(5, 7);
			Run(1f);
			Assert.True(Open("Tutorial (TwoStripe)-1(Clone)"));
			// The guide opens instead of the mission display, with a special already at (3,3).
			Assert.False(Open("ShowMission(Clone)"));
			Assert.NotEqual(0, Game.IsSpecialImgType(Map.Instance.GetSquare(3, 3).item.defaultImage));
			Escape();
			// Escape does not pause while the guide is on, and pauses again once it ends.
			Assert.False(Open("OptionInGamePopup"));
			Game.SendMessage("OnTuto62End");
			Run(Frame);
			Assert.True(Open("Tutorial (TwoStripe)-3(Clone)"));
			Game.SendMessage("OnTuto64End");
			Run(Frame);
			Escape();
			Assert.True(Open("OptionInGamePopup"));

			StartStage(6, 5);
			Run(1f);
			Assert.True(Open("Tutorial (TimeMission)-1(Clone)"));
			Game.SendMessage("OnTuto71End");
			Run(Frame);
			Click("Fx-Circle-2");
			Click("Fx-Circle-3");
			Click("Fx-Circle-4");
			Assert.DoesNotContain(Popups(), t => t.name.StartsWith("Tutorial"));
		}
	}
}
