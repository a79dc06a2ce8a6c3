/*
 * Creates the Item objects that fill Map squares: the level's starting fill, a fixed layout for
 * each Tuto…GenItem variant, and replacement items from ReGenItem. StartGenItem and ReGenItem
 * share the same palette logic. The square reached by scanning down the column picks which run of
 * ItemType values is allowed, and any colour that would complete three in a row with the two
 * squares to the left or the two above is dropped. ReGenItem also reads one-shot Map fields
 * (m_IsTest, m_IsSpecialS, m_IsCorss, m_nCheckCrossColor, m_nSpecial, m_nColor) that
 * MakeMapSpecialItem and other code set, and clears most of them once used. ItemPick1 works
 * separately, drawing a three-item Combine from the shared ableSquarelist1/2/3 lists.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Map : MonoBehaviour
{
	/// <summary>
	/// Returns a Combine of three items (squareA, a neighbour squareB, and one entry of
	/// ableSquarelist3), or null once ableSquarelist1 is used up. ableSquarelist1 is consumed as it
	/// goes: every square tried, including the one that succeeds, is removed, so the caller must
	/// refill it before the next search.
	/// </summary>
	Combine ItemPick1(bool isStart)
	{
		Combine combine = new Combine();
		// Each pass tries one random square as squareA. A square whose neighbours lead to no third
		// item is dropped for good.
		while(ableSquarelist1.Count > 0)
		{
			int idx = UnityEngine.Random.Range(0, ableSquarelist1.Count);
			ableSquarelist2.Clear();
			
			// Only neighbours from GetNeighbors5 that hold an item with a live itemObject and are
			// not marked isNotChangeitem qualify.
			foreach(Square n in ableSquarelist1[idx].GetNeighbors5())
			{
				// The special-item test differs by mode. When isStart is false it checks
				// IsSpecialImgType on the item's default image (0 means not special). When isStart
				// is true it asks the square through IsSpecialItem.
				if(!isStart)
				{
					if(n != null && n.item != null && n.item.itemObject != null && GamePlay.Instance.IsSpecialImgType(n.item.defaultImage) == 0 && !n.item.isNotChangeitem())
					{
						ableSquarelist2.Add(n);
					}
				}else
				{
					if(n != null && n.item != null && n.item.itemObject != null && !n.IsSpecialItem() && !n.item.isNotChangeitem())
					{
						ableSquarelist2.Add(n);
					}
				}
			}
		
			// squareA is read before RemoveAt, because removing shifts the later entries down and
			// idx would then point at another square.
			Square squareA = ableSquarelist1[idx];
			ableSquarelist1.RemoveAt(idx);
		
			// Tries each qualifying neighbour in random order, removing it after the attempt so
			// none is tried twice for this squareA.
			while(ableSquarelist2.Count > 0)
			{
				int idx2 = UnityEngine.Random.Range(0, ableSquarelist2.Count);
				// ableSquarelist3 is cleared first, so only what ItemPick3 adds for this pair is
				// counted. ItemPick3 receives idx2 while squareB is still at that index in
				// ableSquarelist2.
				ableSquarelist3.Clear();
				
				ItemPick3(idx2, squareA, isStart);
			
				Square squareB = ableSquarelist2[idx2];
				ableSquarelist2.RemoveAt(idx2);
				
				// No third candidate for this pair, so the next neighbour is tried. When all
				// neighbours fail, the outer loop moves to another squareA.
				if(ableSquarelist3.Count == 0)
				{
					continue;
				}else
				{
					int idx3 = UnityEngine.Random.Range(0, ableSquarelist3.Count);
				
					// Items go in the order squareA, squareB, then the random third pick.
					combine.items.Add(squareA.item);
					combine.items.Add(squareB.item);
					combine.items.Add(ableSquarelist3[idx3].item);
					return combine;
				}
			}	
		}
		// Reached only when every square in ableSquarelist1 has been tried without success; the
		// list is then empty.
		return null;
	}
	
	/// <summary>
	/// Builds the item for one square of the Tuto1 layout. The type comes from the running counter
	/// m_nTutoIdx, except where fixed coordinates override it. An overridden value stays in
	/// m_nTutoIdx, so the next call counts on from it.
	/// </summary>
	Item Tuto1GenItem(Square square)
	{
		bool IsEnable = true;
		// Counter step: with m_nMaxCnt 5, successive calls give 1,2,3,4,0,1…. After an override to
		// 11, the next call gives 12, which is not below 5, so it wraps to 0.
		m_nTutoIdx++;
		int iCnt = GamePlay.Instance.m_nMaxCnt;
		if(m_nTutoIdx >= iCnt)
		{
			m_nTutoIdx =0;
		}
		
		// For squares where IsEnable turns false, the item's BoxCollider is switched off below.
		// The item's object must carry a BoxCollider, or the GetComponent result is null when it
		// is disabled.
		if(square.row == 4 && square.col == 5)
		{
			m_nTutoIdx = 0;
			IsEnable = false;
		}
		
		if(square.row == 5 && square.col == 6)
		{
			m_nTutoIdx = 0;
		}

		if(square.row == 6 && square.col == 5)
		{
			m_nTutoIdx = 0;
			IsEnable = false;
		}
		
		if(square.row == 5 && square.col == 5)
		{
			m_nTutoIdx = 1;
		}
		
		if(square.row == 4 && square.col == 4)
		{
			m_nTutoIdx = 11;
			m_nSpecial = 2;
			IsEnable = false;
		}
		
		if(square.row == 4 && square.col == 3)
		{
			m_nTutoIdx = 2;
			IsEnable = false;
		}
		
		if(square.row == 4 && square.col == 6)
		{
			m_nTutoIdx = 2;
		}

		
		// The integer counter is cast straight to ItemType, so it must hold a value the enum and
		// Item constructor accept.
		ItemType itemtype = (ItemType)m_nTutoIdx;
		// -1 is the same value StartGenItem passes as specialItemCnt for an item without a boom
		// count.
		Item item = new Item(itemtype, -1);
		item.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));
		
		if(!IsEnable)
		{
			BoxCollider boxcollider = item.itemObject.gameObject.GetComponent<BoxCollider>();
			boxcollider.enabled = false;
		}
		m_nSpecial = 0;
		return item;
	}
	
	/// <summary>
	/// Same counter-and-override scheme as Tuto1GenItem for the Tuto2 layout, without collider or
	/// m_nSpecial changes. Each listed coordinate forces type 0 or 1.
	/// </summary>
	Item Tuto2GenItem(Square square)
	{
		m_nTutoIdx++;
		int iCnt = GamePlay.Instance.m_nMaxCnt;
		if(m_nTutoIdx >= iCnt)
		{
			m_nTutoIdx =0;
		}
		
		if(square.row == 3 && square.col == 2)
		{
			m_nTutoIdx = 0;
		}	
		
		if(square.row == 2 && square.col == 3)
		{
			m_nTutoIdx = 0;
		}		
		
		if(square.row == 3 && square.col == 4)
		{
			m_nTutoIdx = 0;
		}		
		
		if(square.row == 3 && square.col == 5)
		{
			m_nTutoIdx = 0;
		}	
		
		if(square.row == 4 && square.col == 2)
		{
			m_nTutoIdx = 1;
		}
	
		if(square.row == 5 && square.col == 2)
		{
			m_nTutoIdx = 0;
		}
		
		if(square.row == 5 && square.col == 4)
		{
			m_nTutoIdx = 0;
		}			
		
		
		
		ItemType itemtype = (ItemType)m_nTutoIdx;
		Item item = new Item(itemtype, -1);

		item.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));
		return item;
	}
	
	/// <summary>
	/// Tuto3 layout: the counter cycles below m_nMaxCnt, and the listed coordinates force type 1 or
	/// 2.
	/// </summary>
	Item Tuto3GenItem(Square square)
	{
		m_nTutoIdx++;
		int iCnt = GamePlay.Instance.m_nMaxCnt;
		if(m_nTutoIdx >= iCnt)
		{
			m_nTutoIdx =0;
		}
		
		if(square.row == 6 && square.col == 3)
		{
			m_nTutoIdx = 1;
		}
		if(square.row == 6 && square.col == 5)
		{
			m_nTutoIdx = 1;
		}
		if(square.row == 6 && square.col == 6)
		{
			m_nTutoIdx = 1;
		}

		if(square.row == 7 && square.col == 4)
		{
			m_nTutoIdx = 1;
		}
		if(square.row == 5 && square.col == 4)
		{
			m_nTutoIdx = 1;
		}
		if(square.row == 6 && square.col == 4)
		{
			m_nTutoIdx = 2;
		}
		
		if(square.row == 4 && square.col == 5)
		{
			m_nTutoIdx = 2;
		}		
		
		if(square.row == 4 && square.col == 3)
		{
			m_nTutoIdx = 1;
		}	
		
		ItemType itemtype = (ItemType)m_nTutoIdx;
		Item item = new Item(itemtype, -1);

		item.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));
		return item;
	}
	/// <summary>
	/// Tuto5 layout: unlike the other variants, the counter wraps at a fixed 3 instead of
	/// m_nMaxCnt, so unforced squares cycle through 1,2,0. Two coordinates force type 3.
	/// </summary>
	Item Tuto5GenItem(Square square)
	{
		m_nTutoIdx++;
		if(m_nTutoIdx >= 3)
		{
			m_nTutoIdx =0;
		}
		// Forcing 0 here also restarts the cycle, so the next call yields 1.
		if(square.row == 6 && square.col == 4)
		{
			m_nTutoIdx =0;
		}	
		if(square.row == 4 && square.col == 4)
		{
			m_nTutoIdx = 3;
		}
		
		if(square.row == 5 && square.col == 5)
		{
			m_nTutoIdx = 3;
		}	
		
		ItemType itemtype = (ItemType)m_nTutoIdx;
		Item item = new Item(itemtype, -1);

		item.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));
		return item;
	}
	/// <summary>
	/// Tuto4 layout: counter with coordinate overrides to 1 or 2, plus one square forced to red.
	/// </summary>
	Item Tuto4GenItem(Square square)
	{
		m_nTutoIdx++;
		int iCnt = GamePlay.Instance.m_nMaxCnt;
		if(m_nTutoIdx >= iCnt)
		{
			m_nTutoIdx = 0;
		}
		
		if(square.row == 6 && square.col == 1)
		{
			m_nTutoIdx = 1;
		}
		if(square.row == 6 && square.col == 2)
		{
			m_nTutoIdx = 1;
		}
		
		if(square.row == 7 && square.col == 3)
		{
			m_nTutoIdx = 1;
		}
		if(square.row == 6 && square.col == 4)
		{
			m_nTutoIdx = 1;
		}
		if(square.row == 6 && square.col == 5)
		{
			m_nTutoIdx = 1;
		}
		
		if(square.row == 6 && square.col == 3)
		{
			m_nTutoIdx = 2;
		}

		ItemType itemtype = (ItemType)m_nTutoIdx;
		
		// Only the local itemtype changes here, not m_nTutoIdx, so the counter sequence for later
		// squares is not disturbed.
		if(square.row == 4 && square.col == 3)
		{
			itemtype = ItemType.red;
		}
		
		Item item = new Item(itemtype, -1);

		item.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));
		return item;
	}
	
	/// <summary>
	/// Tuto6 layout: the counter cycles below m_nMaxCnt, and three coordinates force type 1.
	/// </summary>
	Item Tuto6GenItem(Square square)
	{
		m_nTutoIdx++;
		int iCnt = GamePlay.Instance.m_nMaxCnt;
		if(m_nTutoIdx >= iCnt)
		{
			m_nTutoIdx = 0;
		}
		
		if(square.row == 3 && square.col == 3)
		{
			m_nTutoIdx = 1;
		}
		if(square.row == 3 && square.col == 4)
		{
			m_nTutoIdx = 1;
		}
		if(square.row == 4 && square.col == 5)
		{
			m_nTutoIdx = 1;
		}
		
		ItemType itemtype = (ItemType)m_nTutoIdx;
		Item item = new Item(itemtype, -1);

		item.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));
		return item;
	}
	
	/// <summary>
	/// Builds the starting item for a square. Vaccine and pig_item squares get fixed types. Every
	/// other square draws a random type from a palette that avoids an immediate three-in-a-row,
	/// then lets MakeMapSpecialItem and the boom square types override it. The returned item has
	/// newItem cleared and noReGenItem set when the map fixed its type.
	/// </summary>
	Item StartGenItem(Square square)
	{
		int row = square.row;
		int col = square.col;
		List<ItemType> listType = new List<ItemType>();
		int itemMaxCnt = GamePlay.Instance.m_nMaxCnt;
		bool SpecialItems = false;
		
		ItemType itemtype = ItemType.blue;
		// Each vaccine item bumps both counters for its colour: m_nVaccineCnt1 and
		// m_nowVaccineCnt1 for blue, m_nVaccineCnt2 and m_nowVaccineCnt2 for red.
		if(square.type == SquareType.vaccineblue_normal || square.type == SquareType.vaccineblue_dropstart)
		{
			itemtype = ItemType.VaccineBlue;
			m_nVaccineCnt1++;
			m_nowVaccineCnt1++;			
		}else if(square.type == SquareType.vaccinered_normal || square.type == SquareType.vaccinered_dropstart)
		{
			itemtype = ItemType.VaccineRed;
			m_nVaccineCnt2++;
			m_nowVaccineCnt2++;			
		}
		else if(square.type == SquareType.pig_item)
		{
			itemtype = ItemType.orange;
		}
		else 
		{
			// Scans rows row … GetMaxRow2(col)-1 for the first square of type None. Example: row
			// 2, GetMaxRow2 returns 8, first None at row 5 gives iEndRow 5.
			int iEndRow = -1;
			for(int subrow = row; subrow < MyInfo.Instance.GetMaxRow2(col); subrow++)
			{
				if(GetSquare(subrow,col).type == SquareType.None)
				{
					iEndRow = subrow;
					break;
				}
			}
			
			// With no None square in the scan, the square at row GetMaxRow2(col) chooses the
			// palette: item4typestart allows types 0–3, IsItem3type allows 3–5, and anything else
			// allows 0 to m_nMaxCnt-1.
			if(iEndRow == -1)
			{
				if(GetSquare(MyInfo.Instance.GetMaxRow2(col),col).type == SquareType.item4typestart)
				{
					
					for(int i=0; i<4; ++i)
					{
						bool canUseItem = true;
						// A colour is dropped when the two squares to the left both hold it and
						// can move their items out. Example: if (row,col-1) and (row,col-2) both
						// hold type 2, type 2 is not offered here.
						if(GetSquare(row, col-1) != null && GetSquare(row, col-2) != null)
						{
							if(GetSquare(row, col-1).CanMoveItemOut()
							&& GetSquare(row, col-2).CanMoveItemOut()
							&& (int)GetSquare(row, col-1).item.type == i
							&& (int)GetSquare(row, col-2).item.type == i)
							{
								canUseItem = false;
							}
						}
						// The same test on the two squares above (row-1, row-2). Only left and
						// upward neighbours are checked, not squares to the right or below.
						if(GetSquare(row-1, col) != null && GetSquare(row-2, col) != null)
						{
							if(GetSquare(row-1, col).CanMoveItemOut()
							&& GetSquare(row-2, col).CanMoveItemOut()
							&& (int)GetSquare(row-1, col).item.type == i
							&& (int)GetSquare(row-2, col).item.type == i)
							{
								canUseItem = false;
							}
						}
						if(canUseItem)
						{
							listType.Add((ItemType)i);
						}
					}
				}
				else if(GetSquare(MyInfo.Instance.GetMaxRow2(col),col).IsItem3type())
				{
					for(int i=3; i<6; ++i)
					{
						bool canUseItem = true;
						if(GetSquare(row, col-1) != null && GetSquare(row, col-2) != null)
						{
							if(GetSquare(row, col-1).CanMoveItemOut()
							&& GetSquare(row, col-2).CanMoveItemOut()
							&& (int)GetSquare(row, col-1).item.type == i
							&& (int)GetSquare(row, col-2).item.type == i)
							{
								canUseItem = false;
							}
						}
						if(GetSquare(row-1, col) != null && GetSquare(row-2, col) != null)
						{
							if(GetSquare(row-1, col).CanMoveItemOut()
							&& GetSquare(row-2, col).CanMoveItemOut()
							&& (int)GetSquare(row-1, col).item.type == i
							&& (int)GetSquare(row-2, col).item.type == i)
							{
								canUseItem = false;
							}
						}
						if(canUseItem)
						{
							listType.Add((ItemType)i);
						}
					}		
				}
				else 
				{
					for(int i=0;i<itemMaxCnt; ++i)
					{
						bool canUseItem = true;
						if(GetSquare(row, col-1) != null && GetSquare(row, col-2) != null)
						{
							if(GetSquare(row, col-1).CanMoveItemOut()
							&& GetSquare(row, col-2).CanMoveItemOut()
							&& (int)GetSquare(row, col-1).item.type == i
							&& (int)GetSquare(row, col-2).item.type == i)
							{
								canUseItem = false;
							}
						}
						if(GetSquare(row-1, col) != null && GetSquare(row-2, col) != null)
						{
							if(GetSquare(row-1, col).CanMoveItemOut()
							&& GetSquare(row-2, col).CanMoveItemOut()
							&& (int)GetSquare(row-1, col).item.type == i
							&& (int)GetSquare(row-2, col).item.type == i)
							{
								canUseItem = false;
							}
						}
						if(canUseItem)
						{
							listType.Add((ItemType)i);
						}
					}	
				}
			}else 
			{
				// With a None square found, the square just before it (iEndRow-1) chooses the
				// palette. In the example that is row 4. The rules match the branch above.
				if(GetSquare(iEndRow-1,col).type == SquareType.item4typestart)
				{
					for(int i=0; i<4; ++i)
					{
						bool canUseItem = true;
						if(GetSquare(row, col-1) != null && GetSquare(row, col-2) != null)
						{
							if(GetSquare(row, col-1).CanMoveItemOut()
							&& GetSquare(row, col-2).CanMoveItemOut()
							&& (int)GetSquare(row, col-1).item.type == i
							&& (int)GetSquare(row, col-2).item.type == i)
							{
								canUseItem = false;
							}
						}
						if(GetSquare(row-1, col) != null && GetSquare(row-2, col) != null)
						{
							if(GetSquare(row-1, col).CanMoveItemOut()
							&& GetSquare(row-2, col).CanMoveItemOut()
							&& (int)GetSquare(row-1, col).item.type == i
							&& (int)GetSquare(row-2, col).item.type == i)
							{
								canUseItem = false;
							}
						}
						if(canUseItem)
						{
							listType.Add((ItemType)i);
						}
					}
				}
				else if(GetSquare(iEndRow-1,col).IsItem3type())
				{
					for(int i=3; i<6; ++i)
					{
						bool canUseItem = true;
						if(GetSquare(row, col-1) != null && GetSquare(row, col-2) != null)
						{
							if(GetSquare(row, col-1).CanMoveItemOut()
							&& GetSquare(row, col-2).CanMoveItemOut()
							&& (int)GetSquare(row, col-1).item.type == i
							&& (int)GetSquare(row, col-2).item.type == i)
							{
								canUseItem = false;
							}
						}
						if(GetSquare(row-1, col) != null && GetSquare(row-2, col) != null)
						{
							if(GetSquare(row-1, col).CanMoveItemOut()
							&& GetSquare(row-2, col).CanMoveItemOut()
							&& (int)GetSquare(row-1, col).item.type == i
							&& (int)GetSquare(row-2, col).item.type == i)
							{
								canUseItem = false;
							}
						}
						if(canUseItem)
						{
							listType.Add((ItemType)i);
						}
					}		
				}
				else 
				{
					for(int i=0;i<itemMaxCnt; ++i)
					{
						bool canUseItem = true;
						if(GetSquare(row, col-1) != null && GetSquare(row, col-2) != null)
						{
							if(GetSquare(row, col-1).CanMoveItemOut()
							&& GetSquare(row, col-2).CanMoveItemOut()
							&& (int)GetSquare(row, col-1).item.type == i
							&& (int)GetSquare(row, col-2).item.type == i)
							{
								canUseItem = false;
							}
						}
						if(GetSquare(row-1, col) != null && GetSquare(row-2, col) != null)
						{
							if(GetSquare(row-1, col).CanMoveItemOut()
							&& GetSquare(row-2, col).CanMoveItemOut()
							&& (int)GetSquare(row-1, col).item.type == i
							&& (int)GetSquare(row-2, col).item.type == i)
							{
								canUseItem = false;
							}
						}
						if(canUseItem)
						{
							listType.Add((ItemType)i);
						}
					}	
				}
			}
			// Picks uniformly from the colours that survived the filter.
			int rand = Random.Range(0,listType.Count);	
			itemtype = listType[rand];
			// MakeMapSpecialItem returns (ItemType)(-1) when the square type fixes nothing. Any
			// value of 0 or more replaces the random pick and marks the item noReGenItem,
			// including plain colour squares such as item_blue.
			ItemType type = MakeMapSpecialItem(square);
			if((int)type >= 0)
			{
				SpecialItems = true;
				itemtype = type;
			}
		}
		
		// Boom squares keep -1 as specialItemCnt unless matched below, where they take the shared
		// m_boomitemcnt. These checks run after the random or map choice, so a coloured boom
		// square always ends with its own colour.
		int specialItemCnt = -1;
		if(square.type == SquareType.item_boomblue || square.type == SquareType.item_boomblue_glass)
		{	
			itemtype = ItemType.blue;
			specialItemCnt = GamePlay.Instance.m_boomitemcnt ;
		}else if(square.type == SquareType.item_boomgreen || square.type == SquareType.item_boomgreen_glass)
		{	
			itemtype = ItemType.green;
			specialItemCnt = GamePlay.Instance.m_boomitemcnt ;
		}else if(square.type == SquareType.item_boompurple || square.type == SquareType.item_boompurple_glass)
		{	
			itemtype = ItemType.purple;
			specialItemCnt = GamePlay.Instance.m_boomitemcnt ;
		}else if(square.type == SquareType.item_boomred || square.type == SquareType.item_boomred_glass)
		{	
			itemtype = ItemType.red;
			specialItemCnt = GamePlay.Instance.m_boomitemcnt ;
		}else if(square.type == SquareType.item_boomyellow || square.type == SquareType.item_boomyellow_glass)
		{	
			itemtype = ItemType.yellow;
			specialItemCnt = GamePlay.Instance.m_boomitemcnt ;
		}else if(square.type == SquareType.item_boomorange || square.type == SquareType.item_boomorange_glass)
		{	
			itemtype = ItemType.orange;
			specialItemCnt = GamePlay.Instance.m_boomitemcnt ;
		}else if(square.type == SquareType.boomitem_start2 
			  || square.type == SquareType.item_boomran || square.type == SquareType.item_boomran_glass)
		{
			// These boom types take the count but keep the randomly chosen colour.
			specialItemCnt = GamePlay.Instance.m_boomitemcnt ;
		}
		
		// newItem is cleared because this item belongs to the initial layout rather than a refill.
		Item item = new Item(itemtype, specialItemCnt);
		item.newItem = false;
		item.noReGenItem = SpecialItems;
		item.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));
		return item;
	}
	
	/// <summary>
	/// Maps a square type (plain or _glass form) to a fixed ItemType. The -1 sentinel means no
	/// fixed type. Line and cross squares also set pending flags on Map.Instance as a side effect.
	/// </summary>
	ItemType MakeMapSpecialItem(Square square)
	{
		ItemType itemtype = (ItemType)(-1);
		
		if(square.type == SquareType.item_unicon || square.type == SquareType.item_unicon_glass)
		{
			return ItemType.Special;
		}else if(square.type == SquareType.item_hbline || square.type == SquareType.item_hbline_glass)
		{
			// Horizontal line items set m_nSpecial to 1 and vertical ones set it to 2, the same
			// codes ReGenItem uses to choose h… or v… line items.
			Map.Instance.m_nSpecial = 1;
			return ItemType.hbline;
		}else if(square.type == SquareType.item_hgline || square.type == SquareType.item_hgline_glass)
		{
			Map.Instance.m_nSpecial = 1;
			return ItemType.hgline;
		}else if(square.type == SquareType.item_hpline || square.type == SquareType.item_hpline_glass)
		{
			Map.Instance.m_nSpecial = 1;
			return ItemType.hpline;
		}else if(square.type == SquareType.item_hrline || square.type == SquareType.item_hrline_glass)
		{
			Map.Instance.m_nSpecial = 1;
			return ItemType.hrline;
		}else if(square.type == SquareType.item_hyline || square.type == SquareType.item_hyline_glass)
		{
			Map.Instance.m_nSpecial = 1;
			return ItemType.hyline;
		}else if(square.type == SquareType.item_holine || square.type == SquareType.item_holine_glass)
		{
			Map.Instance.m_nSpecial = 1;
			return ItemType.holine;
		}
		else if(square.type == SquareType.item_vbline || square.type == SquareType.item_vbline_glass)
		{
			Map.Instance.m_nSpecial = 2;
			return ItemType.vbline;
		}else if(square.type == SquareType.item_vgline || square.type == SquareType.item_vgline_glass)
		{
			Map.Instance.m_nSpecial = 2;
			return ItemType.vgline;
		}else if(square.type == SquareType.item_vpline || square.type == SquareType.item_vpline_glass)
		{
			Map.Instance.m_nSpecial = 2;
			return ItemType.vpline;
		}else if(square.type == SquareType.item_vrline || square.type == SquareType.item_vrline_glass)
		{
			Map.Instance.m_nSpecial = 2;
			return ItemType.vrline;
		}else if(square.type == SquareType.item_vyline || square.type == SquareType.item_vyline_glass)
		{
			Map.Instance.m_nSpecial = 2;
			return ItemType.vyline;
		}else if(square.type == SquareType.item_voline || square.type == SquareType.item_voline_glass)
		{
			Map.Instance.m_nSpecial = 2;
			return ItemType.voline;
		}
		else if(square.type == SquareType.item_bcross || square.type == SquareType.item_bcross_glass)
		{
			// Cross items set m_IsCorss, the flag ReGenItem checks before m_nSpecial.
			Map.Instance.m_IsCorss = true;
			return ItemType.bcross;
		}else if(square.type == SquareType.item_gcross || square.type == SquareType.item_gcross_glass)
		{
			Map.Instance.m_IsCorss = true;
			return ItemType.gcross;
		}else if(square.type == SquareType.item_pcross || square.type == SquareType.item_pcross_glass)
		{
			Map.Instance.m_IsCorss = true;
			return ItemType.pcross;
		}else if(square.type == SquareType.item_rcross || square.type == SquareType.item_rcross_glass)
		{
			Map.Instance.m_IsCorss = true;
			return ItemType.rcross;
		}else if(square.type == SquareType.item_ycross || square.type == SquareType.item_ycross_glass)
		{
			Map.Instance.m_IsCorss = true;
			return ItemType.ycross;
		}else if(square.type == SquareType.item_ocross || square.type == SquareType.item_ocross_glass)
		{
			Map.Instance.m_IsCorss = true;
			return ItemType.ocross;
		}
		
		else if(square.type == SquareType.item_blue || square.type == SquareType.item_blue_glass)
		{
			// Plain colour squares set no flag but still return a type of 0 or more, so
			// StartGenItem treats them as fixed.
			return ItemType.blue;
		}else if(square.type == SquareType.item_green || square.type == SquareType.item_green_glass)
		{
			return ItemType.green;
		}else if(square.type == SquareType.item_purple || square.type == SquareType.item_purple_glass)
		{
			return ItemType.purple;
		}else if(square.type == SquareType.item_red || square.type == SquareType.item_red_glass)
		{
			return ItemType.red;
		}else if(square.type == SquareType.item_yellow || square.type == SquareType.item_yellow_glass)
		{
			return ItemType.yellow;
		}else if(square.type == SquareType.item_orange || square.type == SquareType.item_orange_glass)
		{
			return ItemType.orange;
		}
		else if(square.type == SquareType.item_block || square.type == SquareType.blockitem_start2 
			  || square.type == SquareType.item_blockplate || square.type == SquareType.item_blockplate2)
		{
			return ItemType.block;
		}
		// Falls through with (ItemType)(-1) when no listed square type matches.
		return itemtype;
	}
	
	/// <summary>
	/// Creates a replacement item for a square, or returns null for a None square. It builds the
	/// same no-three-in-a-row palette as StartGenItem, picks a colour, then lets the pending flags
	/// turn it into a test, Special, cross or line item. Each flag is consumed in priority order:
	/// m_IsSpecialS first, then m_IsCorss, then m_nSpecial.
	/// </summary>
	public Item ReGenItem(Square square) 
	{		
		if (square.type == SquareType.None)
			return null;

		int itemMaxCnt = GamePlay.Instance.m_nMaxCnt;
		int row = square.row;
		int col = square.col; 
		List<ItemType> listType = new List<ItemType>();
		int iEndRow = -1;
		// The same downward scan and palette choice as StartGenItem. iEndRow stays -1 when no None
		// square lies in rows row … GetMaxRow2(col)-1.
		for(int subrow = row; subrow < MyInfo.Instance.GetMaxRow2(col); subrow++)
		{
			if(GetSquare(subrow,col).type == SquareType.None)
			{
				iEndRow = subrow;
				break;
			}
		}
		
		// The bottom square at GetMaxRow2(col) picks the palette here. Otherwise, in the else
		// branch, the square at iEndRow-1 does.
		if(iEndRow == -1)
		{
			if(GetSquare(MyInfo.Instance.GetMaxRow2(col),col).type == SquareType.item4typestart)
			{
				
				for(int i=0; i<4; ++i)
				{
					bool canUseItem = true;
					if(GetSquare(row, col-1) != null && GetSquare(row, col-2) != null)
					{
						if(GetSquare(row, col-1).CanMoveItemOut()
						&& GetSquare(row, col-2).CanMoveItemOut()
						&& (int)GetSquare(row, col-1).item.type == i
						&& (int)GetSquare(row, col-2).item.type == i)
						{
							canUseItem = false;
						}
					}
					if(GetSquare(row-1, col) != null && GetSquare(row-2, col) != null)
					{
						if(GetSquare(row-1, col).CanMoveItemOut()
						&& GetSquare(row-2, col).CanMoveItemOut()
						&& (int)GetSquare(row-1, col).item.type == i
						&& (int)GetSquare(row-2, col).item.type == i)
						{
							canUseItem = false;
						}
					}
					if(canUseItem)
					{
						listType.Add((ItemType)i);
					}
				}
			}
			else if(GetSquare(MyInfo.Instance.GetMaxRow2(col),col).IsItem3type())
			{
				for(int i=3; i<6; ++i)
				{
					bool canUseItem = true;
					if(GetSquare(row, col-1) != null && GetSquare(row, col-2) != null)
					{
						if(GetSquare(row, col-1).CanMoveItemOut()
						&& GetSquare(row, col-2).CanMoveItemOut()
						&& (int)GetSquare(row, col-1).item.type == i
						&& (int)GetSquare(row, col-2).item.type == i)
						{
							canUseItem = false;
						}
					}
					if(GetSquare(row-1, col) != null && GetSquare(row-2, col) != null)
					{
						if(GetSquare(row-1, col).CanMoveItemOut()
						&& GetSquare(row-2, col).CanMoveItemOut()
						&& (int)GetSquare(row-1, col).item.type == i
						&& (int)GetSquare(row-2, col).item.type == i)
						{
							canUseItem = false;
						}
					}
					if(canUseItem)
					{
						listType.Add((ItemType)i);
					}
				}		
			}
			else 
			{
				for(int i=0;i<itemMaxCnt; ++i)
				{
					bool canUseItem = true;
					if(GetSquare(row, col-1) != null && GetSquare(row, col-2) != null)
					{
						if(GetSquare(row, col-1).CanMoveItemOut()
						&& GetSquare(row, col-2).CanMoveItemOut()
						&& (int)GetSquare(row, col-1).item.type == i
						&& (int)GetSquare(row, col-2).item.type == i)
						{
							canUseItem = false;
						}
					}
					if(GetSquare(row-1, col) != null && GetSquare(row-2, col) != null)
					{
						if(GetSquare(row-1, col).CanMoveItemOut()
						&& GetSquare(row-2, col).CanMoveItemOut()
						&& (int)GetSquare(row-1, col).item.type == i
						&& (int)GetSquare(row-2, col).item.type == i)
						{
							canUseItem = false;
						}
					}
					if(canUseItem)
					{
						listType.Add((ItemType)i);
					}
				}	
			}
		}else 
		{
			if(GetSquare(iEndRow-1,col).type == SquareType.item4typestart)
			{
				for(int i=0; i<4; ++i)
				{
					bool canUseItem = true;
					if(GetSquare(row, col-1) != null && GetSquare(row, col-2) != null)
					{
						if(GetSquare(row, col-1).CanMoveItemOut()
						&& GetSquare(row, col-2).CanMoveItemOut()
						&& (int)GetSquare(row, col-1).item.type == i
						&& (int)GetSquare(row, col-2).item.type == i)
						{
							canUseItem = false;
						}
					}
					if(GetSquare(row-1, col) != null && GetSquare(row-2, col) != null)
					{
						if(GetSquare(row-1, col).CanMoveItemOut()
						&& GetSquare(row-2, col).CanMoveItemOut()
						&& (int)GetSquare(row-1, col).item.type == i
						&& (int)GetSquare(row-2, col).item.type == i)
						{
							canUseItem = false;
						}
					}
					if(canUseItem)
					{
						listType.Add((ItemType)i);
					}
				}
			}
			else if(GetSquare(iEndRow-1,col).IsItem3type())
			{
				for(int i=3; i<6; ++i)
				{
					bool canUseItem = true;
					if(GetSquare(row, col-1) != null && GetSquare(row, col-2) != null)
					{
						if(GetSquare(row, col-1).CanMoveItemOut()
						&& GetSquare(row, col-2).CanMoveItemOut()
						&& (int)GetSquare(row, col-1).item.type == i
						&& (int)GetSquare(row, col-2).item.type == i)
						{
							canUseItem = false;
						}
					}
					if(GetSquare(row-1, col) != null && GetSquare(row-2, col) != null)
					{
						if(GetSquare(row-1, col).CanMoveItemOut()
						&& GetSquare(row-2, col).CanMoveItemOut()
						&& (int)GetSquare(row-1, col).item.type == i
						&& (int)GetSquare(row-2, col).item.type == i)
						{
							canUseItem = false;
						}
					}
					if(canUseItem)
					{
						listType.Add((ItemType)i);
					}
				}		
			}
			else 
			{
				for(int i=0;i<itemMaxCnt; ++i)
				{
					bool canUseItem = true;
					if(GetSquare(row, col-1) != null && GetSquare(row, col-2) != null)
					{
						if(GetSquare(row, col-1).CanMoveItemOut()
						&& GetSquare(row, col-2).CanMoveItemOut()
						&& (int)GetSquare(row, col-1).item.type == i
						&& (int)GetSquare(row, col-2).item.type == i)
						{
							canUseItem = false;
						}
					}
					if(GetSquare(row-1, col) != null && GetSquare(row-2, col) != null)
					{
						if(GetSquare(row-1, col).CanMoveItemOut()
						&& GetSquare(row-2, col).CanMoveItemOut()
						&& (int)GetSquare(row-1, col).item.type == i
						&& (int)GetSquare(row-2, col).item.type == i)
						{
							canUseItem = false;
						}
					}
					if(canUseItem)
					{
						listType.Add((ItemType)i);
					}
				}	
			}
		}
		bool SpecialItems = false;
		
		ItemType itemtype = ItemType.blue;
		int rand = 0;
		// A test request overrides the palette once: m_IsTest is cleared, so the next call picks
		// normally.
		if(m_IsTest)
		{
			itemtype = GamePlay.Instance.m_TestItemType;
			m_IsTest = false;
		}else if(m_nSpecial != 0)
		{
			// With a line item pending, the colour drawn here is only used when m_nColor is
			// outside 1–6.
			rand = UnityEngine.Random.Range(0,listType.Count);	
			itemtype = listType[rand];
		}
		else 
		{
			rand = UnityEngine.Random.Range(0,listType.Count);
			// Random.Range(0,0) returns 0, so with an empty palette rand is already 0 and the
			// added blue becomes the pick.
			if(listType.Count == 0)
			{
				listType.Add(ItemType.blue);
			}
			itemtype = listType[rand];
		}
		
		Item item = null;
		// A Special request wins over everything and clears only m_IsSpecialS. Any pending cross
		// or line flags stay set for the next call.
		if(m_IsSpecialS == true)
		{
			item = new Item(ItemType.Special, -1);
			m_IsSpecialS = false;
		}else if(m_IsCorss == true)
		{							
			// m_nCheckCrossColor holds an ItemType value (blue, green, …). Any other value, such
			// as -1, yields a plain item of the drawn colour.
			if(m_nCheckCrossColor == (int)ItemType.blue)
			{
				item = new Item(ItemType.bcross, -1);
			}else if(m_nCheckCrossColor == (int)ItemType.green)
			{
				item = new Item(ItemType.gcross, -1);	
			}else if(m_nCheckCrossColor == (int)ItemType.purple)
			{
				item = new Item(ItemType.pcross, -1);	
			}else if(m_nCheckCrossColor == (int)ItemType.red)
			{
				item = new Item(ItemType.rcross, -1);	
			}else if(m_nCheckCrossColor == (int)ItemType.yellow)
			{
				item = new Item(ItemType.ycross, -1);	
			}else if(m_nCheckCrossColor == (int)ItemType.orange)
			{
				item = new Item(ItemType.ocross, -1);	
			}else{
				item = new Item(itemtype, -1);
			}
			
			// Clears the cross colour and m_nSpecial but leaves m_IsCorss set. Later calls keep
			// entering this branch, and with the colour now -1 they build plain items.
			m_nCheckCrossColor = -1;
			m_nSpecial = 0;
		}else if(m_nSpecial != 0)
		{
			// m_nColor is 1-based: 1 blue, 2 green, 3 purple, 4 red, 5 yellow, 6 orange.
			// m_nSpecial picks the direction, 1 for horizontal (h…line) and 2 for vertical
			// (v…line).
			if(m_nColor == 1)
			{
				if(m_nSpecial == 1)
				{
					item = new Item(ItemType.hbline, -1);
				}else if(m_nSpecial == 2)
				{
					item = new Item(ItemType.vbline, -1);
				}
			}else if(m_nColor == 2)
			{
				if(m_nSpecial == 1)
				{
					item = new Item(ItemType.hgline, -1);
				}else if(m_nSpecial == 2)
				{
					item = new Item(ItemType.vgline, -1);
				}
			}else if(m_nColor == 3)
			{
				if(m_nSpecial == 1)
				{
					item = new Item(ItemType.hpline, -1);
				}else if(m_nSpecial == 2)
				{
					item = new Item(ItemType.vpline, -1);
				}
			}else if(m_nColor == 4)
			{
				if(m_nSpecial == 1)
				{
					item = new Item(ItemType.hrline, -1);
				}else if(m_nSpecial == 2)
				{
					item = new Item(ItemType.vrline, -1);
				}
			}else if(m_nColor == 5)
			{
				if(m_nSpecial == 1)
				{
					item = new Item(ItemType.hyline, -1);
				}else if(m_nSpecial == 2)
				{
					item = new Item(ItemType.vyline, -1);
				}
			}else if(m_nColor == 6)
			{
				if(m_nSpecial == 1)
				{
					item = new Item(ItemType.holine, -1);
				}else if(m_nSpecial == 2)
				{
					item = new Item(ItemType.voline, -1);
				}
			}else
			{
				item = new Item(itemtype, -1);
			}
			
			
			// Both line flags are cleared after one use, so only a single line item comes from
			// each request.
			m_nSpecial = 0;
			m_nColor = 0;
		}else 
		{
			int iCnt = GamePlay.Instance.m_nSpecialItems.Count;
			if(iCnt != 0 && SpecialItems == true)
			{
				int type = GamePlay.Instance.m_nSpecialItems[0];
				if(type > (int)ItemType.voline)
				{
					m_IsCorss = true;
				}else
				{
					m_nSpecial = 1;
				}
				GamePlay.Instance.m_nSpecialItems.RemoveAt(0);
			}
			// The ordinary path builds a plain item of the drawn colour and resets any leftover
			// cross colour to -1.
			m_nCheckCrossColor = -1;
			item = new Item(itemtype ,-1);
		}
		// Every path places the new item at the square's stored position before returning it.
		item.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ)); 
		return item;
	}
	
}
