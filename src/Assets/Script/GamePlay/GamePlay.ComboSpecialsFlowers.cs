/*
 * Carries out the board-wide effects of special-item combinations and of flower blocks, as
 * coroutines or direct calls on the GamePlay component. Most effects follow one sequence: draw
 * electro lines or play effects first, then call Map.Instance.LinkCheckCombine or
 * LinkCheckCombine2 on each affected cell, then call Map.Instance.LinkRemove to clear them. Boss
 * damage and healing share state across every method here: life counters, each boss's coordinates
 * (set to -1 once that boss dies), m_nBossDamage (set before each Update*Life call), and the
 * damage and stun flags. Flags such as checkflowerA, checkflowerH, IsItemUse, IsCheckLineElec1 and
 * IsCheckDUnicon are raised while an effect runs and lowered when it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Links every item of _itemtype to (_row, _col) with electro lines, waits, then combines and
    /// removes every item of that type. The board is scanned twice, so the second pass acts on
    /// whatever holds that type after the pause.
    /// </summary>
    IEnumerator OnBonusColorSpecial(ItemType _itemtype, int _row, int _col, bool IsWait)
    {
        MyInfo.Instance.CheckMission(100);

        // Scans every cell from row 0 to maxRow-1 and column 0 to maxCol-1. Null squares and empty
        // squares are skipped.
        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square temp = Map.Instance.GetSquare(i, j);
                if (temp != null && temp.item != null && temp.item.type == _itemtype)
                {
                    AddLineElectro(_row, _col, i, j, true);
                }
            }
        }

        // The pause depends on the IsEnd field. While play is still running it lasts 1 second,
        // which lets the lines show. Once IsEnd is set it is WaitForSeconds(0), which still
        // resumes no earlier than a later frame.
        if (!IsEnd)
        {
            yield return new WaitForSeconds(1.0f);
        }
        else
        {
            yield return new WaitForSeconds(0.0f);
        }
        // The type is checked again here rather than taken from the first pass. Items that were
        // moved or cleared during the pause are not combined by mistake.
        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square temp = Map.Instance.GetSquare(i, j);
                if (temp != null && temp.item != null && temp.item.type == _itemtype)
                {
                    Map.Instance.LinkCheckCombine(i, j);
                }
            }
        }

        // A single LinkRemove call clears everything that the LinkCheckCombine calls marked.
        Map.Instance.LinkRemove();
    }

    /// <summary>
    /// Starts the combination of a color special (_Item2) with another item (_Item1).
    /// </summary>
    public void ColorSpecial(Item _Item1, Item _Item2)
    {
        // Clears any hint on screen and resets the hint search timer before the effect starts.
        UnHint();
        isFindHint = false;
        findHintDelayTime = 0.0f;
        // Flags _Item2 with isColorDie before the coroutine begins, so the flag is already set
        // during the line phase.
        _Item2.isColorDie = true;
        // Every item whose type matches _Item1.type is targeted. _Item2's square is the source of
        // all the lines.
        StartCoroutine(OnColorSpecial(_Item1, _Item2));
    }

    /// <summary>
    /// Has two phases around a 1.1-second pause. Phase one draws lines from _Item2's square to
    /// matching items, to every block_boss cell, and to one block_BigBoss1 cell. Phase two combines
    /// the matching items and deals 5 damage to each boss that was hit.
    /// </summary>
    IEnumerator OnColorSpecial(Item _Item1, Item _Item2)
    {
        MyInfo.Instance.CheckMission(100);

        // The big boss covers four cells, which are tracked by m_nBigBoss1..4 Row/Col. This flag
        // makes sure that only the first block_BigBoss1 cell met in the scan gets a line and,
        // later, the damage.
        bool onceBigbossDamage = true;
        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square temp = Map.Instance.GetSquare(i, j);
                if (temp != null)
                {
                    if (temp.item != null && temp.item.type == _Item1.type)
                    {
                        AddLineElectro(_Item2.staySquare.row, _Item2.staySquare.col, i, j, true);
                    }
                    if (temp.type == SquareType.block_boss)
                    {
                        AddLineElectro(_Item2.staySquare.row, _Item2.staySquare.col, i, j, true);
                    }
                    if (onceBigbossDamage && temp.type == SquareType.block_BigBoss1)
                    {
                        onceBigbossDamage = false;
                        AddLineElectro(_Item2.staySquare.row, _Item2.staySquare.col, i, j, true);
                    }
                }
            }
        }

        // _Item2.staySquare is only read before this wait. The later phase finds its targets by
        // scanning the board again.
        yield return new WaitForSeconds(1.1f);
        // Resets the flag so that phase two again damages the big boss exactly once. This happens
        // on the first block_BigBoss1 cell it meets.
        onceBigbossDamage = true;
        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square temp = Map.Instance.GetSquare(i, j);
                if (temp != null)
                {
                    if (temp.item != null && temp.item.type == _Item1.type)
                    {
                        Map.Instance.LinkCheckCombine(i, j);
                    }

                    if (temp.type == SquareType.block_BigBoss1 && onceBigbossDamage)
                    {
                        onceBigbossDamage = false;

                        // m_nBossDamage records the amount of the latest hit, and it is set before
                        // the life update runs. For example, a big boss at 12 life drops to 7 and
                        // UpdateBigBossLife runs; at 4 it drops to -1 and dies.
                        m_nBossDamage = 5;
                        m_nBigBoss1Life -= 5;
                        if (0 >= m_nBigBoss1Life)
                        {
                            // On death, all four big-boss cells lose their block. Every coordinate
                            // is then set to -1, so no later scan or position check matches them.
                            Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col).RemoveBlock();
                            Map.Instance.GetSquare(m_nBigBoss2Row, m_nBigBoss2Col).RemoveBlock();
                            Map.Instance.GetSquare(m_nBigBoss3Row, m_nBigBoss3Col).RemoveBlock();
                            Map.Instance.GetSquare(m_nBigBoss4Row, m_nBigBoss4Col).RemoveBlock();

                            m_nBigBoss1Row = -1;
                            m_nBigBoss1Col = -1;
                            m_nBigBoss2Row = -1;
                            m_nBigBoss2Col = -1;
                            m_nBigBoss3Row = -1;
                            m_nBigBoss3Col = -1;
                            m_nBigBoss4Row = -1;
                            m_nBigBoss4Col = -1;

                            MyInfo.Instance.CheckMission(210);
                        }
                        else
                        {
                            UpdateBigBossLife(false, 0);
                        }
                    }

                    // A block_boss cell is mapped to one of up to three bosses by comparing it
                    // with each boss's starting coordinates. If a cell matches none of them, only
                    // m_nBossDamage changes.
                    if (temp.type == SquareType.block_boss)
                    {
                        m_nBossDamage = 5;

                        if (i == m_nStartBoss1Row && j == m_nStartBoss1Col)
                        {
                            m_nBoss1Life -= 5;

                            // Marks boss 1 as both damaged and stunned. These flags are read
                            // outside this method.
                            onBoss1Damage = true;
                            onBoss1Stun = true;
                            if (0 >= m_nBoss1Life)
                            {
                                // A dead boss has its start coordinates set to -1, so none of the
                                // position checks that follow can match it again.
                                m_nStartBoss1Row = -1;
                                m_nStartBoss1Col = -1;
                                MyInfo.Instance.CheckMission(200);
                                temp.RemoveBlock();
                            }
                            else
                            {
                                UpdateBossLife(false, 0);
                            }
                        }
                        else if (i == m_nStartBoss2Row && j == m_nStartBoss2Col)
                        {
                            m_nBoss2Life -= 5;

                            onBoss2Damage = true;
                            onBoss2Stun = true;
                            if (0 >= m_nBoss2Life)
                            {
                                m_nStartBoss2Row = -1;
                                m_nStartBoss2Col = -1;
                                MyInfo.Instance.CheckMission(200);
                                temp.RemoveBlock();
                            }
                            else
                            {
                                UpdateBoss2Life(false, 0);
                            }
                        }
                        else if (i == m_nStartBoss3Row && j == m_nStartBoss3Col)
                        {
                            m_nBoss3Life -= 5;

                            onBoss3Damage = true;
                            onBoss3Stun = true;
                            if (0 >= m_nBoss3Life)
                            {
                                m_nStartBoss3Row = -1;
                                m_nStartBoss3Col = -1;
                                MyInfo.Instance.CheckMission(200);
                                temp.RemoveBlock();
                            }
                            else
                            {
                                UpdateBoss3Life(false, 0);
                            }
                        }
                    }
                }
            }
        }
        // Clears all the combined cells at once. After that it destroys _Item2 itself and lowers
        // IsCheckLineElec1.
        Map.Instance.LinkRemove();
        _Item2.Destroy2();
        IsCheckLineElec1 = false;
    }
    /// <summary>
    /// Raises checkflowerA for as long as the attack runs. BossHealFlowerCo waits on this flag
    /// before it starts.
    /// </summary>
    public void BossAttackFlower(Square _square)
    {
        checkflowerA = true;

        MyInfo.Instance.CheckMission(500);
        // Started by method name, so it can also be stopped with StopCoroutine using the same
        // name.
        StartCoroutine("BossAttackFlowerCo", _square);

    }

    

    /// <summary>
    /// Chooses one boss at random and plays the attack animation from the flower's square to it.
    /// After 1.1 seconds it resets the flower and deals m_flowerattack damage. If there is no boss,
    /// it does nothing except lower checkflowerA.
    /// </summary>
    IEnumerator BossAttackFlowerCo(Square _square) 
    {
        // Each boss gets one entry in the candidate list, so all are equally likely to be chosen.
        // The big boss adds only its first cell, even though it covers four.
        bool onceBigbossDamage = true;
        List<Square> bosslist = new List<Square>();
        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square temp = Map.Instance.GetSquare(i, j);
                if (temp != null)
                {
                    if (temp.type == SquareType.block_BigBoss1 && onceBigbossDamage)
                    {
                        onceBigbossDamage = false;

                        bosslist.Add(temp);
                    }
                    if (temp.type == SquareType.block_boss)
                    {
                        bosslist.Add(temp);
                    }
                }
            }
        }

        if (bosslist.Count > 0)
        {
            // The integer overload of Random.Range excludes its upper bound. With 3 candidates,
            // the index is 0, 1 or 2.
            int ran = UnityEngine.Random.Range(0, bosslist.Count);
            Square square = bosslist[ran];

            FlowerAttackAni(_square.row, _square.col, square.row, square.col);

            yield return new WaitForSeconds(1.1f);
            // Resets the Flower component on the first block object of the flower's square. This
            // happens only after the attack animation has had time to play.
            _square.blockObjects[0].GetComponent<Flower>().InitFlowerFunc();

            // The damage path matches the one in OnColorSpecial, except that the amount comes from
            // m_flowerattack. The life updates are called with (true, 1) rather than (false, 0),
            // and no stun or damage flags are set.
            if (square.type == SquareType.block_BigBoss1)
            {
                

                m_nBossDamage = m_flowerattack;
                m_nBigBoss1Life -= m_flowerattack;
                if (0 >= m_nBigBoss1Life)
                {
                    Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col).RemoveBlock();
                    Map.Instance.GetSquare(m_nBigBoss2Row, m_nBigBoss2Col).RemoveBlock();
                    Map.Instance.GetSquare(m_nBigBoss3Row, m_nBigBoss3Col).RemoveBlock();
                    Map.Instance.GetSquare(m_nBigBoss4Row, m_nBigBoss4Col).RemoveBlock();
                    
                    m_nBigBoss1Row = -1;
                    m_nBigBoss1Col = -1;
                    m_nBigBoss2Row = -1;
                    m_nBigBoss2Col = -1;
                    m_nBigBoss3Row = -1;
                    m_nBigBoss3Col = -1;
                    m_nBigBoss4Row = -1;
                    m_nBigBoss4Col = -1;

                    MyInfo.Instance.CheckMission(210);
                }
                else
                {
                    UpdateBigBossLife(true, 1);
                }
            }
            else
            {
                m_nBossDamage = m_flowerattack;

                // The chosen cell is matched to a boss by its start coordinates. If a block_boss
                // cell matches none of the three, no life changes.
                if (square.row == m_nStartBoss1Row && square.col == m_nStartBoss1Col)
                {
                    m_nBoss1Life -= m_flowerattack;

                    if (0 >= m_nBoss1Life)
                    {
                        m_nStartBoss1Row = -1;
                        m_nStartBoss1Col = -1;
                        MyInfo.Instance.CheckMission(200);
                        square.RemoveBlock();
                    }
                    else
                    {
                        UpdateBossLife(true, 1);
                    }
                }
                else if (square.row == m_nStartBoss2Row && square.col == m_nStartBoss2Col)
                {
                    m_nBoss2Life -= m_flowerattack;

                    if (0 >= m_nBoss2Life)
                    {
                        m_nStartBoss2Row = -1;
                        m_nStartBoss2Col = -1;
                        MyInfo.Instance.CheckMission(200);
                        square.RemoveBlock();
                    }
                    else
                    {
                        UpdateBoss2Life(true, 1);
                    }
                }
                else if (square.row == m_nStartBoss3Row && square.col == m_nStartBoss3Col)
                {
                    m_nBoss3Life -= m_flowerattack;

                    if (0 >= m_nBoss3Life)
                    {
                        m_nStartBoss3Row = -1;
                        m_nStartBoss3Col = -1;
                        MyInfo.Instance.CheckMission(200);
                        square.RemoveBlock();
                    }
                    else
                    {
                        UpdateBoss3Life(true, 1);
                    }
                }
            }
        }
        // Lowered after the whole attack, including the 1.1-second wait. A pending heal can only
        // go ahead from this point on.
        checkflowerA = false;
    }

    /// <summary>
    /// Raises checkflowerH and starts the heal coroutine by name, in the same way as
    /// BossAttackFlower.
    /// </summary>
    public void BossHealFlower(Square _square)
    {
        checkflowerH = true;

        MyInfo.Instance.CheckMission(501);
        StartCoroutine("BossHealFlowerCo", _square);

    }

    /// <summary>
    /// Heals one boss, chosen at random, by m_flowerheal. Life is capped at that boss's DataLife
    /// value.
    /// </summary>
    IEnumerator BossHealFlowerCo(Square _square)
    {
        bool onceBigbossDamage = true;
        List<Square> bosslist = new List<Square>();
        // Polls every frame until any running flower attack has finished. The boss list is built
        // afterwards, so a boss the attack just killed is not chosen.
        while(checkflowerA)
        {
            yield return null; 
        }

        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square temp = Map.Instance.GetSquare(i, j);
                if (temp != null)
                {
                    if (temp.type == SquareType.block_BigBoss1 && onceBigbossDamage)
                    {
                        onceBigbossDamage = false;

                        bosslist.Add(temp);
                    }
                    if (temp.type == SquareType.block_boss)
                    {
                        bosslist.Add(temp);
                    }
                }
            }
        }

        if (bosslist.Count > 0)
        {
            int ran = UnityEngine.Random.Range(0, bosslist.Count);
            Square square = bosslist[ran];

            FlowerHealAni(_square.row, _square.col, square.row, square.col);

            // The heal animation is given 0.7 seconds, which is shorter than the attack's 1.1
            // seconds. Only after that does the flower reset and the life change.
            yield return new WaitForSeconds(0.7f);

            _square.blockObjects[0].GetComponent<Flower>().InitFlowerFunc();



            if (square.type == SquareType.block_BigBoss1)
            {
                m_nBossDamage = m_flowerheal;
                // Caps healing at the boss's full life. For example, life 18 with a heal of 5 and
                // DataLife 20 gives 23, which is cut back to 20.
                m_nBigBoss1Life += m_flowerheal;
                if (m_nBigBoss1Life > m_nBigBoss1DataLife)
                {
                    m_nBigBoss1Life = m_nBigBoss1DataLife;
                }
                
                // After healing, life can only still be zero or below if it already was before the
                // heal. In that case the boss is removed instead of refreshed.
                if (0 >= m_nBigBoss1Life)
                {
                    Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col).RemoveBlock();
                    Map.Instance.GetSquare(m_nBigBoss2Row, m_nBigBoss2Col).RemoveBlock();
                    Map.Instance.GetSquare(m_nBigBoss3Row, m_nBigBoss3Col).RemoveBlock();
                    Map.Instance.GetSquare(m_nBigBoss4Row, m_nBigBoss4Col).RemoveBlock();

                    m_nBigBoss1Row = -1;
                    m_nBigBoss1Col = -1;
                    m_nBigBoss2Row = -1;
                    m_nBigBoss2Col = -1;
                    m_nBigBoss3Row = -1;
                    m_nBigBoss3Col = -1;
                    m_nBigBoss4Row = -1;
                    m_nBigBoss4Col = -1;

                    MyInfo.Instance.CheckMission(210);
                }
                else
                {
                    UpdateBigBossLife(true, 2);
                }
            }
            else
            {
                m_nBossDamage = m_flowerheal;

                // Each small boss follows the same add, cap and death check, with
                // UpdateBoss*Life(true, 2).
                if (square.row == m_nStartBoss1Row && square.col == m_nStartBoss1Col)
                {
                    m_nBoss1Life += m_flowerheal;
                    if (m_nBoss1Life > m_nBoss1DataLife)
                    {
                        m_nBoss1Life = m_nBoss1DataLife;
                    }

                    
                    if (0 >= m_nBoss1Life)
                    {
                        m_nStartBoss1Row = -1;
                        m_nStartBoss1Col = -1;
                        MyInfo.Instance.CheckMission(200);
                        square.RemoveBlock();
                    }
                    else
                    {
                        UpdateBossLife(true, 2);
                    }
                }
                else if (square.row == m_nStartBoss2Row && square.col == m_nStartBoss2Col)
                {
                    m_nBoss2Life += m_flowerheal;
                    if (m_nBoss2Life > m_nBoss2DataLife)
                    {
                        m_nBoss2Life = m_nBoss2DataLife;
                    }

                    
                    if (0 >= m_nBoss2Life)
                    {
                        m_nStartBoss2Row = -1;
                        m_nStartBoss2Col = -1;
                        MyInfo.Instance.CheckMission(200);
                        square.RemoveBlock();
                    }
                    else
                    {
                        UpdateBoss2Life(true, 2);
                    }
                }
                else if (square.row == m_nStartBoss3Row && square.col == m_nStartBoss3Col)
                {
                    m_nBoss3Life += m_flowerheal;
                    if (m_nBoss3Life > m_nBoss3DataLife)
                    {
                        m_nBoss3Life = m_nBoss3DataLife;
                    }

                    
                    if (0 >= m_nBoss3Life)
                    {
                        m_nStartBoss3Row = -1;
                        m_nStartBoss3Col = -1;
                        MyInfo.Instance.CheckMission(200);
                        square.RemoveBlock();
                    }
                    else
                    {
                        UpdateBoss3Life(true, 2);
                    }
                }
            }
        }
        // Lowered only at the very end, including when no boss was found.
        checkflowerH = false;
    }

    /// <summary>
    /// Area blast centered on the special item's square. It damages bosses next to the item, queues
    /// the empty cells next to it for removal, and combines every cell of the 5x5 block around it.
    /// </summary>
    public void DoubleAreaSpecial(ItemObject Itemobj)
	{
        // The hint is cleared even when the method returns early because the item has no square.
        UnHint();
        isFindHint = false;
        findHintDelayTime = 0.0f;

        if (Itemobj.itemScript.staySquare == null)
		{
			return;
		}

		// IsItemUse stays raised for the whole synchronous blast and is lowered at the end.
		IsItemUse = true;
		
		int Arow = Itemobj.itemScript.staySquare.row;
		int Acol = Itemobj.itemScript.staySquare.col;

        RoundFx(Arow, Acol, (int)Itemobj.itemScript.type, true);

        // The coordinate variables that follow list the 25 cells of a 5x5 block around (Arow,
        // Acol). The eight "A" cells form the ring of neighbors. Astartrow2 to Aendendcol2 make
        // column Acol+2, and Astartrow3 to Aendendcol3 make column Acol-2, each running from
        // Arow-2 to Arow+2. The "B" cells fill rows Arow-2 and Arow+2 across columns Acol-1 to
        // Acol+1. The center itself is handled separately at the end.
        int Astartrow = Arow - 1;
        int Astartcol = Acol - 1;
        int Aendrow = Arow - 1;
        int Aendcol = Acol;

        int Amidstartrow = Arow - 1;
        int Amidstartcol = Acol + 1;
        int Amidendrow = Arow;
        int Amidendcol = Acol - 1;

        int Amidstartrow2 = Arow;
        int Amidstartcol2 = Acol + 1;
        int Amidendrow2 = Arow + 1;
        int Amidendcol2 = Acol - 1;

        int Aendstartrow = Arow + 1;
        int Aendstartcol = Acol;
        int Aendendrow = Arow + 1;
        int Aendendcol = Acol + 1;

        int Astartrow2 = Arow - 2;
        int Astartcol2 = Acol + 2;
        int Aendrow2 = Arow - 1;
        int Aendcol2 = Acol + 2;

        int Amidstartrow3 = Arow;
        int Amidstartcol3 = Acol + 2;
        int Amidendrow3 = Arow + 1;
        int Amidendcol3 = Acol + 2;

        int Aendendrow2 = Arow + 2;
        int Aendendcol2 = Acol + 2;


        int Bstartrow = Arow - 2;
        int Bstartcol = Acol + 1;
        int Bendrow = Arow + 2;
        int Bendcol = Acol + 1;

        int Bmidstartrow = Arow - 2;
        int Bmidstartcol = Acol;
        int Bmidendrow = Arow + 2;
        int Bmidendcol = Acol;

        int Bmidstartrow2 = Arow - 2;
        int Bmidstartcol2 = Acol - 1;
        int Bmidendrow2 = Arow + 2;
        int Bmidendcol2 = Acol - 1;


        int Astartrow3 = Arow - 2;
        int Astartcol3 = Acol - 2;
        int Aendrow3 = Arow - 1;
        int Aendcol3 = Acol - 2;

        int Amidstartrow4 = Arow;
        int Amidstartcol4 = Acol - 2;
        int Amidendrow4 = Arow + 1;
        int Amidendcol4 = Acol - 2;

        int Aendendrow3 = Arow + 2;
        int Aendendcol3 = Acol - 2;


        // Score for using the blast. It is 4800 during bonus time if m_nFailCnt is zero. Otherwise
        // it is 2400 minus 100 per fail, so 3 fails give 2100.
        Square square = Map.Instance.GetSquare(Arow, Acol);
        int addscore = 0;
        if (m_IsBonusTime && m_nFailCnt == 0)
        {
            addscore = 4800;
        }
        else
        {
            addscore = 2400 - (100 * m_nFailCnt);

        }

        // The score popup appears only for a positive amount and only when the center square still
        // holds an item. AddScore is still called with the computed amount.
        if (square != null && square.item != null && 0 < addscore)
        {
            square.item.ShowScore(square.item.itemObject, addscore);
        }
        MissionManager.Instance.AddScore(addscore, MissionType.Score);

        // Boss damage comes only from the squares that GetNeighbors4 returns, not from the whole
        // 5x5 block. Each hit does 18, and the big boss is hit no more than once.
        bool onceBigbossDamage = true;
        foreach (Square temp in Itemobj.itemScript.staySquare.GetNeighbors4())
        {
            if (temp.type == SquareType.block_BigBoss1 && onceBigbossDamage)
            {
                onceBigbossDamage = false;

                m_nBossDamage = 18;
                m_nBigBoss1Life -= 18;
                if (0 >= m_nBigBoss1Life)
                {
                    Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col).RemoveBlock();
                    Map.Instance.GetSquare(m_nBigBoss2Row, m_nBigBoss2Col).RemoveBlock();
                    Map.Instance.GetSquare(m_nBigBoss3Row, m_nBigBoss3Col).RemoveBlock();
                    Map.Instance.GetSquare(m_nBigBoss4Row, m_nBigBoss4Col).RemoveBlock();

                    m_nBigBoss1Row = -1;
                    m_nBigBoss2Row = -1;
                    m_nBigBoss3Row = -1;
                    m_nBigBoss4Row = -1;
                    m_nBigBoss1Col = -1;
                    m_nBigBoss2Col = -1;
                    m_nBigBoss3Col = -1;
                    m_nBigBoss4Col = -1;
                    MyInfo.Instance.CheckMission(210);
                }
                else
                {
                    UpdateBigBossLife(false, 0);
                }
            }

			if (temp.type == SquareType.block_boss)
			{
                m_nBossDamage = 18;

                if (temp.row == m_nStartBoss1Row && temp.col == m_nStartBoss1Col)
				{
					m_nBoss1Life -= 18;

					onBoss1Damage = true;
					onBoss1Stun = true;
					if( 0 >= m_nBoss1Life )
					{
						m_nStartBoss1Row = -1;
						m_nStartBoss1Col = -1;
						MyInfo.Instance.CheckMission( 200 );
						temp.RemoveBlock();
					}
					else
					{
						UpdateBossLife(false, 0);
					}
				}
				else if (temp.row == m_nStartBoss2Row && temp.col == m_nStartBoss2Col)
				{
					m_nBoss2Life -= 18;

					onBoss2Damage = true;
					onBoss2Stun = true;
					if( 0 >= m_nBoss2Life )
					{
						m_nStartBoss2Row = -1;
						m_nStartBoss2Col = -1;
						MyInfo.Instance.CheckMission( 200 );
						temp.RemoveBlock();
					}
					else
					{
						UpdateBoss2Life(false, 0);
					}
				}
				else 
				{
					// In this method, any block_boss cell that matches neither boss 1's nor boss
					// 2's start coordinates is charged to boss 3.
					m_nBoss3Life -= 18;

					onBoss3Damage = true;
					onBoss3Stun = true;
					if( 0 >= m_nBoss3Life )
					{
						m_nStartBoss3Row = -1;
						m_nStartBoss3Col = -1;
						MyInfo.Instance.CheckMission( 200 );
						temp.RemoveBlock();
					}
					else
					{
						UpdateBoss3Life(false, 0);
					}
				}
			}

			// Empty cells that are not boss cells are added to Map.Instance.LinkRemoveSquare, so
			// the LinkRemove call at the end also processes them.
			if (null != temp && null == temp.item && SquareType.block_boss != temp.type && SquareType.block_BigBoss1 != temp.type)
			{
                // Plate-type cells (plate, plateX2, item_blockplate, item_blockplate2) are skipped
                // when queuing empty cells.
                if (temp.type == SquareType.plate || temp.type == SquareType.plateX2 || temp.type == SquareType.item_blockplate || temp.type == SquareType.item_blockplate2)
                {
                    continue;
                }
                Map.Instance.LinkRemoveSquare.Add(temp);
			}
		}

        // The neighbor ring is only one cell away from the center, so checking for -1 is enough on
        // the low side. The upper bounds stop at maxRow and maxCol.
        if (Astartrow != -1 && Astartcol != -1 && Astartrow < Map.maxRow && Astartcol < Map.maxCol)
		{
			Map.Instance.LinkCheckCombine2(Astartrow, Astartcol);
		}
        if (Aendrow != -1 && Aendcol != -1 && Aendrow < Map.maxRow && Aendcol < Map.maxCol)
		{
			Map.Instance.LinkCheckCombine2(Aendrow, Aendcol);
		}
        if (Amidstartrow != -1 && Amidstartcol != -1 && Amidstartrow < Map.maxRow && Amidstartcol < Map.maxCol)
		{
			Map.Instance.LinkCheckCombine2(Amidstartrow, Amidstartcol);
		}
        if (Amidendrow != -1 && Amidendcol != -1 && Amidendrow < Map.maxRow && Amidendcol < Map.maxCol)
		{
			Map.Instance.LinkCheckCombine2(Amidendrow, Amidendcol);
		}

        if (Amidstartrow2 != -1 && Amidstartcol2 != -1 && Amidstartrow2 < Map.maxRow && Amidstartcol2 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Amidstartrow2, Amidstartcol2);
        }
        if (Amidendrow2 != -1 && Amidendcol2 != -1 && Amidendrow2 < Map.maxRow && Amidendcol2 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Amidendrow2, Amidendcol2);
        }
        if (Aendstartrow != -1 && Aendstartcol != -1 && Aendstartrow < Map.maxRow && Aendstartcol < Map.maxCol)
		{
			Map.Instance.LinkCheckCombine2(Aendstartrow, Aendstartcol);
		}
        if (Aendendrow != -1 && Aendendcol != -1 && Aendendrow < Map.maxRow && Aendendcol < Map.maxCol)
		{
			Map.Instance.LinkCheckCombine2(Aendendrow, Aendendcol);
		}


        // Cells two away from the center can reach -2 as well. For example, an item at row 0
        // produces rows -1 and -2, and both are skipped.
        if (Astartrow2 != -1 && Astartcol2 != -1 && Astartrow2 != -2 && Astartcol2 != -2 && Astartrow2 < Map.maxRow && Astartcol2 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Astartrow2, Astartcol2);
        }
        if (Aendrow2 != -1 && Aendcol2 != -1 && Aendrow2 != -2 && Aendcol2 != -2 && Aendrow2 < Map.maxRow && Aendcol2 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Aendrow2, Aendcol2);
        }

        if (Amidstartrow3 != -1 && Amidstartcol3 != -1 && Amidstartrow3 != -2 && Amidstartcol3 != -2 && Amidstartrow3 < Map.maxRow && Amidstartcol3 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Amidstartrow3, Amidstartcol3);
        }
        if (Amidendrow3 != -1 && Amidendcol3 != -1 && Amidendrow3 != -2 && Amidendcol3 != -2 && Amidendrow3 < Map.maxRow && Amidendcol3 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Amidendrow3, Amidendcol3);
        }

        if (Aendendrow2 != -1 && Aendendcol2 != -1 && Aendendrow2 != -2 && Aendendcol2 != -2 && Aendendrow2 < Map.maxRow && Aendendcol2 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Aendendrow2, Aendendcol2);
        }










        // Rows Arow-2 and Arow+2 across columns Acol+1, Acol and Acol-1 make up the top and bottom
        // edges of the 5x5 block.
        if (Bstartrow != -1 && Bstartcol != -1 && Bstartrow != -2 && Bstartcol != -2 && Bstartrow < Map.maxRow && Bstartcol < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Bstartrow, Bstartcol);
        }
        if (Bendrow != -1 && Bendcol != -1 && Bendrow != -2 && Bendcol != -2 && Bendrow < Map.maxRow && Bendcol < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Bendrow, Bendcol);
        }


        if (Bmidstartrow != -1 && Bmidstartcol != -1 && Bmidstartrow != -2 && Bmidstartcol != -2 && Bmidstartrow < Map.maxRow && Bmidstartcol < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Bmidstartrow, Bmidstartcol);
        }
        if (Bmidendrow != -1 && Bmidendcol != -1 && Bmidendrow != -2 && Bmidendcol != -2 && Bmidendrow < Map.maxRow && Bmidendcol < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Bmidendrow, Bmidendcol);
        }


        if (Bmidstartrow2 != -1 && Bmidstartcol2 != -1 && Bmidstartrow2 != -2 && Bmidstartcol2 != -2 && Bmidstartrow2 < Map.maxRow && Bmidstartcol2 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Bmidstartrow2, Bmidstartcol2);
        }
        if (Bmidendrow2 != -1 && Bmidendcol2 != -1 && Bmidendrow2 != -2 && Bmidendcol2 != -2 && Bmidendrow2 < Map.maxRow && Bmidendcol2 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Bmidendrow2, Bmidendcol2);
        }











        // Column Acol-2 from top to bottom is the last edge of the block to be combined.
        if (Astartrow3 != -1 && Astartcol3 != -1 && Astartrow3 != -2 && Astartcol3 != -2 && Astartrow3 < Map.maxRow && Astartcol3 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Astartrow3, Astartcol3);
        }
        if (Aendrow3 != -1 && Aendcol3 != -1 && Aendrow3 != -2 && Aendcol3 != -2 && Aendrow3 < Map.maxRow && Aendcol3 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Aendrow3, Aendcol3);
        }

        if (Amidstartrow4 != -1 && Amidstartcol4 != -1 && Amidstartrow4 != -2 && Amidstartcol4 != -2 && Amidstartrow4 < Map.maxRow && Amidstartcol4 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Amidstartrow4, Amidstartcol4);
        }
        if (Amidendrow4 != -1 && Amidendcol4 != -1 && Amidendrow4 != -2 && Amidendcol4 != -2 && Amidendrow4 < Map.maxRow && Amidendcol4 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Amidendrow4, Amidendcol4);
        }

        if (Aendendrow3 != -1 && Aendendcol3 != -1 && Aendendrow3 != -2 && Aendendcol3 != -2 && Aendendrow3 < Map.maxRow && Aendendcol3 < Map.maxCol)
        {
            Map.Instance.LinkCheckCombine2(Aendendrow3, Aendendcol3);
        }


        // The center cell is combined last, after all 24 surrounding cells.
        Map.Instance.LinkCheckCombine2(Arow, Acol);
		
        // Removes everything that was combined or queued, with a 0.1-second delay.
        Map.Instance.LinkRemove(0.1f);

        IsItemUse = false;
	}


    /// <summary>
    /// Line blast along three rows and three columns: the item's own row and column plus the ones
    /// on either side. Bosses reached by the sweeps take 15 damage each.
    /// </summary>
    public void LineDoubleSpecial(ItemObject Itemobj)
	{
        UnHint();
        isFindHint = false;
        findHintDelayTime = 0.0f;

        if (Itemobj.itemScript.staySquare == null)
		{
			return;
		}

		IsItemUse = true;

		int row = Itemobj.itemScript.staySquare.row;
		int col = Itemobj.itemScript.staySquare.col;
        int itemtype = (int)Itemobj.itemScript.type;

        // Plays both the horizontal and vertical line effects at the item's position before any
        // cells are processed.
        HLineFx(row, col, itemtype, true, true, true);
        VLineFx(row, col, itemtype, true, true, true);

        int countA = 0;
        int countB = 0;
        int finalMax = 0;

        // Row-style calls take (row, col) and column-style calls take (col, row). finalMax is the
        // larger of the two counts and is passed to all six sweeps.
        countA = GetLineASpecialCnt(row, col);
        countB = GetLineBSpecialCnt(col, row);

        if (countA > countB)
        {
            finalMax = countA;
        }
        else
        {
            finalMax = countB;
        }


        // The boss list is cleared here, so the damage loop below only handles entries added by
        // this call's six sweeps.
        doublelinebosslist.Clear();



        // The side rows are bounds-checked: row-1 needs row > 0 and row+1 needs row < maxRow-1.
        // Only the center row's call passes true as its final argument.
        if (row > 0)
        {
            LineASpecial_(row - 1, col, finalMax, false , false);
        }

        LineASpecial_(row, col, finalMax, false , true);

        if (row < Map.maxRow - 1)
        {
            LineASpecial_(row + 1, col, finalMax, false, false);
        }




        // The side columns use the same edge checks against maxCol. Again, only the center column
        // passes true.
        if (col > 0)
        {
            LineBSpecial_(col - 1, row, finalMax, false ,false);
        }

        LineBSpecial_(col, row, finalMax, false , true);

        if (col < Map.maxCol - 1)
        {
            LineBSpecial_(col + 1, row, finalMax, false , false);

        }

        // For every boss cell collected by the sweeps, the big boss takes 15 no more than once.
        // Each block_boss cell takes 15 for its matched boss, and a cell matching neither boss 1
        // nor boss 2 is charged to boss 3.
        bool onceBigbossDamage = true;
        foreach (Square temp in doublelinebosslist)
        {
            if (temp.type == SquareType.block_BigBoss1 && onceBigbossDamage)
            {
                onceBigbossDamage = false;

                m_nBossDamage = 15;
                m_nBigBoss1Life -= 15;
                if (0 >= m_nBigBoss1Life)
                {
                    Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col).RemoveBlock();
                    Map.Instance.GetSquare(m_nBigBoss2Row, m_nBigBoss2Col).RemoveBlock();
                    Map.Instance.GetSquare(m_nBigBoss3Row, m_nBigBoss3Col).RemoveBlock();
                    Map.Instance.GetSquare(m_nBigBoss4Row, m_nBigBoss4Col).RemoveBlock();

                    m_nBigBoss1Row = -1;
                    m_nBigBoss2Row = -1;
                    m_nBigBoss3Row = -1;
                    m_nBigBoss4Row = -1;
                    m_nBigBoss1Col = -1;
                    m_nBigBoss2Col = -1;
                    m_nBigBoss3Col = -1;
                    m_nBigBoss4Col = -1;
                    MyInfo.Instance.CheckMission(210);
                }
                else
                {
                    UpdateBigBossLife(false, 0);
                }
            }

            if (temp.type == SquareType.block_boss)
            {
                m_nBossDamage = 15;

                if (temp.row == m_nStartBoss1Row && temp.col == m_nStartBoss1Col)
                {
                    m_nBoss1Life -= 15;

                    onBoss1Damage = true;
                    onBoss1Stun = true;
                    if (0 >= m_nBoss1Life)
                    {
                        m_nStartBoss1Row = -1;
                        m_nStartBoss1Col = -1;
                        MyInfo.Instance.CheckMission(200);
                        temp.RemoveBlock();
                    }
                    else
                    {
                        UpdateBossLife(false, 0);
                    }
                }
                else if (temp.row == m_nStartBoss2Row && temp.col == m_nStartBoss2Col)
                {
                    m_nBoss2Life -= 15;

                    onBoss2Damage = true;
                    onBoss2Stun = true;
                    if (0 >= m_nBoss2Life)
                    {
                        m_nStartBoss2Row = -1;
                        m_nStartBoss2Col = -1;
                        MyInfo.Instance.CheckMission(200);
                        temp.RemoveBlock();
                    }
                    else
                    {
                        UpdateBoss2Life(false, 0);
                    }
                }
                else
                {
                    m_nBoss3Life -= 15;

                    onBoss3Damage = true;
                    onBoss3Stun = true;
                    if (0 >= m_nBoss3Life)
                    {
                        m_nStartBoss3Row = -1;
                        m_nStartBoss3Col = -1;
                        MyInfo.Instance.CheckMission(200);
                        temp.RemoveBlock();
                    }
                    else
                    {
                        UpdateBoss3Life(false, 0);
                    }
                }
            }
        }



        // The removal delay grows with the longer line count. For example, finalMax 8 gives 0.4
        // seconds.
        float delayTime = finalMax * 0.05f;

        Map.Instance.LinkRemove(delayTime,false);
        
        IsItemUse = false;
    }

    /// <summary>
    /// Starts the combination of two color specials. Their coordinates are stored in m_nDcs*
    /// fields, and the coroutine reads those fields rather than the Item references.
    /// </summary>
    public void DoubleColorSpecial(Item _item1, Item _item2)
	{
        _item1.isColorDie = true;
        _item2.isColorDie = true;

        m_nDcsRow1 = _item1.staySquare.row;
        m_nDcsCol1 = _item1.staySquare.col;

        m_nDcsRow2 = _item2.staySquare.row;
        m_nDcsCol2 = _item2.staySquare.col;

        // Shared state is reset for this run. doublecolorlist is emptied, and doublecolorfinishani
        // is cleared so the coroutine waits for a new finish signal.
        doublecolorlist.Clear();


        doublecolorfinishani = false;


        // m_IsStartTime stays false for the whole effect. OnDoubleColorSpecial sets it back to
        // true when it finishes.
        m_IsStartTime = false;

        StartCoroutine("OnDoubleColorSpecial");
    }


    /// <summary>
    /// Links every eligible item on the board to the first special, one after another. It then
    /// waits for the finish signal and a further 1.1 seconds. Finally it combines and removes them
    /// all and destroys both specials.
    /// </summary>
    IEnumerator OnDoubleColorSpecial()
    {

        IsCheckDUnicon = true;
        // Scans from the bottom row upward, left to right within each row. This order sets the
        // order of the lines and of the combines.
        for (int i = Map.maxRow - 1; i >= 0; i--)
		{
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square temp = Map.Instance.GetSquare(i, j);
                if (null != temp)
                {
                    if (null != temp.item)
                    {
                        // The two combining specials are left out of the list. They are destroyed
                        // separately at the end.
                        if ((i == m_nDcsRow1 && j == m_nDcsCol1) || (i == m_nDcsRow2 && j == m_nDcsCol2))
                        {
                            continue;
                        }

                        // Items for which isNotChangeitem2 returns true are also left out.
                        if(temp.item.isNotChangeitem2())
                        {
                            continue;
                        }
                        doublecolorlist.Add(temp);
                    }
                }
            }
        }

        // Every cell except the last gets a line with false and a 0.1-second pause. Only the last
        // gets true. With 30 cells, the lines take about 29 × 0.1 = 2.9 seconds.
        for(int i=0; i<doublecolorlist.Count; i++)
        {
            if(i == doublecolorlist.Count-1)
            {
                AddLineElectro3(m_nDcsRow1, m_nDcsCol1, doublecolorlist[i].row, doublecolorlist[i].col, true);
            }
            else
            {
                AddLineElectro3(m_nDcsRow1, m_nDcsCol1, doublecolorlist[i].row, doublecolorlist[i].col, false);
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Polls every frame until doublecolorfinishani becomes true. DoubleColorSpecial cleared it
        // before this coroutine started.
        while (!doublecolorfinishani)
        {
            yield return null;
        }


        yield return new WaitForSeconds(1.1f);
        // The cells are combined in the same bottom-up order they were collected in. The board is
        // not scanned again.
        for (int i = 0; i < doublecolorlist.Count; i++)
        {
            Map.Instance.LinkCheckCombine(doublecolorlist[i].row, doublecolorlist[i].col);
        }
        
        Map.Instance.LinkRemove(0.0f, false, false);

        // Each special is destroyed only if its square still holds an item after the removal.
        if (Map.Instance.GetSquare(m_nDcsRow1, m_nDcsCol1).item != null)
        {
            Map.Instance.GetSquare(m_nDcsRow1, m_nDcsCol1).item.Destroy2();
        }
        if (Map.Instance.GetSquare(m_nDcsRow2, m_nDcsCol2).item != null)
        {
            Map.Instance.GetSquare(m_nDcsRow2, m_nDcsCol2).item.Destroy2();
        }

        // Restores the start timer, clears m_IsUpdateBreak, and lowers the flags raised for this
        // effect.
        m_IsStartTime = true;
        m_IsUpdateBreak = false;
        IsCheckDUnicon = false;
        IsCheckLineElec1 = false;
    }

    /// <summary>
    /// Runs the color and line combination as a coroutine, so it can span several frames.
    /// </summary>
    public void ColorLineSpecial(Item _item1, Item _item2)
    {
        StartCoroutine(OnColorLineSpecial(_item1, _item2));
    }
}
