/*
 * Clears matched groups from the board, scores them, places special items where a special match
 * was made, and refills the columns afterwards. RemoveCombines is the coroutine entry point. It
 * removes the extra squares it was given, scores the last group, and destroys the groups from last
 * to first while recording where a special should appear. SampleSpecialMake reads those
 * coordinates and flags from shared Map fields (stay, target, cross, bomb and line-special
 * positions) and drops one generated item into an emptied cell. After a short wait, SetEmptyDrop3
 * pulls items toward lower row indices within each column, and OnMakeEmptyDropDown with
 * MakeItemBlock spawns new items in waves. The IsCheckEmptyDrop family and the GetEmptySquare
 * helpers answer questions about the grid without moving items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Map : MonoBehaviour
{
    /// <summary>
    /// Coroutine that empties the combines list in place: each group is destroyed and then removed,
    /// so the caller's list is empty when the loop ends. fMakeTime is handed to SetEmptyDrop once
    /// removal is done. IsShowScore and IsSound gate the score popup and the match sound. islink is
    /// passed to each Destroy call and keeps the stay and target coordinates alive for later calls.
    /// </summary>
    IEnumerator RemoveCombines(List<Combine> combines, bool _IsCheck, bool _IsTimeCheck, float fMakeTime, bool IsShowScore = true, bool IsSound = true, bool islink = false, List<Square> removeSquare = null)
    {
        // Input is blocked before any square or item is touched.
        GamePlay.Instance.BlockInput(true);
        int nCount = combines.Count;

        // During bonus time the combo counters restart at zero before the increment below, so
        // every bonus-time removal scores as combo 1.
        if (GamePlay.Instance.m_IsBonusTime)
        {
            m_nCheckCombo = 0;
            m_nCheckSoundCombo = 0;
        }

        // Outside bonus time nothing in this method resets these counters, so they grow by one on
        // each call.
        m_nCheckCombo++;        
        m_nCheckSoundCombo++;

        // Extra squares hit by the move are cleared before the groups. When any of them is a
        // shield or flower block, ordinary blocks are cleared in a first pass and the shield and
        // flower blocks in a second pass. Otherwise all are cleared in list order.
        if (removeSquare != null)
        {
            // The predicate matches block_shield1 to 3, block_flowerA and block_flowerH. The first
            // pass below excludes these same five types, and the second pass handles them.
            if (removeSquare.Exists((value) => value.type == SquareType.block_shield1 || value.type == SquareType.block_shield2 || value.type == SquareType.block_shield3 || value.type == SquareType.block_flowerA || value.type == SquareType.block_flowerH))
            {
                for (int i = 0; i < removeSquare.Count; ++i)
                {
                    if (removeSquare[i].type != SquareType.block_shield1
                        && removeSquare[i].type != SquareType.block_shield2
                        && removeSquare[i].type != SquareType.block_shield3
                        && removeSquare[i].type != SquareType.block_flowerA
                        && removeSquare[i].type != SquareType.block_flowerH)
                    {
                        removeSquare[i].RemoveBlock();
                    }
                }

                // The second pass re-reads each square's type, so a square is acted on here only
                // if its type at this point is a shield or flower type.
                for (int i = 0; i < removeSquare.Count; ++i)
                {
                    if (removeSquare[i].type == SquareType.block_shield1 || removeSquare[i].type == SquareType.block_shield2 || removeSquare[i].type == SquareType.block_shield3)
                    {
                       removeSquare[i].RemoveBlock();
                    }
                    if (removeSquare[i].type == SquareType.block_flowerA || removeSquare[i].type == SquareType.block_flowerH)
                    {
                        // Flower squares are flagged as hit before RemoveBlock runs, so that call
                        // can already see the flag.
                        removeSquare[i].ishitflower = true;
                        removeSquare[i].RemoveBlock();
                    }
                }
            }
            else
            {
                for (int i = 0; i < removeSquare.Count; ++i)
                {
                    removeSquare[i].RemoveBlock();
                }
            }
        }


        // Only the last group in the list is scored, and only when the last item of that group is
        // present.
        if (nCount > 0 && IsShowScore == true)
        {
            // nCount2 is the item count of the last group. The check below indexes its last entry,
            // so that group must hold at least one item.
            int nCount2 = combines[nCount - 1].items.Count;
            if (combines[nCount - 1].items[nCount2 - 1] != null)
            {
                bool IsSpecial = false;
                if (nCount == 2) IsSpecial = true;

                // The base value is group size times number of groups, minus one when exactly two
                // groups are removed. For example, two groups whose last group has 3 items give 3
                // * 2 - 1 = 5, which GetScore then converts.
                int nScore = nCount2 * nCount;
                if (IsSpecial) nScore--;

                int nTotalScore = GetScore(nScore);
                // The combo bonus adds 20 percent per combo step beyond the first, using integer
                // arithmetic. A GetScore result of 100 at combo 3 becomes 100 + 100 * 40 / 100 =
                // 140; at combo 1 nothing is added.
                nTotalScore += (nTotalScore * ((m_nCheckCombo - 1) * 20)) / 100;

                // The combo sound starts at the third consecutive combo and is passed level combo
                // - 2, so combo 3 plays level 1.
                if (2 < m_nCheckCombo)
                {
                    SoundEffect.Instance.PlayComboSound(SoundEffect.Combo, m_nCheckCombo - 2);
                }

                // Bonus time doubles the score only when the failure count is zero. Otherwise, in
                // or out of bonus time, each failure costs 10 points and the result is clamped at
                // 0. For example, 140 with 3 failures gives 110, and 140 with 20 failures gives 0.
                if (GamePlay.Instance.m_IsBonusTime && GamePlay.Instance.m_nFailCnt == 0)
                {
                    nTotalScore *= 2;
                }
                else
                {
                    nTotalScore -= (10 * GamePlay.Instance.m_nFailCnt);
                    if (nTotalScore < 0)
                    {
                        nTotalScore = 0;
                    }
                }

                bool IsSpecialCombine = false;
                // If any item in the last group has a special image type, no popup is shown and
                // nothing is added to the score mission. The loop reads defaultImage from every
                // item, so all of them must be non-null here.
                for (int nItemCnt = 0; nItemCnt < nCount2; ++nItemCnt)
                {
                    if (GamePlay.Instance.IsSpecialImgType(combines[nCount - 1].items[nItemCnt].defaultImage) != 0)
                    {
                        IsSpecialCombine = true;
                        break;
                    }
                }
                
                if (!IsSpecialCombine)
                {
                    // The popup is shown on the last item of the last group, the same item whose
                    // presence was checked above.
                    combines[nCount - 1].items[nCount2 - 1].ShowScore(combines[nCount - 1].items[nCount2 - 1].itemObject, nTotalScore);
                    MissionManager.Instance.AddScore(nTotalScore, MissionType.Score);
                }
            }
        }

        // Groups are processed from the end of the list backwards, so RemoveAt(nCount) at the
        // bottom of the loop never shifts an index still to be visited.
        while (nCount > 0)
        {
            nCount--;
            // Each special case records the cell where a special item should appear.
            // SampleSpecialMake reads these fields right after the group is destroyed.
            switch (combines[nCount].specialtype)
            {
                case (int)Item.TYPE_SPECIAL.SPECIAL_VERTICAL:
                    // m_nSpecial 2 makes SampleSpecialMake scan along a column, and 1 makes it
                    // scan along a row.
                    m_nSpecial = 2;
                    // Items 0 to 3 are tried in order, and the first one whose square exists and
                    // is not glass gives the fallback position. If none qualifies, the previous
                    // m_nSRow and m_nSCol stay as they were. Later entries are indexed only when
                    // the earlier ones fail the test.
                    if (combines[nCount].items[0] != null && combines[nCount].items[0].staySquare != null && combines[nCount].items[0].staySquare.IsGlassType() == false)
                    {
                        m_nSRow = combines[nCount].items[0].staySquare.row;
                        m_nSCol = combines[nCount].items[0].staySquare.col;
                    }
                    else if (combines[nCount].items[1] != null && combines[nCount].items[1].staySquare != null && combines[nCount].items[1].staySquare.IsGlassType() == false)
                    {
                        m_nSRow = combines[nCount].items[1].staySquare.row;
                        m_nSCol = combines[nCount].items[1].staySquare.col;
                    }
                    else if (combines[nCount].items[2] != null && combines[nCount].items[2].staySquare != null && combines[nCount].items[2].staySquare.IsGlassType() == false)
                    {
                        m_nSRow = combines[nCount].items[2].staySquare.row;
                        m_nSCol = combines[nCount].items[2].staySquare.col;
                    }
                    else if (combines[nCount].items[3] != null && combines[nCount].items[3].staySquare != null && combines[nCount].items[3].staySquare.IsGlassType() == false)
                    {
                        m_nSRow = combines[nCount].items[3].staySquare.row;
                        m_nSCol = combines[nCount].items[3].staySquare.col;
                    }

                    // The stored color is specialcolor plus one, whereas the cross case below
                    // stores specialcolor unchanged.
                    m_nColor = combines[nCount].specialcolor + 1;
                    break;

                case (int)Item.TYPE_SPECIAL.SPECIAL_HORIZONTAL:
                    // Same position search as the vertical case; only the m_nSpecial value
                    // differs.
                    m_nSpecial = 1;
                    if (combines[nCount].items[0] != null && combines[nCount].items[0].staySquare != null && combines[nCount].items[0].staySquare.IsGlassType() == false)
                    {
                        m_nSRow = combines[nCount].items[0].staySquare.row;
                        m_nSCol = combines[nCount].items[0].staySquare.col;
                    }
                    else if (combines[nCount].items[1] != null && combines[nCount].items[1].staySquare != null && combines[nCount].items[1].staySquare.IsGlassType() == false)
                    {
                        m_nSRow = combines[nCount].items[1].staySquare.row;
                        m_nSCol = combines[nCount].items[1].staySquare.col;
                    }
                    else if (combines[nCount].items[2] != null && combines[nCount].items[2].staySquare != null && combines[nCount].items[2].staySquare.IsGlassType() == false)
                    {
                        m_nSRow = combines[nCount].items[2].staySquare.row;
                        m_nSCol = combines[nCount].items[2].staySquare.col;
                    }
                    else if (combines[nCount].items[3] != null && combines[nCount].items[3].staySquare != null && combines[nCount].items[3].staySquare.IsGlassType() == false)
                    {
                        m_nSRow = combines[nCount].items[3].staySquare.row;
                        m_nSCol = combines[nCount].items[3].staySquare.col;
                    }
                    
                    m_nColor = combines[nCount].specialcolor + 1;                    
                    break;

                case (int)Item.TYPE_SPECIAL.SPECIAL_CROSS:                   
                    // Cross specials set m_IsCorss, which SampleSpecialMake checks before
                    // m_nSpecial. Only items 0 to 2 are tried for the position.
                    m_IsCorss = true;
                    if (combines[nCount].items[0] != null && combines[nCount].items[0].staySquare != null && combines[nCount].items[0].staySquare.IsGlassType() == false)
                    {
                        nCrossRow = combines[nCount].items[0].staySquare.row;
                        nCrossCol = combines[nCount].items[0].staySquare.col;
                    }
                    else if (combines[nCount].items[1] != null && combines[nCount].items[1].staySquare != null && combines[nCount].items[1].staySquare.IsGlassType() == false)
                    {
                        nCrossRow = combines[nCount].items[1].staySquare.row;
                        nCrossCol = combines[nCount].items[1].staySquare.col;
                    }
                    else if (combines[nCount].items[2] != null && combines[nCount].items[2].staySquare != null && combines[nCount].items[2].staySquare.IsGlassType() == false)
                    {
                        nCrossRow = combines[nCount].items[2].staySquare.row;
                        nCrossCol = combines[nCount].items[2].staySquare.col;
                    }

                    m_nCheckCrossColor = combines[nCount].specialcolor;
                    break;

                case (int)Item.TYPE_SPECIAL.SPECIAL_BOMB:
                    // Bomb specials try items 0 to 4 for their position. They feed m_IsSpecialS,
                    // the highest-priority branch in SampleSpecialMake.
                    if (combines[nCount].items[0] != null && combines[nCount].items[0].staySquare != null && combines[nCount].items[0].staySquare.IsGlassType() == false)
                    {
                        m_nSSRow = combines[nCount].items[0].staySquare.row;
                        m_nSSCol = combines[nCount].items[0].staySquare.col;
                    }
                    else if (combines[nCount].items[1] != null && combines[nCount].items[1].staySquare != null && combines[nCount].items[1].staySquare.IsGlassType() == false)
                    {
                        m_nSSRow = combines[nCount].items[1].staySquare.row;
                        m_nSSCol = combines[nCount].items[1].staySquare.col;
                    }
                    else if (combines[nCount].items[2] != null && combines[nCount].items[2].staySquare != null && combines[nCount].items[2].staySquare.IsGlassType() == false)
                    {
                        m_nSSRow = combines[nCount].items[2].staySquare.row;
                        m_nSSCol = combines[nCount].items[2].staySquare.col;
                    }
                    else if (combines[nCount].items[3] != null && combines[nCount].items[3].staySquare != null && combines[nCount].items[3].staySquare.IsGlassType() == false)
                    {
                        m_nSSRow = combines[nCount].items[3].staySquare.row;
                        m_nSSCol = combines[nCount].items[3].staySquare.col;
                    }
                    else if (combines[nCount].items[4] != null && combines[nCount].items[4].staySquare != null && combines[nCount].items[4].staySquare.IsGlassType() == false)
                    {
                        m_nSSRow = combines[nCount].items[4].staySquare.row;
                        m_nSSCol = combines[nCount].items[4].staySquare.col;
                    }

                    // The flag is set even when no item qualified above; in that case the bomb
                    // fallback uses the previous m_nSSRow and m_nSSCol.
                    m_IsSpecialS = true;
                    break;

                default:                    
                    // An ordinary three-item group that covers the stay or target cell clears that
                    // coordinate to -1. SampleSpecialMake, which tries those cells first, then
                    // uses the position recorded for the special group instead.
                    if (combines[nCount].items.Count == 3 && combines[nCount].items[0].staySquare != null && combines[nCount].items[1].staySquare != null && combines[nCount].items[2].staySquare != null)
                    {
                        if ((combines[nCount].items[0].staySquare.row == m_nStayRaw && combines[nCount].items[0].staySquare.col == m_nStayCol) 
                               || (combines[nCount].items[1].staySquare.row == m_nStayRaw && combines[nCount].items[1].staySquare.col == m_nStayCol) 
                               || (combines[nCount].items[2].staySquare.row == m_nStayRaw && combines[nCount].items[2].staySquare.col == m_nStayCol))
                        {
                            m_nStayCol = -1;
                            m_nStayRaw = -1;
                        }

                        if ((combines[nCount].items[0].staySquare.row == m_nTargetRaw && combines[nCount].items[0].staySquare.col == m_nTargetCol)
                              || (combines[nCount].items[1].staySquare.row == m_nTargetRaw && combines[nCount].items[1].staySquare.col == m_nTargetCol)
                              || (combines[nCount].items[2].staySquare.row == m_nTargetRaw && combines[nCount].items[2].staySquare.col == m_nTargetCol))
                        {
                            m_nTargetCol = -1;
                            m_nTargetRaw = -1;
                        }
                    }

                    // In link mode, single-item groups release the stay and target cells the same
                    // way.
                    if (islink == true && combines[nCount].items.Count == 1 && combines[nCount].items[0].staySquare != null)
                    {
                        if (combines[nCount].items[0].staySquare.row == m_nStayRaw && combines[nCount].items[0].staySquare.col == m_nStayCol)
                        {
                            m_nStayCol = -1;
                            m_nStayRaw = -1;
                        }

                        if (combines[nCount].items[0].staySquare.row == m_nTargetRaw && combines[nCount].items[0].staySquare.col == m_nTargetCol)
                        {
                            m_nTargetCol = -1;
                            m_nTargetRaw = -1;
                        }
                    }                                        

                    break;
            }

            // SampleSpecialMake only places into squares whose item is null, so it runs after
            // Destroy rather than before.
            combines[nCount].Destroy(islink);

            SampleSpecialMake();

            combines.RemoveAt(nCount);
        }

        // 가로/세로 5개 이상의 아이템 처리 
        if (m_IsCheckCross == true && 5 <= m_nCheckCross && this.IsCrossIng == true)
        {
            // This runs after the loop's last SampleSpecialMake call, so the cross flag set here
            // is not consumed in this method. It waits for the next SampleSpecialMake call.
            m_IsCorss = true;                        
        }

        // Outside link mode the stay and target cells are reset at the end of every removal. In
        // link mode they survive, so later calls can still place specials there.
        if (islink == false)
        {
            m_nTargetRaw = -1;
            m_nTargetCol = -1;
            m_nStayRaw = -1;
            m_nStayCol = -1;
        }

        // The five-in-a-line counters are reset on every call, whether or not they raised the
        // cross flag.
        m_IsCheckCross = false;
        m_nCheckCross = 0;

        if (IsSound == true)
        {
            SoundEffect.Instance.PlaySound(SoundEffect.PetMatch);
        }

        // A 0.1 second pause separates the removal from the refill.
        yield return new WaitForSeconds(0.1f);

        // SetEmptyDrop3 first moves existing items within each column. SetEmptyDrop then starts
        // the CheckEmptyDrop coroutine with the caller's fMakeTime.
        this.SetEmptyDrop3();
        SetEmptyDrop(fMakeTime);

        // The warp and particle effect objects held in GamePlay's static fields are destroyed if
        // present; this code does not set the fields themselves to null.
        if (null != GamePlay.m_WarpEff1)
        {
            Destroy(GamePlay.m_WarpEff1);
        }

        if (null != GamePlay.m_WarpEff2)
        {
            Destroy(GamePlay.m_WarpEff2);
        }

        if (null != GamePlay.m_ParticleEff1)
        {
            Destroy(GamePlay.m_ParticleEff1);
        }

        if (null != GamePlay.m_ParticleEff2)
        {
            Destroy(GamePlay.m_ParticleEff2);
        }
    }

    /// <summary>
    /// Drops one generated special item into an empty cell, choosing the branch by priority: the
    /// bomb flag first, then the cross flag, then the line-special value m_nSpecial. In each branch
    /// the stay cell is tried first, then the target cell, then the position recorded in
    /// RemoveCombines. A cell qualifies only if it exists, is not empty1 and holds no item, and
    /// SpecialGenItem is called only when the cell's isshieldblock is 0. The branch's flag is
    /// cleared at the end whether or not an item was placed.
    /// </summary>
    public void SampleSpecialMake()
    {
        // 조합된 아이템 중 스페셜 조트된 게 있다면...
        if (this.m_IsSpecialS == true)
        {
            bool IsSpecial = false;
            // The nested loops reduce to a single-cell test: i must equal the stored row and j the
            // stored column. A coordinate cleared to -1 never equals a loop index, so a cleared
            // stay or target is skipped by these checks.
            for (int i = 0; i < maxRow; ++i)
            {
                Square goStay = GetSquare(i, this.m_nStayCol);
                if (goStay != null && goStay.type != SquareType.empty1 && goStay.item == null && i == this.m_nStayRaw)
                {
                    for (int j = 0; j < maxCol; ++j)
                    {
                        if (j == this.m_nStayCol)
                        {
                            Square goDst = GetSquare(i, this.m_nStayCol);
                            if (goDst.isshieldblock == 0)
                            {
                                Item goItem = SpecialGenItem(goDst);
                                goItem.DropIn(goDst);
                            
                                m_nStayRaw = -1;
                                m_nStayCol = -1;
                                this.m_IsSpecialS = false;
                            }
                            // IsSpecial is set even when the square is shielded, so a shielded
                            // stay or target cell still keeps the fallback below from being tried.
                            IsSpecial = true;
                            break;
                        }
                    }
                }

                // The target cell is tested in the same row pass as the stay cell, independently
                // of whether the stay cell was used.
                Square goTarget = GetSquare(i, this.m_nTargetCol);
                if (goTarget != null && goTarget.type != SquareType.empty1 && goTarget.item == null && i == this.m_nTargetRaw)
                {
                    for (int j = 0; j < maxCol; ++j)
                    {
                        if (j == this.m_nTargetCol)
                        {
                            Square goDst = GetSquare(i, this.m_nTargetCol);
                            if (goDst.isshieldblock == 0)
                            {
                                Item goItem = SpecialGenItem(goDst);
                                goItem.DropIn(goDst);
                           
                                m_nTargetRaw = -1;
                                m_nTargetCol = -1;
                                this.m_IsSpecialS = false;
                            }
                            IsSpecial = true;
                            break;
                        }
                    }
                }
            }

            // Falls back to the bomb group's own position only when neither the stay cell nor the
            // target cell qualified.
            if (!IsSpecial)
            {
                for (int i = 0; i < maxRow; ++i)
                {
                    Square goSquare = GetSquare(i, this.m_nSSCol);
                    if (goSquare != null && goSquare.type != SquareType.empty1 && goSquare.item == null && i == this.m_nSSRow)
                    {
                        for (int j = 0; j < maxCol; ++j)
                        {
                            if (j == this.m_nSSCol)
                            {
                                Square goDst = GetSquare(i, this.m_nSSCol);
                                if (goDst.isshieldblock == 0)
                                {
                                    Item goItem = SpecialGenItem(goDst);
                                    goItem.DropIn(goDst);
                                
                                    m_nSSRow = -1;
                                    m_nSSCol = -1;
                                    this.m_IsSpecialS = false;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            

            // Cleared unconditionally, so a bomb special gets exactly one placement attempt per
            // call.
            this.m_IsSpecialS = false;
        }
        // 십자 가로/세로 처리하기
        else if (this.m_IsCorss == true)
        {
            // Same search as the bomb branch, with nCrossRow and nCrossCol as the fallback
            // position.
            bool IsSpecial = false;
            for (int i = 0; i < maxRow; ++i)
            {
                Square goStay = GetSquare(i, this.m_nStayCol);
                if (goStay != null && goStay.type != SquareType.empty1 && goStay.item == null && i == this.m_nStayRaw)
                {
                    for (int j = 0; j < maxCol; ++j)
                    {
                        if (j == this.m_nStayCol)
                        {
                            Square goDst = GetSquare(i, this.m_nStayCol);
                            if (goDst.isshieldblock == 0)
                            {
                                Item goItem = SpecialGenItem(goDst);
                                goItem.DropIn(goDst);
                            
                                m_nStayRaw = -1;
                                m_nStayCol = -1;
                                this.m_IsCorss = false;
                            }
                            IsSpecial = true;
                            break;
                        }
                    }
                }

                Square goTarget = GetSquare(i, this.m_nTargetCol);
                if (goTarget != null && goTarget.type != SquareType.empty1 && goTarget.item == null && i == this.m_nTargetRaw)
                {
                    for (int j = 0; j < maxCol; ++j)
                    {
                        if (j == this.m_nTargetCol)
                        {
                            Square goDst = GetSquare(i, this.m_nTargetCol);
                            if (goDst.isshieldblock == 0)
                            {
                                Item goItem = SpecialGenItem(goDst);
                                goItem.DropIn(goDst);
                            
                                m_nTargetRaw = -1;
                                m_nTargetCol = -1;
                                this.m_IsCorss = false;
                            }
                            IsSpecial = true;
                            break;
                        }
                    }
                }
            }

            if (!IsSpecial)
            {
                for (int i = 0; i < maxRow; ++i)
                {
                    Square goSquare = GetSquare(i, this.nCrossCol);
                    if (goSquare != null && goSquare.type != SquareType.empty1 && goSquare.item == null && i == this.nCrossRow)
                    {
                        for (int j = 0; j < maxCol; ++j)
                        {
                            if (j == this.nCrossCol)
                            {
                                Square goDst = GetSquare(i, this.nCrossCol);
                                if (goDst.isshieldblock == 0)
                                {
                                    Item goItem = SpecialGenItem(goDst);
                                    goItem.DropIn(goDst);
                                
                                    this.nCrossRow = -1;
                                    this.nCrossCol = -1;
                                    this.m_IsCorss = false;
                                }
                                break;
                            }
                        }
                    }
                }
            }
 
            this.m_IsCorss = false;
        }
        else // 스페셜 물고기 및 큰 메뉴팅을 통해 만들어진 스페셜
        {
              bool IsSpecial = false;
              // m_nSpecial 1 scans along the stored row (columns vary), and any other non-zero
              // value scans along the stored column. Both reduce to the same single-cell test.
              if (this.m_nSpecial != 0)
              {
                  if (this.m_nSpecial == 1)
                  {
                      for (int i = 0; i < maxCol; ++i)
                      {
                          // Here the loops swap roles: i runs over columns along m_nStayRaw and
                          // must equal m_nStayCol.
                          Square goStay = GetSquare(this.m_nStayRaw, i);
                          if (goStay != null && goStay.type != SquareType.empty1 && goStay.item == null && i == this.m_nStayCol)
                          {
                              for (int j = 0; j < maxRow; ++j)
                              {
                                  if (j == this.m_nStayRaw)
                                  {
                                      Square goDst = GetSquare(this.m_nStayRaw, i);
                                      if (goDst.isshieldblock == 0)
                                      {
                                          Item goItem = SpecialGenItem(goDst);
                                          goItem.DropIn(goDst);
                                      
                                          this.m_nSpecial = 0;
                                          m_nStayRaw = -1;
                                          m_nStayCol = -1;
                                      }
                                      IsSpecial = true;
                                      break;
                                  }
                              }
                          }

                          Square goTarget = GetSquare(this.m_nTargetRaw, i);
                          if (goTarget != null && goTarget.type != SquareType.empty1 && goTarget.item == null && i == this.m_nTargetCol)
                          {
                              for (int j = 0; j < maxRow; ++j)
                              {
                                  if (j == this.m_nTargetRaw)
                                  {
                                      Square goDst = GetSquare(this.m_nTargetRaw, i);
                                      if (goDst.isshieldblock == 0)
                                      {
                                          Item goItem = SpecialGenItem(goDst);
                                          goItem.DropIn(goDst);
                                      
                                          this.m_nSpecial = 0;
                                          m_nTargetRaw = -1;
                                          m_nTargetCol = -1;
                                      }
                                      IsSpecial = true;
                                      break;
                                  }
                              }
                          }
                      }

                      if (!IsSpecial)
                      {
                          for (int i = 0; i < maxCol; ++i)
                          {
                              Square goSquare = GetSquare(this.m_nSRow, i);
                              if (goSquare != null && goSquare.type != SquareType.empty1 && goSquare.item == null && i == this.m_nSCol)
                              {
                                  for (int j = 0; j < maxRow; ++j)
                                  {
                                      if (j == this.m_nSRow)
                                      {
                                          Square goDst = GetSquare(this.m_nSRow, i);
                                          if (goDst.isshieldblock == 0)
                                          {
                                              Item goItem = SpecialGenItem(goDst);
                                              goItem.DropIn(goDst);
                                          
                                              this.m_nSpecial = 0;
                                              m_nSRow = -1;
                                              m_nSCol = -1;
                                          }
                                          break;
                                      }
                                  }
                              }
                          }
                      }
                      

                  }
                  else
                  {
                      for (int i = 0; i < maxRow; ++i)
                      {
                          Square goStay = GetSquare(i, this.m_nStayCol);
                          if (goStay != null && goStay.type != SquareType.empty1 && goStay.item == null && i == this.m_nStayRaw)
                          {
                              for (int j = 0; j < maxCol; ++j)
                              {
                                  if (j == this.m_nStayCol)
                                  {
                                      Square goDst = GetSquare(i, this.m_nStayCol);
                                      if (goDst.isshieldblock == 0)
                                      {
                                          Item goItem = SpecialGenItem(goDst);
                                          goItem.DropIn(goDst);
                                      
                                          this.m_nSpecial = 0;
                                          m_nStayRaw = -1;
                                          m_nStayCol = -1;
                                      }
                                      IsSpecial = true;
                                      break;
                                  }
                              }
                          }

                          Square goTarget = GetSquare(i, this.m_nTargetCol);
                          if (goTarget != null && goTarget.type != SquareType.empty1 && goTarget.item == null && i == this.m_nTargetRaw)
                          {
                              for (int j = 0; j < maxCol; ++j)
                              {
                                  if (j == this.m_nTargetCol)
                                  {
                                      Square goDst = GetSquare(i, this.m_nTargetCol);
                                      if (goDst.isshieldblock == 0)
                                      {
                                          Item goItem = SpecialGenItem(goDst);
                                          goItem.DropIn(goDst);
                                      }

                                      // In this branch the target and fallback coordinates are
                                      // cleared whether or not the shield check passed.
                                      this.m_nSpecial = 0;
                                      m_nTargetRaw = -1;
                                      m_nTargetCol = -1;
                                      IsSpecial = true;
                                      break;
                                  }
                              }
                          }
                      }

                      if (!IsSpecial)
                      {
                          for (int i = 0; i < maxRow; ++i)
                          {
                              Square goSquare = GetSquare(i, this.m_nSCol);
                              if (goSquare != null && goSquare.type != SquareType.empty1 && goSquare.item == null && i == this.m_nSRow)
                              {
                                  for (int j = 0; j < maxCol; ++j)
                                  {
                                      if (j == this.m_nSCol)
                                      {
                                          // GetSquare(m_nSRow, m_nSCol) names the same cell as
                                          // goSquare, since i equals m_nSRow here.
                                          Square goDst = GetSquare(this.m_nSRow, this.m_nSCol);
                                          if (goDst.isshieldblock == 0)
                                          {
                                              Item goItem = SpecialGenItem(goDst);
                                              goItem.DropIn(goDst);
                                          }

                                          this.m_nSpecial = 0;
                                          m_nSRow = -1;
                                          m_nSCol = -1;
                                          break;
                                      }
                                  }
                              }

                          }
                      }

                  }

                  // Cleared regardless of outcome, as the flags of the other branches are.
                  this.m_nSpecial = 0;
              }
        }
    }

    /// <summary>
    /// Reports whether some open cell should be filled diagonally from the right. It considers a
    /// cell that passes NewCanMoveItemOut and holds no item, and looks at the cell one row index
    /// higher and one column to the right. If that neighbour holds an item and its CanDropItemOut
    /// is false, the cell is blocked when GetCheckBlockRow equals the neighbour's row. When
    /// GetRightCheckBlockRow holds for the column, it must equal that row plus one instead.
    /// </summary>
    public bool IsCheckEmptyDropRight()
    {
        // The first qualifying cell returns true, so the scan order affects only which cell is
        // found, not the result.
        for (int nRow = maxRow - 1; nRow >= 0; --nRow)
        {
            for (int nCol = 0; nCol < maxCol; ++nCol)
            {
                Square goSquare = GetSquare(nRow, nCol);
                if (goSquare.NewCanMoveItemOut() && goSquare.item == null)
                {
                    // Row nRow + 1 is the side SetEmptyDrop3 pulls items from, so this neighbour
                    // is a higher diagonal item.
                    Square goRightDown = GetSquare(nRow + 1, nCol + 1);
                    if (goRightDown != null && goRightDown.item != null && !goRightDown.CanDropItemOut())
                    {
                        int nBlockRow = GetCheckBlockRow(nRow, nCol);
                        bool IsBlocked = false;
                        if (GetRightCheckBlockRow(nCol))
                        {
                            if (nBlockRow == goRightDown.row + 1)
                            {
                                IsBlocked = true;
                            }
                        }
                        else if (nBlockRow == goRightDown.row)
                        {
                            IsBlocked = true;
                        }

                        if (IsBlocked)
                        {
                            // goUp lands on row nRow again. For a cell at (3, 2) the diagonal is
                            // (4, 3) and goUp is (3, 3), the same-row right neighbour.
                            Square goUp = GetSquare(goRightDown.row - 1, goRightDown.col);
                            // An empty2 square one row index higher in the same column is enough
                            // on its own to report a diagonal drop.
                            if (GetSquare(nRow + 1, nCol) != null && GetSquare(nRow + 1, nCol).type == SquareType.empty2)
                            {
                                return true;
                            }
                            if (goUp != null && goUp.type != SquareType.empty1)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of IsCheckEmptyDropRight, using the neighbour one column left and
    /// GetLeftCheckBlockRow. goUp again lands on the checked cell's own row.
    /// </summary>
    public bool IsCheckEmptyDropLeft()
    {
        for (int nRow = maxRow - 1; nRow >= 0; --nRow)
        {
            for (int nCol = 0; nCol < maxCol; ++nCol)
            {
                Square goSquare = GetSquare(nRow, nCol);
                if (goSquare.NewCanMoveItemOut() && goSquare.item == null)
                {
                    Square goLeftDown = GetSquare(nRow + 1, nCol - 1);
                    if (goLeftDown != null && goLeftDown.item != null && !goLeftDown.CanDropItemOut())
                    {
                        int nBlockRow = GetCheckBlockRow(nRow, nCol);
                        bool IsBlocked = false;
                        if (GetLeftCheckBlockRow(nCol))
                        {
                            if (nBlockRow == goLeftDown.row + 1)
                            {
                                IsBlocked = true;
                            }
                        }
                        else if (nBlockRow == goLeftDown.row)
                        {
                            IsBlocked = true;
                        }

                        if (IsBlocked)
                        {
                            Square goUp = GetSquare(goLeftDown.row - 1, goLeftDown.col);
                            if (GetSquare(nRow + 1, nCol) != null && GetSquare(nRow + 1, nCol).type == SquareType.empty2)
                            {
                                return true;
                            }
                            if (goUp != null && goUp.type != SquareType.empty1)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Looser form of IsCheckEmptyDropRight. The block row only has to be at or past the diagonal
    /// neighbour's row, with no per-column side check. A third test also returns true when the
    /// square two row indices above the checked cell, in the neighbour's column, is empty1; for a
    /// cell at (3, 2) that square is (5, 3).
    /// </summary>
    public bool IsCheckEmptyDropRight2()
    {
        for (int nRow = maxRow - 1; nRow >= 0; --nRow)
        {
            for (int nCol = 0; nCol < maxCol; ++nCol)
            {
                Square goSquare = GetSquare(nRow, nCol);
                if (goSquare.NewCanMoveItemOut() && goSquare.item == null)
                {
                    Square goRightDown = GetSquare(nRow + 1, nCol + 1);
                    if (goRightDown != null && goRightDown.item != null && !goRightDown.CanDropItemOut())
                    {
                        int nBlockRow = GetCheckBlockRow(nRow, nCol);
                        // For a diagonal at row 4, any nBlockRow of 4 or more passes, where the
                        // stricter version needs an exact match.
                        if (nBlockRow >= goRightDown.row)
                        {
                            Square goUp = GetSquare(goRightDown.row - 1, goRightDown.col);
                            Square goDown = GetSquare(goRightDown.row + 1, goRightDown.col);
                            if (GetSquare(nRow + 1, nCol) != null && GetSquare(nRow + 1, nCol).type == SquareType.empty2)
                            {
                                return true;
                            }
                            if (goUp != null && goUp.type != SquareType.empty1)
                            {
                                return true;
                            }
                            if (goDown != null && goDown.type == SquareType.empty1)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of IsCheckEmptyDropRight2 on the left diagonal, with the same three tests.
    /// </summary>
    public bool IsCheckEmptyDropLeft2()
    {
        for (int nRow = maxRow - 1; nRow >= 0; --nRow)
        {
            for (int nCol = 0; nCol < maxCol; ++nCol)
            {
                Square goSquare = GetSquare(nRow, nCol);
                if (goSquare.NewCanMoveItemOut() && goSquare.item == null)
                {
                    Square goLeftDown = GetSquare(nRow + 1, nCol - 1);
                    if (goLeftDown != null && goLeftDown.item != null && !goLeftDown.CanDropItemOut())
                    {
                        int nBlockRow = GetCheckBlockRow(nRow, nCol);
                        if (nBlockRow >= goLeftDown.row)
                        {
                            Square goUp = GetSquare(goLeftDown.row - 1, goLeftDown.col);
                            Square goDown = GetSquare(goLeftDown.row + 1, goLeftDown.col);
                            if (GetSquare(nRow + 1, nCol) != null && GetSquare(nRow + 1, nCol).type == SquareType.empty2)
                            {
                                return true;
                            }
                            if (goUp != null && goUp.type != SquareType.empty1)
                            {
                                return true;
                            }
                            if (goDown != null && goDown.type == SquareType.empty1)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Simplest diagonal test: an open cell with a higher diagonal item whose CanDropItemOut is
    /// false returns true, unless the same-row neighbour on that side is empty1. The left side is
    /// checked first. The continue after an empty1 left neighbour skips the right-side check for
    /// that cell.
    /// </summary>
    public bool IsCheckEmptyDrop()
    {
        for (int nRow = maxRow - 1; nRow >= 0; --nRow)
        {
            for (int nCol = 0; nCol < maxCol; ++nCol)
            {
                Square goSquare = GetSquare(nRow, nCol);
                Square goRight = GetSquare(nRow, nCol + 1);
                Square goLeft = GetSquare(nRow, nCol - 1);
                if (goSquare.NewCanMoveItemOut() && goSquare.item == null)
                {
                    Square goLeftDown = GetSquare(nRow + 1, nCol - 1);
                    if (goLeftDown != null && goLeftDown.item != null && !goLeftDown.CanDropItemOut())
                    {
                        if (goLeft.type == SquareType.empty1)
                        {
                            continue;
                        }
                        return true;
                    }

                    Square goRightDown = GetSquare(nRow + 1, nCol + 1);
                    if (goRightDown != null && goRightDown.item != null && !goRightDown.CanDropItemOut())
                    {
                        if (goRight.type == SquareType.empty1)
                        {
                            continue;
                        }
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Single pass that pulls items toward lower row indices within each column. For each cell that
    /// can take an item, it searches the rows above until it reaches a square that cannot be passed
    /// through. The first square that can give up its item, with no empty1 square between it and
    /// the hole, moves its item down. Each column that received a drop is recorded once in dropcol,
    /// which is cleared first.
    /// </summary>
    public void SetEmptyDrop3()
    {
        dropcol.Clear();
        // Row 0 is visited first, so the lowest holes in a column are filled before the higher
        // ones.
        for (int nRow = 0; nRow < maxRow; ++nRow)
        {
            for (int nCol = 0; nCol < maxCol; ++nCol)
            {
                int _col = nCol;
                if (GetSquare(nRow, _col).CanMoveItemIn())
                {
                    // The upward search stops at the first square whose CanMoveItemThrough is
                    // false, so this pass never moves an item past such a square.
                    for (int nUpRow = nRow + 1; nUpRow < maxRow; ++nUpRow)
                    {
                        Square goUp = GetSquare(nUpRow, _col);
                        if (!goUp.CanMoveItemThrough())
                        {
                            break;
                        }

                        // IsCheckEmptySquare includes both ends of the range, so an empty1 square
                        // anywhere from the hole up to the source blocks the move.
                        if (goUp.CanMoveItemOut() && !IsCheckEmptySquare(nRow, goUp.row, _col))
                        {
                            goUp.item.DropIn(GetSquare(nRow, _col));
                            if (!dropcol.Exists((value) => value == _col))
                            {
                                dropcol.Add(_col);
                            }
                            // The source's item reference is cleared right after DropIn, and only
                            // one item moves per hole. The emptied source is at a higher row that
                            // the outer loop has not reached yet, so it is visited later in this
                            // same pass.
                            goUp.item = null;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the same search as SetEmptyDrop3 without moving anything, and reports whether _square
    /// appears as a possible source for some hole. Unlike SetEmptyDrop3, the inner search does not
    /// stop at the first possible source. So any movable square on a passable path above a hole
    /// returns true, not only the one that would move first.
    /// </summary>
    bool SetEmptyDropCheck(Square _square)
    {
        for (int nRow = 0; nRow < maxRow; ++nRow)
        {
            for (int nCol = 0; nCol < maxCol; ++nCol)
            {
                if (GetSquare(nRow, nCol).CanMoveItemIn())
                {
                    for (int nUpRow = nRow + 1; nUpRow < maxRow; ++nUpRow)
                    {
                        Square goUp = GetSquare(nUpRow, nCol);
                        if (!goUp.CanMoveItemThrough())
                        {
                            break;
                        }

                        if (goUp.CanMoveItemOut() && !IsCheckEmptySquare(nRow, goUp.row, nCol) && _square == goUp)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when any square from nSRow to nERow inclusive in column nCol is empty1; for example,
    /// rows 2 to 5 check rows 2, 3, 4 and 5. A start row above the end row checks nothing and gives
    /// false.
    /// </summary>
    bool IsCheckEmptySquare(int nSRow, int nERow, int nCol)
    {
        for (int nRow = nSRow; nRow <= nERow; ++nRow)
        {
            Square goSquare = GetSquare(nRow, nCol);
            if (goSquare.type == SquareType.empty1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Starts CheckEmptyDrop as a coroutine on this component with fTime and returns at once,
    /// without waiting for it.
    /// </summary>
    public void SetEmptyDrop(float fTime = 0f)
    {
        StartCoroutine(CheckEmptyDrop(fTime));
    }

    /// <summary>
    /// Spawns new items in waves. For each column it first counts the cells that can take an item
    /// and are reachable from the top, and keeps the largest count as the number of waves. It then
    /// calls MakeItemBlock that many times, 0.1 seconds apart.
    /// </summary>
    IEnumerator OnMakeEmptyDropDown()
    {
        // m_nCheckDropCnt starts at -1 and is raised to 1 at the end if it is still 0 or below.
        m_nCheckDropCnt = -1;
        m_nCheckDropCnt2 = 0;

        for (int nCol = 0; nCol < maxCol; ++nCol)
        {
            int nEmptyCnt = 0;
            bool IsBlocked = false;
            // The scan runs from the highest row index down. A square holding a droppable item
            // stops counting below it, and an empty1 square resumes counting. A column reading
            // open, open, item, open from the top counts 2.
            for (int nRow = maxRow - 1; nRow >= 0; --nRow)
            {
                Square goSquare = GetSquare(nRow, nCol);
                // CanDropItemOut is tested before CanMoveItemIn, so a square for which both hold
                // counts as blocking.
                if (goSquare.CanDropItemOut())
                {
                    IsBlocked = true;
                }
                else if (goSquare.CanMoveItemIn())
                {
                    if (!IsBlocked)
                    {
                        nEmptyCnt++;
                    }
                }
                else if (goSquare.type == SquareType.empty1)
                {
                    IsBlocked = false;
                }
            }

            // Only the largest column count is kept; for example, counts 2, 3 and 1 give three
            // waves.
            if (nEmptyCnt > m_nCheckDropCnt2)
            {
                m_nCheckDropCnt2 = nEmptyCnt;
            }
        }

        // isleftright forces exactly one wave, whatever the counts were.
        if (isleftright)
        {
            m_nCheckDropCnt2 = 1;
        }

        // The wave count is also passed to each MakeItemBlock call as nCheck, and from there to
        // GetItemPosition. A count of zero means MakeItemBlock is not called at all.
        for (int i = 0; i < m_nCheckDropCnt2; ++i)
        {
            MakeItemBlock(m_nCheckDropCnt2);
            yield return new WaitForSeconds(0.1f);
        }

        if (0 >= m_nCheckDropCnt)
        {
            m_nCheckDropCnt = 1;
        }
    }

    /// <summary>
    /// Adds new items to each column for one wave. A new item is spawned under each empty1 square
    /// found in the column's range, into the square just below it, when that square can take an
    /// item. Only when no such spawn happened does the column spawn at its top square instead. Each
    /// item comes from GetItemPosition, is placed with DropIn2, and is then passed on to the square
    /// GetEmptySquare2 returns, if any.
    /// </summary>
    void MakeItemBlock(int nCheck)
    {
        for (int nCol = 0; nCol < maxCol; ++nCol)
        {
            bool IsMake = false;
            List<Square> emptySquares = new List<Square>();
            // The gap scan uses the per-column height from MyInfo rather than maxRow.
            for (int nRow = 0; nRow < MyInfo.Instance.GetMaxRow(nCol); ++nRow)
            {
                Square goSquare = GetSquare(nRow, nCol);
                if (goSquare.type == SquareType.empty1)
                {
                    emptySquares.Add(goSquare);
                }
            }

            // Gaps are handled in the order collected, from the lowest row upward.
            for (int i = 0; i < emptySquares.Count; ++i)
            {
                Square goBelow = GetSquare(emptySquares[i].row - 1, nCol);
                // A square below the gap that is missing, or whose CanDropItemOut holds, gets no
                // new item.
                if (goBelow == null || goBelow.CanDropItemOut())
                {
                    continue;
                }

                if (goBelow.CanMoveItemIn())
                {
                    IsMake = true;
                    // goBelow.item is read right after DropIn2, so the spawned item must be on
                    // goBelow by then. It is then handed on, and goBelow.item is cleared.
                    GetItemPosition(goBelow, 1, nCheck).DropIn2(goBelow);

                    Square goEmpty = GetEmptySquare2(nCol, emptySquares[i].row - 1);
                    if (goEmpty != null)
                    {
                        // Every path here moves the item to a result of GetEmptySquare2 called
                        // with the same arguments. IsEmptySquare only decides whether the first
                        // result is used or the lookup is repeated.
                        if (IsEmptySquare(goEmpty.col))
                        {
                            goBelow.item.DropIn2(goEmpty);
                            goBelow.item = null;
                        }
                        else
                        {
                            Square goEmpty2 = GetEmptySquare2(nCol, emptySquares[i].row - 1);
                            if (goEmpty2 != null)
                            {
                                goBelow.item.DropIn2(goEmpty2);
                                goBelow.item = null;
                            }
                        }
                    }
                    else
                    {
                        Square goEmpty2 = GetEmptySquare2(nCol, emptySquares[i].row - 1);
                        if (goEmpty2 != null)
                        {
                            goBelow.item.DropIn2(goEmpty2);
                            goBelow.item = null;
                        }
                    }
                }
            }

            if (!IsMake)
            {
                // The top spawn square sits at row GetMaxRow(nCol), one past the rows scanned for
                // gaps. A column whose top square has CanDropItemOut true is skipped for this
                // wave.
                Square goTop = GetSquare(MyInfo.Instance.GetMaxRow(nCol), nCol);
                if (goTop.CanDropItemOut())
                {
                    continue;
                }

                if (goTop.CanMoveItemIn())
                {
                    GetItemPosition(goTop, 1, nCheck).DropIn2(goTop);

                    // Row -1 is passed to GetEmptySquare2 for spawns from the top, where the gap
                    // case passes the row under the gap.
                    Square goEmpty = GetEmptySquare2(nCol, -1);
                    if (goEmpty != null)
                    {
                        if (IsEmptySquare(goEmpty.col))
                        {
                            goTop.item.DropIn2(goEmpty);
                            goTop.item = null;
                        }
                        else
                        {
                            Square goEmpty2 = GetEmptySquare2(nCol, -1);
                            if (goEmpty2 != null)
                            {
                                goTop.item.DropIn2(goEmpty2);
                                goTop.item = null;
                            }
                        }
                    }
                    else
                    {
                        Square goEmpty2 = GetEmptySquare2(nCol, -1);
                        if (goEmpty2 != null)
                        {
                            goTop.item.DropIn2(goEmpty2);
                            goTop.item = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when no square in the column has CanDropItemOut true. Every row is checked without an
    /// early exit, and a maxRow of 0 gives true.
    /// </summary>
    bool IsEmptySquare(int nCol)
    {
        bool IsEmpty = true;
        for (int nRow = 0; nRow < maxRow; ++nRow)
        {
            Square goSquare = GetSquare(nRow, nCol);
            if (goSquare.CanDropItemOut())
            {
                IsEmpty = false;
            }
        }
        return IsEmpty;
    }

    /// <summary>
    /// Returns the lowest square in the column that can take an item, searching from row 0 upward.
    /// It returns null if a square with CanDropItemOut true comes first, or if no square qualifies.
    /// </summary>
    Square GetEmptySquare(int nCol)
    {
        Square goEmpty = null;
        for (int nRow = 0; nRow < maxRow; ++nRow)
        {
            Square goSquare = GetSquare(nRow, nCol);
            if (goSquare.CanDropItemOut())
            {
                break;
            }

            if (goSquare.CanMoveItemIn())
            {
                goEmpty = goSquare;
                break;
            }
        }
        return goEmpty;
    }

    /// <summary>
    /// Like GetEmptySquare, but an open square is skipped when any item sits in the rows above it,
    /// up to nRow - 2. Passing -1 for nRow uses the column height from MyInfo. With nRow 8 and an
    /// open square at row 2, rows 3 to 6 are checked, and an item there moves the search on to row
    /// 3.
    /// </summary>
    Square GetEmptySquare3(int nCol, int nRow = -1)
    {
        if (nRow == -1)
        {
            nRow = MyInfo.Instance.GetMaxRow(nCol);
        }

        Square goEmpty = null;
        bool IsItemAbove = false;
        for (int nCheckRow = 0; nCheckRow < maxRow; ++nCheckRow)
        {
            Square goSquare = GetSquare(nCheckRow, nCol);
            // A square with CanDropItemOut true ends the search with null, even if open squares
            // lie above it.
            if (goSquare.CanDropItemOut())
            {
                break;
            }

            if (goSquare.CanMoveItemIn())
            {
                for (int nUpRow = nCheckRow + 1; nUpRow < nRow - 1; ++nUpRow)
                {
                    Square goUp = GetSquare(nUpRow, nCol);
                    if (goUp.item != null)
                    {
                        IsItemAbove = true;
                        break;
                    }
                }

                if (IsItemAbove)
                {
                    // The flag is reset before moving on, so the next candidate is judged only on
                    // its own rows.
                    IsItemAbove = false;
                    continue;
                }

                goEmpty = goSquare;
                break;
            }
        }
        return goEmpty;
    }
}
