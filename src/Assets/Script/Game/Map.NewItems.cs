/*
 * Chooses and builds the Item that fills a board Square when pieces spawn, as a part of Map that
 * shares its grid and flag fields. Each generator first gathers candidate ItemTypes by looking at
 * neighbouring squares through GetSquare. It then picks one by tutorial counter, random index or
 * the GetRandomType column tracker. Flags such as m_IsSpecialS, m_IsCorss, m_nSpecial and m_nColor
 * then turn the pick into a plain, line, cross or Special item. The generators reset those flags,
 * and GenItem and GetItemPosition also set them from the head of GamePlay's m_nSpecialItems queue,
 * so the order of calls decides which square receives a queued special.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using System.Xml.Linq;

public partial class Map : MonoBehaviour
{
	/// <summary>
	/// Returns a new Item placed on the square, or null for Path squares. Candidates are the
	/// ItemType values not held by the left, right or upper neighbour, unless the stage allows all
	/// of them. A random or tutorial index selects one, and pending flags may replace it with a
	/// Special, cross or line item.
	/// </summary>
	public Item SpecialGenItem (Square square)
	{
		if (square.type == SquareType.Path) {
			return null;
		}
		
		int row = square.row;
		int col = square.col;
		
		// Walks every declared ItemType value by index, so the list can include non-colour types;
		// the random range below only reaches its first entries.
		List<ItemType> remainTypes = new List<ItemType> ();
		for (int i = 0; i < Enum.GetNames(typeof(ItemType)).Length; ++i) {
			bool bGen = true;
			// Neighbours are only looked at when they exist: left needs col > 0, right needs col <
			// maxCol - 1 and up needs row > 0. The square below is never checked.
			if (col > 0) {
				Square left = GetSquare (row, col - 1);
				if (left.CanMoveItemOut ()) {
					if (left.item.type == (ItemType)i) {
						bGen = false;      
					}
				}
			}
			if (col < maxCol - 1) {
				Square right = GetSquare (row, col + 1);
				if (right.CanMoveItemOut ()) {
					if (right.item.type == (ItemType)i) {
						bGen = false;
					}
				}
			}
			if (row > 0) {
				Square up = GetSquare (row - 1, col);
				if (up.CanMoveItemOut ()) {
					if (up.item.type == (ItemType)i) {
						bGen = false;
					}
				}
			}

			// An IsCanGen of 1 for the current stage adds every type regardless of neighbours; the
			// lookup repeats per type but gives the same value each time.
			int nStage = MyInfo.Instance.m_nStage;
			int nGen = DataManager.instance.stageIndexdata.list[nStage].IsCanGen;
			if(bGen || nGen == 1)
				remainTypes.Add ((ItemType)i);
		}
		
		ItemType type = ItemType.blue;
		int nIndex = 0;
		// m_IsTest forces GamePlay's m_TestItemType once; clearing the flag makes the next call
		// pick normally.
		if (m_IsTest) {
			type = GamePlay.Instance.m_TestItemType;
			m_IsTest = false;
		} else if (m_nSpecial != 0) {
			
			// With a pending line request the pick may come from the whole list, because type is
			// then used only as the fallback in the branches below.
			nIndex = UnityEngine.Random.Range (0, remainTypes.Count);
			type = remainTypes [nIndex];
		} else {
			int stage = MyInfo.Instance.m_nStage;
			int maxcnt = GamePlay.Instance.m_nMaxCnt;
			// addcnt grows as m_nMaxCnt falls, shrinking the range Random.Range draws from (its
			// int upper bound is exclusive): with m_nMaxCnt 6 the bound is Count - 24, with 4 it
			// is Count - 26.
			int addcnt = 6 - maxcnt;

			if (stage == 0)
			{
				if(MyInfo.Instance.m_nTutoCnt == 1)
				{
					// The tutorial counter cycles 0, 1, 0, 1: from 0 it yields index 0 and becomes
					// 1, then yields 1 and becomes 2, and at 2 it is reset before use. Both
					// tutorial steps share this counter.
					if(m_nTutoAddCnt > 1) m_nTutoAddCnt = 0;

					nIndex = m_nTutoAddCnt;
					m_nTutoAddCnt++;
				}
				else if(MyInfo.Instance.m_nTutoCnt == 2)
				{
					if(m_nTutoAddCnt > 1) m_nTutoAddCnt = 0;
					
					nIndex = m_nTutoAddCnt;
					m_nTutoAddCnt++;
				}
				else
					nIndex = UnityEngine.Random.Range (0, remainTypes.Count - 24 - addcnt);
			}
			else
				nIndex = UnityEngine.Random.Range (0, remainTypes.Count - 24 - addcnt);

			type = remainTypes [nIndex];
		}
		
		Item item = null;
		// Priority is Special, then cross, then line, then plain; taking the Special also drops
		// any pending cross request.
		if (m_IsSpecialS) {
			item = new Item (ItemType.Special, -1);
			m_IsSpecialS = false;
			m_IsCorss = false;
		} else if (m_IsCorss) {
			// m_nCheckCrossColor holds a colour ItemType value and each colour maps to its
			// matching cross type; any other value, including the reset value -1, falls back to
			// the picked type.
			ItemType mType = (ItemType)m_nCheckCrossColor;
			if(mType == ItemType.blue)
				item = new Item (ItemType.bcross, -1);
			else if(mType == ItemType.green)
				item = new Item (ItemType.gcross, -1);
			else if(mType == ItemType.purple)
				item = new Item (ItemType.pcross, -1);
			else if(mType == ItemType.red)
				item = new Item (ItemType.rcross, -1);
			else if(mType == ItemType.yellow)
				item = new Item (ItemType.ycross, -1);
			else if(mType == ItemType.orange)
				item = new Item (ItemType.ocross, -1);
			else
				item = new Item (type, -1);

			// Resets the colour and any line request; m_IsCorss itself stays set in this method.
			m_nCheckCrossColor = -1;
			m_nSpecial = 0;

		}else if (m_nSpecial != 0) {
			// m_nColor 1 to 6 selects the colour, and m_nSpecial 1 selects the h-prefixed line and
			// 2 the v-prefixed one. Only those two values assign item here, so m_nSpecial must be
			// 1 or 2 whenever m_nColor is 1 to 6.
			if(m_nColor == 1) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hbline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vbline, -1);
			}else if(m_nColor == 2) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hgline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vgline, -1);
			}else if(m_nColor == 3) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hpline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vpline, -1);
			}else if(m_nColor == 4) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hrline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vrline, -1);
			}else if(m_nColor == 5) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hyline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vyline, -1);
			}else if(m_nColor == 6) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.holine, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.voline, -1);
			}else {
				item = new Item (type, -1); 
			}
			
			
			// The line request is one-shot: both fields return to 0.
			m_nSpecial = 0;
			m_nColor = 0;
		} else {
			// The plain path also clears any stale cross colour.
			m_nCheckCrossColor = -1;
			item = new Item (type, -1); 
		}

		// The item sits exactly on the square, whereas GetItemPosition offsets it upward.
		item.SetPosition (new Vector3 (square.PositionX, square.PositionY, square.PositionZ));
		return item;
	}
	
	/// <summary>
	/// Same candidate building, index choice and flag handling as SpecialGenItem, plus the
	/// m_nSpecialItems queue and the m_nRanCross and m_nRanSpecial flags. Returns null for Path
	/// squares.
	/// </summary>
	public Item GenItem (Square square)
	{
		if (square.type == SquareType.Path) {
			return null;
		}
		
		int row = square.row;
		int col = square.col;
		
		List<ItemType> remainTypes = new List<ItemType> ();
		for (int i = 0; i < Enum.GetNames(typeof(ItemType)).Length; ++i) {
			bool bGen = true;
			if (col > 0) {
				Square left = GetSquare (row, col - 1);
				if (left.CanMoveItemOut ()) {
					if (left.item.type == (ItemType)i) {
						bGen = false;      
					}
				}
			}
			if (col < maxCol - 1) {
				Square right = GetSquare (row, col + 1);
				if (right.CanMoveItemOut ()) {
					if (right.item.type == (ItemType)i) {
						bGen = false;
					}
				}
			}
			if (row > 0) {
				Square up = GetSquare (row - 1, col);
				if (up.CanMoveItemOut ()) {
					if (up.item.type == (ItemType)i) {
						bGen = false;
					}
				}
			}

			int nStage = MyInfo.Instance.m_nStage;
			int nGen = DataManager.instance.stageIndexdata.list[nStage].IsCanGen;
			if(bGen || nGen == 1)
				remainTypes.Add ((ItemType)i);
		}


		// isFind records that the head of the special queue matched the picked colour; the final
		// branch uses it to dequeue that entry.
		bool isFind = false;
		ItemType type = ItemType.blue;
		int nIndex = 0;
		if (m_IsTest) {
			type = GamePlay.Instance.m_TestItemType;
			m_IsTest = false;
		} else if (m_nSpecial != 0) {

			nIndex = UnityEngine.Random.Range (0, remainTypes.Count);
			type = remainTypes [nIndex];
		} else {
			int stage = MyInfo.Instance.m_nStage;
			int maxcnt = GamePlay.Instance.m_nMaxCnt;
			int addcnt = 6 - maxcnt;

			if (stage == 0)
			{
				if(MyInfo.Instance.m_nTutoCnt == 1)
				{
					if(m_nTutoAddCnt > 1) m_nTutoAddCnt = 0;

					nIndex = m_nTutoAddCnt;
					m_nTutoAddCnt++;
				}
				else if(MyInfo.Instance.m_nTutoCnt == 2)
				{
					if(m_nTutoAddCnt > 1) m_nTutoAddCnt = 0;
					
					nIndex = m_nTutoAddCnt;
					m_nTutoAddCnt++;
				}
				else
					nIndex = UnityEngine.Random.Range (0, remainTypes.Count - 24 - addcnt);
			}
			else
				nIndex = UnityEngine.Random.Range (0, remainTypes.Count - 24 - addcnt);
		

			// Only the queue head is considered, and its line or cross type replaces the pick only
			// when the picked base colour is its colour. For example, a queued green cross turns a
			// green pick into that cross and leaves a red pick red. A head matching none of the
			// six groups leaves type at its default blue.
			int nSpecialCnts = GamePlay.Instance.m_nSpecialItems.Count;
			if (nSpecialCnts == 0) {
				type = remainTypes [nIndex];
			} else {
				int specialtype =  GamePlay.Instance.m_nSpecialItems[0];
				if(specialtype == (int)ItemType.hbline || specialtype == (int)ItemType.vbline || specialtype == (int)ItemType.bcross)
				{
					if(remainTypes[nIndex] == ItemType.blue)
					{
						type = (ItemType)specialtype;
						isFind = true;
					}
					else
						type = remainTypes [nIndex];
				}
				else if(specialtype == (int)ItemType.hgline || specialtype == (int)ItemType.vgline || specialtype == (int)ItemType.gcross)
				{
					if(remainTypes[nIndex] == ItemType.green)
					{
						type = (ItemType)specialtype;
						isFind = true;
					}
					else
						type = remainTypes [nIndex];
				}
				else if(specialtype == (int)ItemType.hpline || specialtype == (int)ItemType.vpline || specialtype == (int)ItemType.pcross)
				{
					if(remainTypes[nIndex] == ItemType.purple)
					{
						type = (ItemType)specialtype;
						isFind = true;
					}
					else
						type = remainTypes [nIndex];
				}
				else if(specialtype == (int)ItemType.hrline || specialtype == (int)ItemType.vrline || specialtype == (int)ItemType.rcross)
				{
					if(remainTypes[nIndex] == ItemType.red)
					{
						type = (ItemType)specialtype;
						isFind = true;
					}
					else
						type = remainTypes [nIndex];
				}
				else if(specialtype == (int)ItemType.hyline || specialtype == (int)ItemType.vyline || specialtype == (int)ItemType.ycross)
				{
					if(remainTypes[nIndex] == ItemType.yellow)
					{
						type = (ItemType)specialtype;
						isFind = true;
					}
					else
						type = remainTypes [nIndex];
				}
				else if(specialtype == (int)ItemType.holine || specialtype == (int)ItemType.voline || specialtype == (int)ItemType.ocross)
				{
					if(remainTypes[nIndex] == ItemType.orange)
					{
						type = (ItemType)specialtype;
						isFind = true;
					}
					else
						type = remainTypes [nIndex];
				}
			}
		}
		
		Item item = null;
		if (m_IsSpecialS) {
			// Unlike SpecialGenItem, a pending cross request is not cleared here.
			item = new Item (ItemType.Special, -1);
			m_IsSpecialS = false;
		} 
		else if (m_nRanCross)
		{
				// Uses the same colour-to-cross mapping as the next branch, but this method leaves
				// m_nCheckCrossColor and m_nRanCross as they are, so later calls keep producing
				// the cross while the flag holds.
				ItemType mType = (ItemType)m_nCheckCrossColor;
				if(mType == ItemType.blue)
					item = new Item (ItemType.bcross, -1);
				else if(mType == ItemType.green)
					item = new Item (ItemType.gcross, -1);
				else if(mType == ItemType.purple)
					item = new Item (ItemType.pcross, -1);
				else if(mType == ItemType.red)
					item = new Item (ItemType.rcross, -1);
				else if(mType == ItemType.yellow)
					item = new Item (ItemType.ycross, -1);
				else if(mType == ItemType.orange)
					item = new Item (ItemType.ocross, -1);
				else
					item = new Item (type, -1);


			}
		else if (m_IsCorss) {
			// Clears only the colour: a later call that still sees m_IsCorss finds -1 and falls
			// back to the plain type.
			ItemType mType = (ItemType)m_nCheckCrossColor;
			if(mType == ItemType.blue)
				item = new Item (ItemType.bcross, -1);
			else if(mType == ItemType.green)
				item = new Item (ItemType.gcross, -1);
			else if(mType == ItemType.purple)
				item = new Item (ItemType.pcross, -1);
			else if(mType == ItemType.red)
				item = new Item (ItemType.rcross, -1);
			else if(mType == ItemType.yellow)
				item = new Item (ItemType.ycross, -1);
			else if(mType == ItemType.orange)
				item = new Item (ItemType.ocross, -1);
			else
				item = new Item (type, -1);

			m_nCheckCrossColor = -1;
		}else if (m_nRanSpecial != 0) { // 라인아이템은 나오면 안되게 
			item = new Item (type, -1);
		}else if (m_nSpecial != 0) {
			if(m_nColor == 1) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hbline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vbline, -1);
			}else if(m_nColor == 2) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hgline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vgline, -1);
			}else if(m_nColor == 3) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hpline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vpline, -1);
			}else if(m_nColor == 4) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hrline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vrline, -1);
			}else if(m_nColor == 5) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hyline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vyline, -1);
			}else if(m_nColor == 6) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.holine, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.voline, -1);
			}else {
				item = new Item (type, -1); 
			}


			m_nSpecial = 0;
			m_nColor = 0;
		} else {
						
			// A matched queue head is consumed here. This relies on every cross type's value being
			// above voline: a cross sets m_IsCorss, a line sets m_nSpecial to 1 for the following
			// call, and the current item already carries the special type chosen above.
			int nSpecialCnts = GamePlay.Instance.m_nSpecialItems.Count;
			if (nSpecialCnts != 0 && isFind) {
				int specialtype =  GamePlay.Instance.m_nSpecialItems[0];
				if(specialtype > (int)ItemType.voline)	m_IsCorss = true;
				else					m_nSpecial = 1;
				
				GamePlay.Instance.m_nSpecialItems.RemoveAt(0);
			}
			m_nCheckCrossColor = -1;
			item = new Item (type, -1); 
		}
		
		
		item.SetPosition (new Vector3 (square.PositionX, square.PositionY, square.PositionZ));
		return item;
	}
	
	/// <summary>
	/// Returns an index into remainTypes, not an ItemType, and lists of zero or one entry give 0.
	/// Otherwise it draws a random index and keeps recent picks per column in templist. This stops
	/// one column receiving the same index three times running, drawing again by recursion when it
	/// would.
	/// </summary>
	private int GetRandomType(List<ItemType> remainTypes, int col, int row)
	{
		if(remainTypes.Count == 0)
		{
			return 0;
		}
		else if(remainTypes.Count == 1)
		{
			return 0;
		}
		
		int nIndex = UnityEngine.Random.Range (0, remainTypes.Count);		
		// When vaccines are candidates, a square that is not one of the drop-start kinds redraws
		// until a non-vaccine comes up, so vaccines enter only at drop starts. A null square skips
		// this check.
		if(remainTypes.Exists((value) => value == ItemType.VaccineBlue || value == ItemType.VaccineRed))
		{
			Square square = GetSquare(row, col);
			if(square != null)
				if(square.type != SquareType.drop_start && square.type != SquareType.plate_dropstart && square.type != SquareType.plateX2_dropstart && square.type != SquareType.vaccineblue_dropstart && square.type != SquareType.vaccinered_dropstart)
					if(remainTypes[nIndex] == ItemType.VaccineBlue || remainTypes[nIndex] == ItemType.VaccineRed)
						return GetRandomType(remainTypes, col, row);
			
			// templist entries store the index cast to ItemType, so the comparisons below are
			// index against index. With no entry for the column, the pick is recorded and
			// returned.
			if(templist.Exists((value) => value.col == col) == false)
			{
				IdTempindex itemCol = new IdTempindex();
				itemCol.col = col;
				itemCol.itemtype = (ItemType)nIndex;
				templist.Add(itemCol);
				return nIndex;
			}
			else
			{
				// One entry: the same index again adds a second entry, making a run of two, while
				// a different index replaces the entry and starts a new run.
				if(templist.FindAll((value) => value.col == col).Count == 1)
				{
					
					if(templist.FindAll((value) => value.col == col)[0].itemtype == (ItemType)nIndex)
					{
						IdTempindex itemCol = new IdTempindex();
						itemCol.col = col;
						itemCol.itemtype = (ItemType)nIndex;
						templist.Add(itemCol);
						return nIndex;
					}
					else
					{
						templist.Remove(templist.FindAll((value) => value.col == col)[0]);
						
						IdTempindex itemCol1 = new IdTempindex();
						itemCol1.col = col;
						itemCol1.itemtype = (ItemType)nIndex;
						templist.Add(itemCol1);
						return nIndex;
					}
				}
				else if(templist.FindAll((value) => value.col == col).Count == 2)
				{
					if(templist.FindAll((value) => value.col == col)[0].itemtype == (ItemType)nIndex)
					{
						return GetRandomType(remainTypes, col, row);
					}
					else
					{
						templist.Remove(templist.FindAll((value) => value.col == col)[0]);
						templist.Remove(templist.FindAll((value) => value.col == col)[0]);
						
						IdTempindex itemCol = new IdTempindex();
						itemCol.col = col;
						itemCol.itemtype = (ItemType)nIndex;
						templist.Add(itemCol);
						return nIndex;
					}
				}
			}
		}
		else
		{
			// Same per-column run tracking, without the vaccine redraw.
			if(templist.Exists((value) => value.col == col) == false)
			{
				IdTempindex itemCol = new IdTempindex();
				itemCol.col = col;
				itemCol.itemtype = (ItemType)nIndex;
				templist.Add(itemCol);
				return nIndex;
			}
			else
			{
				if(templist.FindAll((value) => value.col == col).Count == 1)
				{
					
					if(templist.FindAll((value) => value.col == col)[0].itemtype == (ItemType)nIndex)
					{
						IdTempindex itemCol = new IdTempindex();
						itemCol.col = col;
						itemCol.itemtype = (ItemType)nIndex;
						templist.Add(itemCol);
						return nIndex;
					}
					else
					{
						templist.Remove(templist.FindAll((value) => value.col == col)[0]);
						
						IdTempindex itemCol1 = new IdTempindex();
						itemCol1.col = col;
						itemCol1.itemtype = (ItemType)nIndex;
						templist.Add(itemCol1);
						return nIndex;
					}
				}
				else if(templist.FindAll((value) => value.col == col).Count == 2)
				{
					if(templist.FindAll((value) => value.col == col)[0].itemtype == (ItemType)nIndex)
					{
						return GetRandomType(remainTypes, col, row);
					}
					else
					{
						templist.Remove(templist.FindAll((value) => value.col == col)[0]);
						templist.Remove(templist.FindAll((value) => value.col == col)[0]);
						
						IdTempindex itemCol = new IdTempindex();
						itemCol.col = col;
						itemCol.itemtype = (ItemType)nIndex;
						templist.Add(itemCol);
						return nIndex;
					}
				}
			}
		}
		// Reached only when the column holds more than two entries, which this method never
		// produces by itself; the pick is returned unrecorded.
		return nIndex;
	}
	
	/// <summary>
	/// Builds a new item for a square and places it nCnt square heights above it, returning null
	/// for Path squares. Candidates come from vaccine missions and the square's type, and the
	/// special queue and one-shot flags apply as in GenItem. Block, boom and vaccine-count rules
	/// run only on the plain branch.
	/// </summary>
	public Item GetItemPosition (Square square,int nCnt, int nCheck)
	{
		if (square.type == SquareType.Path) {
			return null;
		}

		int row = square.row;
		int col = square.col;
		int nStage = MyInfo.Instance.m_nStage;
		int nMaxCnt = GamePlay.Instance.m_nMaxCnt;
		
		List<ItemType> remainTypes = new List<ItemType> ();

		// Each of the three mission slots adds a vaccine while its delivered count differs from
		// the slot target and fewer than the stage allows have spawned. Two slots with the same
		// target add the type twice, doubling its share of random picks. These entries sit at the
		// front of the list.
		if(GamePlay.Instance.nMission1 == (int)MissionManager.InGameTargetType.itemToDrop3)
		{
			if(m_nVaccineCnt1 != GamePlay.Instance.nMission1Cnt && m_nowVaccineCnt1 < GamePlay.Instance.m_VaccineCnt1)
			{
				remainTypes.Add (ItemType.VaccineBlue);
			}
		}
		else if(GamePlay.Instance.nMission1 == (int)MissionManager.InGameTargetType.itemToDrop4)
		{
			if(m_nVaccineCnt2 != GamePlay.Instance.nMission1Cnt && m_nowVaccineCnt2 < GamePlay.Instance.m_VaccineCnt2)
			{
				remainTypes.Add (ItemType.VaccineRed);
			}
		}

		if(GamePlay.Instance.nMission2 == (int)MissionManager.InGameTargetType.itemToDrop3)
		{
			if(m_nVaccineCnt1 != GamePlay.Instance.nMission2Cnt && m_nowVaccineCnt1 < GamePlay.Instance.m_VaccineCnt1)
			{
				remainTypes.Add (ItemType.VaccineBlue);
			}
		}
		else if(GamePlay.Instance.nMission2 == (int)MissionManager.InGameTargetType.itemToDrop4)
		{
			if(m_nVaccineCnt2 != GamePlay.Instance.nMission2Cnt && m_nowVaccineCnt2 < GamePlay.Instance.m_VaccineCnt2)
			{
				remainTypes.Add (ItemType.VaccineRed);
			}
		}

		if(GamePlay.Instance.nMission3 == (int)MissionManager.InGameTargetType.itemToDrop3)
		{
			if(m_nVaccineCnt1 != GamePlay.Instance.nMission3Cnt && m_nowVaccineCnt1 < GamePlay.Instance.m_VaccineCnt1)
			{
				remainTypes.Add (ItemType.VaccineBlue);
			}
		}
		else if(GamePlay.Instance.nMission3 == (int)MissionManager.InGameTargetType.itemToDrop4)
		{
			if(m_nVaccineCnt2 != GamePlay.Instance.nMission3Cnt && m_nowVaccineCnt2 < GamePlay.Instance.m_VaccineCnt2)
			{
				remainTypes.Add (ItemType.VaccineRed);
			}
		}


		// item4typestart squares offer types 0 to 3 and Item3type squares types 3 to 5; other
		// squares offer 0 to nMaxCnt - 1.
		if (square.type == SquareType.item4typestart)
		{
			for (int i = 0; i < 4; ++i) remainTypes.Add ((ItemType)i);
		}
		else if (square.IsItem3type())
		{
			for (int i = 3; i < 6; ++i) remainTypes.Add((ItemType)i);
		}
		else
		{
			for (int i = 0; i < nMaxCnt; ++i) {
				bool bGen = true;
				// A type is dropped only when the neighbour and the square beyond it in the same
				// direction both hold it. For example, two squares to the left both of type 2
				// exclude 2, while a single matching neighbour does not.
				if (col > 0) {
					bool bGen1 = true;
					Square left = GetSquare (row, col - 1);
					if (left.CanMoveItemOut ()) {
						if (left.item.type == (ItemType)i) {
							bGen1 = false;      
						}
					}
					if(!bGen1 && col > 1)
					{
						Square left1 = GetSquare (row, col - 2);
						if (left1.CanMoveItemOut ()) {
							if (left1.item.type == (ItemType)i) {
								bGen = false;      
							}
						}
					}
				}
				if (col < maxCol - 1) {
					bool bGen1 = true;
					Square right = GetSquare (row, col + 1);
					if (right.CanMoveItemOut ()) {
						if (right.item.type == (ItemType)i) {
							bGen1 = false;
						}
					}
					if(!bGen1 && col < maxCol - 2)
					{
						Square right1 = GetSquare (row, col + 2);
						if (right1.CanMoveItemOut ()) {
							if (right1.item.type == (ItemType)i) {
								bGen = false;      
							}
						}
					}
				}
				// The upward check runs from row 2 and its second square from row 3; the downward
				// check needs two rows below for its second square.
				if (row > 1) {
					bool bGen1 = true;
					Square up = GetSquare (row - 1, col);
					if (up.CanMoveItemOut ()) {
						if (up.item.type == (ItemType)i) {
							bGen1 = false;
						}
					}
					if(!bGen1 && row > 2)
					{
						Square up1 = GetSquare (row - 2, col);
						if (up1.CanMoveItemOut ()) {
							if (up1.item.type == (ItemType)i) {
								bGen = false;
							}
						}
					}
				}
				if (row < maxRow - 1) {
					bool bGen1 = true;
					Square up = GetSquare (row + 1, col);
					if (up.CanMoveItemOut ()) {
						if (up.item.type == (ItemType)i) {
							bGen1 = false;
						}
					}
					if(!bGen1 && row < maxRow - 2)
					{
						Square up1 = GetSquare (row + 2, col);
						if (up1.CanMoveItemOut ()) {
							if (up1.item.type == (ItemType)i) {
								bGen = false;
							}
						}
					}
				}

				// The exclusions apply only on stages 0 to 3 while the matching SaveTuto value is
				// 0; on any other stage every type up to nMaxCnt is added.
				bool isTutoStage = false;
				if(nStage == 0 && MyInfo.Instance.SaveTuto1 == 0)
				{
					isTutoStage = true;
				}
				else if(nStage == 1 && MyInfo.Instance.SaveTuto2 == 0)
				{
					isTutoStage = true;
				}
				else if(nStage == 2 && MyInfo.Instance.SaveTuto3 == 0)
				{
					isTutoStage = true;
				}
				else if(nStage == 3 && MyInfo.Instance.SaveTuto4 == 0)
				{
					isTutoStage = true;
				}
				
				if(isTutoStage)
				{
					if(bGen)
					{
						remainTypes.Add ((ItemType)i);
					}
				}
				else
				{
					remainTypes.Add ((ItemType)i);
				}
			}
		}

		bool isFind = false;
		ItemType type = ItemType.blue;
		int nIndex = 0;
		if (m_IsTest) {
			type = GamePlay.Instance.m_TestItemType;
			m_IsTest = false;
		} else if (m_nSpecial != 0) {
			// GetRandomType returns an index, which then selects from remainTypes.
			nIndex = GetRandomType(remainTypes, col, row);
			type = remainTypes [nIndex];
		} else {

			// Tutorial stages cycle the shared counter through indices 0 and 1: stage 0 on
			// m_nTutoCnt steps 1 and 2, stages 1 to 3 on step 1. Since vaccine entries come first,
			// those indices pick a vaccine when one is present.
			if(nStage == 0 && MyInfo.Instance.SaveTuto1 == 0)
			{
				if(MyInfo.Instance.m_nTutoCnt == 1)
				{
					if(m_nTutoAddCnt > 1) m_nTutoAddCnt = 0;
					
					nIndex = m_nTutoAddCnt;
					m_nTutoAddCnt++;
				}
				else if(MyInfo.Instance.m_nTutoCnt == 2)
				{
					if(m_nTutoAddCnt > 1) m_nTutoAddCnt = 0;
					
					nIndex = m_nTutoAddCnt;
					m_nTutoAddCnt++;
				}
				else
					nIndex = GetRandomType(remainTypes, col, row);
			}
			else if(nStage == 1 && MyInfo.Instance.SaveTuto2 == 0)
			{
				if(MyInfo.Instance.m_nTutoCnt == 1)
				{
					if(m_nTutoAddCnt > 1) m_nTutoAddCnt = 0;
					
					nIndex = m_nTutoAddCnt;
					m_nTutoAddCnt++;
				}
				else
					nIndex = GetRandomType(remainTypes, col, row);
			}
			else if(nStage == 2 && MyInfo.Instance.SaveTuto3 == 0)
			{
				if(MyInfo.Instance.m_nTutoCnt == 1)
				{
					if(m_nTutoAddCnt > 1) m_nTutoAddCnt = 0;
					
					nIndex = m_nTutoAddCnt;
					m_nTutoAddCnt++;
				}
				else
					nIndex = GetRandomType(remainTypes, col, row);
			}
			else if(nStage == 3 && MyInfo.Instance.SaveTuto4 == 0)
			{
				if(MyInfo.Instance.m_nTutoCnt == 1)
				{
					if(m_nTutoAddCnt > 1) m_nTutoAddCnt = 0;
					
					nIndex = m_nTutoAddCnt;
					m_nTutoAddCnt++;
				}
				else
					nIndex = GetRandomType(remainTypes, col, row);
			}
			else
			{
				nIndex = GetRandomType(remainTypes, col, row);
			}

			// GetRandomType returns 0 for an empty list, so adding (ItemType)0 gives the lookup
			// below a valid index 0 instead of an out-of-range access.
			if(remainTypes.Count == 0)
				remainTypes.Add((ItemType)nIndex);

			// Queue-head matching works as in GenItem.
			int nSpecialCnts = GamePlay.Instance.m_nSpecialItems.Count;
			if (nSpecialCnts == 0) {
				type = remainTypes [nIndex];
			} else {
				int specialtype =  GamePlay.Instance.m_nSpecialItems[0];
				if(specialtype == (int)ItemType.hbline || specialtype == (int)ItemType.vbline || specialtype == (int)ItemType.bcross)
				{
					if(remainTypes[nIndex] == ItemType.blue)
					{
						type = (ItemType)specialtype;
						isFind = true;
					}
					else
						type = remainTypes [nIndex];
				}
				else if(specialtype == (int)ItemType.hgline || specialtype == (int)ItemType.vgline || specialtype == (int)ItemType.gcross)
				{
					if(remainTypes[nIndex] == ItemType.green)
					{
						type = (ItemType)specialtype;
						isFind = true;
					}
					else
						type = remainTypes [nIndex];
				}
				else if(specialtype == (int)ItemType.hpline || specialtype == (int)ItemType.vpline || specialtype == (int)ItemType.pcross)
				{
					if(remainTypes[nIndex] == ItemType.purple)
					{
						type = (ItemType)specialtype;
						isFind = true;
					}
					else
						type = remainTypes [nIndex];
				}
				else if(specialtype == (int)ItemType.hrline || specialtype == (int)ItemType.vrline || specialtype == (int)ItemType.rcross)
				{
					if(remainTypes[nIndex] == ItemType.red)
					{
						type = (ItemType)specialtype;
						isFind = true;
					}
					else
						type = remainTypes [nIndex];
				}
				else if(specialtype == (int)ItemType.hyline || specialtype == (int)ItemType.vyline || specialtype == (int)ItemType.ycross)
				{
					if(remainTypes[nIndex] == ItemType.yellow)
					{
						type = (ItemType)specialtype;
						isFind = true;
					}
					else
						type = remainTypes [nIndex];
				}
				else if(specialtype == (int)ItemType.holine || specialtype == (int)ItemType.voline || specialtype == (int)ItemType.ocross)
				{
					if(remainTypes[nIndex] == ItemType.orange)
					{
						type = (ItemType)specialtype;
						isFind = true;
					}
					else
						type = remainTypes [nIndex];
				}
			}

		}
		
		Item item = null;
		// Unlike GenItem there is no m_nRanCross or m_nRanSpecial branch, and taking a cross also
		// cancels a line request.
		if (m_IsSpecialS) {
			item = new Item (ItemType.Special, -1);
			m_IsSpecialS = false;
		} 
		else if (m_IsCorss) {
			ItemType mType = (ItemType)m_nCheckCrossColor;
			if(mType == ItemType.blue)
				item = new Item (ItemType.bcross, -1);
			else if(mType == ItemType.green)
				item = new Item (ItemType.gcross, -1);
			else if(mType == ItemType.purple)
				item = new Item (ItemType.pcross, -1);
			else if(mType == ItemType.red)
				item = new Item (ItemType.rcross, -1);
			else if(mType == ItemType.yellow)
				item = new Item (ItemType.ycross, -1);
			else if(mType == ItemType.orange)
				item = new Item (ItemType.ocross, -1);
			else
				item = new Item (type, -1);

			m_nCheckCrossColor = -1;
			m_nSpecial = 0;
		}else if (m_nSpecial != 0) {
			if(m_nColor == 1) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hbline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vbline, -1);
			}else if(m_nColor == 2) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hgline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vgline, -1);
			}else if(m_nColor == 3) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hpline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vpline, -1);
			}else if(m_nColor == 4) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hrline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vrline, -1);
			}else if(m_nColor == 5) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.hyline, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.vyline, -1);
			}else if(m_nColor == 6) {
				if (m_nSpecial == 1)
					item = new Item (ItemType.holine, -1);
				else if(m_nSpecial == 2)
					item = new Item (ItemType.voline, -1);
			}else {
				item = new Item (type, -1); 
			}

			m_nSpecial = 0;
			m_nColor = 0;
		} else {

			// Queue consumption works as in GenItem.
			int nSpecialCnts = GamePlay.Instance.m_nSpecialItems.Count;
			if (nSpecialCnts != 0 && isFind) {
				int specialtype =  GamePlay.Instance.m_nSpecialItems[0];
				if(specialtype > (int)ItemType.voline)	m_IsCorss = true;
				else					m_nSpecial = 1;
				
				GamePlay.Instance.m_nSpecialItems.RemoveAt(0);
			}			
			m_nCheckCrossColor = -1;
			// nRateCnt is the Item's second argument: 0 on this branch unless a boom roll
			// succeeds, while the other branches pass -1.
			int nRateCnt = 0;
			if(square.type == SquareType.blockitem_start || square.type == SquareType.blockitem_start2)
			{
				// Random.Range(0, 100) yields 0 to 99, so a rate of 15 turns the pick into a block
				// 15 times in 100.
				if(GamePlay.Instance.m_blockitemrate != 0)
				{
					int nRandom = UnityEngine.Random.Range(0, 100);
					if(nRandom < GamePlay.Instance.m_blockitemrate)
					{
						type = ItemType.block;
					}
				}
			}
			else if(square.type == SquareType.boomitem_start || square.type == SquareType.boomitem_start2 || square.type == SquareType.boomitem_start456)
			{
				// Boom rolls are skipped once the game has ended, or when the win and mission
				// checks both pass, and only types below 6 can carry one. A success plays the
				// start animation on the square's first block object, so these squares need one
				// with an Animation child.
				if(!GamePlay.Instance.IsEnd)
				{
					if(!(MissionManager.Instance.IsWin() && GamePlay.Instance.IsCheckMission()))
					{
						if((int)type < 6)
						{
							if(GamePlay.Instance.m_boomitemrate != 0)
							{
								int nRandom = UnityEngine.Random.Range(0, 100);
								if(nRandom < GamePlay.Instance.m_boomitemrate)
								{
									square.blockObjects[0].GetComponentInChildren<Animation>().Play("Item9MissionStart");
									nRateCnt = GamePlay.Instance.m_boomitemcnt;
								}
							}
						}
					}
				}
			}
			item = new Item (type, nRateCnt); 


			// Counting vaccines here feeds the filter at the top: once m_nowVaccineCnt1 reaches
			// m_VaccineCnt1, blue vaccines stop being offered.
			if(GamePlay.Instance.nMission1 == (int)MissionManager.InGameTargetType.itemToDrop3 || 
			   GamePlay.Instance.nMission2 == (int)MissionManager.InGameTargetType.itemToDrop3 || 
			   GamePlay.Instance.nMission3 == (int)MissionManager.InGameTargetType.itemToDrop3)
			{
				if (item.type == ItemType.VaccineBlue) 
				{
					m_nVaccineCnt1++;
					m_nowVaccineCnt1++;
				}
			}

			if(GamePlay.Instance.nMission1 == (int)MissionManager.InGameTargetType.itemToDrop4 || 
			   GamePlay.Instance.nMission2 == (int)MissionManager.InGameTargetType.itemToDrop4 || 
			   GamePlay.Instance.nMission3 == (int)MissionManager.InGameTargetType.itemToDrop4)
			{
				if (item.type == ItemType.VaccineRed) 
				{
					m_nVaccineCnt2++;
					m_nowVaccineCnt2++;
				}
			}
		}
		
		// The clamp bounds the spawn height: with maxRow 9, an nCnt of 12 becomes 9 and the item
		// starts 9 * Square.SIZE above the square.
		if (nCnt > maxRow) {
			nCnt = maxRow;
		}
		
		int ny = Square.SIZE * nCnt;

		Vector3 v3 = new Vector3 (square.PositionX, square.PositionY + ny, square.PositionZ);
		item.SetPosition (v3);
		return item;
	}

	//스테이지 번호 변경 시 여기 수정하세요
	private bool Is45Stage()
	{
		// Returns true only for the stage indices listed; every other stage gives false.
		bool result = false;
		int nStage = MyInfo.Instance.m_nStage;
		if( nStage == 284 || nStage == 17 || nStage == 18 || nStage == 23 || 
		   nStage == 130 || nStage == 232 || nStage == 245 || nStage == 248 || nStage == 261 || nStage == 281 || nStage == 294 || nStage == 310 ||
		   nStage == 6 || nStage == 16 || nStage == 123 || nStage == 277	|| 
		   nStage == 292 || nStage == 297)
		{
			result = true;
		}

		return result;
	}

	/// <summary>
	/// Converts a grid position to its row-major index in squares, or returns null outside rows 0
	/// to maxRow - 1 and columns 0 to maxCol - 1. Example: with maxCol 9, row 2 and col 3 give
	/// index 21.
	/// </summary>
	public Square GetSquare (int row, int col)
	{
		if (row <= -1 || col <= -1 || row >= maxRow || col >= maxCol) {
			return null;
		}
		return squares [row * maxCol + col];
	}
}
