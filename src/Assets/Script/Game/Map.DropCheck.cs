/*
 * Decides how items refill the board after pieces are cleared: straight down, diagonally from a
 * neighbour in row+1, or not at all, and what runs once the board settles. CheckEmptyDrop picks a
 * side, tries the diagonal movers in a side-dependent order, and calls SetEmptyDrop3 then
 * SetEmptyDrop after any move. If no diagonal move applies, SetEmptyDropDown starts
 * CheckEmptyDropDown, which either starts another refill or finishes the turn. Passes share the
 * flags IsDropLeft, IsDropRight, m_IsDropIng, pickDropSide and dropSide, and the counters
 * m_nCheckDropCnt and m_nCheckDropCnt2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class Map : MonoBehaviour
{
	/// <summary>
	/// Walks column nCol from nRow-1 toward row 0 and returns the last square that can take an
	/// item, or null. For each candidate r, the inner loop checks rows r+1 to nRow-2; with nRow=5
	/// and r=2 it checks only row 3. IsItemAbove is never cleared, so once it is set every later
	/// candidate in the scan is skipped too.
	/// </summary>
	Square GetEmptySquare2(int nCol, int nRow=-1)
	{
		Square cell = null;
		bool  IsItemAbove = false;
		// An nRow of -1 means the column's own maximum row from MyInfo.
		if (nRow==-1) nRow = MyInfo.Instance.GetMaxRow(nCol);
		for (int r = nRow - 1; r >= 0; --r)
		{
			Square Squarecell=GetSquare(r, nCol);
			// An empty-type square ends the column, so nothing past it can be returned.
			if (Squarecell.type == SquareType.empty) break;
			// A square that drops items out also ends the scan, except for empty3, which lets the
			// scan continue.
			if (Squarecell.CanDropItemOut()&&Squarecell.type != SquareType.empty3) break;
			if (Squarecell.CanMoveItemIn())
			{
				for(int i = r+1; i<nRow-1; ++i){
					Square CheckSquareCell = GetSquare(i, nCol);
					if(CheckSquareCell.item != null){
						IsItemAbove = true;
						break;
					}
				}
				
				if(IsItemAbove)
				{
					continue;
				}
				
				cell = Squarecell;
			}
		}

		return cell;
	}

	#region CheckDrop2

	/// <summary>
	/// The coroutine is started by its string name, so StopCoroutine with the same string can stop
	/// it.
	/// </summary>
	public void SetEmptyDropDown()
	{
		StartCoroutine("CheckEmptyDropDown");
	}

	/// <summary>
	/// Returns true at the first square that can move an item out but holds none and also needs a
	/// straight refill. That is the case when its row equals the column's max row, when its row+1
	/// neighbour is empty-type, or when that neighbour holds a non-glass item and neither side
	/// neighbour is empty-type. A null row+1 neighbour skips the square. Example: both diagonals
	/// exist, square3 holds a plain item and square4/5 are not empty-type, so the result is true.
	/// </summary>
	bool IsEmptyCheck()
	{
		int _nRow = -1;
		int _nCol = -1;
		for (int row = 0; row < maxRow; ++row)
		{
			for (int col = 0; col < maxCol; ++col)
			{
				Square square = GetSquare(row, col);
				if(square != null && square.NewCanMoveItemOut() && square.item==null)
				{
					_nRow=row;
					_nCol=col;
					Square square3 = GetSquare(_nRow+1, _nCol);
					Square square2 = GetSquare(_nRow+1, _nCol+1);
					Square square1 = GetSquare(_nRow+1, _nCol-1);
					Square square4 = GetSquare(_nRow, _nCol-1);
					Square square5 = GetSquare(_nRow, _nCol+1);
					// This is reached before square3 is tested, so the column's max row counts
					// even when square3 is null.
					if(_nRow == MyInfo.Instance.GetMaxRow(_nCol))
					{
						return true;
					}
					if(square3 != null)
					{
						if (square3.type == SquareType.empty)
						{
							return true;
						}
						else if (square1 != null && square2 != null)
						{
							if (square3.item == null || square3.IsGlassType())
							{
								continue;
							}
							else if((square4 != null && square4.type == SquareType.empty) || (square5 != null && square5.type == SquareType.empty))
							{
								continue;
							}
							else return true;
						}
						else if (square2 != null)
						{
							if ((square3.item == null || square3.IsGlassType()) && (square2.item == null || square2.IsGlassType()))
							{
								continue;
							}
							else if((square4 != null && square4.type == SquareType.empty) || (square5 != null && square5.type == SquareType.empty))
							{
								continue;
							}
							else return true;
						}
						else if (square1 != null)
						{
							if ((square3.item == null || square3.IsGlassType()) && (square1.item == null || square1.IsGlassType()))
							{
								continue;
							}
							else if((square4 != null && square4.type == SquareType.empty) || (square5 != null && square5.type == SquareType.empty))
							{
								continue;
							}
							else return true;
						}
						else 
						{
							// square1 and square2 are both null here, so only square3 decides in
							// practice.
							if ((square3.item == null || square3.IsGlassType()) && ((square1 == null || square1.item == null || square1.IsGlassType()) && (square2 == null || square2.item == null || square2.IsGlassType())))
							{
								continue;
							}
							else if((square4 != null && square4.type == SquareType.empty) || (square5 != null && square5.type == SquareType.empty))
							{
								continue;
							}
							else return true;
						}
					}

				}
			}
		}
		return false;
	}

	/// <summary>
	/// Clears hint and match state, waits, and then takes the first outcome that applies: vaccine
	/// handling, another refill when IsEmptyCheck or IsCheckEmptyDrop is true, pending combines, or
	/// end of turn.
	/// </summary>
	IEnumerator CheckEmptyDropDown()
	{
		GamePlay.Instance.findHintDelayTime = 0;
		Linkcombines.Clear ();
		LinkRemoveSquare.Clear();
		GamePlay.Instance.m_nNoMoreMatchCheckCnt = 0;
		GamePlay.Instance.IsItemUse = false;
		GamePlay.Instance.IsItemUse2 = false;

		float _fDelay = 0.1f;
		// m_nCheckDropCnt2 values 1 to 9 map to delays of 0.2 to 0.39 seconds, and any other value
		// keeps 0.1. For example, 4 gives 0.24 s.
		switch (m_nCheckDropCnt2)
		{
		case 1: _fDelay = 0.2f; break;
		case 2: _fDelay = 0.21f; break;
		case 3: _fDelay = 0.22f; break;
		case 4: _fDelay = 0.24f; break;
		case 5: _fDelay = 0.26f; break;
		case 6: _fDelay = 0.29f; break;
		case 7: _fDelay = 0.32f; break;
		case 8: _fDelay = 0.35f; break;
		case 9: _fDelay = 0.39f; break;
		}

		yield return new WaitForSeconds(_fDelay);

		// Polls once per frame until checkflowerA clears, then until checkflowerH clears. A is not
		// checked again while the loop waits on H.
		while (GamePlay.Instance.checkflowerA)
		{
			yield return null;
		}
		while (GamePlay.Instance.checkflowerH)
		{
			yield return null;
		}

		// When CheckVaccine returns true, nothing more happens in this pass.
		if (CheckVaccine())
		{
		}
		else if (IsEmptyCheck())
		{
			
			// The retry counter is zeroed before SetEmptyDrop3 and then SetEmptyDrop start the
			// next refill, the same order used on every refill path.
			m_nCheckDropCnt = 0;
			SetEmptyDrop3();
			SetEmptyDrop();
		}
		else if (IsCheckEmptyDrop())
		{
			m_nCheckDropCnt = 0;
			SetEmptyDrop3();
			SetEmptyDrop();
		}
		else
		{
			// Pending combines take over, so the end-of-turn steps below wait for a later pass.
			if (CheckCombine())
			{

			}
			else
			{
				// No refill and no combine remain, so the board has settled and the combo counters
				// restart.
				m_nCheckCombo = 0;
				m_nCheckSoundCombo = 0;
				if (!GamePlay.Instance.IsEnd)
				{
					// Each make flag is cleared before it is acted on, so one request creates at
					// most one chocolate and one chocolate plate.
					if (GamePlay.Instance.m_IsMakeChoco)
					{
						GamePlay.Instance.m_IsMakeChoco = false;
						Square squareCell = GamePlay.Instance.IsCheckChoco();
						if (squareCell != null)
						{
							GamePlay.Instance.MakeChoco(squareCell.row, squareCell.col);
						}
						Square squareCell2 = GamePlay.Instance.IsCheckChocoplate();
						if (squareCell2 != null)
						{
							GamePlay.Instance.MakeChocoPlate(squareCell2.row, squareCell2.col);
						}
						
					}
					if(GamePlay.Instance.m_IsMakeBossMove)
					{
						GamePlay.Instance.m_IsMakeBossMove = false;
						GamePlay.Instance.StartMakeBossMove();
						
					}
					// A pending boss move waits one second and starts another refill instead of
					// finishing the turn. The input unblock and win check below are then left to a
					// later pass.
					if(GamePlay.Instance.IsCheckBossMove)
					{
						yield return new WaitForSeconds(1f);
						GamePlay.Instance.IsCheckBossMove = false;
						SetEmptyDrop3();
						SetEmptyDrop();
					}
					else
					{
						// The ready animation and the boss attack or stun run only when SetBombCnt
						// returns false.
						if (!GamePlay.Instance.SetBombCnt())
						{
							GamePlay.Instance.Initreadyani();
							if (GamePlay.Instance.m_IsMakeBossAttack)
							{
								GamePlay.Instance.m_IsMakeBossAttack = false;
								GamePlay.Instance.StartMakeBossAttack();
								// The one-second wait applies only if StartMakeBossAttack left
								// IsCheckBossAttack set.
								if(GamePlay.Instance.IsCheckBossAttack)
									yield return new WaitForSeconds(1f);
							}
							else
							{
								GamePlay.Instance.BossStunInit();
								
							}
						}
						// Per-turn boss and time flags reset before CheckFlower and
						// CheckWin(true), and input is unblocked only after these steps.
						GamePlay.Instance.onBoss1Damage = false;
						GamePlay.Instance.onBoss2Damage = false;
						GamePlay.Instance.onBoss3Damage = false;
						GamePlay.Instance.IsTimeBreakCheck = false;
						CheckFlower();
						
						GamePlay.Instance.CheckWin(true);
						GamePlay.Instance.BlockInput(false);
						GamePlay.Instance.m_IsMoveCheck = false;
						GamePlay.Instance.IsItemUse = false;
						m_nTargetRaw = -1;
						m_nTargetCol = -1;
						m_nStayRaw = -1;
						m_nStayCol = -1;

					}

					// Both non-ended branches set this, so the next CheckEmptyDrop draws a new
					// random side.
					pickDropSide = true;
					GamePlay.Instance.isnotOption = false;
				}
				else
				{
					// Once the game has ended, the list is rebuilt from scratch because
					// IsSpecialItem only appends.
					specialItemList.Clear();
					if(IsSpecialItem())
					{
						// The integer Random.Range excludes its maximum, so the index falls in
						// 0..Count-1.
						int selectedIndex = UnityEngine.Random.Range(0, specialItemList.Count);
						//특수아이템 만들기
						int row = specialItemList[selectedIndex].itemObject.itemScript.staySquare.row;
						int col = specialItemList[selectedIndex].itemObject.itemScript.staySquare.col;
						// IsSpecialImgType 1 to 4 picks the effect. LineBSpecial takes col before
						// row, which is the reverse of LineASpecial.
						if (GamePlay.Instance.IsSpecialImgType(specialItemList[selectedIndex].defaultImage) == 1)
							GamePlay.Instance.LineASpecial(row, col);
						else if (GamePlay.Instance.IsSpecialImgType(specialItemList[selectedIndex].defaultImage) == 2)
							GamePlay.Instance.LineBSpecial(col, row);
						else if (GamePlay.Instance.IsSpecialImgType(specialItemList[selectedIndex].defaultImage) == 3)
							GamePlay.Instance.AreaSpecial(specialItemList[selectedIndex].itemObject);
						else if (GamePlay.Instance.IsSpecialImgType(specialItemList[selectedIndex].defaultImage) == 4)
						{
							// Only type 4 uses an item type from GetItemType and then calls
							// Destroy2 on the chosen item.
							GamePlay.Instance.BonusColorSpecial(GamePlay.Instance.GetItemType(), row, col, false);
							specialItemList[selectedIndex].Destroy2();
						}
					}
					else GamePlay.Instance.RealBonusTime();
				}
			}
		}
	}

	/// <summary>
	/// Advances flower blocks that were not hit this turn: m_nCheckCnt grows to at most 3, calling
	/// OneStepFunc when it reaches 2 and InitBackStep when it reaches 3. A hit flower only has
	/// ishitflower cleared and keeps its count. Example: a count of 1 becomes 2 and triggers
	/// OneStepFunc, while a count of 3 stays unchanged.
	/// </summary>
	void CheckFlower()
	{
		for (int row = 0; row < maxRow; ++row)
		{
			for (int col = 0; col < maxCol; ++col)
			{
				Square square = Instance.GetSquare(row, col);
				if (square != null)
				{
					if(square.type == SquareType.block_flowerA || square.type == SquareType.block_flowerH)
					{
						if(!square.ishitflower)
						{
							if(square.m_nCheckCnt<3)
							{
								square.m_nCheckCnt++;
								if(square.m_nCheckCnt==2)
								{
									// Expects the first block object of a flower square to carry a
									// Flower component.
									square.blockObjects[0].GetComponent<Flower>().OneStepFunc();
								}
								else if(square.m_nCheckCnt==3)
								{
									square.blockObjects[0].GetComponent<Flower>().InitBackStep();
								}
							}
						}
						else
						{
							square.ishitflower = false;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Appends to specialItemList every non-glass item whose image type is 1 to 4, scanning from
	/// the last row down. When nType is not -1, only items of that type count. It returns whether
	/// any item was added.
	/// </summary>
	bool IsSpecialItem(int nType = -1)
	{
		bool IsItem = false;
		for (int row = maxRow - 1; row >= 0; --row)
		{
			for (int col = 0; col < maxCol; ++col)
			{
				Square square = Instance.GetSquare(row, col);
				if (square.item != null && !square.IsGlassType())
				{
					if (nType == -1 || nType == (int)square.item.type)
					{
						if (GamePlay.Instance.IsSpecialImgType(square.item.defaultImage) == 1)
						{
							specialItemList.Add(square.item);
							IsItem=true;
						}
						else if (GamePlay.Instance.IsSpecialImgType(square.item.defaultImage) == 2)
						{
							specialItemList.Add(square.item);
							IsItem=true;
						}
						else if (GamePlay.Instance.IsSpecialImgType(square.item.defaultImage) == 3)
						{
							
							specialItemList.Add(square.item);
							IsItem=true;
						}
						else if (GamePlay.Instance.IsSpecialImgType(square.item.defaultImage) == 4)
						{
							specialItemList.Add(square.item);
							IsItem=true;
						}
					}
				}
			}
		}
		return IsItem;
	}

	/// <summary>
	/// Searches rows high to low and columns right to left for an item-less target square. The
	/// source is its (row+1, col-1) neighbour, which must hold an item and not drop items out. It
	/// moves at most one item, returns the filled target, and clears IsDropLeft on both the success
	/// and the failure path.
	/// </summary>
	Square CheckEmptyDropLeft_()
	{
		bool _IsEmptyDrop = false;
		for (int row = maxRow - 1; row >= 0; --row)
		{
			for (int col = maxCol - 1; col >= 0; --col)
			{
				Square square = GetSquare(row, col);
				if (!_IsEmptyDrop && square.NewCanMoveItemOut() && square.item == null)
				{
					Square square2 = GetSquare(row+1, col-1);
					if (square2 != null && square2.item != null && !square2.CanDropItemOut())
					{
						// The required block row depends on whether the target column's drop-out
						// run also has drop-out squares on its left. In that case the run must end
						// at square2.row+1; otherwise it must end at square2.row.
						int _nBlockRow = GetCheckBlockRow(row, col);
						bool _IsDropOn = false;
						if (GetLeftCheckBlockRow(col))
						{
							if(_nBlockRow == square2.row+1) _IsDropOn = true;
						}
						else
						{
							if(_nBlockRow == square2.row) _IsDropOn = true;
						}
						if(_IsDropOn)
						{
							// square2.row - 1 equals row, so this is the square beside the target
							// in the source's column.
							Square _square = GetSquare(square2.row - 1, square2.col);
							if((_square.type != SquareType.empty) || (GetSquare(row+1, col) != null && GetSquare(row+1, col).type == SquareType.empty2))
							{
								if (GetSquare(row, col).item == null)
								{
									// The item is handed to the target first, and then the source
									// slot is cleared so the item is not held by two squares.
									square2.item.DropIn3(GetSquare(row, col));
									square2.item = null;
									_IsEmptyDrop = true;
									IsDropLeft = false;
									return GetSquare(row, col);
								}
							}
						}
					}
				}
			}
		}
		
		IsDropLeft = false;
		return null;
	}

	/// <summary>
	/// A looser left mover that accepts any block row of at least square2.row. It then allows the
	/// move either when the square past the source in row+2 is empty-type or the target's row+1
	/// square is empty2, or under the same side-square test as CheckEmptyDropLeft_.
	/// </summary>
	Square SetEmptyDropLeft2()
	{
		bool _IsEmptyDrop = false;
		for (int row = maxRow - 1; row >= 0; --row)
		{
			for (int col = maxCol - 1; col >= 0; --col)
			{
				Square square = GetSquare(row, col);
				if (!_IsEmptyDrop && square.NewCanMoveItemOut() && square.item == null)
				{
					Square square2 = GetSquare(row+1, col-1);
					if (square2 != null && square2.item != null && !square2.CanDropItemOut())
					{
						int _nBlockRow = GetCheckBlockRow(row, col);
						
						if(_nBlockRow >= square2.row)
						{
							Square _square3 = GetSquare(square2.row + 1, square2.col);
							if ((_square3 != null && _square3.type == SquareType.empty) || (GetSquare(row+1, col) != null && GetSquare(row+1, col).type == SquareType.empty2))
							{
								
								if (GetSquare(row, col).item == null)
								{
									square2.item.DropIn3(GetSquare(row, col));
									square2.item = null;
									_IsEmptyDrop = true;
									IsDropLeft = false;
									return GetSquare(row, col);
								}
							}
							else
							{
								Square _square = GetSquare(square2.row - 1, square2.col);
								if((_square.type != SquareType.empty) || (GetSquare(row+1, col) != null && GetSquare(row+1, col).type == SquareType.empty2))
								{
									if (GetSquare(row, col).item == null)
									{
										square2.item.DropIn3(GetSquare(row, col));
										square2.item = null;
										_IsEmptyDrop = true;
										IsDropLeft = false;
										return GetSquare(row, col);
									}
								}
							}
						}
					}
				}
			}
		}
		
		IsDropLeft = false;
		return null;
	}


	/// <summary>
	/// Mirrors CheckEmptyDropLeft_ with the source at (row+1, col+1), using GetRightCheckBlockRow
	/// and IsDropRight.
	/// </summary>
	Square CheckEmptyDropRight_()
	{
		bool _IsEmptyDrop = false;
		for (int row = maxRow - 1; row >= 0; --row)
		{
			for (int col = maxCol - 1; col >= 0; --col)
			{
				Square square = GetSquare(row, col);
				if (!_IsEmptyDrop && square.NewCanMoveItemOut() && square.item == null)
				{
					Square square2 = GetSquare(row+1, col+1);
					if (square2 != null && square2.item != null && !square2.CanDropItemOut())
					{
						int _nBlockRow = GetCheckBlockRow(row, col);
						bool _IsDropOn = false;
						if (GetRightCheckBlockRow(col))
						{
							if(_nBlockRow == square2.row+1) _IsDropOn = true;
						}
						else
						{
							if(_nBlockRow == square2.row) _IsDropOn = true;
						}
						if(_IsDropOn)
						{
							Square _square = GetSquare(square2.row - 1, square2.col);
							if((_square.type != SquareType.empty) || (GetSquare(row+1, col) != null && GetSquare(row+1, col).type == SquareType.empty2))
							{
								if (GetSquare(row, col).item == null)
								{
									square2.item.DropIn3(GetSquare(row, col));
									square2.item = null;
									_IsEmptyDrop = true;
									IsDropRight = false;
									return GetSquare(row, col);
								}
							}
						}
					}
				}
			}
		}
		
		IsDropRight = false;
		return null;
	}

	/// <summary>
	/// Mirrors SetEmptyDropLeft2 for the (row+1, col+1) source and clears IsDropRight.
	/// </summary>
	Square SetEmptyDropRight2()
	{
		bool _IsEmptyDrop = false;
		for (int row = maxRow - 1; row >= 0; --row)
		{
			for (int col = maxCol - 1; col >= 0; --col)
			{
				Square square = GetSquare(row, col);
				if (!_IsEmptyDrop && square.NewCanMoveItemOut() && square.item == null)
				{
					Square square2 = GetSquare(row+1, col+1);
					if (square2 != null && square2.item != null && !square2.CanDropItemOut())
					{
						int _nBlockRow = GetCheckBlockRow(row, col);
						
						if(_nBlockRow >= square2.row)
						{
							Square _square3 = GetSquare(square2.row + 1, square2.col);
							if ((_square3 != null && _square3.type == SquareType.empty) || (GetSquare(row+1, col) != null && GetSquare(row+1, col).type == SquareType.empty2))
							{

								if (GetSquare(row, col).item == null)
								{
									square2.item.DropIn3(GetSquare(row, col));
									square2.item = null;
									_IsEmptyDrop = true;
									IsDropRight = false;
									return GetSquare(row, col);
								}
							}
							else
							{
								Square _square = GetSquare(square2.row - 1, square2.col);
								if((_square.type != SquareType.empty) || (GetSquare(row+1, col) != null && GetSquare(row+1, col).type == SquareType.empty2))
								{
									
									if (GetSquare(row, col).item == null)
									{
										square2.item.DropIn3(GetSquare(row, col));
										square2.item = null;
										_IsEmptyDrop = true;
										IsDropRight = false;
										return GetSquare(row, col);
									}
								}
							}
						}
					}
				}
			}
		}
		
		IsDropRight = false;
		return null;
	}



	/// <summary>
	/// m_IsDropIng stops a second pass from running while one is active. The pass starts
	/// OnMakeEmptyDropDown, waits 0.1 s times m_nCheckDropCnt2 (3 gives 0.3 s), and then tries
	/// diagonal moves. dropSide 0 tries right, right2, left, left2, and any other value tries left
	/// first. Every diagonal path resets m_nCheckDropCnt2 to 1 and triggers another refill. With no
	/// move available, control passes to SetEmptyDropDown.
	/// </summary>
	IEnumerator CheckEmptyDrop(float fTime)
	{
		if(pickDropSide)
		{
			// The integer Range(0,2) yields 0 or 1.
			dropSide = UnityEngine.Random.Range(0,2);
			pickDropSide = false;
		}
		if(!m_IsDropIng)
		{
			m_IsDropIng = true;
			StartCoroutine("OnMakeEmptyDropDown");
			
			yield return new WaitForSeconds(0.1f * m_nCheckDropCnt2);
			
			// On level 225 the right side is always tried first, whatever was drawn.
			if(GamePlay.Instance.currentLevel == 225)
			{
				dropSide = 0;
			}
			if(dropSide == 0)
			{
				
				// A set IsDropLeft or IsDropRight flag keeps the opposite side's mover from being
				// chosen.
				if (!IsDropLeft && IsCheckEmptyDropRight())
				{
					isleftright = true;
					// m_IsDropIng is cleared before the refill is triggered so the next
					// CheckEmptyDrop pass is not blocked.
					m_IsDropIng = false;
					IsDropRight = true;
					m_nCheckDropCnt2=1;
					CheckEmptyDropRight_();
					SetEmptyDrop3();
					SetEmptyDrop();
				}
				else if (!IsDropLeft && !IsDropRight && IsCheckEmptyDropRight2())
				{
					isleftright = true;
					m_IsDropIng = false;
					m_nCheckDropCnt2=1;
					SetEmptyDropRight2();
					SetEmptyDrop3();
					SetEmptyDrop();
					
				}
				else if (!IsDropRight && IsCheckEmptyDropLeft())
				{
					isleftright = true;
					m_IsDropIng = false;
					IsDropLeft = true;
					m_nCheckDropCnt2=1;
					CheckEmptyDropLeft_();
					SetEmptyDrop3();
					SetEmptyDrop();
				}
				else if (!IsDropLeft && !IsDropRight && IsCheckEmptyDropLeft2())
				{
					isleftright = true;
					m_IsDropIng = false;
					m_nCheckDropCnt2 = 1;
					SetEmptyDropLeft2();
					SetEmptyDrop3();
					SetEmptyDrop();
				}
				else
				{
					isleftright=false;
					m_IsDropIng = false;
					SetEmptyDropDown();
				}
			}
			else 
			{
				
				if (!IsDropRight && IsCheckEmptyDropLeft())
				{
					isleftright = true;
					m_IsDropIng = false;
					IsDropLeft = true;
					m_nCheckDropCnt2=1;
					CheckEmptyDropLeft_();
					SetEmptyDrop3();
					SetEmptyDrop();
				}
				else if (!IsDropLeft && !IsDropRight && IsCheckEmptyDropLeft2())
				{
					isleftright = true;
					m_IsDropIng = false;
					m_nCheckDropCnt2 = 1;
					SetEmptyDropLeft2();
					SetEmptyDrop3();
					SetEmptyDrop();
				}
				else if (!IsDropLeft && IsCheckEmptyDropRight())
				{
					isleftright = true;
					m_IsDropIng = false;
					IsDropRight = true;
					m_nCheckDropCnt2=1;
					CheckEmptyDropRight_();
					SetEmptyDrop3();
					SetEmptyDrop();
				}
				else if (!IsDropLeft && !IsDropRight && IsCheckEmptyDropRight2())
				{
					isleftright = true;
					m_IsDropIng = false;
					m_nCheckDropCnt2=1;
					SetEmptyDropRight2();
					SetEmptyDrop3();
					SetEmptyDrop();
					
				}				
				else
				{
					isleftright=false;
					m_IsDropIng = false;
					SetEmptyDropDown();
				}
			}
			
		}
	}


	/// <summary>
	/// Walks the column from the highest row down, skipping null and empty-type squares. It returns
	/// the lowest row of the first run of drop-out squares, or -1 if there is none. Example: rows 7
	/// and 6 drop out and row 5 does not, so the result is 6. Non-drop squares before the run are
	/// passed over.
	/// </summary>
	int GetCheckBlockRow(int _nRow, int _nCol)
	{
		int _nBlockRow = -1;
		for (int row = maxRow - 1; row >= 0; --row)
		{
			Square _square = GetSquare(row, _nCol);
			if(_square == null) continue;
			if (_square.type == SquareType.empty) continue;
			if (_square.CanDropItemOut())
			{
				_nBlockRow = row;
			}
			else if(_nBlockRow != -1)
			{
				break;
			}
		}
		
		if(_nBlockRow != -1)
		{
			return _nBlockRow;
		}
		
		return -1;
	}

	/// <summary>
	/// Walks down the column's leading drop-out squares and returns true if any of them has a right
	/// neighbour that also drops out. The scan stops at the first non-drop square only while the
	/// result is still false, and once true the result stays true.
	/// </summary>
	bool GetRightCheckBlockRow(int _nCol)
	{
		bool _IsRightCheck=false;
		for (int row = maxRow - 1; row >= 0; --row)
		{
			Square _square = GetSquare(row, _nCol);
			if (_square.CanDropItemOut())
			{
				if(GetSquare(row, _nCol+1)!=null && GetSquare(row, _nCol+1).CanDropItemOut())
				{
					_IsRightCheck = true;
				}
			}
			else if(!_IsRightCheck)
			{
				break;
			}
		}
		return _IsRightCheck;
	}
	
	/// <summary>
	/// Same walk as GetRightCheckBlockRow, but it tests the left neighbour at _nCol-1.
	/// </summary>
	bool GetLeftCheckBlockRow(int _nCol)
	{
		bool _IsLeftCheck=false;
		for (int row = maxRow - 1; row >= 0; --row)
		{
			Square _square = GetSquare(row, _nCol);
			if (_square.CanDropItemOut())
			{
				if(GetSquare(row, _nCol-1)!=null && GetSquare(row, _nCol-1).CanDropItemOut())
				{
					_IsLeftCheck = true;
				}
			}
			else if(!_IsLeftCheck)
			{
				break;
			}
		}
		return _IsLeftCheck;
	}

	#endregion
}
