/*
 * Sets up stage 6 boards square by square through the BoardTest helpers, then triggers swaps,
 * combine checks, hint searches or booster presses, and checks which captured Item objects lost
 * their square or image. PlainBoard is laid first in each case, so only the items Put on top of it
 * can form a line. Items snapshots the Item objects beforehand, so later assertions follow those
 * exact objects wherever they went. Game.IsSpecialImgType is read as 1 for the row line, 2 for the
 * column line, 3 for the area and 4 for the unicorn, as the reshuffle test counts them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// the reach of the specials and their combinations, the reshuffle, and the boosters
	public class SpecialsTests : BoardTest
	{
		// stage 6's board with no line of three and no move: colour (2 * row + col) mod 5
		static void PlainBoard()
		{
			// Along a row the colour steps by 1 and down a column by 2, both mod 5, so no colour
			// repeats within five squares either way: row 0 reads 0,1,2,3,4,0 and column 0 reads
			// 0,2,4,1,3,0.
			for (int row = 0; row < Map.maxRow; row++)
			{
				for (int col = 0; col < Map.maxCol; col++)
					Put(row, col, (ItemType)((row * 2 + col) % 5));
			}
		}

		static void Put(int row, int col, ItemType type)
		{
			// The fresh item is handed the square's current item through Replace, so each Put
			// overwrites whatever PlainBoard or an earlier Put left there.
			new Item(type, -1).Replace(Map.Instance.GetSquare(row, col).item);
		}

		// the items now standing where the test asks
		static Item[] Items(System.Func<Square, bool> where)
		{
			// ToArray takes the snapshot at this moment. Squares without an item are skipped
			// before the caller's filter runs, so the filter can read s.item freely.
			return Map.Instance.squares.Where(s => s.item != null && where(s)).Select(s => s.item).ToArray();
		}

		static bool Near(Square s, int row, int col, int reach)
		{
			// Chebyshev distance: reach 1 gives the 3 by 3 block around the centre and reach 2 the
			// 5 by 5, e.g. (2,4) is within reach 2 of (4,4) but (4,7) is not.
			return System.Math.Abs(s.row - row) <= reach && System.Math.Abs(s.col - col) <= reach;
		}

		static void AllGone(Item[] items)
		{
			// An item counts as cleared once its staySquare is null.
			Assert.All(items, item => Assert.Null(item.staySquare));
		}

		// every item of the colour became the special and fired: none of them and no such special of it is left
		static void AllFired(Item[] items, params int[] nSpecials)
		{
			Assert.All(items, item => Assert.True(item.itemObject == null));
			// items[0] supplies the colour, so the array must not be empty. This check scans the
			// whole board, so a special of that colour made anywhere also fails it.
			Assert.Empty(Items(s => s.item.type == items[0].type && nSpecials.Contains(Game.IsSpecialImgType(s.item.defaultImage))));
		}

		// a press on the square's item, as a booster waiting for its square takes it
		static void Press(int row, int col)
		{
			// The zero offset aims the swap at the pressed square itself.
			Swap(row, col, 0, 0);
		}

		[Fact]
		public void AreaClearsItsThreeByThreeWithALineThreeRowsAndColumnsWithAnAreaFiveByFive()
		{
			StartStage(6, 1);
			PlainBoard();
			Put(2, 1, ItemType.red);
			Put(2, 2, ItemType.rcross);
			Put(3, 3, ItemType.red);
			Item[] area = Items(s => Near(s, 2, 2, 1));
			// (2,0) and (0,2) lie two squares from the area at (2,2), just outside a 3 by 3 reach,
			// so they must survive.
			Item[] outside = Items(s => (s.row == 2 && s.col == 0) || (s.row == 0 && s.col == 2));
			Swap(3, 3, 0, -1);
			AllGone(area);
			Assert.All(outside, item => Assert.NotNull(item.staySquare));

			PlainBoard();
			Put(4, 4, ItemType.hrline);
			Put(4, 5, ItemType.rcross);
			// A line with an area sweeps a band three wide each way: rows 3 to 5 and columns 4 to
			// 6, crossing at the area's square (4,5).
			Item[] band = Items(s => System.Math.Abs(s.row - 4) <= 1 || System.Math.Abs(s.col - 5) <= 1);
			Swap(4, 4, 1, 0);
			AllGone(band);

			PlainBoard();
			Put(4, 3, ItemType.rcross);
			Put(4, 4, ItemType.bcross);
			// Two areas together reach two squares from (4,4), which is rows and columns 2 to 6.
			// (4,7) is three columns off and must stay.
			area = Items(s => Near(s, 4, 4, 2));
			outside = Items(s => s.row == 4 && s.col == 7);
			Swap(4, 3, 1, 0);
			AllGone(area);
			Assert.All(outside, item => Assert.NotNull(item.staySquare));
		}

		[Fact]
		public void LinesCrossingAtAnyItemMakeAnAreaAndAColumnOfFiveThroughARowLeavesNoneForTheNextLine()
		{
			StartStage(6, 1);
			// a fall leaves row 2's columns 1 to 4 (the last one red already), whose last item starts a column of three
			PlainBoard();
			foreach (int col in new[] { 1, 2, 3 })
				Put(2, col, ItemType.red);
			Put(3, 4, ItemType.red);
			Put(4, 4, ItemType.red);
			Map.Instance.CheckCombine();
			Settle();
			// With no swap, CheckCombine works on the board as laid and Settle lets the fall
			// finish. Exactly one area must come out of it.
			Assert.Single(Items(s => Game.IsSpecialImgType(s.item.defaultImage) == 3));

			// green makes column 3's rows 2 to 6 through row 4's columns 3 to 5, red then column 2's rows 3 to 5
			PlainBoard();
			foreach (int row in new[] { 2, 3, 5, 6 })
				Put(row, 3, ItemType.green);
			foreach (int col in new[] { 3, 4, 5 })
				Put(4, col, ItemType.green);
			foreach (int row in new[] { 3, 4, 5 })
				Put(row, 2, ItemType.red);
			// Before the swap the pending combinations hold no area, so an area seen afterwards
			// could only come from the swap.
			Assert.DoesNotContain(Map.Instance.IsCheckCombineforGenItem(), c => c.specialtype == 3);
			Put(4, 2, ItemType.green);
			Put(4, 3, ItemType.red);
			Swap(4, 2, 1, 0);
			Assert.Empty(Items(s => Game.IsSpecialImgType(s.item.defaultImage) == 3));
		}

		[Fact]
		public void UnicornTurnsTheColourOfALineOrAreaIntoThatSpecialAndTwoUnicornsClearTheBoard()
		{
			StartStage(6, 1);
			PlainBoard();
			Put(4, 4, ItemType.Special);
			Put(4, 5, ItemType.vrline);
			Item[] reds = Items(s => s.item.type == ItemType.red);
			Swap(4, 4, 1, 0);
			// Three seconds give the converted specials time to fire before the check.
			Run(3f);
			// A red row or column line left anywhere fails the check, so both line kinds are
			// listed.
			AllFired(reds, 1, 2);

			PlainBoard();
			Put(4, 4, ItemType.Special);
			Put(4, 5, ItemType.ycross);
			Item[] yellows = Items(s => s.item.type == ItemType.yellow);
			Swap(4, 4, 1, 0);
			Run(3f);
			AllFired(yellows, 3);
			// The mission counter read with 100 is expected at 2 after this second unicorn
			// combination.
			Assert.Equal(2, MyInfo.Instance.GetCheckMission(100));

			PlainBoard();
			Put(4, 4, ItemType.Special);
			Put(4, 5, ItemType.Special);
			Item[] board = Items(s => true);
			Swap(4, 4, 1, 0);
			// The longer run gives the double unicorn time to clear every square.
			Run(9f);
			AllGone(board);
		}

		[Fact]
		public void ReshuffleKeepsTheSpecialsAndAThirdBoardWithoutMovesEndsTheStage()
		{
			StartStage(6, 1);
			PlainBoard();
			Put(0, 0, ItemType.hgline);
			Put(8, 7, ItemType.bcross);
			// a unicorn boxed in has no move either
			Put(8, 0, ItemType.Special);
			Put(7, 0, ItemType.block);
			Put(8, 1, ItemType.block);
			// The board has no move, so the hint search leads to the reshuffle whose animation is
			// checked three seconds later.
			Game.FindHintItems();
			Run(3f);
			Assert.Equal("NoMatchMore", Game.spriteNoMatchMore.GetComponent<Animation>().playing);
			// one each of the row line, the area and the unicorn, moved elsewhere
			Assert.Equal(new[] { 1, 0, 1, 1 }, Enumerable.Range(1, 4).Select(n => Items(s => Game.IsSpecialImgType(s.item.defaultImage) == n).Length));
			// After the reshuffle at least one move must exist.
			Assert.NotEmpty(Map.Instance.FindNextMove());
			// the next four in a row still makes its own line special
			PlainBoard();
			Put(2, 1, ItemType.red);
			Put(2, 2, ItemType.red);
			Put(2, 4, ItemType.red);
			Put(3, 3, ItemType.red);
			Swap(3, 3, 0, -1);
			Assert.Single(Items(s => s.item.type == ItemType.red && Game.IsSpecialImgType(s.item.defaultImage) == 1));

			PlainBoard();
			// With the counter set to 3 this board is the third without moves, so the stage ends
			// with the fail popup instead of reshuffling.
			Game.m_nNoMoreMatchCheckCnt = 3;
			Game.FindHintItems();
			Run(2f);
			Assert.True(Game.IsEnd);
			Assert.Contains(Popups(), t => t.name == "FailPopup");
		}

		[Fact]
		public void SwapBoosterExchangesTwoItemsAnywhereAndCrossAndBombBoostersClearTheirReach()
		{
			StartStage(6, 1);
			// Each booster opens a choice popup whose close button must be enabled and must leave
			// no popup behind.
			foreach (string booster in new[] { "OnItem4", "OnItem2" })
			{
				Game.SendMessage(booster);
				GameObject close = GameObject.Find("Btn (BoosterChoiceClose)");
				Assert.True(close.GetComponent<Collider>().enabled);
				close.SendMessage("OnClick");
				Run(1f);
			}
			Assert.DoesNotContain(Popups(), t => t.name == "Booster Choice(Clone)");

			PlainBoard();
			Item red = Map.Instance.GetSquare(4, 0).item, purple = Map.Instance.GetSquare(4, 4).item;
			Game.SendMessage("OnItem2");
			Press(4, 0);
			Press(4, 4);
			Assert.Same(red, Map.Instance.GetSquare(4, 4).item);
			Assert.Same(purple, Map.Instance.GetSquare(4, 0).item);
			// OnItemN spends from item count N-1: OnItem2 from 1, OnItem4 from 3 and OnItem5 from
			// 4, each expected at 2 afterwards.
			Assert.Equal(2, MyInfo.Instance.GetItemCount(1));

			PlainBoard();
			// The cross booster reaches the whole of row 4 and the whole of column 3.
			Item[] cross = Items(s => s.row == 4 || s.col == 3);
			Game.SendMessage("OnItem4");
			Press(4, 3);
			AllGone(cross);
			Assert.Equal(2, MyInfo.Instance.GetItemCount(3));

			PlainBoard();
			Item[] area = Items(s => Near(s, 4, 3, 1));
			Game.SendMessage("OnItem5");
			Press(4, 3);
			AllGone(area);
			Assert.Equal(2, MyInfo.Instance.GetItemCount(4));
		}

		[Fact]
		public void ExtraMovesBoosterAddsFiveAndWithNoneLeftTheBuyPopupSpendsJewelsOrOpensTheShop()
		{
			// 150 jewels cover exactly one purchase: buying costs 100 (150 to 50), and the 50 left
			// is refused the next time.
			MyInfo.Instance.SaveJewel = 150;
			StartStage(7, 3);
			Game.SendMessage("OnItem3");
			Run(3f);
			// 30 moves after the boost the test names as adding five.
			Assert.Equal(30, LevelData.limitAmount);
			Assert.Equal(2, MyInfo.Instance.GetItemCount(2));

			// With the stock at 0, OnItem3 opens the buy popup instead of adding moves.
			MyInfo.Instance.SaveItemCnt(2, 0);
			Game.SendMessage("OnItem3");
			Run(Frame);
			Assert.Contains(Popups(), t => t.name == "ItemBuy(Clone)");
			GameObject.Find("ItemBuyButton").SendMessage("OnClick");
			Run(Frame);
			Assert.Equal(50, MyInfo.Instance.SaveJewel);
			Assert.Equal(1, MyInfo.Instance.GetItemCount(2));
			Assert.Contains(Popups(), t => t.name == "Purchase Ok(Clone)");

			MyInfo.Instance.SaveItemCnt(2, 0);
			Game.SendMessage("OnItem3");
			Run(Frame);
			GameObject.Find("ItemBuyButton").SendMessage("OnClick");
			Run(Frame);
			Assert.Equal(50, MyInfo.Instance.SaveJewel);
			Assert.Equal(0, MyInfo.Instance.GetItemCount(2));
			// Without enough jewels the count stays 0 and the cash shop popup opens.
			Assert.Contains(Popups(), t => t.name == "CashShopPopup(Clone)");
		}
	}
}
