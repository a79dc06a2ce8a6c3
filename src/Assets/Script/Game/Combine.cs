/*
 * Groups the items of one match and clears them. Destroy strikes the squares around the match
 * first, unless islink is set, and only then destroys each item; this order matters because an
 * item's Destroy clears its staySquare, which HitNeighbors needs. Boss damage equals the size of
 * the whole match and goes into GamePlay's shared boss fields. A killed boss has its row and
 * column set to -1, which the board printer and later matches read as no boss.
 */
using System.Collections.Generic;

// 한 번에 맞춰진 아이템들 (가로나 세로로 3개 이상)
public class Combine
{
	public List<Item> items = new List<Item>();
	public int specialtype;		// Item.TYPE_SPECIAL: 이 조합이 만드는 스페셜
	public int specialcolor;	// 스페셜의 색 (ItemType 0~5)
	public bool isCross;		// 가로 조합: 세로 조합과 겹치면 크로스가 된다

	public void AddItems(List<Item> list)
	{
		items.AddRange(list);
	}

	// 아이템들을 없앤다. 맞춰서 없앨 때는 (islink 아님) 옆의 장애물, 박스, 보스를 한 번씩 친다
	public void Destroy(bool islink)
	{
		if (!islink)
			HitNeighbors();

		for (int i = 0; i < items.Count; i++)
		{
			if (items[i] != null)
				items[i].Destroy(islink);
		}
	}

	void HitNeighbors()
	{
		// Each neighbour is listed once, so an obstacle touching several items of the match is
		// struck only once. Example: a row of three at (2,1) to (2,3) gives (3,1..3), (1,1..3),
		// (2,0) and (2,4), eight squares; (2,2) is left out because it holds one of the match's
		// own items.
		List<Square> neighbors = new List<Square>();
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i] == null || items[i].staySquare == null)
				continue;

			Square square = items[i].staySquare;
			AddNeighbor(neighbors, Map.Instance.GetSquare(square.row + 1, square.col));
			AddNeighbor(neighbors, Map.Instance.GetSquare(square.row - 1, square.col));
			AddNeighbor(neighbors, Map.Instance.GetSquare(square.row, square.col + 1));
			AddNeighbor(neighbors, Map.Instance.GetSquare(square.row, square.col - 1));
		}

		// The big boss spans four squares, and this flag keeps a match that borders two of them
		// from hitting it twice.
		bool bBigBossHit = false;
		for (int i = 0; i < neighbors.Count; i++)
		{
			Square square = neighbors[i];
			if (square.type == SquareType.block_boss)
			{
				HitBoss(square);
			}
			else if (square.type == SquareType.block_BigBoss1)
			{
				if (!bBigBossHit)
					HitBigBoss();
				bBigBossHit = true;
			}
			else if (square.item == null && square.CanDropItemOut())
			{
				square.ishitflower = true;
				square.RemoveBlock();
			}
			else if (square.item != null && square.item.type == ItemType.block)
			{
				square.item.Destroy(true);
			}
		}
	}

	void AddNeighbor(List<Square> neighbors, Square square)
	{
		if (square == null || neighbors.Contains(square))
			return;
		if (items.Exists(value => value != null && value.staySquare == square))
			return;
		neighbors.Add(square);
	}

	// 옆에서 맞춘 아이템 수만큼 보스가 다친다
	void HitBoss(Square square)
	{
		GamePlay gamePlay = GamePlay.Instance;
		// The damage is the size of the whole match, not the number of its items that border the
		// boss. A match of five deals 5 whether one or three of its items touch the boss.
		int nDamage = items.Count;
		gamePlay.m_nBossDamage = nDamage;

		if (square.row == gamePlay.m_nStartBoss1Row && square.col == gamePlay.m_nStartBoss1Col)
		{
			gamePlay.m_nBoss1Life -= nDamage;
			gamePlay.onBoss1Damage = true;
			// Testing 0 >= life also catches overkill: a boss with life 3 hit by a match of 4
			// drops to -1 and still dies.
			if (0 >= gamePlay.m_nBoss1Life)
			{
				gamePlay.m_nStartBoss1Row = gamePlay.m_nStartBoss1Col = -1;
				MyInfo.Instance.CheckMission(200);
				square.RemoveBlock();
			}
			else
			{
				gamePlay.UpdateBossLife(false, 0);
			}
		}
		else if (square.row == gamePlay.m_nStartBoss2Row && square.col == gamePlay.m_nStartBoss2Col)
		{
			gamePlay.m_nBoss2Life -= nDamage;
			gamePlay.onBoss2Damage = true;
			if (0 >= gamePlay.m_nBoss2Life)
			{
				gamePlay.m_nStartBoss2Row = gamePlay.m_nStartBoss2Col = -1;
				MyInfo.Instance.CheckMission(200);
				square.RemoveBlock();
			}
			else
			{
				gamePlay.UpdateBoss2Life(false, 0);
			}
		}
		else if (square.row == gamePlay.m_nStartBoss3Row && square.col == gamePlay.m_nStartBoss3Col)
		{
			gamePlay.m_nBoss3Life -= nDamage;
			gamePlay.onBoss3Damage = true;
			if (0 >= gamePlay.m_nBoss3Life)
			{
				gamePlay.m_nStartBoss3Row = gamePlay.m_nStartBoss3Col = -1;
				MyInfo.Instance.CheckMission(200);
				square.RemoveBlock();
			}
			else
			{
				gamePlay.UpdateBoss3Life(false, 0);
			}
		}
	}

	void HitBigBoss()
	{
		GamePlay gamePlay = GamePlay.Instance;
		int nDamage = items.Count;
		gamePlay.m_nBossDamage = nDamage;
		// All four squares share one life, so when it dies every square is cleared and every
		// stored coordinate is set to -1.
		gamePlay.m_nBigBoss1Life -= nDamage;
		if (0 >= gamePlay.m_nBigBoss1Life)
		{
			Map.Instance.GetSquare(gamePlay.m_nBigBoss1Row, gamePlay.m_nBigBoss1Col).RemoveBlock();
			Map.Instance.GetSquare(gamePlay.m_nBigBoss2Row, gamePlay.m_nBigBoss2Col).RemoveBlock();
			Map.Instance.GetSquare(gamePlay.m_nBigBoss3Row, gamePlay.m_nBigBoss3Col).RemoveBlock();
			Map.Instance.GetSquare(gamePlay.m_nBigBoss4Row, gamePlay.m_nBigBoss4Col).RemoveBlock();
			gamePlay.m_nBigBoss1Row = gamePlay.m_nBigBoss2Row = gamePlay.m_nBigBoss3Row = gamePlay.m_nBigBoss4Row = -1;
			gamePlay.m_nBigBoss1Col = gamePlay.m_nBigBoss2Col = gamePlay.m_nBigBoss3Col = gamePlay.m_nBigBoss4Col = -1;
			MyInfo.Instance.CheckMission(210);
		}
		else
		{
			gamePlay.UpdateBigBossLife(false, 0);
		}
	}
}
