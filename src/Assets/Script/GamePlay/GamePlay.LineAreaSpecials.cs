/*
 * Clears a row, a column or a 3x3 area of the board when a line or area special fires, adding
 * score, damaging boss blocks and queuing obstacle squares for removal. Each entry point reads the
 * grid through Map.Instance.GetSquare and sends squares that hold items to
 * Map.Instance.LinkCheckCombine. Empty, immovable squares that are not plates are added to
 * Map.Instance.LinkRemoveSquare. LineASpecial, LineBSpecial and AreaSpecial then flush that queue
 * with Map.Instance.LinkRemove, while the underscore variants leave it filled and skip the hint
 * reset and busy flags. All paths lower the same boss life counters and clear the same boss
 * coordinates when a boss dies.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Clears row _nRow as a horizontal line special. _nCol picks the square checked for glass, but
	/// the clearing sweep covers every column of the row. The score is 1080 minus 100 per fail, so
	/// 3 fails give 780, or a flat 2160 in bonus time with no fails.
	/// </summary>
	public void LineASpecial(int _nRow, int _nCol, int nCnt = 0, bool IsWait = false, bool IsCheck = true, List<Combine> list = null)
	{
		// The hint is cleared and its timer reset before any early return, so even a call that
		// does nothing else hides the current hint.
		UnHint();
		this.isFindHint = false;
		this.findHintDelayTime = 0.0f;
		if (this.m_IsUpdateBreak)
		{
			return;
		}
		// IsCheckLineASpecial is raised only while a call is inside its sweep. With IsCheck true,
		// a nested call made then returns at once, and passing IsCheck false lets it run anyway.
		if (IsCheck && this.IsCheckLineASpecial)
		{
			return;
		}
		Square square = Map.Instance.GetSquare(_nRow, _nCol);
		// A glass square is not swept. It is handed to LinkCheckCombine with mode 1, and the
		// method returns before any score or flag change.
		if (square != null && square.item != null && square.IsGlassType())
		{
			Map.Instance.LinkCheckCombine(_nRow, _nCol, list, 1);
			return;
		}
		// nItemCnt feeds only the removal delay at the end, at 0.05 seconds per counted item.
		int nItemCnt = 0;
		for (int i = 0; i < Map.maxRow; i++)
		{
			Square square2 = Map.Instance.GetSquare(i, _nCol);
			if (square2 != null && square2.item != null)
			{
				nItemCnt++;
			}
		}
		// nShowScoreIdx ends as the highest column in the row that holds an item, so items in
		// columns 1, 4 and 6 give 6. The score popup appears on that item alone. If the row has no
		// items, the field keeps its earlier value.
		for (int j = 0; j < Map.maxCol; j++)
		{
			Square square3 = Map.Instance.GetSquare(_nRow, j);
			if (square3 != null && square3.item != null)
			{
				this.nShowScoreIdx = j;
			}
		}
		if (nCnt == 0)
		{
			nCnt = nItemCnt;
		}
		// Both flags stay raised through scoring, the sweep and LinkRemove, and are lowered only
		// at the end of the method.
		this.IsCheckLineASpecial = true;
		this.IsItemUse = true;
		int score;
		if (this.m_IsBonusTime && this.m_nFailCnt == 0)
		{
			score = 2160;
		}
		else
		{
			// With 11 or more fails the score turns negative. AddScore still receives it, but the
			// 0 < score test below skips the popup.
			score = 1080 - 100 * this.m_nFailCnt;
		}
		// The score is added once per sweep, before any square is touched, however many items the
		// row holds.
		MissionManager.Instance.AddScore(score, MissionType.Score);
		// bBossFx lets the big boss take damage only once per sweep, even when the row crosses
		// several of its squares, since they all share one life counter.
		bool bBossFx = true;
		for (int k = 0; k < Map.maxCol; k++)
		{
			Square square4 = Map.Instance.GetSquare(_nRow, k);
			if (square4 != null && square4.item != null)
			{
				if (this.nShowScoreIdx == k && 0 < score)
				{
					square4.item.ShowScore(square4.item.itemObject, score);
				}
				// Items already marked isColorDie are not passed to LinkCheckCombine.
				if (!square4.item.isColorDie)
				{
					Map.Instance.LinkCheckCombine(_nRow, k, list, 1);
				}
			}
			else if (square4 != null && square4.item == null && !square4.NewCanMoveItemOut())
			{
				// Empty squares that NewCanMoveItemOut rejects are obstacles. Boss blocks take
				// damage, plate types are left alone, and every other obstacle is queued in
				// LinkRemoveSquare.
				if (square4.type == SquareType.block_boss || square4.type == SquareType.block_BigBoss1)
				{
					if (square4.type == SquareType.block_BigBoss1 && bBossFx)
					{
						bBossFx = false;
						this.m_nBossDamage = 10;
						this.m_nBigBoss1Life -= 10;
						// When the shared life reaches zero or below, all four tracked big-boss
						// squares lose their block and their coordinates are set to -1 before
						// mission 210 is checked. Otherwise only the life display is refreshed.
						if (0 >= this.m_nBigBoss1Life)
						{
							Map.Instance.GetSquare(this.m_nBigBoss1Row, this.m_nBigBoss1Col).RemoveBlock();
							Map.Instance.GetSquare(this.m_nBigBoss2Row, this.m_nBigBoss2Col).RemoveBlock();
							Map.Instance.GetSquare(this.m_nBigBoss3Row, this.m_nBigBoss3Col).RemoveBlock();
							Map.Instance.GetSquare(this.m_nBigBoss4Row, this.m_nBigBoss4Col).RemoveBlock();
							this.m_nBigBoss1Row = (this.m_nBigBoss2Row = (this.m_nBigBoss3Row = (this.m_nBigBoss4Row = -1)));
							this.m_nBigBoss1Col = (this.m_nBigBoss2Col = (this.m_nBigBoss3Col = (this.m_nBigBoss4Col = -1)));
							MyInfo.Instance.CheckMission(210);
						}
						else
						{
							this.UpdateBigBossLife(false, 0);
						}
					}
					if (square4.type == SquareType.block_boss)
					{
						this.m_nBossDamage = 10;
						// A boss block is matched to boss 1 or boss 2 by its start coordinates,
						// and any other boss square is charged to boss 3. Each hit costs 10 life
						// and sets that boss's damage and stun flags.
						if (square4.row == this.m_nStartBoss1Row && square4.col == this.m_nStartBoss1Col)
						{
							this.m_nBoss1Life -= 10;
							this.onBoss1Damage = true;
							this.onBoss1Stun = true;
							if (0 >= this.m_nBoss1Life)
							{
								// Once boss 1 is dead its start coordinates are -1, so no square
								// matches boss 1 afterwards.
								this.m_nStartBoss1Row = (this.m_nStartBoss1Col = -1);
								MyInfo.Instance.CheckMission(200);
								square4.RemoveBlock();
							}
							else
							{
								this.UpdateBossLife(false, 0);
							}
						}
						else if (square4.row == this.m_nStartBoss2Row && square4.col == this.m_nStartBoss2Col)
						{
							this.m_nBoss2Life -= 10;
							this.onBoss2Damage = true;
							this.onBoss2Stun = true;
							if (0 >= this.m_nBoss2Life)
							{
								this.m_nStartBoss2Row = (this.m_nStartBoss2Col = -1);
								MyInfo.Instance.CheckMission(200);
								square4.RemoveBlock();
							}
							else
							{
								this.UpdateBoss2Life(false, 0);
							}
						}
						else
						{
							this.m_nBoss3Life -= 10;
							this.onBoss3Damage = true;
							this.onBoss3Stun = true;
							if (0 >= this.m_nBoss3Life)
							{
								this.m_nStartBoss3Row = (this.m_nStartBoss3Col = -1);
								MyInfo.Instance.CheckMission(200);
								square4.RemoveBlock();
							}
							else
							{
								this.UpdateBoss3Life(false, 0);
							}
						}
					}
				}
				else if (square4.type != SquareType.plate && square4.type != SquareType.plateX2 && square4.type != SquareType.item_blockplate && square4.type != SquareType.item_blockplate2)
				{
					// Queued squares are cleared together by the LinkRemove call after the sweep.
					Map.Instance.LinkRemoveSquare.Add(square4);
				}
			}
		}
		// While the game has not ended, removal waits 0.05 seconds per counted item, so 8 items
		// give 0.4 seconds. After the end it runs with no delay.
		float delay = 0f;
		if (!this.IsEnd)
		{
			delay = nItemCnt * 0.05f;
		}
		// LinkRemove flushes the squares queued in LinkRemoveSquare during the sweep.
		Map.Instance.LinkRemove(delay, false, true, true);
		this.IsCheckLineASpecial = false;
		this.IsItemUse = false;
	}

	/// <summary>
	/// Row sweep without the hint reset, busy flags or LinkRemove, scoring 780 minus 100 per fail,
	/// or 1560 in bonus time with no fails. Squares it queues in LinkRemoveSquare stay there until
	/// a later LinkRemove call. With isCenter, the item at _nCol is destroyed directly instead of
	/// going through LinkCheckCombine: Destroy(true) when isEffect is set, Destroy2 otherwise.
	/// </summary>
	public void LineASpecial_(int _nRow, int _nCol, int nCnt, bool isEffect, bool isCenter = false)
	{
		for (int i = 0; i < Map.maxCol; i++)
		{
			Square square = Map.Instance.GetSquare(_nRow, i);
			if (square != null && square.item != null)
			{
				this.nShowScoreIdx = i;
			}
		}
		int score;
		if (this.m_IsBonusTime && this.m_nFailCnt == 0)
		{
			score = 1560;
		}
		else
		{
			score = 780 - 100 * this.m_nFailCnt;
		}
		MissionManager.Instance.AddScore(score, MissionType.Score);
		bool bBossFx = true;
		for (int j = 0; j < Map.maxCol; j++)
		{
			Square square2 = Map.Instance.GetSquare(_nRow, j);
			if (square2 != null && square2.item != null)
			{
				if (j == _nCol && isCenter)
				{
					if (!isEffect)
					{
						square2.item.Destroy2();
					}
					else
					{
						square2.item.Destroy(true);
					}
				}
				else
				{
					if (this.nShowScoreIdx == j && 0 < score)
					{
						square2.item.ShowScore(square2.item.itemObject, score);
					}
					if (!square2.item.isColorDie)
					{
						// No Combine list is passed here, unlike LineASpecial, which forwards its
						// list argument.
						Map.Instance.LinkCheckCombine(_nRow, j, null, 1);
					}
				}
			}
			else if (square2 != null && square2.item == null && !square2.NewCanMoveItemOut())
			{
				if (square2.type == SquareType.block_boss || square2.type == SquareType.block_BigBoss1)
				{
					// Without isEffect a boss square is not damaged. It is recorded in
					// doublelinebosslist instead, and the Exists check keeps each square there at
					// most once, even across repeated sweeps.
					if (!isEffect)
					{
						if (square2.type == SquareType.block_BigBoss1 && !this.doublelinebosslist.Exists((Square value) => value == square2))
						{
							this.doublelinebosslist.Add(square2);
						}
						if (square2.type == SquareType.block_boss && !this.doublelinebosslist.Exists((Square value) => value == square2))
						{
							this.doublelinebosslist.Add(square2);
						}
					}
					else
					{
						// With isEffect the damage matches LineASpecial: 10 per hit, with the big
						// boss hit at most once per sweep.
						if (square2.type == SquareType.block_BigBoss1 && bBossFx)
						{
							bBossFx = false;
							this.m_nBossDamage = 10;
							this.m_nBigBoss1Life -= 10;
							if (0 >= this.m_nBigBoss1Life)
							{
								Map.Instance.GetSquare(this.m_nBigBoss1Row, this.m_nBigBoss1Col).RemoveBlock();
								Map.Instance.GetSquare(this.m_nBigBoss2Row, this.m_nBigBoss2Col).RemoveBlock();
								Map.Instance.GetSquare(this.m_nBigBoss3Row, this.m_nBigBoss3Col).RemoveBlock();
								Map.Instance.GetSquare(this.m_nBigBoss4Row, this.m_nBigBoss4Col).RemoveBlock();
								this.m_nBigBoss1Row = (this.m_nBigBoss2Row = (this.m_nBigBoss3Row = (this.m_nBigBoss4Row = -1)));
								this.m_nBigBoss1Col = (this.m_nBigBoss2Col = (this.m_nBigBoss3Col = (this.m_nBigBoss4Col = -1)));
								MyInfo.Instance.CheckMission(210);
							}
							else
							{
								this.UpdateBigBossLife(false, 0);
							}
						}
						if (square2.type == SquareType.block_boss)
						{
							this.m_nBossDamage = 10;
							if (square2.row == this.m_nStartBoss1Row && square2.col == this.m_nStartBoss1Col)
							{
								this.m_nBoss1Life -= 10;
								this.onBoss1Damage = true;
								this.onBoss1Stun = true;
								if (0 >= this.m_nBoss1Life)
								{
									this.m_nStartBoss1Row = (this.m_nStartBoss1Col = -1);
									MyInfo.Instance.CheckMission(200);
									square2.RemoveBlock();
								}
								else
								{
									this.UpdateBossLife(false, 0);
								}
							}
							else if (square2.row == this.m_nStartBoss2Row && square2.col == this.m_nStartBoss2Col)
							{
								this.m_nBoss2Life -= 10;
								this.onBoss2Damage = true;
								this.onBoss2Stun = true;
								if (0 >= this.m_nBoss2Life)
								{
									this.m_nStartBoss2Row = (this.m_nStartBoss2Col = -1);
									MyInfo.Instance.CheckMission(200);
									square2.RemoveBlock();
								}
								else
								{
									this.UpdateBoss2Life(false, 0);
								}
							}
							else
							{
								this.m_nBoss3Life -= 10;
								this.onBoss3Damage = true;
								this.onBoss3Stun = true;
								if (0 >= this.m_nBoss3Life)
								{
									this.m_nStartBoss3Row = (this.m_nStartBoss3Col = -1);
									MyInfo.Instance.CheckMission(200);
									square2.RemoveBlock();
								}
								else
								{
									this.UpdateBoss3Life(false, 0);
								}
							}
						}
					}
				}
				else if (square2.type != SquareType.plate && square2.type != SquareType.plateX2 && square2.type != SquareType.item_blockplate && square2.type != SquareType.item_blockplate2)
				{
					Map.Instance.LinkRemoveSquare.Add(square2);
				}
			}
		}
	}

	/// <summary>
	/// Counts the squares in column _nCol that hold an item; _nRow is not read. An empty or fully
	/// blocked column returns 0.
	/// </summary>
	public int GetLineBSpecialCnt(int _nCol, int _nRow)
	{
		int cnt = 0;
		for (int i = 0; i < Map.maxRow; i++)
		{
			Square square = Map.Instance.GetSquare(i, _nCol);
			if (square != null && square.item != null)
			{
				cnt++;
			}
		}
		return cnt;
	}

	/// <summary>
	/// Column counterpart of LineASpecial, with its parameters in column-then-row order. It sweeps
	/// every row of column _nCol, uses its own IsCheckLineBSpecial guard and passes mode 2 to
	/// LinkCheckCombine instead of 1. Scoring, boss damage and the removal delay are the same.
	/// </summary>
	public void LineBSpecial(int _nCol, int _nRow, int nCnt = 0, bool IsWait = false, bool IsCheck = true, List<Combine> list = null)
	{
		UnHint();
		this.isFindHint = false;
		this.findHintDelayTime = 0.0f;
		if (this.m_IsUpdateBreak)
		{
			return;
		}
		if (IsCheck && this.IsCheckLineBSpecial)
		{
			return;
		}
		Square square = Map.Instance.GetSquare(_nRow, _nCol);
		if (square != null && square.item != null && square.IsGlassType())
		{
			Map.Instance.LinkCheckCombine(_nRow, _nCol, list, 1);
			return;
		}
		int nItemCnt = 0;
		for (int i = 0; i < Map.maxRow; i++)
		{
			Square square2 = Map.Instance.GetSquare(i, _nCol);
			if (square2 != null && square2.item != null)
			{
				nItemCnt++;
			}
		}
		// Here nShowScoreIdx holds a row index: the highest row in the column with an item, so
		// items in rows 2 and 5 give 5.
		for (int j = 0; j < Map.maxRow; j++)
		{
			Square square3 = Map.Instance.GetSquare(j, _nCol);
			if (square3 != null && square3.item != null)
			{
				this.nShowScoreIdx = j;
			}
		}
		if (nCnt == 0)
		{
			nCnt = nItemCnt;
		}
		// Row and column sweeps use separate guards, so a column sweep can start while a row sweep
		// is active, and the reverse.
		this.IsCheckLineBSpecial = true;
		this.IsItemUse = true;
		int score;
		if (this.m_IsBonusTime && this.m_nFailCnt == 0)
		{
			score = 2160;
		}
		else
		{
			score = 1080 - 100 * this.m_nFailCnt;
		}
		MissionManager.Instance.AddScore(score, MissionType.Score);
		bool bBossFx = true;
		for (int k = 0; k < Map.maxRow; k++)
		{
			Square square4 = Map.Instance.GetSquare(k, _nCol);
			if (square4 != null && square4.item != null)
			{
				if (this.nShowScoreIdx == k && 0 < score)
				{
					square4.item.ShowScore(square4.item.itemObject, score);
				}
				if (!square4.item.isColorDie)
				{
					// Column sweeps pass mode 2 where row sweeps pass 1.
					Map.Instance.LinkCheckCombine(k, _nCol, list, 2);
				}
			}
			else if (square4 != null && square4.item == null && !square4.NewCanMoveItemOut())
			{
				if (square4.type == SquareType.block_boss || square4.type == SquareType.block_BigBoss1)
				{
					if (square4.type == SquareType.block_BigBoss1 && bBossFx)
					{
						bBossFx = false;
						this.m_nBossDamage = 10;
						this.m_nBigBoss1Life -= 10;
						if (0 >= this.m_nBigBoss1Life)
						{
							Map.Instance.GetSquare(this.m_nBigBoss1Row, this.m_nBigBoss1Col).RemoveBlock();
							Map.Instance.GetSquare(this.m_nBigBoss2Row, this.m_nBigBoss2Col).RemoveBlock();
							Map.Instance.GetSquare(this.m_nBigBoss3Row, this.m_nBigBoss3Col).RemoveBlock();
							Map.Instance.GetSquare(this.m_nBigBoss4Row, this.m_nBigBoss4Col).RemoveBlock();
							this.m_nBigBoss1Row = (this.m_nBigBoss2Row = (this.m_nBigBoss3Row = (this.m_nBigBoss4Row = -1)));
							this.m_nBigBoss1Col = (this.m_nBigBoss2Col = (this.m_nBigBoss3Col = (this.m_nBigBoss4Col = -1)));
							MyInfo.Instance.CheckMission(210);
						}
						else
						{
							this.UpdateBigBossLife(false, 0);
						}
					}
					if (square4.type == SquareType.block_boss)
					{
						this.m_nBossDamage = 10;
						if (square4.row == this.m_nStartBoss1Row && square4.col == this.m_nStartBoss1Col)
						{
							this.m_nBoss1Life -= 10;
							this.onBoss1Damage = true;
							this.onBoss1Stun = true;
							if (0 >= this.m_nBoss1Life)
							{
								this.m_nStartBoss1Row = (this.m_nStartBoss1Col = -1);
								MyInfo.Instance.CheckMission(200);
								square4.RemoveBlock();
							}
							else
							{
								this.UpdateBossLife(false, 0);
							}
						}
						else if (square4.row == this.m_nStartBoss2Row && square4.col == this.m_nStartBoss2Col)
						{
							this.m_nBoss2Life -= 10;
							this.onBoss2Damage = true;
							this.onBoss2Stun = true;
							if (0 >= this.m_nBoss2Life)
							{
								this.m_nStartBoss2Row = (this.m_nStartBoss2Col = -1);
								MyInfo.Instance.CheckMission(200);
								square4.RemoveBlock();
							}
							else
							{
								this.UpdateBoss2Life(false, 0);
							}
						}
						else
						{
							this.m_nBoss3Life -= 10;
							this.onBoss3Damage = true;
							this.onBoss3Stun = true;
							if (0 >= this.m_nBoss3Life)
							{
								this.m_nStartBoss3Row = (this.m_nStartBoss3Col = -1);
								MyInfo.Instance.CheckMission(200);
								square4.RemoveBlock();
							}
							else
							{
								this.UpdateBoss3Life(false, 0);
							}
						}
					}
				}
				else if (square4.type != SquareType.plate && square4.type != SquareType.plateX2 && square4.type != SquareType.item_blockplate && square4.type != SquareType.item_blockplate2)
				{
					Map.Instance.LinkRemoveSquare.Add(square4);
				}
			}
		}
		// nItemCnt counts items in the swept column, so the delay follows this column's item
		// count, as in LineASpecial.
		float delay = 0f;
		if (!this.IsEnd)
		{
			delay = nItemCnt * 0.05f;
		}
		Map.Instance.LinkRemove(delay, false, true, true);
		this.IsCheckLineBSpecial = false;
		this.IsItemUse = false;
	}

	/// <summary>
	/// Column counterpart of LineASpecial_. It has the same scoring, the same doublelinebosslist
	/// handling and no LinkRemove, passes mode 2, and chooses the centre square by _nRow.
	/// </summary>
	public void LineBSpecial_(int _nCol, int _nRow, int nCnt, bool isEffect, bool isCenter = false)
	{
		for (int i = 0; i < Map.maxRow; i++)
		{
			Square square = Map.Instance.GetSquare(i, _nCol);
			if (square != null && square.item != null)
			{
				this.nShowScoreIdx = i;
			}
		}
		int score;
		if (this.m_IsBonusTime && this.m_nFailCnt == 0)
		{
			score = 1560;
		}
		else
		{
			score = 780 - 100 * this.m_nFailCnt;
		}
		MissionManager.Instance.AddScore(score, MissionType.Score);
		bool bBossFx = true;
		for (int j = 0; j < Map.maxRow; j++)
		{
			Square square2 = Map.Instance.GetSquare(j, _nCol);
			if (square2 != null && square2.item != null)
			{
				if (j == _nRow && isCenter)
				{
					if (!isEffect)
					{
						square2.item.Destroy2();
					}
					else
					{
						square2.item.Destroy(true);
					}
				}
				else
				{
					if (this.nShowScoreIdx == j && 0 < score)
					{
						square2.item.ShowScore(square2.item.itemObject, score);
					}
					if (!square2.item.isColorDie)
					{
						Map.Instance.LinkCheckCombine(j, _nCol, null, 2);
					}
				}
			}
			else if (square2 != null && square2.item == null && !square2.NewCanMoveItemOut())
			{
				if (square2.type == SquareType.block_boss || square2.type == SquareType.block_BigBoss1)
				{
					// As in the row variant, boss squares are only collected here when isEffect is
					// false.
					if (!isEffect)
					{
						if (square2.type == SquareType.block_BigBoss1 && !this.doublelinebosslist.Exists((Square value) => value == square2))
						{
							this.doublelinebosslist.Add(square2);
						}
						if (square2.type == SquareType.block_boss && !this.doublelinebosslist.Exists((Square value) => value == square2))
						{
							this.doublelinebosslist.Add(square2);
						}
					}
					else
					{
						if (square2.type == SquareType.block_BigBoss1 && bBossFx)
						{
							bBossFx = false;
							this.m_nBossDamage = 10;
							this.m_nBigBoss1Life -= 10;
							if (0 >= this.m_nBigBoss1Life)
							{
								Map.Instance.GetSquare(this.m_nBigBoss1Row, this.m_nBigBoss1Col).RemoveBlock();
								Map.Instance.GetSquare(this.m_nBigBoss2Row, this.m_nBigBoss2Col).RemoveBlock();
								Map.Instance.GetSquare(this.m_nBigBoss3Row, this.m_nBigBoss3Col).RemoveBlock();
								Map.Instance.GetSquare(this.m_nBigBoss4Row, this.m_nBigBoss4Col).RemoveBlock();
								this.m_nBigBoss1Row = (this.m_nBigBoss2Row = (this.m_nBigBoss3Row = (this.m_nBigBoss4Row = -1)));
								this.m_nBigBoss1Col = (this.m_nBigBoss2Col = (this.m_nBigBoss3Col = (this.m_nBigBoss4Col = -1)));
								MyInfo.Instance.CheckMission(210);
							}
							else
							{
								this.UpdateBigBossLife(false, 0);
							}
						}
						if (square2.type == SquareType.block_boss)
						{
							this.m_nBossDamage = 10;
							if (square2.row == this.m_nStartBoss1Row && square2.col == this.m_nStartBoss1Col)
							{
								this.m_nBoss1Life -= 10;
								this.onBoss1Damage = true;
								this.onBoss1Stun = true;
								if (0 >= this.m_nBoss1Life)
								{
									this.m_nStartBoss1Row = (this.m_nStartBoss1Col = -1);
									MyInfo.Instance.CheckMission(200);
									square2.RemoveBlock();
								}
								else
								{
									this.UpdateBossLife(false, 0);
								}
							}
							else if (square2.row == this.m_nStartBoss2Row && square2.col == this.m_nStartBoss2Col)
							{
								this.m_nBoss2Life -= 10;
								this.onBoss2Damage = true;
								this.onBoss2Stun = true;
								if (0 >= this.m_nBoss2Life)
								{
									this.m_nStartBoss2Row = (this.m_nStartBoss2Col = -1);
									MyInfo.Instance.CheckMission(200);
									square2.RemoveBlock();
								}
								else
								{
									this.UpdateBoss2Life(false, 0);
								}
							}
							else
							{
								this.m_nBoss3Life -= 10;
								this.onBoss3Damage = true;
								this.onBoss3Stun = true;
								if (0 >= this.m_nBoss3Life)
								{
									this.m_nStartBoss3Row = (this.m_nStartBoss3Col = -1);
									MyInfo.Instance.CheckMission(200);
									square2.RemoveBlock();
								}
								else
								{
									this.UpdateBoss3Life(false, 0);
								}
							}
						}
					}
				}
				else if (square2.type != SquareType.plate && square2.type != SquareType.plateX2 && square2.type != SquareType.item_blockplate && square2.type != SquareType.item_blockplate2)
				{
					Map.Instance.LinkRemoveSquare.Add(square2);
				}
			}
		}
	}

	/// <summary>
	/// Clears the 3x3 block around the square that Itemobj stands on. The score is 1200 minus 100
	/// per fail, or 2400 in bonus time with no fails, and each boss hit costs 12 life instead of
	/// 10. IsRemove decides whether queued squares are removed now; when it is false they stay in
	/// LinkRemoveSquare.
	/// </summary>
	public void AreaSpecial(ItemObject Itemobj, bool IsBig = false, bool IsRemove = true, List<Combine> list = null)
	{
		if (this.m_IsUpdateBreak)
		{
			return;
		}
		// An item that is not standing on a square has no position to clear from, so nothing
		// happens, not even the hint reset.
		if (Itemobj.itemScript.staySquare == null)
		{
			return;
		}
		this.UnHint();
		this.isFindHint = false;
		this.findHintDelayTime = 0f;
		this.IsItemUse = true;
		int row = Itemobj.itemScript.staySquare.row;
		int col = Itemobj.itemScript.staySquare.col;
		// A glass square goes to LinkCheckCombine with mode 0. IsItemUse, raised just above, is
		// lowered again before returning.
		if (Itemobj.itemScript.staySquare.IsGlassType())
		{
			Map.Instance.LinkCheckCombine(row, col, list, 0);
			this.IsItemUse = false;
			return;
		}
		this.RoundFx(Itemobj.itemScript.staySquare.row, Itemobj.itemScript.staySquare.col, (int)Itemobj.itemScript.staySquare.item.type, IsBig);
		// The special mission check is skipped while IsItem5Use is set.
		if (!this.IsItem5Use)
		{
			this.CheckSpecialMission(2, (int)Itemobj.itemScript.staySquare.item.type);
		}
		Square square = Map.Instance.GetSquare(row, col);
		int score;
		if (this.m_IsBonusTime && this.m_nFailCnt == 0)
		{
			score = 2400;
		}
		else
		{
			score = 1200 - 100 * this.m_nFailCnt;
		}
		// The score popup appears on the centre item only.
		if (square != null && square.item != null && 0 < score)
		{
			square.item.ShowScore(square.item.itemObject, score);
		}
		MissionManager.Instance.AddScore(score, MissionType.Score);
		bool bBossFx = true;
		// Each square returned by GetNeighbors3 is checked for boss blocks and obstacles. Items in
		// the area are handled afterwards by AreaLinkCheck.
		foreach (Square item in square.GetNeighbors3())
		{
			if (item.type == SquareType.block_BigBoss1)
			{
				// After the first big-boss square, later ones are skipped, so the shared life
				// drops by 12 only once per blast.
				if (!bBossFx)
				{
					continue;
				}
				bBossFx = false;
				this.m_nBossDamage = 12;
				this.m_nBigBoss1Life -= 12;
				if (0 >= this.m_nBigBoss1Life)
				{
					Map.Instance.GetSquare(this.m_nBigBoss1Row, this.m_nBigBoss1Col).RemoveBlock();
					Map.Instance.GetSquare(this.m_nBigBoss2Row, this.m_nBigBoss2Col).RemoveBlock();
					Map.Instance.GetSquare(this.m_nBigBoss3Row, this.m_nBigBoss3Col).RemoveBlock();
					Map.Instance.GetSquare(this.m_nBigBoss4Row, this.m_nBigBoss4Col).RemoveBlock();
					this.m_nBigBoss1Row = (this.m_nBigBoss2Row = (this.m_nBigBoss3Row = (this.m_nBigBoss4Row = -1)));
					this.m_nBigBoss1Col = (this.m_nBigBoss2Col = (this.m_nBigBoss3Col = (this.m_nBigBoss4Col = -1)));
					MyInfo.Instance.CheckMission(210);
				}
				else
				{
					this.UpdateBigBossLife(false, 0);
				}
			}
			else if (item.type == SquareType.block_boss)
			{
				this.m_nBossDamage = 12;
				if (item.row == this.m_nStartBoss1Row && item.col == this.m_nStartBoss1Col)
				{
					this.m_nBoss1Life -= 12;
					this.onBoss1Damage = true;
					this.onBoss1Stun = true;
					if (0 >= this.m_nBoss1Life)
					{
						this.m_nStartBoss1Row = (this.m_nStartBoss1Col = -1);
						MyInfo.Instance.CheckMission(200);
						item.RemoveBlock();
					}
					else
					{
						this.UpdateBossLife(false, 0);
					}
				}
				else if (item.row == this.m_nStartBoss2Row && item.col == this.m_nStartBoss2Col)
				{
					this.m_nBoss2Life -= 12;
					this.onBoss2Damage = true;
					this.onBoss2Stun = true;
					if (0 >= this.m_nBoss2Life)
					{
						this.m_nStartBoss2Row = (this.m_nStartBoss2Col = -1);
						MyInfo.Instance.CheckMission(200);
						item.RemoveBlock();
					}
					else
					{
						this.UpdateBoss2Life(false, 0);
					}
				}
				else
				{
					this.m_nBoss3Life -= 12;
					this.onBoss3Damage = true;
					this.onBoss3Stun = true;
					if (0 >= this.m_nBoss3Life)
					{
						this.m_nStartBoss3Row = (this.m_nStartBoss3Col = -1);
						MyInfo.Instance.CheckMission(200);
						item.RemoveBlock();
					}
					else
					{
						this.UpdateBoss3Life(false, 0);
					}
				}
			}
			else if (item != null && item.item == null && !item.NewCanMoveItemOut() && item.type != SquareType.block_boss && item.type != SquareType.block_BigBoss1 && item.type != SquareType.plate && item.type != SquareType.plateX2 && item.type != SquareType.item_blockplate && item.type != SquareType.item_blockplate2)
			{
				// Only empty, immovable squares that are neither boss nor plate types are queued.
				Map.Instance.LinkRemoveSquare.Add(item);
			}
		}
		// The eight surrounding cells are checked before the centre. AreaLinkCheck drops any that
		// fall off the board, so a blast at row 0, column 0 checks only three neighbours.
		this.AreaLinkCheck(row - 1, col - 1, list);
		this.AreaLinkCheck(row - 1, col, list);
		this.AreaLinkCheck(row - 1, col + 1, list);
		this.AreaLinkCheck(row, col - 1, list);
		this.AreaLinkCheck(row, col + 1, list);
		this.AreaLinkCheck(row + 1, col - 1, list);
		this.AreaLinkCheck(row + 1, col, list);
		this.AreaLinkCheck(row + 1, col + 1, list);
		Map.Instance.LinkCheckCombine(row, col, list, 0);
		// Removal waits 0.1 seconds during play and none once IsEnd is set.
		if (IsRemove)
		{
			if (!this.IsEnd)
			{
				Map.Instance.LinkRemove(0.1f, false, true, true);
			}
			else
			{
				Map.Instance.LinkRemove(0f, false, true, true);
			}
		}
		this.IsItemUse = false;
	}

	/// <summary>
	/// Variant of AreaSpecial that skips the hint reset, the IsItemUse flag, the glass check and
	/// the removal, and always runs the special mission check. Scoring, boss damage and the
	/// neighbour checks are the same, so its queued squares wait for a later LinkRemove.
	/// </summary>
	public void AreaSpecial_(ItemObject Itemobj, bool IsBig, bool IsRemove, List<Combine> list = null)
	{
		if (this.m_IsUpdateBreak)
		{
			return;
		}
		if (Itemobj.itemScript.staySquare == null)
		{
			return;
		}
		this.RoundFx(Itemobj.itemScript.staySquare.row, Itemobj.itemScript.staySquare.col, (int)Itemobj.itemScript.staySquare.item.type, IsBig);
		this.CheckSpecialMission(2, (int)Itemobj.itemScript.staySquare.item.type);
		int row = Itemobj.itemScript.staySquare.row;
		int col = Itemobj.itemScript.staySquare.col;
		Square square = Map.Instance.GetSquare(row, col);
		int score;
		if (this.m_IsBonusTime && this.m_nFailCnt == 0)
		{
			score = 2400;
		}
		else
		{
			score = 1200 - 100 * this.m_nFailCnt;
		}
		if (square != null && square.item != null && 0 < score)
		{
			square.item.ShowScore(square.item.itemObject, score);
		}
		MissionManager.Instance.AddScore(score, MissionType.Score);
		bool bBossFx = true;
		foreach (Square item in square.GetNeighbors3())
		{
			if (item.type == SquareType.block_BigBoss1)
			{
				if (!bBossFx)
				{
					continue;
				}
				bBossFx = false;
				this.m_nBossDamage = 12;
				this.m_nBigBoss1Life -= 12;
				if (0 >= this.m_nBigBoss1Life)
				{
					Map.Instance.GetSquare(this.m_nBigBoss1Row, this.m_nBigBoss1Col).RemoveBlock();
					Map.Instance.GetSquare(this.m_nBigBoss2Row, this.m_nBigBoss2Col).RemoveBlock();
					Map.Instance.GetSquare(this.m_nBigBoss3Row, this.m_nBigBoss3Col).RemoveBlock();
					Map.Instance.GetSquare(this.m_nBigBoss4Row, this.m_nBigBoss4Col).RemoveBlock();
					this.m_nBigBoss1Row = (this.m_nBigBoss2Row = (this.m_nBigBoss3Row = (this.m_nBigBoss4Row = -1)));
					this.m_nBigBoss1Col = (this.m_nBigBoss2Col = (this.m_nBigBoss3Col = (this.m_nBigBoss4Col = -1)));
					MyInfo.Instance.CheckMission(210);
				}
				else
				{
					this.UpdateBigBossLife(false, 0);
				}
			}
			else if (item.type == SquareType.block_boss)
			{
				this.m_nBossDamage = 12;
				if (item.row == this.m_nStartBoss1Row && item.col == this.m_nStartBoss1Col)
				{
					this.m_nBoss1Life -= 12;
					this.onBoss1Damage = true;
					this.onBoss1Stun = true;
					if (0 >= this.m_nBoss1Life)
					{
						this.m_nStartBoss1Row = (this.m_nStartBoss1Col = -1);
						MyInfo.Instance.CheckMission(200);
						item.RemoveBlock();
					}
					else
					{
						this.UpdateBossLife(false, 0);
					}
				}
				else if (item.row == this.m_nStartBoss2Row && item.col == this.m_nStartBoss2Col)
				{
					this.m_nBoss2Life -= 12;
					this.onBoss2Damage = true;
					this.onBoss2Stun = true;
					if (0 >= this.m_nBoss2Life)
					{
						this.m_nStartBoss2Row = (this.m_nStartBoss2Col = -1);
						MyInfo.Instance.CheckMission(200);
						item.RemoveBlock();
					}
					else
					{
						this.UpdateBoss2Life(false, 0);
					}
				}
				else
				{
					this.m_nBoss3Life -= 12;
					this.onBoss3Damage = true;
					this.onBoss3Stun = true;
					if (0 >= this.m_nBoss3Life)
					{
						this.m_nStartBoss3Row = (this.m_nStartBoss3Col = -1);
						MyInfo.Instance.CheckMission(200);
						item.RemoveBlock();
					}
					else
					{
						this.UpdateBoss3Life(false, 0);
					}
				}
			}
			else if (item != null && item.item == null && !item.NewCanMoveItemOut() && item.type != SquareType.block_boss && item.type != SquareType.block_BigBoss1 && item.type != SquareType.plate && item.type != SquareType.plateX2 && item.type != SquareType.item_blockplate && item.type != SquareType.item_blockplate2)
			{
				Map.Instance.LinkRemoveSquare.Add(item);
			}
		}
		this.AreaLinkCheck(row - 1, col - 1, list);
		this.AreaLinkCheck(row - 1, col, list);
		this.AreaLinkCheck(row - 1, col + 1, list);
		this.AreaLinkCheck(row, col - 1, list);
		this.AreaLinkCheck(row, col + 1, list);
		this.AreaLinkCheck(row + 1, col - 1, list);
		this.AreaLinkCheck(row + 1, col, list);
		this.AreaLinkCheck(row + 1, col + 1, list);
		Map.Instance.LinkCheckCombine(row, col, list, 0);
	}

	/// <summary>
	/// Passes one cell to LinkCheckCombine with mode 0 when it is on the board, holds an item and
	/// that item is not isColorDie. Only -1 is tested on the low side, which covers every call here
	/// because callers step one cell from a valid square; for example, row 0 gives row - 1 = -1,
	/// which is dropped.
	/// </summary>
	private void AreaLinkCheck(int row, int col, List<Combine> list)
	{
		if (row != -1 && col != -1 && row < Map.maxRow && col < Map.maxCol && Map.Instance.GetSquare(row, col) != null && Map.Instance.GetSquare(row, col).item != null && !Map.Instance.GetSquare(row, col).item.isColorDie)
		{
			Map.Instance.LinkCheckCombine(row, col, list, 0);
		}
	}

	/// <summary>
	/// Starts the OnBonusColorSpecial coroutine with the same arguments unless m_IsUpdateBreak is
	/// set. The hint is cleared either way.
	/// </summary>
	public void BonusColorSpecial(ItemType _itemtype, int _row, int _col, bool IsWait = false)
	{
		UnHint();
		isFindHint = false;
		findHintDelayTime = 0f;
		if (!m_IsUpdateBreak)
		{
			StartCoroutine((OnBonusColorSpecial(_itemtype, _row, _col, IsWait)));
		}
	}
}
