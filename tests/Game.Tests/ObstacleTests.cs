using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The blocks' and bosses' turns as the board ends each turn
	public class ObstacleTests : BoardTest
	{
		/// <summary>
		/// Squares of any of the given types; with no types given it counts none.
		/// </summary>
		static int Count(params SquareType[] types)
		{
			return Map.Instance.squares.Count(s => types.Contains(s.type));
		}

		// the board's pets in a pattern without a line of three: colour (2 * row + col) mod 5
		static void Pattern()
		{
			// Only squares holding a pet are recoloured, so blocks and empty squares keep their
			// type. Along a row the colour steps by 1 and down a column by 2, so no three
			// neighbours match: row 0 reads 0 1 2 3 4 0, column 0 reads 0 2 4 1 3.
			foreach (Square s in Map.Instance.squares.Where(s => s.item != null))
				Put(s.row, s.col, (ItemType)((s.row * 2 + s.col) % 5));
		}

		static void Put(int row, int col, ItemType type)
		{
			// The new item takes the place of the pet already on the square, so the square must
			// hold one.
			new Item(type, -1).Replace(Map.Instance.GetSquare(row, col).item);
		}

		// the pet on this square is matched: the squares beside it take a hit
		static void Hit(int row, int col)
		{
			var combine = new Combine();
			combine.AddItems(new[] { Map.Instance.GetSquare(row, col).item }.ToList());
			combine.Destroy(false);
		}

		// a turn's end as the board plays it: it settles, then bombs count and flowers grow
		static void EndTurn()
		{
			Map.Instance.SetEmptyDropDown();
			Run(3.5f);
		}

		// ... and after a swap the bosses take their turn too
		static void Turn()
		{
			// Both flags are set before the turn ends; EndTurn alone leaves the bosses still.
			Game.m_IsMakeBossAttack = Game.m_IsMakeBossMove = true;
			EndTurn();
		}

		[Fact]
		public void ChocolateSpreadsOnlyAfterATurnThatBreaksNone()
		{
			StartStage(9, 2);
			// Every chocolate kind is counted, so spread or broken chocolate shows whatever its
			// kind.
			SquareType[] choco = { SquareType.block_choco, SquareType.block_chocoplate, SquareType.block2_chocoplate,
				SquareType.block_chocoplate_plate, SquareType.blockchoco_dropstart, SquareType.blockchoco_dropfinish };
			int before = Count(choco);
			// The pattern is laid after the stage starts so the only line on the board is the one
			// built below.
			Pattern();
			Put(5, 0, ItemType.yellow);
			Put(5, 1, ItemType.yellow);
			Put(6, 2, ItemType.yellow);
			Swap(6, 2, 0, -1);
			// This match touches no chocolate, so the turn breaks none and chocolate spreads by
			// two.
			Assert.Equal(before + 2, Count(choco));

			// a match beside the chocolate at (1, 1) breaks it: none spreads
			Pattern();
			Put(0, 0, ItemType.red);
			Put(1, 0, ItemType.red);
			Put(2, 1, ItemType.red);
			Swap(2, 1, -1, 0);
			Assert.Equal(SquareType.normal, Map.Instance.GetSquare(1, 1).type);
			// One above the start: the two that spread before, less the one broken here.
			Assert.Equal(before + 1, Count(choco));
		}

		// glass: its pet lines up with others but is never swapped, hinted to move or taken by a booster, and stays put;
		// a match or a blast that takes it only breaks the glass, its special unfired, and the freed pet then falls
		[Fact]
		public void GlassPetsLineUpButStayAndWhatTakesThemOnlyBreaksTheGlass()
		{
			StartStage(10, 1);
			Pattern();
			Put(4, 0, ItemType.orange);
			Put(2, 0, ItemType.orange);
			Put(3, 1, ItemType.orange);
			Square glass = Map.Instance.GetSquare(4, 0);
			Item pet = glass.item;
			// The hint moves the pet at (3, 1); the glass pet counts in the line, though it is
			// never the one moved.
			Assert.Equal(new[] { Map.Instance.GetSquare(3, 1).item, Map.Instance.GetSquare(2, 0).item, pet }, Map.Instance.FindNextMove());
			Swap(4, 0, 0, -1);
			// The refused swap spends no move, so the limit stays at 25.
			Assert.Equal(25, LevelData.limitAmount);
			Assert.Same(pet, glass.item);

			int oranges = MyInfo.Instance.GetCheckMission(60);
			Swap(3, 1, -1, 0);
			Assert.False(glass.IsGlassType());
			Assert.Same(pet, Map.Instance.GetSquare(2, 0).item);
			// Only two oranges count: the glass pet is not taken, only its glass broken.
			Assert.Equal(oranges + 2, MyInfo.Instance.GetCheckMission(60));

			// a column blast takes the row special in glass at (4, 2): the glass breaks, the row stays
			Put(4, 2, ItemType.hbline);
			Item special = Map.Instance.GetSquare(4, 2).item;
			Game.LineBSpecial(2, 6);
			Settle();
			Assert.Same(special, Map.Instance.GetSquare(0, 2).item);
			// The glass on either side stays: the blast took only column 2.
			Assert.True(Map.Instance.GetSquare(4, 1).IsGlassType() && Map.Instance.GetSquare(4, 3).IsGlassType());

			// nor does a booster take a glass pet: the hammer waits
			Game.SendMessage("OnItem1");
			Swap(4, 1, 0, 0);
			// The count still at 3 shows the hammer was not spent.
			Assert.Equal(3, MyInfo.Instance.GetItemCount(0));
			Assert.True(Map.Instance.GetSquare(4, 1).IsGlassType());
		}

		[Fact]
		public void VaccineThatReachesTheBottomDropsOutAndCounts()
		{
			StartStage(11, 2);
			Pattern();
			Put(1, 6, ItemType.VaccineBlue);
			Item vaccine = Map.Instance.GetSquare(1, 6).item;
			Put(0, 6, ItemType.red);
			Put(0, 7, ItemType.red);
			Put(1, 5, ItemType.red);
			Swap(1, 5, 0, -1);
			// A null staySquare means the vaccine has left the board.
			Assert.Null(vaccine.staySquare);
			Assert.Equal(1, MyInfo.Instance.GetCheckMission(300));
		}

		// the board's random move: every ten seconds a quarter of the squares are drawn and their pets (not dynamite) move
		[Fact]
		public void IdlePetsMoveAtRandomEveryTenSeconds()
		{
			StartStage(10, 3);
			// Just past the first ten-second draw.
			Run(10.5f);
			Square[] moved = Map.Instance.squares.Where(s => s.item != null && s.item.itemObject.anim.playing == "ItemChange").ToArray();
			Assert.NotEmpty(moved);
			// Moved pets play ItemChange; a boomitem below zero on each shows no dynamite is among
			// them.
			Assert.All(moved, s => Assert.True(s.item.boomitem < 0));
		}

		[Fact]
		public void ShieldsBreakOnTheirLastHitAndBloomedFlowersAttackAndHealTheBosses()
		{
			StartStage(12, 2);
			Square shield = Map.Instance.GetSquare(1, 1);
			Hit(1, 0);
			// A shield beside each match loses one from its counter and breaks when the counter is
			// spent.
			Assert.Equal(1, shield.shieldCounter);
			Hit(1, 2);
			Assert.Equal(SquareType.normal, shield.type);
			// Mission 400 counts broken shields.
			Assert.Equal(1, MyInfo.Instance.GetCheckMission(400));
			EndTurn();
			EndTurn();

			// a flower grows a step each turn, but not in a turn it is hit; in bloom a hit sends it to a boss
			Square attack = Map.Instance.GetSquare(3, 1), heal = Map.Instance.GetSquare(3, 6);
			Hit(3, 0);
			EndTurn();
			// The flower at (3, 1), hit this turn, stays a step behind the one at (3, 6).
			Assert.Equal(2, attack.m_nCheckCnt);
			Assert.Equal(3, heal.m_nCheckCnt);
			EndTurn();
			// Both lives start at 10, so the total of 18 is the net of the attack and the heal
			// together.
			Game.m_nBoss1Life = Game.m_nBoss2Life = 10;
			Hit(3, 0);
			Hit(3, 7);
			Run(2.5f);
			Assert.Equal(18, Game.m_nBoss1Life + Game.m_nBoss2Life);
			// A bloom that has fired starts again from zero.
			Assert.Equal(0, attack.m_nCheckCnt);
			Assert.Equal(1, MyInfo.Instance.GetCheckMission(500));
			Assert.Equal(1, MyInfo.Instance.GetCheckMission(501));
		}

		[Fact]
		public void BossesAttackAndMoveOnTheirTurnsAndAStunnedBossLosesATurn()
		{
			StartStage(12, 2);
			int stones = Count(SquareType.block_bossattack1);
			Turn();
			Turn();
			Assert.Equal(stones, Count(SquareType.block_bossattack1));

			// hit twice in one turn, the first boss is stunned: its third turn does not count
			Hit(5, 1);
			Hit(6, 2);
			Assert.True(Game.onBoss1Stun);
			Turn();
			Assert.Equal(stones, Count(SquareType.block_bossattack1));
			Turn();
			// With the stunned turn skipped, this counted turn brings the first boss's two stones.
			Assert.Equal(stones + 2, Count(SquareType.block_bossattack1));

			Square from = Map.Instance.GetSquare(Game.m_nStartBoss2Row, Game.m_nStartBoss2Col);
			Turn();
			// The start fields follow the boss, so the square they name now is a different one.
			Assert.NotSame(from, Map.Instance.GetSquare(Game.m_nStartBoss2Row, Game.m_nStartBoss2Col));
			Assert.Equal(SquareType.block_boss, Map.Instance.GetSquare(Game.m_nStartBoss2Row, Game.m_nStartBoss2Col).type);
			Assert.Equal(SquareType.normal, from.type);
			// The square the boss left turns normal and is given a pet.
			Assert.NotNull(from.item);
		}

		[Fact]
		public void BigBossAttacksByItsFullHalfAndQuarterLifeTableAndDiesIntoTheMission()
		{
			StartStage(13, 2);
			int row = Game.m_nBigBoss1Row, col = Game.m_nBigBoss1Col;
			for (int turn = 0; turn < 3; turn++)
				Turn();
			Square[] stones = Map.Instance.squares.Where(s => s.type == SquareType.block_bossattack1).ToArray();
			Assert.NotEmpty(stones);
			// Stones stand only in columns col - 1 and col + 2, rows row - 1 to row + 2: beside a
			// boss two squares wide.
			Assert.All(stones, s => Assert.True((s.col == col - 1 || s.col == col + 2) && s.row >= row - 1 && s.row <= row + 2));

			// half life: four pets turn to stones on the third turn, two go under glass on the fourth
			Game.m_nBigBoss1Life = 30;
			// The life set above is applied so the half-life table is used.
			Game.UpdateBigBossLife(true);
			for (int turn = 0; turn < 3; turn++)
				Turn();
			Assert.Equal(stones.Length + 4, Count(SquareType.block_bossattack1));
			int glass = Count(SquareType.block_glass);
			Turn();
			Assert.Equal(glass + 2, Count(SquareType.block_glass));

			// a quarter: a row of stones on the second turn, chocolate on the third
			Game.m_nBigBoss1Life = 10;
			Game.UpdateBigBossLife(true);
			int before = Count(SquareType.block_bossattack1);
			Turn();
			Turn();
			Assert.True(Count(SquareType.block_bossattack1) > before);
			Turn();
			Assert.Equal(1, Count(SquareType.block_choco));

			Game.m_nBigBoss1Life = 1;
			// A square whose pet can be matched out, beside the big boss, so one hit lands on it.
			Square beside = Map.Instance.squares.First(s => s.CanMoveItemOut() && Neighbours(s).Any(n => n.type == SquareType.block_BigBoss1));
			Hit(beside.row, beside.col);
			Run(Frame);
			Assert.Equal(0, Count(SquareType.block_BigBoss1));
			Assert.Equal(1, MyInfo.Instance.GetCheckMission(210));
			// The dead boss's life label is emptied.
			Assert.Equal("", GameObject.Find("BlockNumber_1_1").GetComponent<UILabel>().text);
		}
	}
}
