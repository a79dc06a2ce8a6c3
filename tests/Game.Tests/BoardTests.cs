/*
 * Sets up the board scene for tests and checks the basic turn. BoardTest gives derived tests the
 * shared singletons, a seeded StartStage that waits in Settle until Ready, and input helpers. Swap
 * drives a press, drag and release on an item, and HintSwap feeds it the move FindNextMove
 * suggests, located through Neighbours and InLine. BoardTests checks loading, matched and
 * unmatched swaps, square rules, refilling and colour limits, using MakesLine and LinesAt to find
 * a swap that lines nothing up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// the board scene: GamePlay and Map as the scene Main joins them, a stage from the data that ships
	public abstract class BoardTest : EngineTest
	{
		protected static GamePlay Game
		{
			get { return GamePlay.Instance; }
		}

		protected static int Score
		{
			get { return Game.missionManager.GetMission(MissionType.Score).amount; }
		}

		protected static bool Ready
		{
			// Input is taken only while playing, unblocked and with no move being checked; Settle
			// waits for all three.
			get { return Game.currentState == GameState.Playing && !Game.isBlockedInput && !Game.m_IsMoveCheck; }
		}

		protected static void StartStage(int stage, int seed)
		{
			// Stage numbers here are 1-based and m_nStage is 0-based, so stage 6 loads index 5.
			MyInfo.Instance.m_nStage = stage - 1;
			// Seeding before the load makes the generated board repeat, which the tests' fixed
			// positions depend on.
			Random.InitState(seed);
			Engine.LoadScene("Main");
			new GameObject("GamePlay").AddComponent<GamePlay>();
			new GameObject("Map").AddComponent<Map>();
			Settle();
		}

		// frames until the board takes input again
		protected static void Settle()
		{
			// Half a second first, then up to 300 frames (ten seconds at 30 a second) waiting for
			// Ready; if it never comes the test goes on and its asserts fail.
			Run(0.5f);
			for (int n = 0; n < 300 && !Ready; n++)
				Run(Frame);
		}

		// a finger presses the item on the square and drags it one square along (dc, dr)
		protected static void Swap(int row, int col, int dc, int dr)
		{
			GameObject go = Map.Instance.GetSquare(row, col).item.itemObject.gameObject;
			Vector3 at = go.transform.position;
			Input.SetPointer(at, go);
			go.SendMessage("OnPress", true);
			Run(Frame);
			// The pointer moves 70 units per square along (dc, dr); with (0, 0) it never leaves
			// the item, which tests use as a tap.
			Input.SetPointer(at + new Vector3(dc, dr) * 70f, go);
			Run(Frame);
			go.SendMessage("OnPress", false);
			Settle();
		}

		// the hinted move: the item that moves and the square it moves to
		protected static Square[] HintMove()
		{
			List<Item> move = Map.Instance.FindNextMove();
			// The first item is the one that moves; the other two wait in a line for it.
			Square from = move[0].staySquare;
			// The target is the neighbour that makes a straight three with the waiting items, e.g.
			// waiting items at (2,4) and (2,5) pick neighbour (2,3).
			return new[] { from, Neighbours(from).First(s => InLine(s, move[1].staySquare, move[2].staySquare)) };
		}

		protected static void HintSwap()
		{
			Square[] move = HintMove();
			// dc is the column change and dr the row change.
			Swap(move[0].row, move[0].col, move[1].col - move[0].col, move[1].row - move[0].row);
		}

		protected static IEnumerable<Square> Neighbours(Square s)
		{
			return new[] { Map.Instance.GetSquare(s.row + 1, s.col), Map.Instance.GetSquare(s.row - 1, s.col),
				Map.Instance.GetSquare(s.row, s.col + 1), Map.Instance.GetSquare(s.row, s.col - 1) }.Where(n => n != null);
		}

		static bool InLine(Square a, Square b, Square c)
		{
			int[] rows = { a.row, b.row, c.row }, cols = { a.col, b.col, c.col };
			// Three distinct places spanning two squares in one row or column, so (2,3), (2,5),
			// (2,4) passes while (2,3), (2,4), (2,6) fails.
			return (rows.Distinct().Count() == 1 && cols.Distinct().Count() == 3 && cols.Max() - cols.Min() == 2)
				|| (cols.Distinct().Count() == 1 && rows.Distinct().Count() == 3 && rows.Max() - rows.Min() == 2);
		}

		protected static Transform[] Popups()
		{
			// Children of the Popup object whose objects still exist.
			return GameObject.Find("Popup").transform.Cast<Transform>().Where(t => t.gameObject != null).ToArray();
		}
	}

	// A level starts, swaps match or go back; the rules of the squares
	public class BoardTests : BoardTest
	{
		[Fact]
		public void StageLoadsItsMapWithAnItemOnEverySquareAndNoReadyMatch()
		{
			StartStage(6, 7);
			Assert.Equal(Map.maxRow * Map.maxCol, Map.Instance.squares.Count);
			for (int i = 0; i < LevelData.map.Length; i++)
			{
				Square square = Map.Instance.squares[i];
				Assert.Equal((SquareType)LevelData.map[i], square.type);
				Assert.NotNull(square.item);
				// Every starting item is one of this stage's colours.
				Assert.True((int)square.item.type < Game.m_nMaxCnt);
			}
			Assert.Empty(Map.Instance.IsCheckCombineforGenItem());
			Assert.Equal(60, LevelData.limitAmount);
			Assert.Equal(3000, MyInfo.Instance.m_nMissionScore);

			// a map that places area specials: the first four in a row (row 1) still makes its line special
			StartStage(13, 1);
			new Item(ItemType.red, -1).Replace(Map.Instance.GetSquare(1, 1).item);
			new Item(ItemType.red, -1).Replace(Map.Instance.GetSquare(1, 3).item);
			Swap(2, 2, 0, -1);
			Assert.Single(Map.Instance.squares, s => s.item != null && s.item.type == ItemType.red && Game.IsSpecialImgType(s.item.defaultImage) == 1);
		}

		[Fact]
		public void SwapThatLinesUpThreeRemovesThemScoresTakesAMoveAndRefills()
		{
			StartStage(3, 7);
			// Index 1 holds the colour of the line to come; its mission key is (type + 1) * 10,
			// e.g. type 2 counts under 30.
			ItemType colour = Map.Instance.FindNextMove()[1].type;

			HintSwap();

			// One move taken from the stage's 18.
			Assert.Equal(17, LevelData.limitAmount);
			Assert.True(Score >= 300);
			Assert.True(MyInfo.Instance.GetCheckMission(((int)colour + 1) * 10) >= 3);
			Assert.All(Map.Instance.squares, s => Assert.NotNull(s.item));
			Assert.Empty(Map.Instance.IsCheckCombineforGenItem());
		}

		[Fact]
		public void SwapWithoutALineGoesBackAndTakesNoMove()
		{
			StartStage(3, 7);
			// The first square that has a neighbour whose swap, by MakesLine, lines up nothing.
			Square a = Map.Instance.squares.First(s => Neighbours(s).Any(n => !MakesLine(s, n)));
			Square b = Neighbours(a).First(n => !MakesLine(a, n));
			Item itemA = a.item, itemB = b.item;

			Swap(a.row, a.col, b.col - a.col, b.row - a.row);

			Assert.Same(itemA, a.item);
			Assert.Same(itemB, b.item);
			// The item is drawn back to its own square's x position, to three decimals.
			Assert.Equal(a.PositionX, itemA.itemObject.transform.localPosition.x, 3);
			Assert.Equal(18, LevelData.limitAmount);
			Assert.Equal(0, Score);
		}

		[Fact]
		public void SquaresTellWhatMovesInThroughAndOut()
		{
			StartStage(6, 1);
			var normal = new Square(0, 0, SquareType.normal);
			var plate = new Square(0, 0, SquareType.plateX2);
			var glass = new Square(0, 0, SquareType.item_red_glass);
			var stone = new Square(0, 0, SquareType.block_stone);
			var spawner = new Square(0, 0, SquareType.empty1);
			var hole = new Square(0, 0, SquareType.None);

			Assert.True(normal.CanMoveItemIn() && plate.CanMoveItemIn() && normal.CanMoveItemThrough());
			new Item(ItemType.red, -1).SetStaySquare(normal);
			new Item(ItemType.red, -1).SetStaySquare(glass);
			Assert.True(normal.CanMoveItemOut() && !normal.CanMoveItemIn());
			Assert.True(glass.CanMoveItemOut() && !glass.CanMoveItemThrough());
			Assert.True(glass.CanDropItemOut() && stone.CanDropItemOut());
			Assert.False(stone.CanMoveItemIn() || stone.CanMoveItemThrough() || stone.NewCanMoveItemOut());
			Assert.True(spawner.CanMoveItemThrough() && !spawner.CanMoveItemIn() && !spawner.CanDropItemOut());
			Assert.False(hole.CanMoveItemIn() || hole.CanMoveItemThrough() || hole.CanDropItemOut());

			// a hit: the glass breaks and frees its item, a double plate loses one layer, a stone goes
			glass.RemoveBlock();
			plate.RemoveBlock();
			stone.RemoveBlock();
			Assert.Equal(SquareType.item_red, glass.type);
			Assert.True(glass.CanMoveItemThrough() && !glass.CanDropItemOut());
			Assert.Equal(SquareType.plate, plate.type);
			Assert.Equal(SquareType.normal, stone.type);
		}

		[Fact]
		public void EmptiedSquaresAreFilledFromAboveThenFromTheTop()
		{
			StartStage(6, 3);
			Item above = Map.Instance.GetSquare(4, 2).item;
			Item top = Map.Instance.GetSquare(Map.maxRow - 1, 2).item;
			Map.Instance.GetSquare(3, 2).item.Destroy2();

			// The column shifts one step: the item above fills the hole and the top square is left
			// empty.
			Map.Instance.SetEmptyDrop3();
			Assert.Same(above, Map.Instance.GetSquare(3, 2).item);
			Assert.Same(top, Map.Instance.GetSquare(Map.maxRow - 2, 2).item);
			Assert.Null(Map.Instance.GetSquare(Map.maxRow - 1, 2).item);

			// SetEmptyDrop generates items for the empty squares; the two seconds let them fall
			// in.
			Map.Instance.SetEmptyDrop();
			Run(2f);
			Assert.All(Map.Instance.squares, s => Assert.NotNull(s.item));
		}

		[Fact]
		public void NewItemsTakeOnlyTheStageColours()
		{
			StartStage(6, 3);
			Square square = Map.Instance.GetSquare(3, 2);
			for (int i = 0; i < 60; i++)
			{
				square.item.Destroy2();
				Map.Instance.GenItem(square).SetStaySquare(square);
				Assert.InRange((int)square.item.type, 0, Game.m_nMaxCnt - 1);
				square.item.Destroy2();
				Map.Instance.SpecialGenItem(square).SetStaySquare(square);
				Assert.InRange((int)square.item.type, 0, Game.m_nMaxCnt - 1);
			}
		}

		// whether swapping the items of a and b lines up three of a colour
		static bool MakesLine(Square a, Square b)
		{
			// Checks both ends of the swap: a's item arriving at b and b's item arriving at a.
			return LinesAt(b, a.item.type, a, b.item.type) || LinesAt(a, b.item.type, b, a.item.type);
		}

		/// <summary>
		/// Counts, along a row and a column through at, matching items up to two squares each side,
		/// stopping at the edge or another type; from reads as fromType since its item swapped
		/// away. E.g. a red moving from (2,2) to (2,3) does not count (2,2) as red.
		/// </summary>
		static bool LinesAt(Square at, ItemType type, Square from, ItemType fromType)
		{
			int[][] dirs = { new[] { 0, 1 }, new[] { 1, 0 } };
			foreach (int[] d in dirs)
			{
				int run = 1;
				for (int sign = -1; sign <= 1; sign += 2)
				{
					for (int step = 1; step < 3; step++)
					{
						Square s = Map.Instance.GetSquare(at.row + d[0] * step * sign, at.col + d[1] * step * sign);
						if (s == null || (s == from ? fromType : s.item.type) != type)
							break;
						run++;
					}
				}
				if (run >= 3)
					return true;
			}
			return false;
		}
	}
}
