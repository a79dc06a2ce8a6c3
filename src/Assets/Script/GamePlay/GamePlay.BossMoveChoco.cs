/*
 * Picks target squares for boss attacks, moves bosses across the board, spreads chocolate blocks
 * onto neighbouring items and regenerates single items with forced types or specials. Everything
 * reads and rewrites the shared Map.Instance grid. It also keeps per-turn state on this class:
 * bossAttacklist, the boss1row/boss2row target fields, the boss1moverow/boss2moverow move fields
 * and the ChocoItems/ChocoplateItems lists. IsCheckBossAttack and IsCheckBossMove are raised while
 * an attack or move animation is pending. MakeBossMove schedules StartBossMove through a 0.5
 * second coroutine, and StartBossMove relocates the boss. Item regeneration sets flags on
 * Map.Instance before GenItem and resets them right after.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Big boss attack that picks up to two random item squares, links each to the boss with an
	/// electro line of type 9 and starts an obstacle attack on it. If no targets are found it falls
	/// back to a plain attack animation.
	/// </summary>
	private void MakeBigBossAttack3()
	{
		// A row or column of -1 means the big boss is not on the board.
		if(m_nBigBoss1Row == -1 || m_nBigBoss1Col == -1)
			return;

		int nRow = -1, nCol = -1;
		List<Square> itemlist = new List<Square>();

		// Pre-scan for at least one eligible item so the random search below is only entered when
		// a target can exist. Without it, the loop would always spend its full 50 tries on a board
		// with no candidates.
		bool isnormaltype = false;
		for(int i = 0; i < Map.maxRow; i++)
		{
			for(int j = 0; j < Map.maxCol; j++)
			{
				Square square = Map.Instance.GetSquare(i,j);
				if(square.item != null && square.NewCanMoveItemOut() && !square.item.isNotChangeitem2())
				{
					// While m_nMaxCnt is 5 or less, orange items are never chosen as targets here,
					// matching the same exclusion in the random search.
					if(m_nMaxCnt <= 5 && square.item.type == ItemType.orange)
						continue;
					
					isnormaltype = true;
					break;
				}
			}
			if(isnormaltype == true)
				break;
		}

		if(!isnormaltype)
			return;

		// Random sampling capped at 50 tries. On the 51st pass isfailed is set, the pass still
		// runs, and the loop then ends.
		int nCount = 0;
		bool isfailed = false;
		bool isfinish = false;
		while(!isfinish)
		{
			nCount++;
			if(nCount > 50)
			{
				isfinish = true;
				isfailed = true;
			}
			
			// Random.Range with ints excludes its upper bound, so rows come from 0 to maxRow-2 and
			// the last row is never sampled. For example, with maxRow 9 the rows are 0 to 7.
			nRow = UnityEngine.Random.Range(0,Map.maxRow-1);
			nCol = UnityEngine.Random.Range(0,Map.maxCol);
			
			Square square = Map.Instance.GetSquare(nRow,nCol);
			if(square != null && square.item != null && null != square.item.itemObject  && square.NewCanMoveItemOut() 
			   && !square.item.isNotChangeitem2() && IsCheckMakeBossAttack(nRow,nCol))
			{
				// This continue skips the completion check, but the attempt still counts toward
				// the 50-try cap.
				if(m_nMaxCnt <= 5 && square.item.type == ItemType.orange)
					continue;

				// bossAttacklist is shared with the other attack methods, so a square already
				// targeted there is not picked again. itemlist stops the same square being counted
				// twice in this call.
				if(!itemlist.Exists(value=>value == square) && !bossAttacklist.Exists(value=>value == square))
				{
					bossAttacklist.Add(square);
					itemlist.Add(square);
				}

				if(itemlist.Count == 2)
					isfinish = true;

			}
		}
		
		Square boss = null;
		// A nonempty itemlist can still take this branch if the cap was reached first. Here the
		// boss only plays its plain attack and damage animation, with no electro lines.
		if(isfailed || nRow == -1 || nCol == -1)
		{
			boss = Map.Instance.GetSquare(m_nBigBoss1Row,m_nBigBoss1Col);
			if(boss != null)
			{
				BossAni bossani = boss.blockObjects[0].GetComponent<BossAni>();
				bossani.isattack = true;
				
				bossani.PlayAttackAni();

				// The float cast avoids integer division. With 30 of 100 life, fPer is 0.3, which
				// selects OnUpdateBossDamage_2. At 20 or less it selects _3, and above 60 it
				// selects _1.
				float fPer = ((float)m_nBigBoss1Life/ m_nBigBoss1DataLife);
				if(fPer <= 0.2f)
				{
					StartCoroutine(OnUpdateBossDamage_3(bossani,true,true));
				}
				else if(fPer <= 0.6f)
				{
					StartCoroutine(OnUpdateBossDamage_2(bossani,true,true));
				}
				else
				{
					StartCoroutine(OnUpdateBossDamage_1(bossani,true,true));
				}
			}
		}
		else
		{
			
			// The flag is raised before the attack coroutines start so other code can see an
			// attack is in flight.
			IsCheckBossAttack = true;
			for(int i = 0; i < itemlist.Count; i++)
			{
				AddLineElectroAttack(m_nBigBoss1Row,m_nBigBoss1Col,itemlist[i].row,itemlist[i].col,9);
				StartCoroutine(OnStartBossObstacleAttack(itemlist[i].row,itemlist[i].col));
			}

			boss = Map.Instance.GetSquare(m_nBigBoss1Row,m_nBigBoss1Col);
			if(boss != null)
			{
				BossAni bossani = boss.blockObjects[0].GetComponent<BossAni>();
				bossani.PlayAttack2Ani();

				float fPer = ((float)m_nBigBoss1Life/ m_nBigBoss1DataLife);
				if(fPer <= 0.2f)
				{
					StartCoroutine(OnUpdateBossDamage_3(bossani,true,true));
				}
				else if(fPer <= 0.6f)
				{
					StartCoroutine(OnUpdateBossDamage_2(bossani,true,true));
				}
				else
				{
					StartCoroutine(OnUpdateBossDamage_1(bossani,true,true));
				}
			}
		}

	}

	/// <summary>
	/// Single-target big boss attack limited to normal and block_emptynormal squares. The type
	/// argument is passed both to the electro line and to OnStartBossAttack.
	/// </summary>
	private void MakeBigBossAttack4(int type)
	{
		if(m_nBigBoss1Row == -1 || m_nBigBoss1Col == -1)
			return;
		
		int nRow = -1, nCol = -1;

		bool isnormaltype = false;
		for(int i = 0; i < Map.maxRow; i++)
		{
			for(int j = 0; j < Map.maxCol; j++)
			{
				Square square = Map.Instance.GetSquare(i,j);
				if(square.item != null && square.NewCanMoveItemOut())
				{
					if(square.type == SquareType.normal || square.type == SquareType.block_emptynormal)
					{
						if(!square.item.isNotChangeitem2())
						{
							if(m_nMaxCnt <= 5 && square.item.type == ItemType.orange)
								continue;

							isnormaltype = true;
							break;
						}
					}
				}
			}
			if(isnormaltype == true)
				break;
		}
		
		if(!isnormaltype)
			return;

		int nCount = 0;
		bool isfailed = false;
		bool isfinish = false;
		while(!isfinish)
		{
			nCount++;
			if(nCount > 50)
			{
				isfinish = true;
				isfailed = true;
			}

			
			nRow = UnityEngine.Random.Range(0,Map.maxRow-1);
			nCol = UnityEngine.Random.Range(0,Map.maxCol);
			
			Square square = Map.Instance.GetSquare(nRow,nCol);
			if(square != null && square.item != null && null != square.item.itemObject  && square.NewCanMoveItemOut())
			{
				if(square.type == SquareType.normal || square.type == SquareType.block_emptynormal)
				{
					if(!square.item.isNotChangeitem2() && IsCheckMakeBossAttack(nRow,nCol))
					{
						if(m_nMaxCnt <= 5 && square.item.type == ItemType.orange)
							continue;

						// A square already in bossAttacklist is rejected and the loop keeps
						// sampling. Only an unlisted square ends the search and overwrites
						// nRow/nCol with its position.
						if(!bossAttacklist.Exists(value=>value == square))
						{
							bossAttacklist.Add(square);

							nRow = square.row;
							nCol = square.col;

							isfinish = true;
						}

					}
				}
			}
		}
		
		Square boss = null;
		// nRow/nCol hold the last sampled position even on failure, so isfailed is what routes a
		// capped search to the plain animation.
		if(isfailed || nRow == -1 || nCol == -1)
		{
			boss = Map.Instance.GetSquare(m_nBigBoss1Row,m_nBigBoss1Col);
			if(boss != null)
			{
				BossAni bossani = boss.blockObjects[0].GetComponent<BossAni>();
				bossani.isattack = true;
				
				bossani.PlayAttackAni();

				float fPer = ((float)m_nBigBoss1Life/ m_nBigBoss1DataLife);
				if(fPer <= 0.2f)
				{
					StartCoroutine(OnUpdateBossDamage_3(bossani,true,true));
				}
				else if(fPer <= 0.6f)
				{
					StartCoroutine(OnUpdateBossDamage_2(bossani,true,true));
				}
				else
				{
					StartCoroutine(OnUpdateBossDamage_1(bossani,true,true));
				}
			}
		}
		else
		{
			
			IsCheckBossAttack = true;
			AddLineElectroAttack(m_nBigBoss1Row,m_nBigBoss1Col,nRow,nCol,type);
			StartCoroutine(OnStartBossAttack(nRow,nCol,type,false));

			boss = Map.Instance.GetSquare(m_nBigBoss1Row,m_nBigBoss1Col);
			if(boss != null)
			{
				BossAni bossani = boss.blockObjects[0].GetComponent<BossAni>();
				bossani.PlayAttack2Ani();

				float fPer = ((float)m_nBigBoss1Life/ m_nBigBoss1DataLife);
				if(fPer <= 0.2f)
				{
					StartCoroutine(OnUpdateBossDamage_3(bossani,true,true));
				}
				else if(fPer <= 0.6f)
				{
					StartCoroutine(OnUpdateBossDamage_2(bossani,true,true));
				}
				else
				{
					StartCoroutine(OnUpdateBossDamage_1(bossani,true,true));
				}
			}
		}
	}

	/// <summary>
	/// Chooses an item square for small boss id (1, 2 or 3), draws an electro line to it and starts
	/// OnStartBossAttack. Targets without a special image are preferred.
	/// </summary>
	private void MakeBossAttack(int id)
	{
		// The stored targets are cleared per id. Id 3's target is never stored, and ids 2 and 3
		// only exclude targets recorded in this turn's earlier calls.
		if(id == 1)
		{
			boss1row = -1;
			boss1col = -1;

			if(m_nStartBoss1Row == -1 || m_nStartBoss1Col == -1)
				return;
		}
		else if(id == 2)
		{
			boss2row = -1;
			boss2col = -1;
			
			if(m_nStartBoss2Row == -1 || m_nStartBoss2Col == -1)
				return;
		}
		else if(id == 3)
		{
			if(m_nStartBoss3Row == -1 || m_nStartBoss3Col == -1)
				return;
		}
		

		int nRow = -1, nCol = -1;

		List<Square> normallist = new List<Square>();
		List<Square> speciallist = new List<Square>();

		// The last row is left out because each candidate also reads the square at i+1.
		for(int i = 0; i < Map.maxRow-1; i++)
		{
			for(int j = 0; j < Map.maxCol; j++)
			{
				// Exclusion depends on call order. When ids 1, 2 and 3 are called in turn, each
				// picks a square different from the earlier ones' targets.
				if(id == 2)
				{
					if(i == boss1row && j == boss1col)
						continue;
				}
				else if(id == 3)
				{
					if((i == boss1row && j == boss1col) || (i == boss2row && j == boss2col) )
						continue;
				}

				
				Square square = Map.Instance.GetSquare(i,j);
				if(square == null)
					continue;
					
				if(square.item != null && null != square.item.itemObject  && square.NewCanMoveItemOut() && !square.item.isNotChangeitem2())
				{
					if(IsCheckMakeBossAttack(i,j))
					{
						if(m_nMaxCnt <= 5 && square.item.type == ItemType.orange)
							continue;

						// A candidate is skipped when the square at row i+1 is block_emptyblock.
						// Off-board or null neighbours do not block it.
						Square upSquare = Map.Instance.GetSquare(i+1,j);
						if(upSquare != null)
						{
							if(upSquare.type == SquareType.block_emptyblock)
								continue;
						}

						// Candidates are split by their image's special type, so a plain item is
						// attacked whenever one exists.
						if(IsSpecialImgType(square.item.defaultImage) == SpecialType.none)
						{
							normallist.Add(square);
						}
						else
						{
							speciallist.Add(square);
						}
					}
				}
			}
		}

		// With no candidate of either kind the method returns without any animation. Otherwise the
		// target comes from normallist, or from speciallist when normallist is empty.
		if(normallist.Count == 0)
		{
			if(speciallist.Count == 0)
			{
				return;
			}
			else
			{
				Square temp = speciallist[UnityEngine.Random.Range(0,speciallist.Count)];
				nRow = temp.row;
				nCol = temp.col;

				if(id == 1)
				{
					boss1row = nRow;
					boss1col = nCol;
				}
				else if(id == 2)
				{
					boss2row = nRow;
					boss2col = nCol;
				}
			}
		}
		else
		{
			Square temp = normallist[UnityEngine.Random.Range(0,normallist.Count)];
			nRow = temp.row;
			nCol = temp.col;
			
			if(id == 1)
			{
				boss1row = nRow;
				boss1col = nCol;
			}
			else if(id == 2)
			{
				boss2row = nRow;
				boss2col = nCol;
			}
		}



		Square square1 = null;
		float fPer = 0.0f;
		// Idle branch. It leaves isready false and picks the idle animation for the health band,
		// using the same 0.2 and 0.6 limits as the damage coroutines.
		if(nRow == -1 || nCol == -1)
		{
			if(id == 1)
			{
				square1 = Map.Instance.GetSquare(m_nStartBoss1Row,m_nStartBoss1Col);
				fPer = ((float)m_nBoss1Life/ m_nBoss1DataLife);
			}
			else if(id == 2)
			{
				square1 = Map.Instance.GetSquare(m_nStartBoss2Row,m_nStartBoss2Col);
				fPer = ((float)m_nBoss2Life/ m_nBoss2DataLife);
			}
			else if(id == 3)
			{
				square1 = Map.Instance.GetSquare(m_nStartBoss3Row,m_nStartBoss3Col);
				fPer = ((float)m_nBoss3Life/ m_nBoss3DataLife);
			}

			if(square1 != null)
			{
				BossAni bossani = square1.blockObjects[0].GetComponent<BossAni>();
				bossani.isready = false;
				if(fPer <= 0.2f)
				{
					bossani.PlayHp10AniAni();
				}
				else if(fPer <= 0.6f)
				{
					bossani.PlayHp50AniAni();
				}
				else
				{
					bossani.PlayDefaultAni();
				}
			}
		}
		else
		{
			// Attack branch. It uses an electro line of type 0, and the damage coroutines get
			// false flags where the big boss attacks pass true.
			if(id == 1)
			{
				AddLineElectroAttack(m_nStartBoss1Row,m_nStartBoss1Col,nRow,nCol,0);
				square1 = Map.Instance.GetSquare(m_nStartBoss1Row,m_nStartBoss1Col);
				fPer = ((float)m_nBoss1Life/ m_nBoss1DataLife);
			}
			else if(id == 2)
			{
				AddLineElectroAttack(m_nStartBoss2Row,m_nStartBoss2Col,nRow,nCol,0);
				square1 = Map.Instance.GetSquare(m_nStartBoss2Row,m_nStartBoss2Col);
				fPer = ((float)m_nBoss2Life/ m_nBoss2DataLife);
			}
			else if(id == 3)
			{
				AddLineElectroAttack(m_nStartBoss3Row,m_nStartBoss3Col,nRow,nCol,0);
				square1 = Map.Instance.GetSquare(m_nStartBoss3Row,m_nStartBoss3Col);
				fPer = ((float)m_nBoss3Life/ m_nBoss3DataLife);
			}
		
			if(square1 != null)
			{
				BossAni bossani = square1.blockObjects[0].GetComponent<BossAni>();
				bossani.PlayAttackAni();
				if(fPer <= 0.2f)
				{
					StartCoroutine(OnUpdateBossDamage_3(bossani,false,false));
				}
				else if(fPer <= 0.6f)
				{
					StartCoroutine(OnUpdateBossDamage_2(bossani,false,false));
				}
				else
				{
					StartCoroutine(OnUpdateBossDamage_1(bossani,false,false));
				}
			}
		
			// The flag is set before OnStartBossAttack starts, as in the big boss attacks.
			IsCheckBossAttack = true;
			StartCoroutine(OnStartBossAttack(nRow,nCol,0,false));
		}
	}

	/// <summary>
	/// Picks a random destination square for boss id and, after the start-move animation, schedules
	/// StartBossMove. For type 2 the target may have no item. For other types it needs a visible,
	/// changeable item.
	/// </summary>
	private void MakeBossMove(int id, int type)
	{
		if(id == 1)
		{
			boss1moverow = -1;
			boss1movecol = -1;

			if(m_nStartBoss1Row == -1 || m_nStartBoss1Col == -1)
				return;
		}
		else if(id == 2)
		{
			boss2moverow = -1;
			boss2movecol = -1;
			
			if(m_nStartBoss2Row == -1 || m_nStartBoss2Col == -1)
				return;
		}
		else if(id == 3)
		{
			if(m_nStartBoss3Row == -1 || m_nStartBoss3Col == -1)
				return;
		}
		
		
		int nRow = -1, nCol = -1;
		bool isnormaltype = false;

		List<Square> itemlist = new List<Square>();
		
		// This scan covers every row, unlike MakeBossAttack, because it reads no square above the
		// candidate.
		for(int i = 0; i < Map.maxRow; i++)
		{
			for(int j = 0; j < Map.maxCol; j++)
			{
				// As in MakeBossAttack, bosses moved earlier in the same turn reserve their
				// destination.
				if(id == 2)
				{
					if(i == boss1moverow && j == boss1movecol)
						continue;
				}
				else if(id == 3)
				{
					if((i == boss1moverow && j == boss1movecol) || (i == boss2moverow && j == boss2movecol) )
						continue;
				}
					
				// Type 2 accepts block_emptynormal squares and squares without an item. It rejects
				// only squares holding an item that isNotChangeitem2 flags.
				if(type == 2)
				{
					Square square = Map.Instance.GetSquare(i,j);
					if(square == null)
						continue;
					
					if(square.type == SquareType.normal ||
					   square.type == SquareType.block_emptynormal ||
					   square.type == SquareType.pig_item ||
					   square.IsSpecialItem() ||
					   square.type == SquareType.vaccineblue_normal ||
					   square.type == SquareType.vaccinered_normal)
					{
						if(IsCheckMakeBossAttack(i,j))
						{
							if(square.item != null && square.item.isNotChangeitem2())
								continue;
							
							isnormaltype = true;
							itemlist.Add(square);
						}
					}
				}
				else
				{
					Square square = Map.Instance.GetSquare(i,j);
					if(square != null && square.item != null && null != square.item.itemObject)
					{
						if(square.type == SquareType.normal ||
						   square.type == SquareType.pig_item ||
						   square.IsSpecialItem() ||
						   square.type == SquareType.vaccineblue_normal ||
						   square.type == SquareType.vaccinered_normal)
						{
							if(!square.item.isNotChangeitem2() && IsCheckMakeBossAttack(i,j))
							{
								if(m_nMaxCnt <= 5 && square.item.type == ItemType.orange)
									continue;

								// Items whose IsSpecialImgType is 4 are never chosen as move
								// targets for types other than 2.
								if(IsSpecialImgType(square.item.defaultImage) == 4)
									continue;
									
								isnormaltype = true;
								itemlist.Add(square);
							}
						}
					}
				}
			}
		}
		
		
		if(!isnormaltype)
			return;

		bool isout = false;
		if(itemlist.Count == 0)
		{
			isout = true;
		}
		else
		{
			// Random index from 0 to Count-1, since the int upper bound is exclusive.
			int nIndex = UnityEngine.Random.Range(0,itemlist.Count);
			nRow = itemlist[nIndex].row;
			nCol = itemlist[nIndex].col;
			
			if(id == 1)
			{
				boss1moverow = nRow;
				boss1movecol = nCol;
			}
			else if(id == 2)
			{
				boss2moverow = nRow;
				boss2movecol = nCol;
			}
		}

		if(isout)
			return;

		if(nRow == -1 || nCol == -1)
			return;


		Square square1 = null;
		
		if(id == 1)
		{
			square1 = Map.Instance.GetSquare(m_nStartBoss1Row,m_nStartBoss1Col);
		}
		else if(id == 2)
		{
			square1 = Map.Instance.GetSquare(m_nStartBoss2Row,m_nStartBoss2Col);
		}
		else if(id == 3)
		{
			square1 = Map.Instance.GetSquare(m_nStartBoss3Row,m_nStartBoss3Col);
		}



		// The boss square's first block object is expected to carry the BossAni component.
		BossAni bossani = square1.blockObjects[0].GetComponent<BossAni>();
		bossani.PlayMoveBossStartAni();

		// Cleared again at the start of StartBossMove, so it stays true for exactly the 0.5 second
		// delay.
		IsCheckBossMove = true;
		StartCoroutine(OnStartBossMove(nRow,nCol,id,type));
	}

	/// <summary>
	/// Delays the relocation so the start-move animation can play first.
	/// </summary>
	IEnumerator OnStartBossMove(int _row, int _col, int id, int type)
	{
		yield return new WaitForSeconds(0.5f);
		
		StartBossMove(_row,_col,id,type);
	}

	/// <summary>
	/// Performs the move. It leaves something behind on the old square depending on type, replaces
	/// the target with a fresh boss object and updates that boss's stored position.
	/// </summary>
	private void StartBossMove(int _row, int _col, int id, int type)
	{
		IsCheckBossMove = false;

		Square square2 = Map.Instance.GetSquare(_row,_col);

		// The target's item may have gone during the delay. Types other than 2 then abort, leaving
		// the boss where it was.
		if(type != 2)
		{
			if(square2.item == null)
				return;
		}
		
		Square square1 = null;
		
		if(id == 1)
		{
			square1 = Map.Instance.GetSquare(m_nStartBoss1Row,m_nStartBoss1Col);
		}
		else if(id == 2)
		{
			square1 = Map.Instance.GetSquare(m_nStartBoss2Row,m_nStartBoss2Col);
		}
		else if(id == 3)
		{
			square1 = Map.Instance.GetSquare(m_nStartBoss3Row,m_nStartBoss3Col);
		}

		if(square1 != null)
		{
			// Type 2 leaves a normal empty square. Type 0 leaves a copy of the target's item,
			// including its special. Type 1 leaves a stone block.
			square1.ChangeRemoveBoss();
			if(type == 2)
			{
				square1.type = SquareType.normal;
			}
			else if(type == 0)
			{
				// m_IsTest with m_TestItemType makes GenItem create an item of the target's type
				// on the old square.
				Map.Instance.m_IsTest = true;
				m_TestItemType = square2.item.type;

				Map.Instance.GenItem(square1).SetStaySquare(square1);
				
				// Special image types 1, 2 and 3 are carried over as MakeSpecialItem codes 4, 5
				// and 6.
				if(IsSpecialImgType(square2.item.defaultImage) == 1)
				{
					MakeSpecialItem(square1.item,4);
				}
				else if(IsSpecialImgType(square2.item.defaultImage) == 2)
				{
					MakeSpecialItem(square1.item,5);
				}
				else if(IsSpecialImgType(square2.item.defaultImage) == 3)
				{
					MakeSpecialItem(square1.item,6);
				}

				square1.type = SquareType.normal;
			}
			else if(type == 1)
			{
				square1.type = SquareType.block_stone;
				
				
				// The brick's sprites are hidden at creation; Startboxani is then called on the
				// block.
				GameObject block = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Squares/brick_ninja"));
				block.transform.parent = GameObject.Find("Panel").transform;
				block.transform.localScale = new Vector3(1,1,0);
				UISprite[] uiss = block.GetComponentsInChildren<UISprite>();
				for(int i = 0; i < uiss.Length; i++)
					uiss[i].enabled = false;
				
				square1.AddObject(block);
				Startboxani(block);
			}
		}
		
		// The target's item is destroyed before the square becomes block_boss.
		if(square2.item != null)
			square2.item.AttackDestroy();

		Map.Instance.GetSquare(_row,_col).type = SquareType.block_boss;
		
		
		// All three ids load the same Boss5_ninja prefab. Only the object name set below differs.
		string filename = "Prefabs/Squares/Boss";
		
		if(id == 1)
		{
			filename = "Prefabs/Squares/Boss5_ninja";
		}
		else if(id == 2)
		{
			filename = "Prefabs/Squares/Boss5_ninja";
		}
		else
		{
			filename = "Prefabs/Squares/Boss5_ninja";
		}
		
		GameObject temp = (GameObject)GameObject.Instantiate(Resources.Load(filename));
		temp.transform.parent = GameObject.Find("Panel").transform;
		temp.transform.localScale = new Vector3(1,1,0);

		Map.Instance.GetSquare(_row,_col).AddObject(temp);
		
		Square square = Map.Instance.GetSquare(_row,_col);
		BossAni bossani = square.blockObjects[0].GetComponent<BossAni>();

		bossani.PlayMoveBossEndAni();

		// The start position fields now point at the new square, and the health bar reference is
		// cleared. The timer coroutine is started by name, so it can also be stopped by that name.
		if(id == 1)
		{
			m_nStartBoss1Row = _row;
			m_nStartBoss1Col = _col;
			m_BossHpProgress = null;
			temp.name = "Boss1";
			StartCoroutine("OnTimeBoss", 0.01f);
		}
		else if(id == 2)
		{
			m_nStartBoss2Row = _row;
			m_nStartBoss2Col = _col;
			m_Boss2HpProgress = null;
			temp.name = "Boss2";
			StartCoroutine("OnTimeBoss2", 0.01f);
		}
		else if(id == 3)
		{
			m_nStartBoss3Row = _row;
			m_nStartBoss3Col = _col;
			m_Boss3HpProgress = null;
			temp.name = "Boss3";
			StartCoroutine("OnTimeBoss3", 0.01f);
		}

		MyInfo.Instance.UpdateSound();
	}
	
	/// <summary>
	/// Collects every chocolate-type square that has at least one neighbour chocolate can spread
	/// to, and returns one of them at random, or null when none qualifies.
	/// </summary>
	public Square IsCheckChoco()
	{
		ChocoItems.Clear();
		Square square = null;
		for(int row = 0; row < Map.maxRow; row++)
		{
			for(int col = 0; col < Map.maxCol; col++)
			{
				Square tempsquare = Map.Instance.GetSquare(row,col);
				if(tempsquare.type == SquareType.block_choco || tempsquare.type == SquareType.block_chocoplate ||
				   tempsquare.type == SquareType.block2_chocoplate || tempsquare.type == SquareType.blockchoco_dropstart ||
				   tempsquare.type == SquareType.blockchoco_dropfinish)
				{
					// Only non-null matters here. IsMakeChoco shuffles neighbour order, so
					// MakeChoco may later pick a different neighbour of the same square.
					Square check = IsMakeChoco(tempsquare.row,tempsquare.col);
					if(check != null)
					{
						ChocoItems.Add(tempsquare);
					}
				}
				
			}
		}

		// ChocoItems is refilled on every call, so it only reflects this scan.
		if(ChocoItems.Count != 0)
		{
			int nIndex = UnityEngine.Random.Range(0, ChocoItems.Count);
			square = ChocoItems[nIndex];
		}

		return square;
	}

	/// <summary>
	/// Same as IsCheckChoco but limited to block_chocoplate_plate squares and kept in
	/// ChocoplateItems.
	/// </summary>
	public Square IsCheckChocoplate()
	{
		ChocoplateItems.Clear();
		Square square = null;
		for(int row = 0; row < Map.maxRow; row++)
		{
			for(int col = 0; col < Map.maxCol; col++)
			{
				Square tempsquare = Map.Instance.GetSquare(row,col);
				if(tempsquare.type == SquareType.block_chocoplate_plate)
				{
					Square check = IsMakeChoco(tempsquare.row,tempsquare.col);
					if(check != null)
					{
						ChocoplateItems.Add(tempsquare);
					}
				}
				
			}
		}
		
		if(ChocoplateItems.Count != 0)
		{
			int nIndex = UnityEngine.Random.Range(0, ChocoplateItems.Count);
			square = ChocoplateItems[nIndex];
		}
		
		return square;
	}
	
	/// <summary>
	/// Returns the first orthogonal neighbour of (_nRow, _nCol) that chocolate may cover, or null.
	/// The order of the four neighbours is randomised.
	/// </summary>
	Square IsMakeChoco(int _nRow, int _nCol)
	{
		Square square = null;
		Square square1 = null;
		Square square2 = null;
		Square square3 = null;
		Square square4 = null;
		
		bool isOrange = false;
		bool isOrange1 = false;
		bool isOrange2 = false;
		bool isOrange3 = false;

		// Range(1,5) yields 1 to 4, one rotation of the neighbour order each. For example, nRand 3
		// tries column-1, then row-1, then column+1, then row+1.
		int nRand = UnityEngine.Random.Range(1,5);
		
		if(nRand == 1)
		{
			square1 = Map.Instance.GetSquare(_nRow,	_nCol+1);
			square2 = Map.Instance.GetSquare(_nRow+1, _nCol);
			square3 = Map.Instance.GetSquare(_nRow,	_nCol-1);
			square4 = Map.Instance.GetSquare(_nRow-1,_nCol);
			
		}
		else if(nRand == 2)
		{
			square1 = Map.Instance.GetSquare(_nRow+1,_nCol);
			square2 = Map.Instance.GetSquare(_nRow, _nCol-1);
			square3 = Map.Instance.GetSquare(_nRow-1, _nCol);
			square4 = Map.Instance.GetSquare(_nRow, _nCol+1);
		}
		else if(nRand == 3)
		{
			square1 = Map.Instance.GetSquare(_nRow, _nCol-1);
			square2 = Map.Instance.GetSquare(_nRow-1, _nCol);
			square3 = Map.Instance.GetSquare(_nRow, _nCol+1);
			square4 = Map.Instance.GetSquare(_nRow+1, _nCol);
		}
		else
		{
			square1 = Map.Instance.GetSquare(_nRow-1, _nCol);
			square2 = Map.Instance.GetSquare(_nRow, _nCol+1);
			square3 = Map.Instance.GetSquare(_nRow+1, _nCol);
			square4 = Map.Instance.GetSquare(_nRow, _nCol-1);
		}
		
		// The orange flags are only set while m_nMaxCnt is 5 or less, so oranges are protected
		// only then.
		if(m_nMaxCnt <= 5)
		{
			if(square1 != null && square1.item != null && square1.item.type == ItemType.orange)
				isOrange = true;

			if(square2 != null && square2.item != null && square2.item.type == ItemType.orange)
				isOrange1 = true;
			
			if(square3 != null && square3.item != null && square3.item.type == ItemType.orange)
				isOrange2 = true;
			
			if(square4 != null && square4.item != null && square4.item.type == ItemType.orange)
				isOrange3 = true;
		}
		
		// A chocoplate origin also refuses plateX2 neighbours. Otherwise the rules match the plain
		// branch below.
		if(Map.Instance.GetSquare(_nRow,_nCol).type == SquareType.block_chocoplate_plate)
		{
			if(square1 != null && square1.item != null && square1.NewCanMoveItemOut() && 
			   !square1.item.isNotChangeitem2() && !isOrange && square1.type != SquareType.plateX2)
			{
				square = square1;
			}
			else if(square2 != null && square2.item != null && square2.NewCanMoveItemOut() 
			        && !square2.item.isNotChangeitem2() && !isOrange1 && square2.type != SquareType.plateX2)
			{
				square = square2;
			}
			else if(square3 != null && square3.item != null && square3.NewCanMoveItemOut() 
			        && !square3.item.isNotChangeitem2() && !isOrange2 && square3.type != SquareType.plateX2)
			{
				square = square3;
			}
			else if(square4 != null && square4.item != null && square4.NewCanMoveItemOut() 
			        && !square4.item.isNotChangeitem2() && !isOrange3 && square4.type != SquareType.plateX2)
			{
				square = square4;
			}
		}
		else
		{
			if(square1 != null && square1.item != null && square1.NewCanMoveItemOut() && !square1.item.isNotChangeitem2() && !isOrange)
			{
				square = square1;
			}
			else if(square2 != null && square2.item != null && square2.NewCanMoveItemOut() && !square2.item.isNotChangeitem2() && !isOrange1)
			{
				square = square2;
			}
			else if(square3 != null && square3.item != null && square3.NewCanMoveItemOut() && !square3.item.isNotChangeitem2() && !isOrange2)
			{
				square = square3;
			}
			else if(square4 != null && square4.item != null && square4.NewCanMoveItemOut() && !square4.item.isNotChangeitem2() && !isOrange3)
			{
				square = square4;
			}
		}
		return square;
	}
	
	/// <summary>
	/// Spreads chocolate from (_nRow, _nCol) to one neighbouring item. It plays the origin's cough
	/// animation, records the neighbour's former type, marks its item with ChangeChoco and turns
	/// the square into block_choco.
	/// </summary>
	public void MakeChoco(int _nRow, int _nCol)
	{
		Square square = IsMakeChoco(_nRow,_nCol);
		if(square != null)
		{
			{
				// The ChocoAni may sit on the first or second block object of the origin square.
				// The first one found plays the cough.
				if(Map.Instance.GetSquare(_nRow,_nCol).blockObjects[0].GetComponent<ChocoAni>() != null)
				{
					
					Map.Instance.GetSquare(_nRow,_nCol).blockObjects[0].GetComponent<ChocoAni>().PlayCoughani();
				}
				else if(Map.Instance.GetSquare(_nRow,_nCol).blockObjects[1].GetComponent<ChocoAni>() != null)
				{
					
					Map.Instance.GetSquare(_nRow,_nCol).blockObjects[1].GetComponent<ChocoAni>().PlayCoughani();
				}
				
				
				// The square's current type is encoded in isplate (1 to 6), isvaccine (1 to 5) or
				// itemstart (1 or 2) before it is overwritten below. Types not listed set none of
				// these.
				if(square.type == SquareType.plate || square.type == SquareType.block_emptyblock || square.type == SquareType.item_blockplate)
				{
					square.isplate = 1;
				}
				else if(square.type == SquareType.plateX2 || square.type == SquareType.emptyplateX2 || square.type == SquareType.item_blockplate2)
				{
					square.isplate = 2;
				}
				else if(square.type == SquareType.drop_start || square.type == SquareType.vaccineblue_dropstart || 
				        square.type == SquareType.vaccinered_dropstart)
				{
					square.isvaccine = 1;
				}
				else if(square.type == SquareType.drop_finish || square.type == SquareType.emptynormal_dropfinish)
				{
					square.isvaccine = 2;
				}
				else if(square.type == SquareType.blockitem_start || 
				        square.type == SquareType.blockitem_start2)
				{
					square.isvaccine = 3;
				}
				else if(square.type == SquareType.boomitem_start || 
				        square.type == SquareType.boomitem_start2)
				{
					square.isvaccine = 4;
				}
				else if(square.type == SquareType.boomitem_start456)
				{
					square.isvaccine = 5;
				}
				else if(square.type == SquareType.plate_dropstart)
				{
					square.isplate = 3;
				}
				else if(square.type == SquareType.plateX2_dropstart)
				{
					square.isplate = 4;
				}
				else if(square.type == SquareType.plate_dropfinish || square.type == SquareType.emptyplate_dropfinish)
				{
					square.isplate = 5;
				}
				else if(square.type == SquareType.plateX2_dropfinish || square.type == SquareType.emptyplateX2_dropfinish)
				{
					square.isplate = 6;
				}
				else if(square.type == SquareType.item4typestart)
				{
					square.itemstart = 1;
				}
				else if(square.type == SquareType.item3typestart)
				{
					square.itemstart = 2;
				}
				
				square.item.ChangeChoco();
				
				// The type is changed before the brick_Choco2 object is added, so later checks see
				// the square as chocolate.
				square.type = SquareType.block_choco;
				GameObject choco = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Squares/brick_Choco2"));
				choco.transform.parent = GameObject.Find("Panel").transform;
				choco.transform.localScale = new Vector3(1,1,0);
				square.AddObject(choco);


			}
		}
		// The sound update runs even when no neighbour qualified.
		MyInfo.Instance.UpdateSound();
	}

	/// <summary>
	/// Chocolate-plate variant of MakeChoco. It records no former type and turns the neighbour into
	/// block_chocoplate_plate.
	/// </summary>
	public void MakeChocoPlate(int _nRow, int _nCol)
	{
		Square square = IsMakeChoco(_nRow,_nCol);
		if(square != null)
		{
			{
				square.item.ChangeChoco();

				// A square that is not already a plate type gets a brick object and lowers the
				// MBlock_ mission score by 1 before the chocolate is added.
				if(!square.IsPlatetype())
				{
					MissionManager.Instance.AddScore(-1,MissionType.MBlock_);

					GameObject brick = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Squares/brick"));
					brick.transform.parent = GameObject.Find("Panel").transform;
					brick.transform.localScale = new Vector3(1,1,0);
					
					square.AddObject(brick);
				}

				square.type = SquareType.block_chocoplate_plate;
				GameObject choco = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Squares/brick_Choco2"));
				choco.transform.parent = GameObject.Find("Panel").transform;
				choco.transform.localScale = new Vector3(1,1,0);
				square.AddObject(choco);
			}
		}
		MyInfo.Instance.UpdateSound();
	}
	
	/// <summary>
	/// Replaces the item's current object with a newly generated item of type _type on the same
	/// square, then clears the selection.
	/// </summary>
	private void TestMakeSnack(ItemType _type, Item item)
	{
		if(item == null)
			return;


		// The square is found through the item's stay square, so item.itemObject must be set.
		int row = item.itemObject.itemScript.staySquare.row;
		int col = item.itemObject.itemScript.staySquare.col;

		Map.Instance.m_IsTest = true;
		m_TestItemType = _type;
		Square square = Map.Instance.GetSquare(row,col);

		// The old object is destroyed before GenItem fills the square again.
		GameObject.Destroy(square.item.itemObject.gameObject);

		Map.Instance.GenItem(square).SetStaySquare(square);

		InitSel();
	}
	/// <summary>
	/// Regenerates the item at (_row, _col) with special code _nSpecial and colour _nColor. Both
	/// Map fields are reset to 0 and -1 right after, so only this one GenItem call is affected.
	/// </summary>
	private void MakeLineSnack(int _row, int _col, int _nSpecial, int _nColor)
	{
		Map.Instance.m_nSpecial =  _nSpecial;
		Map.Instance.m_nColor = _nColor;
		Square square = Map.Instance.GetSquare(_row,_col);
		
		GameObject.Destroy(square.item.itemObject.gameObject);
		Map.Instance.GenItem(square).SetStaySquare(square);
		
		Map.Instance.m_nSpecial = 0;
		Map.Instance.m_nColor = -1;

		InitSel();
	}
	
	/// <summary>
	/// Same pattern as MakeLineSnack, using the m_IsCorss flag and m_nCheckCrossColor, which are
	/// reset to false and -1 after generation.
	/// </summary>
	private void MakeAreaSnack(int _row, int _col, int _nColor)
	{
		Map.Instance.m_IsCorss = true;
		Map.Instance.m_nCheckCrossColor = _nColor;
		Square square = Map.Instance.GetSquare(_row,_col);
		
		GameObject.Destroy(square.item.itemObject.gameObject);
		Map.Instance.GenItem(square).SetStaySquare(square);
		
		Map.Instance.m_IsCorss = false;
		Map.Instance.m_nCheckCrossColor = -1;

		InitSel();
	}

	/// <summary>
	/// Clears the hint, the selected item and the _fMx/_fMy values, so the next input starts with
	/// no selection.
	/// </summary>
	private void InitSel( )
	{
		UnHint();
		selectedItem = null;
		_fMx = 0;
		_fMy = 0;
	}

	/// <summary>
	/// Raycasts from the mouse position through the UI camera. It returns false only when the first
	/// collider hit is named "Sprite (Blind)", and true on any other hit or no hit at all.
	/// </summary>
	private bool IsGetInput() 
	{

		RaycastHit hit;
		Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
		Physics.Raycast(ray, out hit);
		if (hit.collider != null)
		{
			if (hit.collider.name.CompareTo("Sprite (Blind)") == 0)
			{
				return false;
			}
		}
		return true;
	}
}
