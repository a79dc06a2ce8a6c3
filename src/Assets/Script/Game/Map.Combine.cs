/*
 * Finds runs of three or more same-type items along the board's rows and then its columns, turns
 * each run into a Combine tagged with the special item it should leave, and either starts removing
 * the runs or hands the list back. For each item type the row pass runs first and marks its short
 * runs as cross candidates. A later column run that shares an item with one of them takes the
 * pair's reward as a cross special, passed through the IsCrossIng field. Special pieces inside
 * runs are sorted by their defaultImage suffix for CheckRemoveCombine, and FindNextMove searches
 * for one line-making swap.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Map을 구성하는 스크립트.
/// </summary>
public partial class Map : MonoBehaviour
{
    /// <summary>
    /// Checks the combine.
    /// </summary>
    /// <returns><c>true</c>, if combine was checked, <c>false</c> otherwise.</returns>
    public bool CheckCombine()
    {
        // Nothing sets this after here, so the method returns false on every path that found no
        // match.
        bool isCheckCombine = false;

        // Holds every run found, from rows and columns and for all item types; the same item can
        // sit in a row combine and in a column combine at the same time.
        List<Combine> combines = new List<Combine>();
        // Special pieces met inside runs, split by the part of defaultImage after '-'. The three
        // lists are shared by all item types and both passes, and each holds a given item once,
        // compared by reference.
        List<Item> subCombinesBomb = new List<Item>();
        
        // subCombinesLineRow takes pieces whose suffix is "Hor" and subCombinesLineCol those whose
        // suffix is "Ver"; neither is cleared between runs.
        List<Item> subCombinesLineRow = new List<Item>();
        List<Item> subCombinesLineCol = new List<Item>();
        
        // Field shared with the column pass below. It is set when a column run overlaps a row
        // cross candidate and cleared again in the same flush, so it starts each call false.
        IsCrossIng = false;
       
        // One full row pass and one full column pass for each ItemType, counted by the number of
        // its names. A run only grows with items whose type, cast to int, equals i, so an ItemType
        // whose value falls outside 0 to count-1 never forms a run.
        for (int i = 0; i < Enum.GetNames(typeof(ItemType)).Length; i++)
        {
            // Reset for each type and set true just before each row combine is built, so every row
            // combine of this type under five items is tagged as a cross candidate.
            bool isCrossCombine = false;

            // Row pass: walks each row left to right, holding the current run of type i in
            // subCombines.
            for (int row = 0; row < maxRow; row++)
            {
                // A fresh list per row, so a run never carries over from the end of one row to the
                // start of the next.
                List<Item>  subCombines = new List<Item>();
                for (int col = 0; col < maxCol; col++)
                {
                    // Every square in range is read here, whether or not it holds an item of type
                    // i.
                    Square square = GetSquare(row, col);

                    // A square whose item can't move out ends the current run without joining it;
                    // the run is flushed here if it already holds three or more.
                    if (!square.CanMoveItemOut())
                    {
                        // Fewer than three pending items make no combine and are dropped by the
                        // Clear below.
                        if (3 <= subCombines.Count)
                        {
                            // Set before the combine is built, so the isCross value assigned below
                            // is true for this run.
                            isCrossCombine = true;

                            // Sorting of special pieces reads itemObject of only the first item;
                            // when that is null the whole run skips sorting but still becomes a
                            // combine.
                            if (null != subCombines[0].itemObject)
                            {
                                for (int j = 0; j < subCombines.Count; j++)
                                {
                                	// Only the second part of the split is read, so a name such as
                                	// "x-Hor" counts as a row line piece while a name with no '-'
                                	// counts as none.
                                	string[] cacheItemType = subCombines[j].defaultImage.Split('-');
                                	
                                    // Items on glass squares are left out of the special lists but
                                    // stay in the run and in its combine.
                                    if (subCombines[j].staySquare.IsGlassType())
                                    {
                                        continue;
                                    }
                                    
                                	// A name with a single part has no suffix and is not a special
                                	// piece.
                                	if( cacheItemType.Length > 1 ) 
                                	{
	                                    // The comparison is ordinal and exact, so "cross" in lower
	                                    // case would not match.
	                                    if (cacheItemType[1].CompareTo("Cross") == 0)
	                                    {
	                                        // The reference test keeps a piece from being added
	                                        // twice when it belongs to a row run and a column run.
	                                        if (!subCombinesBomb.Exists(delegate(Item value) { return value == subCombines[j]; }))
	                                        	subCombinesBomb.Add(subCombines[j]);
	                                    }
	                                    else if (cacheItemType[1].CompareTo("Hor") == 0)
	                                    {
	                                        // Row line pieces found here are fired later by
	                                        // CheckRemoveCombine through m_nRaw.
	                                        if (!subCombinesLineRow.Exists(delegate(Item value) { return value == subCombines[j]; }))
	                                        	subCombinesLineRow.Add(subCombines[j]);
	                                    }
	                                    else if (cacheItemType[1].CompareTo("Ver") == 0)
	                                    {	
	                                        // Column line pieces found here are fired later
	                                        // through m_nCol.
	                                        if (!subCombinesLineCol.Exists(delegate(Item value) { return value == subCombines[j]; }))
	                                        	subCombinesLineCol.Add(subCombines[j]);
	                                    }
                                	}
                                }
                            }

                            // A new combine is made for each flushed run, even when it earns no
                            // special.
                            Combine combine = new Combine();
                            combine.AddItems(subCombines);
                            // isCrossCombine was just set true, so this combine is a cross
                            // candidate for the column pass unless the size check below clears it.
                            combine.isCross = isCrossCombine;

                            // Size picks the reward. Example: a row run of 5 becomes SPECIAL_BOMB
                            // with isCross false, so no column run can turn it into a cross. A run
                            // of 4 keeps isCross true with SPECIAL_HORIZONTAL until a column run
                            // overlaps it.
                            if (5 <= subCombines.Count)
                            {
                                combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_BOMB;
                                combine.isCross = false;
                            }
                            else if (subCombines.Count == 4)
                            {
                                combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_HORIZONTAL;
                                // specialcolor holds the type of the run's first item cast to int;
                                // a bomb or a plain run of three gets no colour set here.
                                combine.specialcolor = (int)subCombines[0].type;
                            }
                            else
                                combine.specialtype = (int)Item.TYPE_SPECIAL.NONE_SPECIAL;

                            // Added even at NONE_SPECIAL, so a plain run of three still counts as
                            // a match.
                            combines.Add(combine);
                        }

                        // Cleared after every blocked square, whether or not a combine was made.
                        subCombines.Clear();
                    
                    }
                    else
                    {
                        // Only items of the scanned type extend the run. An item of type i whose
                        // isNotChangeitem2() is true is left out, but because its type is i it
                        // does not end the run either, so the items on both sides of it join one
                        // run.
                        if ((int)square.item.type == i)
                        {
                            if(! square.item.isNotChangeitem2 ())
                                subCombines.Add(square.item);
                        }
                        // The run ends on a different type or at the last column. In the
                        // last-column case the item of type i was already added just above, so it
                        // counts: with maxCol 6 and type i at columns 3 to 5, all three are added
                        // and then flushed as one run.
                        if ((int)square.item.type != i || col == (maxCol - 1))
                        {
                            // Same flush as for a blocked square: sort the special pieces, then
                            // build a combine sized by the count.
                            if (3 <= subCombines.Count)
                            {
                                // Set on this flush too, so row combines built at a type change
                                // are cross candidates just like those built at a blocked square.
                                isCrossCombine = true;

                                // The null test again reads only the first item of the run.
                                if (null != subCombines[0].itemObject)
                                {
                                    for (int j = 0; j < subCombines.Count; j++)
                                    {
                                        // The split runs before the glass check, so every item's
                                        // defaultImage is read even when the item is then skipped.
                                        string[] cacheItemType = subCombines[j].defaultImage.Split('-');
                                        if (subCombines[j].staySquare.IsGlassType())
                                        {
                                            continue;
                                        }
                                        
                                        if( cacheItemType.Length > 1 )
                                        {
	                                        if (cacheItemType[1].CompareTo("Cross") == 0)
	                                        {
	                                            if (!subCombinesBomb.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                        	subCombinesBomb.Add(subCombines[j]);
	                                        }
	                                        else if (cacheItemType[1].CompareTo("Hor") == 0)
	                                        {
	                                            if (!subCombinesLineRow.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                        	subCombinesLineRow.Add(subCombines[j]);
	                                        }
	                                        else if (cacheItemType[1].CompareTo("Ver") == 0)
	                                        {
	                                            if (!subCombinesLineCol.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                        	subCombinesLineCol.Add(subCombines[j]);
	                                        }
                                        }
                                    }
                                }

                                // Built and tagged exactly as in the blocked-square flush.
                                Combine combine = new Combine();
                                combine.AddItems(subCombines);
                                combine.isCross = isCrossCombine;

                                // Five or more always outranks four here, since it is tested
                                // first.
                                if (5 <= subCombines.Count)
                                {
                                    combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_BOMB;
                                    combine.isCross = false;
                                }
                                else if (4 == subCombines.Count)
                                {
                                    // Four in a row yields SPECIAL_HORIZONTAL here; the column
                                    // pass gives SPECIAL_VERTICAL for four.
                                    combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_HORIZONTAL;
                                    combine.specialcolor = (int)subCombines[0].type;
                                }
                                else
                                    combine.specialtype = (int)Item.TYPE_SPECIAL.NONE_SPECIAL;

                                combines.Add(combine);
                            }

                            // Reached only when the run ended; an item of type i in mid-row leaves
                            // the run growing.
                            subCombines.Clear();
                        }
                    }
                }
            }

            // Column pass for the same type i, walking each column top to bottom. Every row
            // combine of this type already exists when its crossing columns are checked.
            for (int col = 0; col < maxCol; col++)
            {
                // A new list per column, so a run never carries over into the next column.
                List<Item> subCombines = new List<Item>();
                for (int row = 0; row < maxRow; row++)
                {
                    // The same squares as the row pass, read in column order.
                    Square square = GetSquare(row, col);

                    // A blocked square ends the column run, as in the row pass.
                    if (!square.CanMoveItemOut())
                    {
                        if (3 <= subCombines.Count)
                        {
                            // Looks for the first cross candidate that shares a square with this
                            // column run. Combines whose isCross is false, such as row runs of
                            // five or more, are skipped.
                            for (int j = 0; j < combines.Count; j++)
                            {
                                if (combines[j].isCross)
                                {
                                    // Compares the squares of the first three items on each side,
                                    // read through itemObject.itemScript.staySquare, and also
                                    // tests whether any item of the candidate is in this run. Both
                                    // runs hold at least three items, so indexes 0 to 2 are in
                                    // range. Example: a row at (2,1),(2,2),(2,3) and a column at
                                    // (2,3),(3,3),(4,3) match on items[2] against subCombines[0].
                                    if (combines[j].items[0].itemObject.itemScript.staySquare.row == subCombines[0].itemObject.itemScript.staySquare.row && combines[j].items[0].itemObject.itemScript.staySquare.col == subCombines[0].itemObject.itemScript.staySquare.col
                                        || combines[j].items[0].itemObject.itemScript.staySquare.row == subCombines[1].itemObject.itemScript.staySquare.row && combines[j].items[0].itemObject.itemScript.staySquare.col == subCombines[1].itemObject.itemScript.staySquare.col
                                        || combines[j].items[0].itemObject.itemScript.staySquare.row == subCombines[2].itemObject.itemScript.staySquare.row && combines[j].items[0].itemObject.itemScript.staySquare.col == subCombines[2].itemObject.itemScript.staySquare.col
                                        || combines[j].items[1].itemObject.itemScript.staySquare.row == subCombines[0].itemObject.itemScript.staySquare.row && combines[j].items[1].itemObject.itemScript.staySquare.col == subCombines[0].itemObject.itemScript.staySquare.col
                                        || combines[j].items[1].itemObject.itemScript.staySquare.row == subCombines[1].itemObject.itemScript.staySquare.row && combines[j].items[1].itemObject.itemScript.staySquare.col == subCombines[1].itemObject.itemScript.staySquare.col
                                        || combines[j].items[1].itemObject.itemScript.staySquare.row == subCombines[2].itemObject.itemScript.staySquare.row && combines[j].items[1].itemObject.itemScript.staySquare.col == subCombines[2].itemObject.itemScript.staySquare.col
                                        || combines[j].items[2].itemObject.itemScript.staySquare.row == subCombines[0].itemObject.itemScript.staySquare.row && combines[j].items[2].itemObject.itemScript.staySquare.col == subCombines[0].itemObject.itemScript.staySquare.col
                                        || combines[j].items[2].itemObject.itemScript.staySquare.row == subCombines[1].itemObject.itemScript.staySquare.row && combines[j].items[2].itemObject.itemScript.staySquare.col == subCombines[1].itemObject.itemScript.staySquare.col
                                        || combines[j].items.Exists(subCombines.Contains)
                                        || combines[j].items[2].itemObject.itemScript.staySquare.row == subCombines[2].itemObject.itemScript.staySquare.row && combines[j].items[2].itemObject.itemScript.staySquare.col == subCombines[2].itemObject.itemScript.staySquare.col)
                                    {
                                        // The row combine gives up its cross tag and its reward,
                                        // and IsCrossIng passes that reward to the column combine
                                        // built below. The break means one column run absorbs at
                                        // most one row combine.
                                        combines[j].isCross = false;
                                        combines[j].specialtype = (int)Item.TYPE_SPECIAL.NONE_SPECIAL;
                                        IsCrossIng = true;
                                        break;
                                    }


                                }
                            }

                            // Special pieces in the column run go into the same shared lists; an
                            // item already added by its row run is not added again.
                            if (null != subCombines[0].itemObject)
                            {
                                for (int j = 0; j < subCombines.Count; j++)
                                {
                                	// Same suffix rule as the row pass.
                                	string[] cacheItemType = subCombines[j].defaultImage.Split('-');
                                	
                                    // Glass-square items again stay in the run but out of the
                                    // special lists.
                                    if (subCombines[j].staySquare.IsGlassType())
                                    {
                                        continue;
                                    }
                                    
                                	if( cacheItemType.Length > 1 )
                                	{
	                                    if (cacheItemType[1].CompareTo("Cross") == 0)
	                                    {
	                                        if (!subCombinesBomb.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                    	subCombinesBomb.Add(subCombines[j]);
	                                    }
	                                    else if (cacheItemType[1].CompareTo("Hor") == 0)
	                                    {
	                                        if (!subCombinesLineRow.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                    	subCombinesLineRow.Add(subCombines[j]);
	                                    }
	                                    else if (cacheItemType[1].CompareTo("Ver") == 0)
	                                    {
	                                        if (!subCombinesLineCol.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                    	subCombinesLineCol.Add(subCombines[j]);
	                                    }
                                	}
                                }
                            }

                            // isCross is not assigned for a column combine, so it keeps whatever
                            // value a new Combine starts with.
                            Combine combine = new Combine();
                            combine.AddItems(subCombines);

                            // The order matters: five or more wins over a cross, and both of these
                            // branches clear IsCrossIng, so the flag never carries into the next
                            // run.
                            if (5 <= subCombines.Count)
                            {
                                combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_BOMB;
                                IsCrossIng = false;
                            }
                            else if (IsCrossIng)
                            {
                                // Continuing the example above, the column of three that
                                // overlapped the row becomes SPECIAL_CROSS in the run's colour,
                                // while the row combine was set to NONE_SPECIAL.
                                IsCrossIng = false;
                                combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_CROSS;
                                combine.specialcolor = (int)subCombines[0].type;
                            }
                            else if (4 == subCombines.Count)
                            {
                                // Four in a column with no overlap gives SPECIAL_VERTICAL.
                                combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_VERTICAL;
                                combine.specialcolor = (int)subCombines[0].type;
                            }
                            else
                                combine.specialtype = (int)Item.TYPE_SPECIAL.NONE_SPECIAL;

                            // The column combine is added after the row combines it was tested
                            // against, so it is not compared with itself.
                            combines.Add(combine);
                        }

                        // A run shorter than three leaves IsCrossIng untouched, since the flag is
                        // only set inside a flush of three or more.
                        subCombines.Clear();
                    }
                    else
                    {
                        // Same growth rule as the row pass, now down the column.
                        if ((int)square.item.type == i)
                        {
                            // An item whose isNotChangeitem2() is true is again left out without
                            // ending the run.
                            if(! square.item.isNotChangeitem2 ())
                                subCombines.Add(square.item);
                        }
                        // Ends on a type change or at the last row; an item of type i on the last
                        // row was already added above.
                        if ((int)square.item.type != i || row == (maxRow - 1))
                        {
                            if (3 <= subCombines.Count)
                            {
                                // Same overlap search as the blocked-square flush of the column
                                // pass.
                                for (int j = 0; j < combines.Count; j++)
                                {
                                    if (combines[j].isCross)
                                    {
                                        if (combines[j].items[0].itemObject.itemScript.staySquare.row == subCombines[0].itemObject.itemScript.staySquare.row && combines[j].items[0].itemObject.itemScript.staySquare.col == subCombines[0].itemObject.itemScript.staySquare.col
                                            || combines[j].items[0].itemObject.itemScript.staySquare.row == subCombines[1].itemObject.itemScript.staySquare.row && combines[j].items[0].itemObject.itemScript.staySquare.col == subCombines[1].itemObject.itemScript.staySquare.col
                                            || combines[j].items[0].itemObject.itemScript.staySquare.row == subCombines[2].itemObject.itemScript.staySquare.row && combines[j].items[0].itemObject.itemScript.staySquare.col == subCombines[2].itemObject.itemScript.staySquare.col
                                            || combines[j].items[1].itemObject.itemScript.staySquare.row == subCombines[0].itemObject.itemScript.staySquare.row && combines[j].items[1].itemObject.itemScript.staySquare.col == subCombines[0].itemObject.itemScript.staySquare.col
                                            || combines[j].items[1].itemObject.itemScript.staySquare.row == subCombines[1].itemObject.itemScript.staySquare.row && combines[j].items[1].itemObject.itemScript.staySquare.col == subCombines[1].itemObject.itemScript.staySquare.col
                                            || combines[j].items[1].itemObject.itemScript.staySquare.row == subCombines[2].itemObject.itemScript.staySquare.row && combines[j].items[1].itemObject.itemScript.staySquare.col == subCombines[2].itemObject.itemScript.staySquare.col
                                            || combines[j].items[2].itemObject.itemScript.staySquare.row == subCombines[0].itemObject.itemScript.staySquare.row && combines[j].items[2].itemObject.itemScript.staySquare.col == subCombines[0].itemObject.itemScript.staySquare.col
                                            || combines[j].items[2].itemObject.itemScript.staySquare.row == subCombines[1].itemObject.itemScript.staySquare.row && combines[j].items[2].itemObject.itemScript.staySquare.col == subCombines[1].itemObject.itemScript.staySquare.col
                                            || combines[j].items.Exists(subCombines.Contains)
                                            || combines[j].items[2].itemObject.itemScript.staySquare.row == subCombines[2].itemObject.itemScript.staySquare.row && combines[j].items[2].itemObject.itemScript.staySquare.col == subCombines[2].itemObject.itemScript.staySquare.col)
                                        {
                                            // Same hand-over: the row candidate is cleared and the
                                            // reward moves to this column run.
                                            combines[j].isCross = false;
                                            combines[j].specialtype = (int)Item.TYPE_SPECIAL.NONE_SPECIAL;
                                            IsCrossIng = true;
                                            break;
                                        }
                                    }
                                }

                                // Sorting runs after the overlap search, so the shared lists are
                                // filled the same way whether or not a cross was found.
                                if (null != subCombines[0].itemObject)
                                {
                                    for (int j = 0; j < subCombines.Count; j++)
                                    {
                                    	string[] cacheItemType = subCombines[j].defaultImage.Split('-');
                                    	
                                        if (subCombines[j].staySquare.IsGlassType())
                                        {
                                            continue;
                                        }
                                        
 
                                    	if( cacheItemType.Length > 1 )
                                    	{
	                                        if (cacheItemType[1].CompareTo("Cross") == 0)
	                                        {
	                                            if (!subCombinesBomb.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                        	subCombinesBomb.Add(subCombines[j]);
	                                        }
	                                        else if (cacheItemType[1].CompareTo("Hor") == 0)
	                                        {
	                                            if (!subCombinesLineRow.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                        	subCombinesLineRow.Add(subCombines[j]);
	                                        }
	                                        else if (cacheItemType[1].CompareTo("Ver") == 0)
	                                        {
	                                            if (!subCombinesLineCol.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                        	subCombinesLineCol.Add(subCombines[j]);
	                                        }
                                    	}
                                    }
                                }

                                Combine combine = new Combine();
                                combine.AddItems(subCombines);

                                // A column of five or more over a row candidate: the row combine
                                // was set to NONE_SPECIAL above and this one becomes SPECIAL_BOMB.
                                if (5 <= subCombines.Count)
                                {
                                    combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_BOMB;
                                    IsCrossIng = false;
                                }
                                else if (IsCrossIng)
                                {
                                    // Cleared before the next run of this or any later type is
                                    // flushed.
                                    IsCrossIng = false;

                                    combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_CROSS;
                                    combine.specialcolor = (int)subCombines[0].type;
                                }
                                else if (4 == subCombines.Count)
                                {
                                    combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_VERTICAL;
                                    combine.specialcolor = (int)subCombines[0].type;
                                }
                                else
                                    combine.specialtype = (int)Item.TYPE_SPECIAL.NONE_SPECIAL;

                                // Added whatever its reward, as in the other flushes.
                                combines.Add(combine);
                            }

                            subCombines.Clear();
                        }
                    }

                }
            }
        }

        // Any combine, even three with no special, sends the board to CheckRemoveCombine and
        // returns true.
        if (combines.Count > 0)
        {
            // The special lists are passed on only here, so pieces found in runs are fired only on
            // this path.
            CheckRemoveCombine(combines, subCombinesBomb, subCombinesLineRow, subCombinesLineCol);
            return true;
        }

        // No match: the selected item, the line-effect and swap-line flags and the stored
        // positions are all reset, the positions to -1.
        GamePlay.Instance.selectedItem = null;
        m_IsSpecialLineFx = false;
        IsSwapLineBomb = false;
        m_nRaw = -1;
        m_nCol = -1;
        // These four are written through Instance rather than directly on this object.
        Instance.m_nTargetRaw = -1;
        Instance.m_nTargetCol = -1;
        Instance.m_nStayRaw = -1;
        Instance.m_nStayCol = -1;
      
        // Always false at this point.
        return isCheckCombine;
    }
    
    /// <summary>
    /// Runs the same row and column scan as CheckCombine and returns the combines instead of
    /// removing them. IsCrossIng and each combine's specialtype, isCross and specialcolor are set
    /// exactly as there.
    /// </summary>
    public List<Combine> IsCheckCombineforGenItem()
    {
        // Returned to the caller; empty when no run of three exists for any type.
        List<Combine> combines = new List<Combine>();
        List<Item> subCombinesBomb = new List<Item>();
        
        List<Item> subCombinesLineRow = new List<Item>();
        List<Item> subCombinesLineCol = new List<Item>();
        
        // Cleared at the start, as in CheckCombine, because the column pass reads it only after
        // setting it within the same flush.
        IsCrossIng = false;
       
        // One row pass and one column pass per ItemType, with the same rule that the type's int
        // value must equal i.
        for (int i = 0; i < Enum.GetNames(typeof(ItemType)).Length; i++)
        {
            bool isCrossCombine = false;

            // Row pass, left to right, with a fresh run per row.
            for (int row = 0; row < maxRow; row++)
            {
                List<Item>  subCombines = new List<Item>();
                for (int col = 0; col < maxCol; col++)
                {
                    Square square = GetSquare(row, col);

                    // A blocked square ends the run, and three or more are flushed.
                    if (!square.CanMoveItemOut())
                    {
                        if (3 <= subCombines.Count)
                        {
                            // Marks this row run as a cross candidate for the column pass.
                            isCrossCombine = true;

                            if (null != subCombines[0].itemObject)
                            {
                                for (int j = 0; j < subCombines.Count; j++)
                                {
                                	string[] cacheItemType = subCombines[j].defaultImage.Split('-');
                                	
                                    if (subCombines[j].staySquare.IsGlassType())
                                    {
                                        continue;
                                    }
                                    
                                	if( cacheItemType.Length > 1 ) 
                                	{
	                                    if (cacheItemType[1].CompareTo("Cross") == 0)
	                                    {
	                                        if (!subCombinesBomb.Exists(delegate(Item value) { return value == subCombines[j]; }))
	                                        	subCombinesBomb.Add(subCombines[j]);
	                                    }
	                                    else if (cacheItemType[1].CompareTo("Hor") == 0)
	                                    {
	                                        if (!subCombinesLineRow.Exists(delegate(Item value) { return value == subCombines[j]; }))
	                                        	subCombinesLineRow.Add(subCombines[j]);
	                                    }
	                                    else if (cacheItemType[1].CompareTo("Ver") == 0)
	                                    {	
	                                        if (!subCombinesLineCol.Exists(delegate(Item value) { return value == subCombines[j]; }))
	                                        	subCombinesLineCol.Add(subCombines[j]);
	                                    }
                                	}
                                }
                            }

                            // Same sizing as CheckCombine: five or more gives a bomb with no cross
                            // tag, four gives SPECIAL_HORIZONTAL, three gives none.
                            Combine combine = new Combine();
                            combine.AddItems(subCombines);
                            combine.isCross = isCrossCombine;

                            if (5 <= subCombines.Count)
                            {
                                combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_BOMB;
                                combine.isCross = false;
                            }
                            else if (subCombines.Count == 4)
                            {
                                combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_HORIZONTAL;
                                combine.specialcolor = (int)subCombines[0].type;
                            }
                            else
                                combine.specialtype = (int)Item.TYPE_SPECIAL.NONE_SPECIAL;

                            combines.Add(combine);
                        }

                        subCombines.Clear();
                    
                    }
                    else
                    {
                        // An item of type i with isNotChangeitem2() true is skipped without ending
                        // the run.
                        if ((int)square.item.type == i)
                        {
                            if(! square.item.isNotChangeitem2 ())
                                subCombines.Add(square.item);
                        }
                        // Flush on a type change or at the last column, after the last item has
                        // been added.
                        if ((int)square.item.type != i || col == (maxCol - 1))
                        {
                            if (3 <= subCombines.Count)
                            {
                                isCrossCombine = true;

                                if (null != subCombines[0].itemObject)
                                {
                                    for (int j = 0; j < subCombines.Count; j++)
                                    {
                                        string[] cacheItemType = subCombines[j].defaultImage.Split('-');
                                        if (subCombines[j].staySquare.IsGlassType())
                                        {
                                            continue;
                                        }
                                        
                                        if( cacheItemType.Length > 1 )
                                        {
	                                        if (cacheItemType[1].CompareTo("Cross") == 0)
	                                        {
	                                            if (!subCombinesBomb.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                        	subCombinesBomb.Add(subCombines[j]);
	                                        }
	                                        else if (cacheItemType[1].CompareTo("Hor") == 0)
	                                        {
	                                            if (!subCombinesLineRow.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                        	subCombinesLineRow.Add(subCombines[j]);
	                                        }
	                                        else if (cacheItemType[1].CompareTo("Ver") == 0)
	                                        {
	                                            if (!subCombinesLineCol.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                        	subCombinesLineCol.Add(subCombines[j]);
	                                        }
                                        }
                                    }
                                }

                                Combine combine = new Combine();
                                combine.AddItems(subCombines);
                                combine.isCross = isCrossCombine;

                                if (5 <= subCombines.Count)
                                {
                                    combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_BOMB;
                                    combine.isCross = false;
                                }
                                else if (4 == subCombines.Count)
                                {
                                    combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_HORIZONTAL;
                                    combine.specialcolor = (int)subCombines[0].type;
                                }
                                else
                                    combine.specialtype = (int)Item.TYPE_SPECIAL.NONE_SPECIAL;

                                combines.Add(combine);
                            }

                            subCombines.Clear();
                        }
                    }

                }
            }

            // Column pass for type i, top to bottom, run after all rows so every row candidate
            // exists.
            for (int col = 0; col < maxCol; col++)
            {
                List<Item> subCombines = new List<Item>();
                for (int row = 0; row < maxRow; row++)
                {
                    Square square = GetSquare(row, col);

                    if (!square.CanMoveItemOut())
                    {
                        if (3 <= subCombines.Count)
                        {
                            for (int j = 0; j < combines.Count; j++)
                            {
                                if (combines[j].isCross)
                                {
                                    // Same overlap test on the first three squares of each side,
                                    // plus the membership test on the candidate's items.
                                    if (combines[j].items[0].itemObject.itemScript.staySquare.row == subCombines[0].itemObject.itemScript.staySquare.row && combines[j].items[0].itemObject.itemScript.staySquare.col == subCombines[0].itemObject.itemScript.staySquare.col
                                        || combines[j].items[0].itemObject.itemScript.staySquare.row == subCombines[1].itemObject.itemScript.staySquare.row && combines[j].items[0].itemObject.itemScript.staySquare.col == subCombines[1].itemObject.itemScript.staySquare.col
                                        || combines[j].items[0].itemObject.itemScript.staySquare.row == subCombines[2].itemObject.itemScript.staySquare.row && combines[j].items[0].itemObject.itemScript.staySquare.col == subCombines[2].itemObject.itemScript.staySquare.col
                                        || combines[j].items[1].itemObject.itemScript.staySquare.row == subCombines[0].itemObject.itemScript.staySquare.row && combines[j].items[1].itemObject.itemScript.staySquare.col == subCombines[0].itemObject.itemScript.staySquare.col
                                        || combines[j].items[1].itemObject.itemScript.staySquare.row == subCombines[1].itemObject.itemScript.staySquare.row && combines[j].items[1].itemObject.itemScript.staySquare.col == subCombines[1].itemObject.itemScript.staySquare.col
                                        || combines[j].items[1].itemObject.itemScript.staySquare.row == subCombines[2].itemObject.itemScript.staySquare.row && combines[j].items[1].itemObject.itemScript.staySquare.col == subCombines[2].itemObject.itemScript.staySquare.col
                                        || combines[j].items[2].itemObject.itemScript.staySquare.row == subCombines[0].itemObject.itemScript.staySquare.row && combines[j].items[2].itemObject.itemScript.staySquare.col == subCombines[0].itemObject.itemScript.staySquare.col
                                        || combines[j].items[2].itemObject.itemScript.staySquare.row == subCombines[1].itemObject.itemScript.staySquare.row && combines[j].items[2].itemObject.itemScript.staySquare.col == subCombines[1].itemObject.itemScript.staySquare.col
                                        || combines[j].items.Exists(subCombines.Contains)
                                        || combines[j].items[2].itemObject.itemScript.staySquare.row == subCombines[2].itemObject.itemScript.staySquare.row && combines[j].items[2].itemObject.itemScript.staySquare.col == subCombines[2].itemObject.itemScript.staySquare.col)
                                    {
                                        // The first overlapping row candidate loses its reward,
                                        // and IsCrossIng marks the column run for SPECIAL_CROSS.
                                        combines[j].isCross = false;
                                        combines[j].specialtype = (int)Item.TYPE_SPECIAL.NONE_SPECIAL;
                                        IsCrossIng = true;
                                        break;
                                    }


                                }
                            }

                            if (null != subCombines[0].itemObject)
                            {
                                for (int j = 0; j < subCombines.Count; j++)
                                {
                                	string[] cacheItemType = subCombines[j].defaultImage.Split('-');
                                	
                                    if (subCombines[j].staySquare.IsGlassType())
                                    {
                                        continue;
                                    }
                                    
                                	if( cacheItemType.Length > 1 )
                                	{
	                                    if (cacheItemType[1].CompareTo("Cross") == 0)
	                                    {
	                                        if (!subCombinesBomb.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                    	subCombinesBomb.Add(subCombines[j]);
	                                    }
	                                    else if (cacheItemType[1].CompareTo("Hor") == 0)
	                                    {
	                                        if (!subCombinesLineRow.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                    	subCombinesLineRow.Add(subCombines[j]);
	                                    }
	                                    else if (cacheItemType[1].CompareTo("Ver") == 0)
	                                    {
	                                        if (!subCombinesLineCol.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                    	subCombinesLineCol.Add(subCombines[j]);
	                                    }
                                	}
                                }
                            }

                            Combine combine = new Combine();
                            combine.AddItems(subCombines);

                            // Bomb first, then cross, then four; the first two clear IsCrossIng.
                            if (5 <= subCombines.Count)
                            {
                                combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_BOMB;
                                IsCrossIng = false;
                            }
                            else if (IsCrossIng)
                            {
                                IsCrossIng = false;
                                combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_CROSS;
                                combine.specialcolor = (int)subCombines[0].type;
                            }
                            else if (4 == subCombines.Count)
                            {
                                combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_VERTICAL;
                                combine.specialcolor = (int)subCombines[0].type;
                            }
                            else
                                combine.specialtype = (int)Item.TYPE_SPECIAL.NONE_SPECIAL;

                            combines.Add(combine);
                        }

                        subCombines.Clear();
                    }
                    else
                    {
                        if ((int)square.item.type == i)
                        {
                            if(! square.item.isNotChangeitem2 ())
                                subCombines.Add(square.item);
                        }
                        // Flush on a type change or at the last row.
                        if ((int)square.item.type != i || row == (maxRow - 1))
                        {
                            if (3 <= subCombines.Count)
                            {
                                for (int j = 0; j < combines.Count; j++)
                                {
                                    if (combines[j].isCross)
                                    {
                                        // Identical to the check at the blocked-square flush
                                        // above.
                                        if (combines[j].items[0].itemObject.itemScript.staySquare.row == subCombines[0].itemObject.itemScript.staySquare.row && combines[j].items[0].itemObject.itemScript.staySquare.col == subCombines[0].itemObject.itemScript.staySquare.col
                                            || combines[j].items[0].itemObject.itemScript.staySquare.row == subCombines[1].itemObject.itemScript.staySquare.row && combines[j].items[0].itemObject.itemScript.staySquare.col == subCombines[1].itemObject.itemScript.staySquare.col
                                            || combines[j].items[0].itemObject.itemScript.staySquare.row == subCombines[2].itemObject.itemScript.staySquare.row && combines[j].items[0].itemObject.itemScript.staySquare.col == subCombines[2].itemObject.itemScript.staySquare.col
                                            || combines[j].items[1].itemObject.itemScript.staySquare.row == subCombines[0].itemObject.itemScript.staySquare.row && combines[j].items[1].itemObject.itemScript.staySquare.col == subCombines[0].itemObject.itemScript.staySquare.col
                                            || combines[j].items[1].itemObject.itemScript.staySquare.row == subCombines[1].itemObject.itemScript.staySquare.row && combines[j].items[1].itemObject.itemScript.staySquare.col == subCombines[1].itemObject.itemScript.staySquare.col
                                            || combines[j].items[1].itemObject.itemScript.staySquare.row == subCombines[2].itemObject.itemScript.staySquare.row && combines[j].items[1].itemObject.itemScript.staySquare.col == subCombines[2].itemObject.itemScript.staySquare.col
                                            || combines[j].items[2].itemObject.itemScript.staySquare.row == subCombines[0].itemObject.itemScript.staySquare.row && combines[j].items[2].itemObject.itemScript.staySquare.col == subCombines[0].itemObject.itemScript.staySquare.col
                                            || combines[j].items[2].itemObject.itemScript.staySquare.row == subCombines[1].itemObject.itemScript.staySquare.row && combines[j].items[2].itemObject.itemScript.staySquare.col == subCombines[1].itemObject.itemScript.staySquare.col
                                            || combines[j].items.Exists(subCombines.Contains)
                                            || combines[j].items[2].itemObject.itemScript.staySquare.row == subCombines[2].itemObject.itemScript.staySquare.row && combines[j].items[2].itemObject.itemScript.staySquare.col == subCombines[2].itemObject.itemScript.staySquare.col)
                                        {
                                            combines[j].isCross = false;
                                            combines[j].specialtype = (int)Item.TYPE_SPECIAL.NONE_SPECIAL;
                                            IsCrossIng = true;
                                            break;
                                        }
                                    }
                                }

                                if (null != subCombines[0].itemObject)
                                {
                                    for (int j = 0; j < subCombines.Count; j++)
                                    {
                                    	string[] cacheItemType = subCombines[j].defaultImage.Split('-');
                                    	
                                        if (subCombines[j].staySquare.IsGlassType())
                                        {
                                            continue;
                                        }
                                        
 
                                    	if( cacheItemType.Length > 1 )
                                    	{
	                                        if (cacheItemType[1].CompareTo("Cross") == 0)
	                                        {
	                                            if (!subCombinesBomb.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                        	subCombinesBomb.Add(subCombines[j]);
	                                        }
	                                        else if (cacheItemType[1].CompareTo("Hor") == 0)
	                                        {
	                                            if (!subCombinesLineRow.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                        	subCombinesLineRow.Add(subCombines[j]);
	                                        }
	                                        else if (cacheItemType[1].CompareTo("Ver") == 0)
	                                        {
	                                            if (!subCombinesLineCol.Exists(delegate(Item value) { return value == subCombines[j]; }))
		                                        	subCombinesLineCol.Add(subCombines[j]);
	                                        }
                                    	}
                                    }
                                }

                                Combine combine = new Combine();
                                combine.AddItems(subCombines);

                                // A long column wins a bomb even when it overlapped a row
                                // candidate, whose reward was already cleared.
                                if (5 <= subCombines.Count)
                                {
                                    combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_BOMB;
                                    IsCrossIng = false;
                                }
                                else if (IsCrossIng)
                                {
                                    IsCrossIng = false;

                                    combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_CROSS;
                                    combine.specialcolor = (int)subCombines[0].type;
                                }
                                else if (4 == subCombines.Count)
                                {
                                    combine.specialtype = (int)Item.TYPE_SPECIAL.SPECIAL_VERTICAL;
                                    combine.specialcolor = (int)subCombines[0].type;
                                }
                                else
                                    combine.specialtype = (int)Item.TYPE_SPECIAL.NONE_SPECIAL;

                                combines.Add(combine);
                            }

                            subCombines.Clear();
                        }
                    }

                }
            }
        }

        // A non-empty list is returned as it is; nothing here starts removal or fires special
        // pieces.
        if (combines.Count > 0)
        {
            return combines;
        }

        // With no match, the selection and position fields are reset just as in CheckCombine, so
        // calling this check also clears them.
        GamePlay.Instance.selectedItem = null;
        m_IsSpecialLineFx = false;
        IsSwapLineBomb = false;
        m_nRaw = -1;
        m_nCol = -1;
        Instance.m_nTargetRaw = -1;
        Instance.m_nTargetCol = -1;
        Instance.m_nStayRaw = -1;
        Instance.m_nStayCol = -1;
      
        // The empty list reaches the caller after the reset.
        return combines;
    }
    
    /// <summary>
    /// Checks the remove combine.
    /// </summary>
    /// <param name="_combines">combines.</param>
    /// <param name="_bombItems">Bomb Item.</param>
    /// <param name="_horLineItems">Horzontal Line Item.</param>
    /// <param name="_verLineItems">Vertical Line Item.</param>
    private void CheckRemoveCombine(List<Combine> _combines, List<Item> _bombItems, List<Item> _horLineItems, List<Item> _verLineItems)
    {
        // Clear empties the list m_combines held before, then the field is pointed at the caller's
        // list; from here m_combines and _combines are the same object.
        m_combines.Clear();
        m_combines = _combines;
        

        // Each bomb piece found in the runs is fired through GamePlay.AreaSpecial with the full
        // combine list before any removal starts.
        for (int i = 0; i < _bombItems.Count; i++)
        {
            GamePlay.Instance.AreaSpecial(_bombItems[i].itemObject, false, true, _combines);
        }
        
        // Row line pieces: each one that is non-null and has a square writes its row into m_nRaw,
        // then LineSpecialBomb runs with the combine list unless IsSwapLineBomb is set.
        for (int i = 0; i < _horLineItems.Count; i++)
        {
            if (_horLineItems[i] != null && _horLineItems[i].staySquare != null)
            {
                // m_nRaw is written even when IsSwapLineBomb skips the call, so after the loop it
                // holds the row of the last valid piece.
                m_nRaw = _horLineItems[i].staySquare.row;
                if (!IsSwapLineBomb)
                {
                  	LineSpecialBomb(_combines);
                }
            }
            else
            {
            }
        }
        // Column line pieces do the same with m_nCol; m_nRaw keeps the last row written above, or
        // its earlier value if there were no row pieces.
        for (int i = 0; i < _verLineItems.Count; i++)
        {
            if (_verLineItems[i] != null && _verLineItems[i].staySquare != null)
            {
                // Written before LineSpecialBomb is called, so the call runs with this column
                // stored in the field.
                m_nCol = _verLineItems[i].staySquare.col;
                
                if (!IsSwapLineBomb)
                {
                    LineSpecialBomb(_combines);
                }
            }
            else
            {
            }
        }
        
        // The hint state is reset in the same call as the match, before the removal coroutine is
        // started.
        GamePlay.Instance.UnHint();
        GamePlay.Instance.isFindHint = false;
        GamePlay.Instance.findHintDelayTime = 0f;
        // Removal runs as a coroutine on this MonoBehaviour, so it can still be in progress when
        // CheckCombine returns true.
        StartCoroutine(RemoveCombines(_combines, false, false, 0f));
    }
    
    /// <summary>
    /// Gets the score.
    /// </summary>
    /// <param name="nCnt">アイテム数</param>
    public int GetScore( int nCnt )
    {
        // The start value of 100 is always overwritten below.
        int	nScore = 100;
        // Four or more earn 120 per item: 4 gives 400 + 80 = 480 and 5 gives 500 + 100 = 600. The
        // math stays exact in integers because nCnt*100*20 is a multiple of 100.
        if( 4 <= nCnt )
        {
            nScore = nCnt * 100 + (nCnt*100)*20/100;	// +20%
        }
        else
        {
            // Fewer than four earn 100 each, so 3 gives 300; zero gives 0 and a negative count
            // gives a negative score, since nothing clamps the input.
            nScore = nCnt*100;
        }

        return nScore;
    }

    /// <summary>
    /// Finds the next move: the items of one swap that makes a line of three.
    /// </summary>
    /// <returns>the moved item and the two it lines up with, or an empty list.</returns>
    public List<Item> FindNextMove()
    {
        // The field is replaced with a new list on each call, so a list returned earlier is not
        // changed by this search.
        nextMoveItems = new List<Item>();

        // Scans row by row, left to right, and returns the first working swap found, so the result
        // is the first in this order.
        for (int row = 0; row < maxRow; row++)
        {
            for (int col = 0; col < maxCol; col++)
            {
                Square square = GetSquare(row, col);
                // A square that can't be swapped is skipped, along with both of its pairs.
                if (!IsSwapItem(square))
                    continue;

                // Only the right and lower neighbours are tried, which covers each adjacent pair
                // once; a neighbour that is null or not swappable is skipped by IsSwapItem.
                Square[] others = { GetSquare(row, col + 1), GetSquare(row + 1, col) };
                foreach (Square other in others)
                {
                    if (!IsSwapItem(other))
                        continue;

                    // First tries moving square's item onto other, with square then holding
                    // other's item; if that lines up nothing, the reverse move is tried.
                    List<Item> line = GetMoveLine(other, square.item, square, other.item);
                    if (line.Count == 0)
                    {
                        line = GetMoveLine(square, other.item, other, square.item);
                        // The reverse move succeeded, so other's item is the one that moves and is
                        // put first.
                        if (line.Count != 0)
                            nextMoveItems.Add(other.item);
                    }
                    else
                    {
                        // The item that moves goes first in the result, followed by the two items
                        // it lines up with.
                        nextMoveItems.Add(square.item);
                    }

                    // nextMoveItems is non-empty only when one of the two tries succeeded, so the
                    // first success returns straight away with three items.
                    if (nextMoveItems.Count != 0)
                    {
                        nextMoveItems.AddRange(line);
                        return nextMoveItems;
                    }
                }
            }
        }
        // Empty when no swap on the board makes a line of three.
        return nextMoveItems;
    }

    // an item the player can swap: not a box, not in glass (a glass item only lines up)
    bool IsSwapItem(Square square)
    {
        // The null check comes first, so a null neighbour fails here before any member is read;
        // block items are never offered as moves.
        return square != null && square.CanMoveItemOut() && !square.IsGlassType() && square.item.type != ItemType.block;
    }

    // the two items that line up with _item once it stands on _square (_from then holds _fromItem)
    List<Item> GetMoveLine(Square _square, Item _item, Square _from, Item _fromItem)
    {
        List<Item> line = new List<Item>();
        // An item whose isNotChangeitem2() is true never forms a line, so a move of it is not
        // offered.
        if (_item.isNotChangeitem2())
            return line;

        // Horizontal first, then vertical; the first direction with two matches wins.
        int[,] dirs = { { 0, 1 }, { 1, 0 } };
        for (int d = 0; d < 2; d++)
        {
            // Each direction starts empty, so matches on a row and on a column are never added
            // together.
            line.Clear();
            // Walks up to two squares on each side, the minus side first, and stops a side at the
            // first null square, blocked square or different type.
            for (int sign = -1; sign <= 1; sign += 2)
            {
                for (int step = 1; step < 3; step++)
                {
                    // The offset is the direction times the step times the sign, so steps 1 and 2
                    // reach the two nearest squares on each side of _square.
                    Square next = GetSquare(_square.row + dirs[d, 0] * step * sign, _square.col + dirs[d, 1] * step * sign);
                    if (next == null || !next.CanMoveItemOut())
                        break;
                    // The square being left is read with the item that will take its place, so the
                    // check sees the board as it would be after the swap.
                    Item nextItem = next == _from ? _fromItem : next.item;
                    // Items are compared by type only; an item on a glass square still counts,
                    // since only IsSwapItem looks at glass.
                    if (nextItem.isNotChangeitem2() || nextItem.type != _item.type)
                        break;
                    line.Add(nextItem);
                }
            }
            // Example: _square at (3,3) holds red after the move, with (3,2) red, (3,1) blue,
            // (3,4) red and (3,5) red. The minus side adds (3,2), the plus side adds (3,4) and
            // (3,5), and the trim keeps (3,2) and (3,4).
            if (line.Count >= 2)
            {
                // Trimmed to two, so the result of FindNextMove always holds three items.
                line.RemoveRange(2, line.Count - 2);
                return line;
            }
        }
        // No direction reached two matches, so an empty list tells the caller this move makes no
        // line.
        line.Clear();
        return line;
    }
}
