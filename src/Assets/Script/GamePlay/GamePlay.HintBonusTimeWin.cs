/*
 * Turns mouse drags into tile swaps, counts down to showing a hint, and runs the end of a level.
 * OnCheckWin decides win or loss from LevelData.limitAmount, MissionManager and IsCheckMission,
 * and IsEnd guards each end path so its popups and drop-downs start once. RealBonusTime converts
 * leftover moves into 500 points each through a self-restarting LastDisplayScore loop, which also
 * plants random specials and raises Time.timeScale. The LastBonusTime chain fires the remaining
 * special items in stages: row lines, column lines, areas, then color specials. Its Re variant
 * ends in ClearGame, which stores the best clear grade.
 */
using UnityEngine;
using System.Collections;
using System.Timers;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Game play.
/// </summary>
public partial class GamePlay : MonoBehaviour
{
    //====================Input Delta Move====================
    //Select Tile Position
    private void GetInput()
    {
        // _fMx and _fMy use 0 to mean no anchor yet, so the first call after a swap records the
        // current pointer position as the start of the drag.
        if (_fMx == 0)
            _fMx = Input.mousePosition.x;
        if (_fMy == 0)
            _fMy = Input.mousePosition.y;

        // Horizontal drags are tested before vertical ones, and the threshold is strict. With an
        // anchor x of 100, a pointer at 131 swaps right (100 < 101) but 130 does not. A diagonal
        // drag past both thresholds resolves to left or right.
        if (_fMx < Input.mousePosition.x - 30)
        {
            // When input is refused, the method returns before clearing the anchor. The same drag
            // then swaps as soon as IsGetInput allows it, if the pointer is still past the
            // threshold.
            if (IsGetInput() == false)
                return;
            moveDirection.y = 0;
            moveDirection.x = 1;
            // moveDirection is a shared field, so the other axis is zeroed first to keep a
            // leftover component from making the swap diagonal.
            selectedItem.Swap(moveDirection);
            // Clearing both anchors ends the gesture, and the next call measures a new drag from
            // wherever the pointer is then.
            _fMx = 0;
            _fMy = 0;
        }
        else if (_fMx - 30 > Input.mousePosition.x)
        {
            if (IsGetInput() == false)
                return;
            moveDirection.y = 0;
            moveDirection.x = -1;
            selectedItem.Swap(moveDirection);
            _fMx = 0;
            _fMy = 0;
        }
        else if (_fMy < Input.mousePosition.y - 30)
        {
            if (IsGetInput() == false)
                return;
            moveDirection.x = 0;
            moveDirection.y = 1;
            selectedItem.Swap(moveDirection);
            _fMx = 0;
            _fMy = 0;
        }
        else if (_fMy - 30 > Input.mousePosition.y)
        {
            if (IsGetInput() == false)
                return;
            moveDirection.x = 0;
            moveDirection.y = -1;
            selectedItem.Swap(moveDirection);
            _fMx = 0;
            _fMy = 0;
        }
    }

    //-------------------------hint-------------------------
    //Display hint when time
    private void CheckHint()
    {
        // The countdown only runs while the timer is positive, so hints appear once per crossing
        // of zero. UnHint refills _timeHintNextMove to restart it.
        if (_timeHintNextMove > 0)
        {
            _timeHintNextMove -= Time.deltaTime;
            if (_timeHintNextMove <= 0)
            {
                // No hint is shown when the last search found no move; OnFindHintItems_time
                // handles that case.
                if (hintItems.Count > 0)
                {
                    Hint();
                    // A shown hint means a move exists, so the count of consecutive no-match
                    // reshuffles starts over.
                    m_nNoMoreMatchCheckCnt = 0;
                }
            }
        }
    }

    /// <summary>
    /// Calls Hint on every item in the current hintItems list, in list order.
    /// </summary>
    private void Hint()
    {
        foreach (Item item in hintItems)
        {
            item.Hint();
        }
    }

    public void UnHint()
    {
        // Resetting the timer here means every UnHint call, including the one in FindHintItems,
        // delays the next hint by the full timeHintNextMove.
        _timeHintNextMove = timeHintNextMove;
        foreach (Item item in hintItems)
        {
            // Entries may be null by now, so they are skipped rather than removed from the list.
            if (item != null)
            {
                item.UnHint();
            }
        }
    }

    /// <summary>
    /// Picks a random item type among those on the board. Each distinct type gets equal weight
    /// rather than weight by tile count: 30 blue tiles and 2 red tiles give each colour a 50%
    /// chance.
    /// </summary>
    public ItemType GetItemType()
    {
        ItemType type = ItemType.blue;
        List<ItemType> list = new List<ItemType>();
        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square square = Map.Instance.GetSquare(i, j);

                // Only type values 0 through 6 take part in the draw.
                if ((null != square) && null != square.item && (int)square.item.type >= 0 && (int)square.item.type <= 6)
                {
                    // Exists keeps the list free of duplicates, so its length is the number of
                    // distinct types found.
                    if (!list.Exists((value) => { return value == square.item.type; }))
                    {
                        list.Add(square.item.type);
                    }
                }
            }
        }

        // An empty board, or one with only types outside 0 to 6, falls back to blue.
        if (0 == list.Count)
        {
            return ItemType.blue;
        }

        // The integer Random.Range excludes its upper bound, so index stays between 0 and Count -
        // 1.
        int index = Random.Range(0, list.Count);
        type = list[index];

        return type;
    }

    /// <summary>
    /// break only leaves the inner loop, so the outer loop keeps scanning. The result is the first
    /// occupied square of the last row that holds any item, or null when no square holds one.
    /// </summary>
    private Square GetItemSquare()
    {
        Square returnSquare = null;
        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square square = Map.Instance.GetSquare(i, j);
                if ((null != square) && null != square.item)
                {
                    returnSquare = square;
                    break;
                }
            }
        }

        return returnSquare;
    }

    /// <summary>
    /// Fires every row bonus item through LineASpecial, then every column bonus item through
    /// LineBSpecial, at the square each item stands on now. Items without a staySquare are skipped.
    /// </summary>
    private void SpecialNLine()
    {
        foreach (Item item in m_BonusLineRowItems)
        {
            if (null != item.itemObject.itemScript.staySquare)
            {
                int nRow = item.itemObject.itemScript.staySquare.row;
                int nCol = item.itemObject.itemScript.staySquare.col;

                // IsEnd chooses the arguments. The end-of-level call passes false and a trailing
                // true; the in-play call passes true as the fourth argument.
                if (IsEnd)
                {
                    LineASpecial(nRow, nCol, 0, false, true);
                }
                else
                {
                    LineASpecial(nRow, nCol, 0, true);
                }
            }
        }

        foreach (Item item in m_BonusLineColItems)
        {
            if (null != item.itemObject.itemScript.staySquare)
            {
                // LineBSpecial takes the column first, the reverse of LineASpecial's order.
                int nCol = item.itemObject.itemScript.staySquare.col;
                int nRow = item.itemObject.itemScript.staySquare.row;

                if (IsEnd)
                {
                    LineBSpecial(nCol, nRow, 0, false, true);
                }
                else
                {
                    LineBSpecial(nCol, nRow, 0, true);
                }
            }
        }
    }

    /// <summary>
    /// Entry to the bonus chain. Each of stages 1 to 4 repeats while its IsBonusTime check holds,
    /// then hands over to the next stage. _IsEnd selects the Re coroutines, whose last stage can
    /// finish the game.
    /// </summary>
    private void LastBonusTime(bool _IsEnd)
    {
        if (!_IsEnd)
        {
            StartCoroutine(OnLastBonusTime1(_IsEnd));
        }
        else
        {
            StartCoroutine(OnReLastBonusTime1(_IsEnd));
        }
    }

    private void LastBonusTime2(bool _IsEnd)
    {
        if (!_IsEnd)
        {
            StartCoroutine(OnLastBonusTime2(_IsEnd));
        }
        else
        {
            StartCoroutine(OnReLastBonusTime2(_IsEnd));
        }
    }

    private void LastBonusTime3(bool _IsEnd)
    {
        if (!_IsEnd)
        {
            StartCoroutine(OnLastBonusTime3(_IsEnd));
        }
        else
        {
            StartCoroutine(OnReLastBonusTime3(_IsEnd));
        }
    }

    private void LastBonusTime4(bool _IsEnd)
    {
        if (!_IsEnd)
        {
            StartCoroutine(OnLastBonusTime4(_IsEnd));
        }
        else
        {
            StartCoroutine(OnReLastBonusTime4(_IsEnd));
        }
    }

    /// <summary>
    /// While IsBonusTime1 holds, this fires the first row bonus item, waits and restarts itself.
    /// Once the check fails, it moves on to stage 2.
    /// </summary>
    private IEnumerator OnLastBonusTime1(bool _IsEnd)
    {
        if (IsBonusTime1())
        {
            int nCnt = 0;
            float fTime = 0.1f;
            {
                {
                    // Index 0 is read without a count check, so m_BonusLineRowItems must hold an
                    // entry whenever IsBonusTime1 is true.
                    Item item = m_BonusLineRowItems[0];

                    if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
                    {
                        int nASpecialRow = item.itemObject.itemScript.staySquare.row;
                        int nASpecialCol = item.itemObject.itemScript.staySquare.col;

                        // The wait scales with the larger of the two counts around the item. With
                        // 7 occupied squares in its row and 9 from GetLineBSpecialCnt, nCnt is 9
                        // and the wait is 0.9 seconds.
                        int nInfoRow = GetLineASpecialCnt(nASpecialRow, nASpecialCol);
                        int nInfoCol = GetLineBSpecialCnt(nASpecialCol, nASpecialRow);
                        if (nInfoRow > nInfoCol)
                        {
                            nCnt = nInfoRow;
                        }
                        else
                        {
                            nCnt = nInfoCol;
                        }

                        LineASpecial(nASpecialRow, nASpecialCol, 0, false, true);
                    }

                    // If any link in the item chain was null, nCnt stays 0 and the wait before the
                    // next pass is zero seconds.
                    fTime = 0.1f * nCnt;
                    yield return new WaitForSeconds(fTime);
                }
            }
            // A fresh coroutine takes the place of a loop. It runs up to its first yield inside
            // this call, and then the current one ends.
            StartCoroutine(OnLastBonusTime1(_IsEnd));
        }
        else
        {
            LastBonusTime2(_IsEnd);
        }
    }

    /// <summary>
    /// Runs the same steps as OnLastBonusTime1 when _IsEnd is true. It restarts itself instead, and
    /// passes the same flag to LastBonusTime2, which routes on to the Re variants.
    /// </summary>
    private IEnumerator OnReLastBonusTime1(bool _IsEnd)
    {
        if (IsBonusTime1())
        {
            int nCnt = 0;
            float fTime = 0.1f;
            {
                {
                    Item item = m_BonusLineRowItems[0];

                    if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
                    {
                        int nASpecialRow = item.itemObject.itemScript.staySquare.row;
                        int nASpecialCol = item.itemObject.itemScript.staySquare.col;

                        int nInfoRow = GetLineASpecialCnt(nASpecialRow, nASpecialCol);
                        int nInfoCol = GetLineBSpecialCnt(nASpecialCol, nASpecialRow);
                        if (nInfoRow > nInfoCol)
                        {
                            nCnt = nInfoRow;
                        }
                        else
                        {
                            nCnt = nInfoCol;
                        }
                        LineASpecial(nASpecialRow, nASpecialCol, 0, false, true);
                    }

                    fTime = 0.1f * nCnt;
                    yield return new WaitForSeconds(fTime);
                }
            }

            StartCoroutine(OnReLastBonusTime1(_IsEnd));
        }
        else
        {
            LastBonusTime2(_IsEnd);
        }
    }

    /// <summary>
    /// Stage 2 fires the first column bonus item through LineBSpecial with the same count-based
    /// wait, then moves on to stage 3.
    /// </summary>
    private IEnumerator OnLastBonusTime2(bool _IsEnd)
    {
        if (IsBonusTime2())
        {
            int nCnt = 0;
            float fTime = 0.1f;
            {
                {
                    // As in stage 1, m_BonusLineColItems must have a first entry while
                    // IsBonusTime2 holds.
                    Item item = m_BonusLineColItems[0];
                    if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
                    {
                        int nBSpecialRow = item.itemObject.itemScript.staySquare.row;
                        int nBSpecialCol = item.itemObject.itemScript.staySquare.col;

                        // The row counter gets row then column, and the column counter gets column
                        // then row, matching the argument order of LineASpecial and LineBSpecial.
                        int nInfoRow = GetLineASpecialCnt(nBSpecialRow, nBSpecialCol);
                        int nInfoCol = GetLineBSpecialCnt(nBSpecialCol, nBSpecialRow);
                        if (nInfoRow > nInfoCol)
                        {
                            nCnt = nInfoRow;
                        }
                        else
                        {
                            nCnt = nInfoCol;
                        }
                        LineBSpecial(nBSpecialCol, nBSpecialRow, 0, false, true);
                    }

                    fTime = 0.1f * nCnt;
                    yield return new WaitForSeconds(fTime);
                }
            }

            StartCoroutine(OnLastBonusTime2(_IsEnd));
        }
        else
        {
            LastBonusTime3(_IsEnd);
        }
    }

    private IEnumerator OnReLastBonusTime2(bool _IsEnd)
    {
        if (IsBonusTime2())
        {
            int nCnt = 0;
            float fTime = 0.1f;
            {
                {
                    Item item = m_BonusLineColItems[0];
                    if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
                    {
                        int nBSpecialRow = item.itemObject.itemScript.staySquare.row;
                        int nBSpecialCol = item.itemObject.itemScript.staySquare.col;

                        int nInfoRow = GetLineASpecialCnt(nBSpecialRow, nBSpecialCol);
                        int nInfoCol = GetLineBSpecialCnt(nBSpecialCol, nBSpecialRow);
                        if (nInfoRow > nInfoCol)
                        {
                            nCnt = nInfoRow;
                        }
                        else
                        {
                            nCnt = nInfoCol;
                        }
                        LineBSpecial(nBSpecialCol, nBSpecialRow, 0, false, true);
                    }

                    fTime = 0.1f * nCnt;
                    yield return new WaitForSeconds(fTime);
                }
            }

            StartCoroutine(OnReLastBonusTime2(_IsEnd));
        }
        else
        {
            LastBonusTime3(_IsEnd);
        }
    }

    /// <summary>
    /// Stage 3 fires the first area bonus item through AreaSpecial once per second until
    /// IsBonusTime3 fails, then moves on to stage 4.
    /// </summary>
    private IEnumerator OnLastBonusTime3(bool _IsEnd)
    {
        if (IsBonusTime3())
        {
            Item item = m_BonusAreaItems[0];

            if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
            {
                AreaSpecial(item.itemObject, false, true);
            }

            // The one-second wait runs even when the item check failed, so such a pass repeats
            // once a second rather than every frame.
            yield return new WaitForSeconds(1.0f);
            StartCoroutine(OnLastBonusTime3(_IsEnd));
        }
        else
        {
            LastBonusTime4(_IsEnd);
        }
    }

    private IEnumerator OnReLastBonusTime3(bool _IsEnd)
    {
        if (IsBonusTime3())
        {
            Item item = m_BonusAreaItems[0];

            if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
            {
                AreaSpecial(item.itemObject, false, true);
            }

            yield return new WaitForSeconds(1.0f);
            StartCoroutine(OnReLastBonusTime3(_IsEnd));
        }
        else
        {
            LastBonusTime4(_IsEnd);
        }
    }

    /// <summary>
    /// Stage 4 fires color specials first. When none remain, it falls back to any row, area or
    /// column specials still present, in that order.
    /// </summary>
    private IEnumerator OnLastBonusTime4(bool _IsEnd)
    {
        if (IsBonusTime4())
        {
            Item item = m_BonusSpecialItems[0];
            if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
            {
                int nRow = item.itemObject.itemScript.staySquare.row;
                int nCol = item.itemObject.itemScript.staySquare.col;

                // The link at the item's square is checked and removed first. BonusColorSpecial
                // then gets a random type drawn from the board as it stands after that removal.
                Map.Instance.LinkCheckCombine(nRow, nCol, null);
                Map.Instance.LinkRemove(0, true, true, true);
                BonusColorSpecial(GetItemType(), nRow, nCol);
            }

            yield return new WaitForSeconds(2f);

            StartCoroutine(OnLastBonusTime4(_IsEnd));
        }
        else if (IsBonusTime1())
        {
            int nCnt = 0;
            float fTime = 0.1f;
            {
                {
                    Item item = m_BonusLineRowItems[0];
                    if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
                    {
                        int nRow = item.itemObject.itemScript.staySquare.row;
                        int nCol = item.itemObject.itemScript.staySquare.col;

                        int nInfoRow = GetLineASpecialCnt(nRow, nCol);
                        int nInfoCol = GetLineBSpecialCnt(nCol, nRow);
                        if (nInfoRow > nInfoCol)
                        {
                            nCnt = nInfoRow;
                        }
                        else
                        {
                            nCnt = nInfoCol;
                        }

                        LineASpecial(nRow, nCol, 0, false, true);
                    }

                    fTime = 0.1f * nCnt;
                    yield return new WaitForSeconds(fTime);
                }
            }

            // Every branch restarts OnLastBonusTime4, so the priority order is checked again after
            // each fired item. When no branch matches, the coroutine simply ends.
            StartCoroutine(OnLastBonusTime4(_IsEnd));
        }
        else if (IsBonusTime3())
        {
            Item item = m_BonusAreaItems[0];

            if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
            {
                AreaSpecial(item.itemObject, false, true);
            }

            yield return new WaitForSeconds(1.0f);
            StartCoroutine(OnLastBonusTime4(_IsEnd));
        }
        else if (IsBonusTime2())
        {
            int nCnt = 0;
            float fTime = 0.1f;
            {
                {
                    Item item = m_BonusLineColItems[0];
                    if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
                    {
                        int nRow = item.itemObject.itemScript.staySquare.row;
                        int nCol = item.itemObject.itemScript.staySquare.col;

                        int nInfoRow = GetLineASpecialCnt(nRow, nCol);
                        int nInfoCol = GetLineBSpecialCnt(nCol, nRow);
                        if (nInfoRow > nInfoCol)
                        {
                            nCnt = nInfoRow;
                        }
                        else
                        {
                            nCnt = nInfoCol;
                        }
                        LineBSpecial(nCol, nRow, 0, false, true);
                    }

                    fTime = 0.1f * nCnt;
                    yield return new WaitForSeconds(fTime);
                }
            }

            StartCoroutine(OnLastBonusTime4(_IsEnd));
        }
    }

    /// <summary>
    /// End-time stage 4 uses the same priority order as OnLastBonusTime4. Each branch restarts it
    /// and then yields break, so the closing check below runs only on a pass that fired nothing.
    /// </summary>
    private IEnumerator OnReLastBonusTime4(bool _IsEnd)
    {
        if (IsBonusTime4())
        {
            Item item = m_BonusSpecialItems[0];
            if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
            {
                int nRow = item.itemObject.itemScript.staySquare.row;
                int nCol = item.itemObject.itemScript.staySquare.col;

                Map.Instance.LinkCheckCombine(nRow, nCol, null);
                Map.Instance.LinkRemove(0, true, true, true);
                BonusColorSpecial(GetItemType(), nRow, nCol);
            }

            yield return new WaitForSeconds(2f);

            StartCoroutine(OnReLastBonusTime4(_IsEnd));
            yield break;
        }
        else if (IsBonusTime1())
        {
            int nCnt = 0;
            float fTime = 0.1f;
            {
                {
                    Item item = m_BonusLineRowItems[0];
                    if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
                    {
                        int nRow = item.itemObject.itemScript.staySquare.row;
                        int nCol = item.itemObject.itemScript.staySquare.col;

                        int nInfoRow = GetLineASpecialCnt(nRow, nCol);
                        int nInfoCol = GetLineBSpecialCnt(nCol, nRow);
                        if (nInfoRow > nInfoCol)
                        {
                            nCnt = nInfoRow;
                        }
                        else
                        {
                            nCnt = nInfoCol;
                        }

                        LineASpecial(nRow, nCol, 0, false, true);
                    }

                    fTime = 0.1f * nCnt;
                    yield return new WaitForSeconds(fTime);
                }
            }

            StartCoroutine(OnReLastBonusTime4(_IsEnd));
            yield break;
        }
        else if (IsBonusTime3())
        {
            Item item = m_BonusAreaItems[0];

            if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
            {
                AreaSpecial(item.itemObject, false, true);
            }

            yield return new WaitForSeconds(1.0f);
            StartCoroutine(OnReLastBonusTime4(_IsEnd));
            yield break;
        }
        else if (IsBonusTime2())
        {
            int nCnt = 0;
            float fTime = 0.1f;
            {
                {
                    Item item = m_BonusLineColItems[0];
                    if (null != item && null != item.itemObject && null != item.itemObject.itemScript && null != item.itemObject.itemScript.staySquare)
                    {
                        int nRow = item.itemObject.itemScript.staySquare.row;
                        int nCol = item.itemObject.itemScript.staySquare.col;

                        int nInfoRow = GetLineASpecialCnt(nRow, nCol);
                        int nInfoCol = GetLineBSpecialCnt(nCol, nRow);
                        if (nInfoRow > nInfoCol)
                        {
                            nCnt = nInfoRow;
                        }
                        else
                        {
                            nCnt = nInfoCol;
                        }
                        LineBSpecial(nCol, nRow, 0, false, true);
                    }

                    fTime = 0.1f * nCnt;
                    yield return new WaitForSeconds(fTime);
                }
            }

            StartCoroutine(OnReLastBonusTime4(_IsEnd));
            yield break;
        }

        // With nothing left to fire, a one-second pause comes before the final conditions are
        // tested.
        yield return new WaitForSeconds(1f);
        // The game clears only when _IsEnd is set, all four bonus checks fail and CheckCombine
        // returns false. Any other result restarts the chain at OnReLastBonusTime1.
        if (_IsEnd && !IsBonusTime1() && !IsBonusTime2() && !IsBonusTime3() && !IsBonusTime4() && !Map.Instance.CheckCombine())
        {
            // m_IsBonusEnd makes ClearGame run once and also stops any further restart from this
            // point.
            if (!m_IsBonusEnd)
            {
                m_IsBonusEnd = true;
                ClearGame();
            }
        }
        else
        {
            if (!m_IsBonusEnd)
            {
                StartCoroutine(OnReLastBonusTime1(_IsEnd));
            }
        }
    }

    /// <summary>
    /// Turns the final score into a clear number using the three grade thresholds. It saves that
    /// number for the current stage only when it beats the stored count, then shows the clear
    /// popup.
    /// </summary>
    private void ClearGame()
    {
        Mission mission = missionManager.GetMission(MissionType.Score);
        int nStage = MyInfo.Instance.m_nStage;

        m_nClearNum = MyInfo.Instance.GetClearNum(m_nCheckGrade1, m_nCheckGrade2, m_nCheckGrade3, mission.amount);
        // Replaying a stage with a lower result keeps the earlier, higher count.
        if (m_nClearNum > MyInfo.Instance.GetClearCnt(nStage))
        {
            MyInfo.Instance.SaveClearCnt(nStage, m_nClearNum);
        }

        AddClearPopup();
    }

    //----------------------------hint-----------------------------
    //Look for hint
    public void FindHintItems()
    {
        // Hints are only searched while playing; in any other state the call does nothing.
        if (this.currentState == GameState.Playing)
        {
            UnHint();
            hintItems.Clear();
            // The search is not run here. Setting isFindHint and zeroing findHintDelayTime arm it,
            // after UnHint has cleared the old highlights and restarted the hint timer.
            findHintDelayTime = 0;
            isFindHint = true;
        }
    }

    /// <summary>
    /// Refreshes hintItems from Map.FindNextMove and handles a board with no move. Up to three
    /// reshuffles are signalled through isReGen, and a fourth empty result fails the level.
    /// </summary>
    private void OnFindHintItems_time()
    {
        hintItems = Map.Instance.FindNextMove();
        if (hintItems.Count == 0)
        {
            // A remaining color, line or area special counts as a move, so an empty hint list
            // alone does not trigger the no-match handling.
            if (!IsSpecialColorItem() && !IsSpecialLineAreaItem())
            {
                // This branch runs unless input is blocked and m_IsUpdateBreak is set at the same
                // time.
                if (!this.isBlockedInput || !m_IsUpdateBreak)
                {
                    // No match available.
                    if (!spriteNoMatchMore.GetComponent<Animation>().isPlaying)
                    {
                        InitItemUse2();
                        enableOption = false;
                        // The counter rises by one each time NoMatchMore plays, so three empty
                        // passes bring it to 3. The fourth empty pass then fails the level.
                        if (m_nNoMoreMatchCheckCnt >= 3)
                        {
                            IsEnd = true;
                            hintItems.Clear();
                            currentState = GameState.GameOver;
                            AddFailPopup();
                        }
                        else
                        {
                            // Stopping the timer and setting isReGen hand the reshuffle on while
                            // the NoMatchMore animation plays.
                            m_IsStartTime = false;
                            IsSpecialItem();

                            spriteNoMatchMore.GetComponent<Animation>().Play("NoMatchMore");
                            isReGen = true;
                            m_nNoMoreMatchCheckCnt++;
                        }
                    }
                    else
                    {
                        // While the animation is still playing, the counter is zeroed and a new
                        // search is armed.
                        m_nNoMoreMatchCheckCnt = 0;
                        FindHintItems();
                    }
                }
            }
        }
        else
        {
            // Any found move ends a run of empty searches.
            m_nNoMoreMatchCheckCnt = 0;
        }
    }

    //Graphically display scores per level
    private void DisplayScore()
    {
        // Once the clear popup exists, the labels stop updating underneath it.
        if (m_ClearPopup != null)
            return;

        Mission mission = this.missionManager.GetMission(MissionType.Score);

        // Score
        if (mission != null)
        {
            this.scoreLabel.text = mission.amount.ToString();
        }

        // Remaning Move
        if (LevelData.limitAmount >= 0)
        {
            // A negative limitAmount leaves the moves label unchanged.
            this.moveNumber.text = string.Empty + LevelData.limitAmount;
        }

        UpdateGradeProgress(mission.amount);
    }

    public void StartLastDisplayScore()
    {
        // The coroutine is started by name, so the delay travels as the single object argument and
        // StopCoroutine("OnLastDisplayScore") can stop it.
        StartCoroutine("OnLastDisplayScore", 0.5f);
    }

    private IEnumerator OnLastDisplayScore(float delayTime)
    {
        // WaitForSeconds follows Time.timeScale, so as LastDisplayScore raises the time scale on
        // each step, the real delay between steps shrinks.
        yield return new WaitForSeconds(delayTime);

        LastDisplayScore();
    }

    /// <summary>
    /// One step of the leftover-moves payout. In Moves mode, each call turns one move into 500
    /// points and schedules the next step, until no moves are left.
    /// </summary>
    private void LastDisplayScore()
    {
        Mission mission = this.missionManager.GetMission(MissionType.Score);

        // Score
        if (mission != null)
        {
            this.scoreLabel.text = mission.amount.ToString();
        }

        if (LevelData.mode == GameMode.Moves)
        {
            if (LevelData.limitAmount > 0)
            {
                // With 3 moves left, the loop runs three times and adds 1500 points. Starting from
                // a time scale of 1, it reaches 1.15 before the reset below.
                LevelData.limitAmount--;
                MissionManager.Instance.AddScore(500, MissionType.Score);
                this.moveNumber.text = LevelData.limitAmount.ToString();

                int grade1 = GamePlay.Instance.m_nCheckGrade1;
                int grade2 = GamePlay.Instance.m_nCheckGrade2;
                int grade3 = GamePlay.Instance.m_nCheckGrade3;

                int nClearNum = MyInfo.Instance.GetClearNum(grade1, grade2, grade3, mission.amount);
                // m_nCheckClearGrade holds the highest grade shown so far, so each grade is
                // announced once as the score climbs.
                if (MyInfo.Instance.m_nCheckClearGrade < nClearNum)
                {
                    MyInfo.Instance.m_nCheckClearGrade = nClearNum;
                    GamePlay.Instance.ShowGradeLevel(nClearNum);
                }

                // Each paid-out move also turns a random plain tile into a special.
                MakeLastSpecial();
                StartLastDisplayScore();
                Time.timeScale = Time.timeScale + 0.05f;
            }
            else
            {
                // When the moves run out, normal speed returns before SetEmptyDropDown, the same
                // call the win path in OnCheckWin makes.
                Time.timeScale = 1;
                Map.Instance.SetEmptyDropDown();
            }
        }
    }

    //Get the number of occupants remaining on the board in one stage.
    private int GetStageItemCount()
    {
        // Counts occupied squares over the whole maxRow by maxCol grid; null squares and squares
        // without an item are not counted.
        int count = 0;
        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square square = Map.Instance.GetSquare(i, j);
                if (square != null && square.item != null)
                {
                    count++;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Picks a random tile that can become a special. It must hold an item that NewCanMoveItemOut
    /// allows, be of a type up to orange in ItemType order, and not already show a special image.
    /// Returns null when no tile qualifies.
    /// </summary>
    private Square GetMakeLastSpecialItem()
    {
        List<Square> mrSquares = new List<Square>();
        Square square = null;

        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square pSquare = Map.Instance.GetSquare(i, j);
                if (null != pSquare && null != pSquare.item && pSquare.NewCanMoveItemOut())
                {
                    if (pSquare.item.type <= ItemType.orange)
                    {
                        if (IsSpecialImgType(pSquare.item.defaultImage) == SpecialType.none)
                        {
                            mrSquares.Add(pSquare);
                        }
                    }
                }
            }
        }

        if (mrSquares.Count == 0)
        {
            square = null;
        }
        else
        {
            int index = UnityEngine.Random.Range(0, mrSquares.Count);
            square = mrSquares[index];
        }
        return square;
    }

    /// <summary>
    /// After half a second, converts the chosen tile. Values 0 to 19 call MakeLineSnack with 1,
    /// values 20 to 39 call it with 2, and values 40 to 99 make an area special: a 20%, 20% and 60%
    /// split.
    /// </summary>
    private IEnumerator OnMakeLastSpecial_(Square square)
    {
        yield return new WaitForSeconds(0.5f);

        // The tile is checked again because its item can be gone after the half-second wait.
        if ((null != square) && (null != square.item))
        {
            int nRand = UnityEngine.Random.Range(0, 100);

            if (0 <= nRand && nRand < 20)
            {
                // Line specials get the type value plus one, while MakeAreaSnack below gets the
                // value unchanged.
                MakeLineSnack(square.row, square.col, 1, (int)square.item.type + 1);
            }
            else if (20 <= nRand && nRand < 40)
            {
                MakeLineSnack(square.row, square.col, 2, (int)square.item.type + 1);
            }
            else
            {
                MakeAreaSnack(square.row, square.col, (int)square.item.type);
            }
        }
    }

    /// <summary>
    /// Sends a bonus effect flying to the chosen tile, and converts the tile when the delay in
    /// OnMakeLastSpecial_ ends. Nothing happens when no tile qualifies.
    /// </summary>
    private void MakeLastSpecial()
    {
        Square mSquare = GetMakeLastSpecialItem();
        if (null == mSquare)
            return;

        GameObject parent = GameObject.Find("Bonus Ball");
        GameObject fx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Fx-Bonus"));
        fx.transform.parent = parent.transform;
        fx.transform.localPosition = new Vector3(0, 0, 0);
        fx.transform.localScale = new Vector3(1, 1, 1);

        TweenTransform _tween = fx.GetComponentInChildren<TweenTransform>();
        // The tween follows Time.timeScale, so it speeds up with the payout loop, in step with the
        // scaled wait in OnMakeLastSpecial_.
        _tween.ignoreTimeScale = false;
        _tween.to = mSquare.item.itemObject.gameObject.transform;

        // fx is only held in this local, so this timed Destroy is its cleanup.
        Destroy(fx, 1.5f);

        StartCoroutine(OnMakeLastSpecial_(mSquare));
    }

    // Check if the player has won the game.
    public void CheckWin(bool isEmptyCheck)
    {
        // No check starts while m_IsUpdateBreak is set. Starting by name lets
        // StopCoroutine("OnCheckWin") halt the check.
        if (!m_IsUpdateBreak)
        {
            StartCoroutine("OnCheckWin", isEmptyCheck);
        }
    }

    private IEnumerator OnCheckWin(bool isEmptyCheck)
    {
        // In Moves mode, the level is lost when limited moves are spent while MissionManager has
        // not won or IsCheckMission fails. It is won when both pass.
        if (LevelData.mode == GameMode.Moves)
        {
            if ((!m_IsInfinite && LevelData.limitAmount <= 0 && !MissionManager.Instance.IsWin()) || (!m_IsInfinite && LevelData.limitAmount <= 0 && !IsCheckMission()))
            {
                this.isBlockedInput = true;
                m_IsMoveCheck = true;

                // IsEnd turns repeated CheckWin calls into no-ops after the first end, so only one
                // revival popup appears.
                if (!this.IsEnd)
                {
                    this.IsEnd = true;
                    this.hintItems.Clear();
                    this.currentState = GameState.GameOver;
                    yield return new WaitForSeconds(1f);
                    AddRevivalPopup();
                }
            }
            else if (MissionManager.Instance.IsWin() && IsCheckMission())
            {

                // A win is accepted when limitAmount is zero or more, or in infinite mode.
                if ((!m_IsInfinite && LevelData.limitAmount >= 0) || m_IsInfinite)
                {

                    this.isBlockedInput = true;
                    m_IsMoveCheck = true;

                    if (!this.IsEnd)
                    {
                        currentState = GameState.GameOver;
                        this.IsEnd = true;
                        this.hintItems.Clear();

                        // SetEmptyDropDown is the hand-off for a win; the leftover-move payout in
                        // LastDisplayScore also ends with it.
                        Map.Instance.SetEmptyDropDown();
                    }
                }
            }
            else
            {
                // When the level is neither won nor lost, the next hint search is armed.
                FindHintItems();
            }
        }
        else
        {
            // Outside Moves mode, time left with isEmptyCheck set arms a hint search.
            if ((LevelData.limitAmount > 0) && isEmptyCheck)
            {
                FindHintItems();
            }

            // Time-out is acted on only after the timer has started, so a limitAmount of 0 before
            // the start does not end the level.
            if (m_IsStartTime)
            {
                if (LevelData.limitAmount <= 0)
                {
                    // State and input are locked before the wait, so no move lands during the
                    // one-second pause.
                    this.currentState = GameState.GameOver;
                    LevelData.limitAmount = 0;
                    this.isBlockedInput = true;
                    m_IsMoveCheck = true;

                    this.hintItems.Clear();
                    yield return new WaitForSeconds(1f);

                    LevelData.limitAmount = 0;
                    // If IsTimeBreakCheck is set at this point, the ending stops here, leaving the
                    // state as GameOver with input blocked.
                    if (IsTimeBreakCheck == false)
                    {
                        secondTimer = 0;
                        m_IsStartTime = false;

                        // After time runs out, a completed mission set wins through
                        // SetEmptyDropDown; otherwise the revival popup appears after 1.5 seconds.
                        if (MissionManager.Instance.IsWin() && IsCheckMission())
                        {

                            // limitAmount was just set to 0, so this test passes whether or not
                            // the level is infinite.
                            if ((!m_IsInfinite && LevelData.limitAmount >= 0) || m_IsInfinite)
                            {

                                this.isBlockedInput = true;
                                m_IsMoveCheck = true;

                                if (!this.IsEnd)
                                {
                                    currentState = GameState.GameOver;
                                    this.IsEnd = true;
                                    this.hintItems.Clear();

                                    Map.Instance.SetEmptyDropDown();
                                }
                            }
                        }
                        else
                        {
                            if (!IsEnd)
                            {
                                this.IsEnd = true;
                                this.hintItems.Clear();
                                yield return new WaitForSeconds(1.5f);
                                AddRevivalPopup();
                            }
                        }
                    }
                }
            }
        }

    }

    public void RealBonusTime()
    {
        // Starts the end-of-level bonus. Leftover moves go to the payout loop; with none left, the
        // game goes straight to ClearGame.
        StartCoroutine(OnRealBonusTime());
    }

    private IEnumerator OnRealBonusTime()
    {
        yield return new WaitForSeconds(.5f);
        if (0 < LevelData.limitAmount)
        {
            GameObject _ParentObj = GameObject.Find("Popup");
            // m_BonusPopup stays set after creation, so a second call neither spawns another popup
            // nor starts a second payout loop.
            if (m_BonusPopup == null)
            {
                m_BonusPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Bonus"));
                m_BonusPopup.SetParent(_ParentObj);
                MyInfo.Instance.UpdateSound();
                yield return new WaitForSeconds(2f);
                StartLastDisplayScore();
            }
        }
        else
        {
            ClearGame();
        }
    }
    //check if the mission is achieved
    public bool IsCheckMission()
    {
        // Starts true, and any unmet requirement sets it false, so the result is true only when
        // every configured goal is met.
        bool res = true;

        int nMission_first = MyInfo.Instance.GetCheckMission(nMission1);
        int nMission_second = MyInfo.Instance.GetCheckMission(nMission2);
        int nMission_third = MyInfo.Instance.GetCheckMission(nMission3);

        // A box count of 0 means there is no box goal. If 10 boxes are required and 7 are counted,
        // 3 remain and the mission is unmet.
        if (MyInfo.Instance.m_nMissionBlockCnt_box != 0)
        {
            int nCntMission_3 = MyInfo.Instance.m_nMissionBlockCnt_box - missionManager.GetMission(MissionType.MBox_).amount;
            if (nCntMission_3 > 0)
            {
                res = false;
            }
        }

        // The same remaining-count test applies to plates, against the MBlock_ mission amount.
        if (MyInfo.Instance.m_nMissionBlockCnt_plate != 0)
        {
            int nCntMission_3 = MyInfo.Instance.m_nMissionBlockCnt_plate - missionManager.GetMission(MissionType.MBlock_).amount;
            if (nCntMission_3 > 0)
            {
                res = false;
            }
        }

        // A mission id of 0 marks an unused slot. Otherwise, progress from GetCheckMission must
        // reach nMission1Cnt, and equal counts pass.
        if ((nMission1 != 0) && nMission1Cnt > nMission_first)
        {
            res = false;
        }

        if ((nMission2 != 0) && nMission2Cnt > nMission_second)
        {
            res = false;
        }

        if ((nMission3 != 0) && nMission3Cnt > nMission_third)
        {
            res = false;
        }

        return res;
    }

    // Block user input for a period of time (in seconds)
    public void BlockInput(bool block)
    {
        // Both flags are set from the same value, so the move check and the input block agree
        // after this call.
        m_IsMoveCheck = block;
        this.isBlockedInput = block;
    }

    /// <summary>
    /// Counts occupied squares along row _nRow over all maxCol columns, skipping null squares and
    /// squares without an item. A row with 9 occupied squares returns 9.
    /// </summary>
    public int GetLineASpecialCnt(int _nRow, int _nCol)
    {
        int cnt = 0;
        for (int j = 0; j < Map.maxCol; j++)
        {
            Square square = Map.Instance.GetSquare(_nRow, j);
            if (null != square && null != square.item)
            {
                cnt++;
            }
        }
        return cnt;
    }
}
