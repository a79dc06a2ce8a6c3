/*
 * Drives the running board through whole turns and checks what they leave behind. Each test starts
 * a seeded stage and rewrites squares with Put or PlainBoard to build an exact position. It then
 * acts through Swap, direct GamePlay calls or sent messages, and asserts on items, square types,
 * mission amounts and popups. Put and PlainBoard overwrite whatever the stage generated, so a test
 * that reuses one stage for several cases calls PlainBoard again between them to wipe the previous
 * refill.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The board's jobs: specials, hint and reshuffle, obstacles, bosses, clear and fail, boosters,
	// pause and the first guide
	public class BoardJobsTests : BoardTest
	{
		// a board of stage 6's size with no line of three and no move: colour (2 * row + col) mod 5
		static void PlainBoard()
		{
			// Neighbours along a row differ by one colour step and up a column by two, e.g. (2,1)
			// gives 5 mod 5 = 0, (2,2) gives 1 and (3,1) gives 2, so no three in a line share a
			// colour.
			for (int row = 0; row < Map.maxRow; row++)
			{
				for (int col = 0; col < Map.maxCol; col++)
					Put(row, col, (ItemType)((row * 2 + col) % 5));
			}
		}

		/// <summary>
		/// The new item replaces the square's current one and is returned, so a test can keep a
		/// handle on it after the swap.
		/// </summary>
		static Item Put(int row, int col, ItemType type)
		{
			Item item = new Item(type, -1);
			item.Replace(Map.Instance.GetSquare(row, col).item);
			return item;
		}

		/// <summary>
		/// Squares without an item are skipped; the kind is read from the item's default image, not
		/// its type.
		/// </summary>
		static int SpecialsOf(int nType)
		{
			return Map.Instance.squares.Count(s => s.item != null && Game.IsSpecialImgType(s.item.defaultImage) == nType);
		}

		[Fact]
		public void FourInARowMakeALineSpecialFiveAUnicornAnLAnArea()
		{
			StartStage(6, 1);
			PlainBoard();
			Put(2, 1, ItemType.red);
			Put(2, 2, ItemType.red);
			Put(2, 4, ItemType.red);
			Put(3, 3, ItemType.red);
			// dr -1 moves the red at (3,3) onto (2,3), lining up reds on row 2 from column 1 to 4;
			// the exact score pins the points of a four-match.
			Swap(3, 3, 0, -1);
			Assert.Equal(1, SpecialsOf(1));
			Assert.Equal(480, Score);

			PlainBoard();
			Put(2, 1, ItemType.red);
			Put(2, 2, ItemType.red);
			Put(2, 4, ItemType.red);
			Put(2, 5, ItemType.red);
			Put(3, 3, ItemType.red);
			Swap(3, 3, 0, -1);
			Assert.Equal(1, SpecialsOf(4));

			PlainBoard();
			Put(2, 1, ItemType.red);
			Put(2, 2, ItemType.red);
			Put(3, 3, ItemType.red);
			Put(4, 3, ItemType.red);
			Put(1, 3, ItemType.red);
			// The red from (1,3) lands on (2,3), joining row 2 columns 1 to 3 and column 3 rows 2
			// to 4 into an L with its corner on the swapped square.
			Swap(1, 3, 0, 1);
			Assert.Equal(1, SpecialsOf(3));
		}

		[Fact]
		public void LineInAMatchClearsItsRowAndTwoLinesSwappedClearRowAndColumn()
		{
			StartStage(6, 1);
			PlainBoard();
			Put(2, 1, ItemType.red);
			Put(2, 2, ItemType.hrline);
			Put(3, 3, ItemType.red);
			// Items are captured before the swap because cleared ones leave their squares and new
			// items refill them; column 3 is left out since its item is the one swapped away.
			Item[] row = Enumerable.Range(0, Map.maxCol).Where(c => c != 3).Select(c => Map.Instance.GetSquare(2, c).item).ToArray();
			Swap(3, 3, 0, -1);
			Assert.All(row, item => Assert.Null(item.staySquare));
			Assert.Equal(1080, Score);

			PlainBoard();
			Put(4, 4, ItemType.hrline);
			Put(4, 5, ItemType.vgline);
			Item[] cross = Enumerable.Range(0, Map.maxCol).Select(c => Map.Instance.GetSquare(4, c).item)
				.Concat(Enumerable.Range(0, Map.maxRow).Select(r => Map.Instance.GetSquare(r, 5).item)).ToArray();
			// dc 1 swaps the row special at (4,4) with the column special at (4,5); both are in
			// the captured cross and must be used up too.
			Swap(4, 4, 1, 0);
			Assert.All(cross, item => Assert.Null(item.staySquare));
		}

		[Fact]
		public void UnicornSwappedWithAPetTakesEveryPetOfThatColour()
		{
			StartStage(6, 1);
			PlainBoard();
			Put(4, 4, ItemType.Special);
			Item[] reds = Map.Instance.squares.Where(s => s.item.type == ItemType.red).Select(s => s.item).ToArray();
			Swap(4, 4, 1, 0);
			Run(2f);
			Assert.All(reds, item => Assert.Null(item.staySquare));
			Assert.Equal(1, MyInfo.Instance.GetCheckMission(100));
		}

		[Fact]
		public void IdleBoardHintsAMoveAndABoardWithoutMovesIsReshuffled()
		{
			StartStage(6, 7);
			Run(4f);
			Assert.Equal(3, Map.Instance.squares.Count(s => s.item.itemObject.anim.playing == "ItemHint"));

			PlainBoard();
			// The plain board must really have no move, so the reshuffle is what lets the later
			// NotEmpty pass.
			Assert.Empty(Map.Instance.FindNextMove());
			Game.FindHintItems();
			Run(3f);
			Assert.Equal("NoMatchMore", Game.spriteNoMatchMore.GetComponent<Animation>().playing);
			Assert.NotEmpty(Map.Instance.FindNextMove());
		}

		[Fact]
		public void MatchesBreakPlatesUnderAndBoxesAndChocolateBeside()
		{
			StartStage(6, 1);
			// Both missions start at zero so the asserts below count only this one match.
			Game.missionManager.missionScores.Add(new Mission(0, MissionType.MBlock_));
			Game.missionManager.missionScores.Add(new Mission(0, MissionType.MBox_));
			PlainBoard();
			Square plate = Map.Instance.GetSquare(2, 1);
			Square plate2 = Map.Instance.GetSquare(2, 2);
			plate.type = SquareType.plate;
			plate2.type = SquareType.plateX2;
			Square box = Map.Instance.GetSquare(1, 1);
			Put(1, 1, ItemType.block);
			Square choco = Map.Instance.GetSquare(3, 2);
			// The item is destroyed before the square turns to chocolate, so the chocolate square
			// holds no pet.
			choco.item.Destroy2();
			choco.type = SquareType.block_choco;
			Put(2, 1, ItemType.red);
			Put(2, 2, ItemType.red);
			Put(3, 3, ItemType.red);

			// The match is row 2, columns 1 to 3: both plates lie under it, while the box at (1,1)
			// and the chocolate at (3,2) are beside it.
			Swap(3, 3, 0, -1);
			Assert.Equal(SquareType.normal, plate.type);
			Assert.Equal(SquareType.plate, plate2.type);
			Assert.Equal(SquareType.normal, choco.type);
			// Only the single plate counts, since it became normal; the double plate merely lost a
			// layer.
			Assert.Equal(1, Game.missionManager.GetMission(MissionType.MBlock_).amount);
			Assert.Equal(1, Game.missionManager.GetMission(MissionType.MBox_).amount);
			Assert.NotEqual(ItemType.block, box.item.type);
		}

		[Fact]
		public void BombBlocksAndDynamiteCountDownAndFailAtZero()
		{
			StartStage(10, 3);
			Square bomb = Map.Instance.GetSquare(1, 1);
			UILabel counter = bomb.blockObjects[0].GetComponentInChildren<UILabel>();
			Assert.Equal("10", counter.text);
			Item dynamite = Map.Instance.squares.First(s => s.item != null && s.item.boomitem > 0 && !s.IsGlassType()).item;
			int count = dynamite.boomitem;

			// One call steps both countdowns: the bomb's label and the dynamite's boomitem.
			Game.SetBombCnt();
			Assert.Equal("9", counter.text);
			Assert.Equal(count - 1, dynamite.boomitem);

			// The bomb is lowered only through its label text, so SetBombCnt follows what the
			// label shows; from "1" it reports true and the stage fails.
			counter.text = "1";
			Assert.True(Game.SetBombCnt());
			Run(2f);
			Assert.True(Game.IsEnd);
			Assert.Contains(Popups(), t => t.name == "FailPopup");
		}

		[Fact]
		public void BossHitBesideTakesDamageAndDiesIntoTheMission()
		{
			StartStage(12, 2);
			Square boss = Map.Instance.GetSquare(Game.m_nStartBoss1Row, Game.m_nStartBoss1Col);
			Assert.Equal("Boss1", boss.blockObjects[0].name);
			var combine = new Combine();
			// A Combine of one item plays a match of that item alone, hitting what stands beside
			// it, here the boss.
			combine.AddItems(new[] { Map.Instance.GetSquare(boss.row - 1, boss.col).item }.ToList());
			combine.Destroy(false);
			Assert.Equal(19, Game.m_nBoss1Life);

			// At one life the next hit kills the boss, turning its square normal and counting it
			// in mission 200.
			Game.m_nBoss1Life = 1;
			combine = new Combine();
			combine.AddItems(new[] { Map.Instance.GetSquare(boss.row, boss.col - 1).item }.ToList());
			combine.Destroy(false);
			Assert.Equal(SquareType.normal, boss.type);
			Assert.Equal(1, MyInfo.Instance.GetCheckMission(200));
		}

		[Fact]
		public void OutOfMovesOffersRevivalAndAMetStageClearsAndSaves()
		{
			StartStage(7, 5);
			LevelData.limitAmount = 1;
			HintSwap();
			Run(2f);
			Assert.Equal(0, LevelData.limitAmount);
			Assert.Contains(Popups(), t => t.name == "OutOfMovesPopup");

			StartStage(8, 5);
			// With the save at 8 and the score and box targets zeroed, the missions are already
			// met and CheckWin(true) clears the stage.
			MyInfo.Instance.SaveStage = 8;
			MyInfo.Instance.m_nMissionScore = 0;
			MyInfo.Instance.m_nMissionBlockCnt_box = 0;
			Game.nMission1 = 0;
			int moves = LevelData.limitAmount;
			Game.CheckWin(true);
			Run(30f);
			Assert.Contains(Popups(), t => t.name == "ClearPopup");
			Assert.Equal(0, LevelData.limitAmount);
			// At least 500 points per move left at the win, e.g. 20 moves left require 10000 or
			// more.
			Assert.InRange(Score, 500 * moves, int.MaxValue);
			Assert.Equal(0, Map.Instance.squares.Count(s => s.item != null && Game.IsSpecialImgType(s.item.defaultImage) != 0));
			Assert.Equal(9, MyInfo.Instance.SaveStage);
		}

		[Fact]
		public void HammerBreaksTheChosenPetAndCostsOne()
		{
			StartStage(7, 3);
			Item pet = Map.Instance.GetSquare(6, 3).item;
			// OnItem1 arms the first booster; a Swap with zero offset is then a tap on the chosen
			// pet, and the stock falls from 3 to 2.
			Game.SendMessage("OnItem1");
			Swap(6, 3, 0, 0);
			Run(3f);
			Assert.Null(pet.staySquare);
			Assert.Equal(2, MyInfo.Instance.GetItemCount(0));
		}

		[Fact]
		public void EscapePausesAndTheExitPopupResumesRestartsClosesAndLeaves()
		{
			StartStage(7, 3);
			// the keys that skip a stage or make specials are the editor's, not the player's
			Input.ReleaseKey(KeyCode.Z);
			// Stage 7 is index 6, so m_nStage still at 6 shows the Z key skipped nothing.
			Run(Frame * 2);
			Assert.Equal(6, MyInfo.Instance.m_nStage);
			HintSwap();
			Input.ReleaseKey(KeyCode.Escape);
			Run(Frame * 2);
			Assert.Equal(0f, Time.timeScale);
			Assert.Contains(Popups(), t => t.name == "OptionInGamePopup");
			GameObject.Find("Button (Resume)").SendMessage("OnClick");
			Run(Frame);
			Assert.Equal(1f, Time.timeScale);
			Assert.DoesNotContain(Popups(), t => t.name == "OptionInGamePopup");

			Input.ReleaseKey(KeyCode.Escape);
			Run(Frame * 2);
			GameObject.Find("Button (Restart)").SendMessage("OnClick");
			Run(Frame);
			// Restart brings back the stage's full 25 moves, undoing the swap spent above, and
			// unpauses.
			Assert.Equal(25, LevelData.limitAmount);
			Assert.Equal(1f, Time.timeScale);

			Input.ReleaseKey(KeyCode.Escape);
			Run(Frame * 2);
			// A second Escape closes the pause popup again.
			Input.ReleaseKey(KeyCode.Escape);
			Run(Frame * 2);
			Assert.DoesNotContain(Popups(), t => t.name == "OptionInGamePopup");
			Input.ReleaseKey(KeyCode.Escape);
			Run(Frame * 2);
			GameObject.Find("Button (Exit)").SendMessage("OnClick");
			Run(Frame);
			Assert.Equal("Map1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void FirstStageGuideMovesOnWithEachMatch()
		{
			// Seed 7 gives the board the guide expects, so the swap at (5,5) is the guided match.
			StartStage(1, 7);
			Run(1f);
			Assert.Contains(Popups(), t => t.name == "Tutorial-1-1(Clone)");
			Swap(5, 5, 1, 0);
			Assert.Contains(Popups(), t => t.name == "Tutorial-1-2(Clone)");
			Assert.DoesNotContain(Popups(), t => t.name == "Tutorial-1-1(Clone)");
			Assert.Equal(1, MyInfo.Instance.m_nTutoCnt);
		}
	}
}
