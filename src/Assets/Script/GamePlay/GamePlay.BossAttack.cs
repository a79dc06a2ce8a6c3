/*
 * Turn-driven boss behaviour for the match board. Each call to StartMakeBossAttack or
 * StartMakeBossMove advances per-boss turn counters and fires MakeBigbossAttackType,
 * MakeBossAttack or MakeBossMove when a counter reaches its configured interval. The big-boss
 * attack routines pick target squares, either at fixed offsets around the boss or at random
 * eligible cells, and record them in the shared bossAttacklist so a square is struck at most once
 * per turn. They then start an OnStartBossAttack coroutine for each target. While
 * IsCheckBossAttack is set, StartMakeBossAttack does nothing, and stun flags pause a small boss's
 * counters for one call before StartMakeBossAttack or BossStunInit clears them.
 */
#pragma warning disable 1591

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GamePlay : MonoBehaviour
{
   
    /// <summary>
    /// Advances every boss's attack counter by one turn and launches any attack that comes due,
    /// then schedules the big boss's ready animation. The big boss runs one of three configured
    /// attack sets, chosen by the isquabigbosslife and ishalfbigbosslife flags. The three small
    /// bosses each have their own counter that stun can hold back. Nothing happens while
    /// IsCheckBossAttack is still set.
    /// </summary>
    public void StartMakeBossAttack()
    {
        // Becomes true if any big-boss slot or small boss fires this call;
        // OnPlayBigBossAttackReady then waits longer before the ready animation.
        bool bAttack = false;
        if (IsCheckBossAttack == false) { 
            // The small-boss intervals are read here, before any big-boss attack code runs. The
            // later comparisons use these copies, not the fields.
            int nBoss1Turn = m_nBoss1AttackTurn;
            int nBoss2Turn = m_nBoss2AttackTurn;
            int nBoss3Turn = m_nBoss3AttackTurn;
            // The duplicate checks in the attack builders only span the attacks started during
            // this one call, because the list is emptied first.
            bossAttacklist.Clear();

            // The set is chosen in a fixed order. The _qua values apply while isquabigbosslife is
            // false. Otherwise the _half values apply while ishalfbigbosslife is false. In every
            // other case the _full values apply.
            if(isquabigbosslife == false)
            {
                // Guarded by isonce25hp, so on entering the _qua set the boss is reset with
                // isready false and UpdateBigBossLife(false) only once. It does not repeat on
                // every turn.
                if(isonce25hp == false)
                {
                    isonce25hp = true;
                    Square square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
                    if (square != null)
                    {
                        BossAni boss = square.blockObjects[0].GetComponent<BossAni>();
                        boss.isready = false;
                        UpdateBigBossLife(false);
                    }
                }
                // A slot with interval 0 is disabled. Otherwise its counter counts up and fires
                // when it reaches the interval. With interval 3, the counter goes 1, 2, 3, the
                // attack fires on the third call, and the counter resets to 0. Several slots may
                // fire in the same call.
                if (m_nBigBoss1Attack1Turn_qua != 0)
                {
                    m_nCheckBigBoss1Attack1Turn++;
                    if (m_nCheckBigBoss1Attack1Turn >= m_nBigBoss1Attack1Turn_qua)
                    {
                        m_nCheckBigBoss1Attack1Turn = 0;
                        MakeBigbossAttackType(m_nBigBoss1Attack1Type_qua);
                        bAttack = true;
                    }
                }

                if (m_nBigBoss1Attack2Turn_qua != 0)
                {
                    m_nCheckBigBoss1Attack2Turn++;
                    if (m_nCheckBigBoss1Attack2Turn >= m_nBigBoss1Attack2Turn_qua)
                    {
                        m_nCheckBigBoss1Attack2Turn = 0;
                        MakeBigbossAttackType(m_nBigBoss1Attack2Type_qua);
                        bAttack = true;
                    }
                }

                if (m_nBigBoss1Attack3Turn_qua != 0)
                {
                    m_nCheckBigBoss1Attack3Turn++;
                    if (m_nCheckBigBoss1Attack3Turn >= m_nBigBoss1Attack3Turn_qua)
                    {
                        m_nCheckBigBoss1Attack3Turn = 0;
                        MakeBigbossAttackType(m_nBigBoss1Attack3Type_qua);
                        bAttack = true;
                    }
                }
            }
            else
            {
                // The _half set uses the same counters as the _qua and _full sets, so progress
                // carries over when the set changes. A counter at 2 that meets a new interval of 2
                // fires on the very next call.
                if(ishalfbigbosslife == false)
                {
                    if(isonce50hp == false)
                    {
                        isonce50hp = true;
                        Square square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
                        if (square != null)
                        {
                            BossAni boss = square.blockObjects[0].GetComponent<BossAni>();
                            boss.isready = false;
                            UpdateBigBossLife(false);
                        }
                    }
                    if (m_nBigBoss1Attack1Turn_half != 0)
                    {
                        m_nCheckBigBoss1Attack1Turn++;
                        if (m_nCheckBigBoss1Attack1Turn >= m_nBigBoss1Attack1Turn_half)
                        {
                            m_nCheckBigBoss1Attack1Turn = 0;
                            MakeBigbossAttackType(m_nBigBoss1Attack1Type_half);
                            bAttack = true;
                        }
                    }

                    if (m_nBigBoss1Attack2Turn_half != 0)
                    {
                        m_nCheckBigBoss1Attack2Turn++;
                        if (m_nCheckBigBoss1Attack2Turn >= m_nBigBoss1Attack2Turn_half)
                        {
                            m_nCheckBigBoss1Attack2Turn = 0;
                            MakeBigbossAttackType(m_nBigBoss1Attack2Type_half);
                            bAttack = true;
                        }
                    }

                    if (m_nBigBoss1Attack3Turn_half != 0)
                    {
                        m_nCheckBigBoss1Attack3Turn++;
                        if (m_nCheckBigBoss1Attack3Turn >= m_nBigBoss1Attack3Turn_half)
                        {
                            m_nCheckBigBoss1Attack3Turn = 0;
                            MakeBigbossAttackType(m_nBigBoss1Attack3Type_half);
                            bAttack = true;
                        }
                    }
                }
                else
                {
                    // The _full set has no one-time reset step, unlike the other two sets.
                    if (m_nBigBoss1Attack1Turn_full != 0)
                    {
                        m_nCheckBigBoss1Attack1Turn++;
                        if (m_nCheckBigBoss1Attack1Turn >= m_nBigBoss1Attack1Turn_full)
                        {
                            m_nCheckBigBoss1Attack1Turn = 0;
                            MakeBigbossAttackType(m_nBigBoss1Attack1Type_full);
                            bAttack = true;
                        }
                    }

                    if (m_nBigBoss1Attack2Turn_full != 0)
                    {
                        m_nCheckBigBoss1Attack2Turn++;
                        if (m_nCheckBigBoss1Attack2Turn >= m_nBigBoss1Attack2Turn_full)
                        {
                            m_nCheckBigBoss1Attack2Turn = 0;
                            MakeBigbossAttackType(m_nBigBoss1Attack2Type_full);
                            bAttack = true;
                        }
                    }

                    if (m_nBigBoss1Attack3Turn_full != 0)
                    {
                        m_nCheckBigBoss1Attack3Turn++;
                        if (m_nCheckBigBoss1Attack3Turn >= m_nBigBoss1Attack3Turn_full)
                        {
                            m_nCheckBigBoss1Attack3Turn = 0;
                            MakeBigbossAttackType(m_nBigBoss1Attack3Type_full);
                            bAttack = true;
                        }
                    }
                }
            }

            // 보스1 터치 다운
            if (m_nBoss1AttackTurn != 0)
            {
                // 스턴이면 터치 다운 안되게
                if (onBoss1Stun == false)
                {
                    m_nCheckBoss1AttackTurn++;
                }
                else
                {
                    // A stunned boss skips one increment, and the stun and damage count are
                    // cleared at once. A stun therefore delays the attack by exactly one call.
                    onBoss1DamageCnt = 0;
                    onBoss1Stun = false;
                }

                // The damage count only keeps building while onBoss1Damage stays true. Any call
                // where it is false starts the count again from zero.
                if(onBoss1Damage == false)
                {
                    onBoss1DamageCnt = 0;
                }

                // 공격 1턴전 애님
                if (m_nStartBoss1Row != -1)
                {
                    // The ready animation plays when the counter sits one short of the interval.
                    // With an interval of 4, a count of 3 plays PlayAttackReadyAni, and the next
                    // call reaches 4 and attacks. A boss whose BossAni reports isstun skips the
                    // animation.
                    BossAni boss1 = Map.Instance.GetSquare(m_nStartBoss1Row, m_nStartBoss1Col).blockObjects[0].GetComponent<BossAni>();
                    if (boss1.isstun == false)
                    {
                        if (m_nCheckBoss1AttackTurn == (nBoss1Turn - 1))
                        {
                            boss1.PlayAttackReadyAni();
                        }
                    }
                }

                // The check uses >= rather than ==. A counter that is already past the interval
                // still fires and resets, even on a call where stun kept it from moving.
                if (m_nCheckBoss1AttackTurn >= nBoss1Turn)
                {
                    m_nCheckBoss1AttackTurn = 0;
                    MakeBossAttack(1);
                    bAttack = true;
                }
            }
            else
            {
                // A boss with no attack interval still has its stun and damage count cleared here.
                // Stale flags therefore do not linger into its move counter.
                if (onBoss1Stun == true)
                {
                    onBoss1DamageCnt = 0;
                    onBoss1Stun = false;
                }

                if (onBoss1Damage == false)
                {
                    onBoss1DamageCnt = 0;
                }
            }

            // 보스2 터치다운
            if (m_nBoss2AttackTurn != 0)
            {
                // Boss 2 follows exactly the same stun, damage-count, ready-animation and firing
                // steps as boss 1, using its own fields.
                if (onBoss2Stun == false)
                {
                    m_nCheckBoss2AttackTurn++;
                }
                else
                {
                    onBoss2DamageCnt = 0;
                    onBoss2Stun = false;
                }

                if (onBoss2Damage == false)
                {
                    onBoss2DamageCnt = 0;
                }

                // 공격 1턴전 애님
                if (m_nStartBoss2Row != -1)
                {
                    BossAni boss2 = Map.Instance.GetSquare(m_nStartBoss2Row, m_nStartBoss2Col).blockObjects[0].GetComponent<BossAni>();
                    if (boss2.isstun == false)
                    {
                        if (m_nCheckBoss2AttackTurn == (nBoss2Turn - 1))
                        {
                            boss2.PlayAttackReadyAni();
                        }
                    }
                }

                if (m_nCheckBoss2AttackTurn >= nBoss2Turn)
                {
                    m_nCheckBoss2AttackTurn = 0;
                    MakeBossAttack(2);
                    bAttack = true;
                }
            }
            else
            {
                if (onBoss2Stun == true)
                {
                    onBoss2DamageCnt = 0;
                    onBoss2Stun = false;
                }

                if (onBoss2Damage == false)
                {
                    onBoss2DamageCnt = 0;
                }
            }

            // 보스3 터치다운
            if (m_nBoss3AttackTurn != 0)
            {
                // Boss 3 follows the same steps as boss 1, using the boss-3 fields.
                if (onBoss3Stun == false)
                {
                    m_nCheckBoss3AttackTurn++;
                }
                else
                {
                    onBoss3DamageCnt = 0;
                    onBoss3Stun = false;
                }

                if (onBoss3Damage == false)
                {
                    onBoss3DamageCnt = 0;
                }

                // 공격 1턴전 애님
                if (m_nStartBoss3Row != -1)
                {
                    BossAni boss3 = Map.Instance.GetSquare(m_nStartBoss3Row, m_nStartBoss3Col).blockObjects[0].GetComponent<BossAni>();
                    if (boss3.isstun == false)
                    {
                        if (m_nCheckBoss3AttackTurn == (nBoss3Turn - 1))
                        {
                            boss3.PlayAttackReadyAni();
                        }
                    }
                }

                if (m_nCheckBoss3AttackTurn >= nBoss3Turn)
                {
                    m_nCheckBoss3AttackTurn = 0;
                    MakeBossAttack(3);
                    bAttack = true;
                }
            }
            else
            {
                if (onBoss3Stun == true)
                {
                    onBoss3DamageCnt = 0;
                    onBoss3Stun = false;
                }

                if (onBoss3Damage == false)
                {
                    onBoss3DamageCnt = 0;
                }
            }

            // Only the boss-1 and boss-2 coordinates are reset to -1 after the attacks have been
            // set up. No boss-3 pair is touched here.
            boss1row = -1;
            boss1col = -1;
            boss2col = -1;
            boss2row = -1;

            // The big boss's ready animation is always scheduled, whether or not anything fired.
            // It is delayed longer when bAttack is true.
            StartCoroutine(OnPlayBigBossAttackReady(bAttack));
        }
    }

    /// <summary>
    /// Clears the stun and damage count of every boss that is currently stunned. This is the same
    /// clearing StartMakeBossAttack does, without advancing any counter.
    /// </summary>
    public void BossStunInit()
    {
        if (onBoss1Stun == true)
        {
            onBoss1DamageCnt = 0;
            onBoss1Stun = false;
        }

        if (onBoss2Stun == true)
        {
            onBoss2DamageCnt = 0;
            onBoss2Stun = false;
        }

        if (onBoss3Stun == true)
        {
            onBoss3DamageCnt = 0;
            onBoss3Stun = false;
        }
    }

    /// <summary>
    /// With an attack in progress, it waits 1.1 seconds before PlayBigBossAttackReady. Otherwise it
    /// waits zero seconds. Either way the call passes through a yield, so PlayBigBossAttackReady
    /// runs after the method that started the coroutine has returned.
    /// </summary>
    IEnumerator OnPlayBigBossAttackReady(bool IsAttack)
    {
        if(IsAttack)
        {
            yield return new WaitForSeconds(1.1f);
        }
        else
        {
            yield return new WaitForSeconds(0f);
        }

        PlayBigBossAttackReady();
    }

    /// <summary>
    /// Advances each small boss's move counter and calls MakeBossMove when the configured interval
    /// is reached. The move type comes from the current level's boss data. Stun flags are only read
    /// here, never cleared. Whether a stunned boss's move counter advances depends on whether
    /// StartMakeBossAttack or BossStunInit has already cleared the stun.
    /// </summary>
    public void StartMakeBossMove()
    {
        if (IsCheckBossMove == false)
        {
            int nBoss1Turn = m_nBoss1MoveTurn;
            int nBoss2Turn = m_nBoss2MoveTurn;
            int nBoss3Turn = m_nBoss3MoveTurn;

            // 보스1 
            if (m_nBoss1MoveTurn != 0)
            {
                // While stunned, the counter holds, but a count that has already reached the
                // interval still fires below.
                if (onBoss1Stun == false)
                {
                    m_nCheckBoss1MoveTurn++;
                }

                if (m_nCheckBoss1MoveTurn >= nBoss1Turn)
                {
                    m_nCheckBoss1MoveTurn = 0;
                    // The move type is looked up fresh on each move from the bossData entry at
                    // currentLevel, so that index must be valid whenever a move fires.
                    MakeBossMove(1, DataManager.instance.bossData.data[currentLevel].Boss1MoveType);
                }
            }

            // 보스2
            if (m_nBoss2MoveTurn != 0)
            {
                if (onBoss2Stun == false)
                {
                    m_nCheckBoss2MoveTurn++;
                }
                if (m_nCheckBoss2MoveTurn >= nBoss2Turn)
                {
                    m_nCheckBoss2MoveTurn = 0;
                    MakeBossMove(2, DataManager.instance.bossData.data[currentLevel].Boss2MoveType);
                }
            }

            // 보스3
            if (m_nBoss3MoveTurn != 0)
            {
                if (onBoss3Stun == false)
                {
                    m_nCheckBoss3MoveTurn++;
                }


                if (m_nCheckBoss3MoveTurn >= nBoss3Turn)
                {
                    m_nCheckBoss3MoveTurn = 0;
                    MakeBossMove(3, DataManager.instance.bossData.data[currentLevel].Boss3MoveType);
                }
            }

            // Only the boss-1 and boss-2 move coordinates are reset. Boss 3 has no pair here.
            boss1moverow = -1;
            boss1movecol = -1;
            boss2movecol = -1;
            boss2moverow = -1;

        }
    }
 
    /// <summary>
    /// Says whether the randomly picked cell (nRow, nCol) may be targeted on the current stage,
    /// read from MyInfo.Instance.m_nStage. Each listed stage rules out a band of rows or columns.
    /// Stages that are not listed accept every cell. Only the random-target attacks below call
    /// this.
    /// </summary>
    private bool IsCheckMakeBossAttack(int nRow, int nCol) 
    {
        int nStageCode = MyInfo.Instance.m_nStage;

        // For example, on stage 72 row 6 is rejected and row 7 is accepted. On stage 137, (3, 4)
        // is rejected, while (3, 1) and (6, 4) are accepted.
        if (nStageCode == 72)
        {
            if (nRow < 7)
            {
                return false;
            }
        }
        if (nStageCode == 115)
        {
            if (nRow > 2)
            {
                return false;
            }

        }
        if (nStageCode == 137)
        {
            if (nRow > 1 && nRow < 6 && nCol > 1)
            {
                return false;
            }
        }
        if (nStageCode == 150)
        {
            if (nCol > 1 && nCol < 7)
            {
                return false;
            }
        }
        if (nStageCode == 170)
        {
            if (nRow < 6)
            {
                return false;
            }
        }
        if (nStageCode == 199)
        {
            if (nRow != 4)
            {
                return false;
            }
        }
        if (nStageCode == 262)
        {
            if (nRow > 4)
            {
                return false;
            }
        }
        if (nStageCode == 305)
        {
            if (nCol > 1 && nCol < 7)
            {
                return false;
            }
        }
        if (nStageCode == 427)
        {
            if (nRow < 5)
            {
                return false;
            }
        }
        if (nStageCode == 444)
        {
            if (nRow != 4)
            {
                return false;
            }
        }
        if (nStageCode == 446)
        {
            if (nRow < 6)
            {
                return false;
            }
        }
        // Both limits must pass. On stage 486 only rows 0 to 2 within columns 4 to 6 are allowed,
        // so (1, 5) passes and (1, 3) or (3, 5) fails.
        if (nStageCode == 486)
        {
            if (nRow > 2)
            {
                return false;
            }
            if (nCol < 4 || nCol > 6)
            {
                return false;
            }
        }
        if (nStageCode == 487)
        {
            if (nRow > 2)
            {
                return false;
            }
            if (nCol > 1 && nCol < 6)
            {
                return false;
            }
        }
        if (nStageCode == 563)
        {
            if (nCol > 2)
            {
                return false;
            }
        }
        if (nStageCode == 574)
        {
            if (nRow != 4)
            {
                return false;
            }
        }
        if (nStageCode == 662)
        {
            if (nRow > 2)
            {
                return false;
            }

            if (nCol < 1 || nCol > 5)
            {
                return false;
            }
        }
        if (nStageCode == 795)
        {
            if (nCol > 2)
            {
                return false;
            }
        }
        if (nStageCode == 798)
        {
            if (nRow > 3)
            {
                return false;
            }
        }
        if (nStageCode == 800)
        {
            if (nRow > 3)
            {
                return false;
            }
        }
        if (nStageCode == 804)
        {
            if (nRow > 5)
            {
                return false;
            }
        }


        // This is reached when no stage rule rejected the cell.
        return true;
    }

    /// <summary>
    /// Strikes up to eight fixed squares around the big boss, then plays its attack animation and
    /// the damage-stage coroutine matching its remaining life. Nothing happens while the boss
    /// position is unset (-1).
    /// </summary>
    private void MakeBigBossAttack1()
    {
        if (m_nBigBoss1Row == -1 || m_nBigBoss1Col == -1)
        {
            return;
        }

        // The targets are two vertical strips, each four rows tall, covering rows row-1 to row+2.
        // One strip is in the column just left of the boss cell (col-1) and the other is two
        // columns to the right (col+2). With the boss at (3, 4), the strips cover rows 2 to 5 in
        // columns 3 and 6.
        Square square1 = Map.Instance.GetSquare(m_nBigBoss1Row, (m_nBigBoss1Col - 1));
        Square square2 = Map.Instance.GetSquare((m_nBigBoss1Row + 1), (m_nBigBoss1Col - 1));
        Square square3 = Map.Instance.GetSquare((m_nBigBoss1Row + 2), (m_nBigBoss1Col - 1));
        Square square4 = Map.Instance.GetSquare((m_nBigBoss1Row - 1), (m_nBigBoss1Col - 1));

        Square square5 = Map.Instance.GetSquare(m_nBigBoss1Row, (m_nBigBoss1Col + 2));
        Square square6 = Map.Instance.GetSquare((m_nBigBoss1Row + 1), (m_nBigBoss1Col + 2));
        Square square7 = Map.Instance.GetSquare((m_nBigBoss1Row + 2), (m_nBigBoss1Col + 2));
        Square square8 = Map.Instance.GetSquare((m_nBigBoss1Row - 1), (m_nBigBoss1Col + 2));

        // A square is struck only if it exists, holds an item and is not a glass type. Any square
        // that fails is skipped silently, so fewer than eight squares may be hit.
        if (square1 != null)
        {
            if (square1.item != null)
            {
                if (square1.IsGlassType() == false)
                {
                    // Skips squares another attack already claimed this turn, so no square gets
                    // two OnStartBossAttack coroutines.
                    if(bossAttacklist.Exists(value => value == square1) == false)
                    {
                        bossAttacklist.Add(square1);

                        IsCheckBossAttack = true;
                        StartCoroutine(OnStartBossAttack(m_nBigBoss1Row, (m_nBigBoss1Col - 1)));
                    }
                }
            }
        }

        if (square2 != null)
        {
            if (square2.item != null)
            {
                if (square2.IsGlassType() == false)
                {
                    if(bossAttacklist.Exists(value => value == square2) == false)
                    {
                        bossAttacklist.Add(square2);

                        IsCheckBossAttack = true;
                        StartCoroutine(OnStartBossAttack(m_nBigBoss1Row + 1, (m_nBigBoss1Col - 1)));
                    }
                }
            }
        }

        if (square3 != null)
        {
            if (square3.item != null)
            {
                if (square3.IsGlassType() == false)
                {
                    if(bossAttacklist.Exists(value => value == square3) == false)
                    {
                        bossAttacklist.Add(square3);

                        IsCheckBossAttack = true;
                        StartCoroutine(OnStartBossAttack(m_nBigBoss1Row + 2, (m_nBigBoss1Col - 1)));
                    }
                }
            }
        }

        if (square4 != null)
        {
            if (square4.item != null)
            {
                if (square4.IsGlassType() == false)
                {
                    if(bossAttacklist.Exists(value => value == square4) == false)
                    {
                        bossAttacklist.Add(square4);

                        IsCheckBossAttack = true;
                        StartCoroutine(OnStartBossAttack(m_nBigBoss1Row - 1, (m_nBigBoss1Col - 1)));
                    }
                }
            }
        }

        if (square5 != null)
        {
            if (square5.item != null)
            {
                if (square5.IsGlassType() == false)
                {
                    if(bossAttacklist.Exists(value => value == square5) == false)
                    {
                        bossAttacklist.Add(square5);

                        IsCheckBossAttack = true;
                        StartCoroutine(OnStartBossAttack(m_nBigBoss1Row, (m_nBigBoss1Col + 2)));
                    }
                }
            }
        }

        if (square6 != null)
        {
            if (square6.item != null)
            {
                if (square6.IsGlassType() == false)
                {
                    if(bossAttacklist.Exists(value => value == square6) == false)
                    {
                        bossAttacklist.Add(square6);

                        IsCheckBossAttack = true;
                        StartCoroutine(OnStartBossAttack(m_nBigBoss1Row + 1, (m_nBigBoss1Col + 2)));
                    }
                }
            }
        }

        if (square7 != null)
        {
            if (square7.item != null)
            {
                if (square7.IsGlassType() == false)
                {
                    if(bossAttacklist.Exists(value => value == square7) == false)
                    {
                        bossAttacklist.Add(square7);

                        IsCheckBossAttack = true;
                        StartCoroutine(OnStartBossAttack(m_nBigBoss1Row + 2, (m_nBigBoss1Col + 2)));
                    }
                }
            }
        }

        if (square8 != null)
        {
            if (square8.item != null)
            {
                if (square8.IsGlassType() == false)
                {
                    if(bossAttacklist.Exists(value => value == square8) == false)
                    {
                        bossAttacklist.Add(square8);

                        IsCheckBossAttack = true;
                        StartCoroutine(OnStartBossAttack(m_nBigBoss1Row - 1, (m_nBigBoss1Col + 2)));
                    }
                }
            }
        }

        // Both branches run the same steps. The boss animates and updates its damage stage even
        // when no square qualified.
        if (IsCheckBossAttack)
        {
            Square square = null;
            square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
            if (square != null)
            {
                BossAni boss = square.blockObjects[0].GetComponent<BossAni>();
                boss.isattack = true;
                boss.PlayAttackAni();
                // The cast makes this a float division, so the ratio falls between the life values
                // instead of rounding down to 0. Life 15 of 100 gives 0.15, which runs
                // OnUpdateBossDamage_3. Life 50 gives 0.5 and _2. Life 80 gives 0.8 and _1.
                float fLife = (float)m_nBigBoss1Life / m_nBigBoss1DataLife;
                if (fLife <= 0.2f)
                {
                    StartCoroutine(OnUpdateBossDamage_3(boss, true));
                }
                else
                {
                    if (fLife <= 0.6f)
                    {
                        StartCoroutine(OnUpdateBossDamage_2(boss, true));
                    }
                    else
                    {
                        StartCoroutine(OnUpdateBossDamage_1(boss, true));
                    }
                }
            }
        }
        else
        {
            Square square = null;
            square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
            if (square != null)
            {
                BossAni boss = square.blockObjects[0].GetComponent<BossAni>();
                boss.isattack = true;
                boss.PlayAttackAni();
                float fLife = (float)m_nBigBoss1Life / m_nBigBoss1DataLife;
                if (fLife <= 0.2f)
                {
                    StartCoroutine(OnUpdateBossDamage_3(boss, true));
                }
                else
                {
                    if (fLife <= 0.6f)
                    {
                        StartCoroutine(OnUpdateBossDamage_2(boss, true));
                    }
                    else
                    {
                        StartCoroutine(OnUpdateBossDamage_1(boss, true));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Picks a random eligible square, then strikes it and every qualifying square to its right in
    /// the same row. If no cell qualifies, the method returns early. If the random search runs out
    /// of attempts, the boss plays its attack animation with no targets.
    /// </summary>
    private void MakeBigBossAttack2_3()
    {
        if (m_nBigBoss1Row == -1 || m_nBigBoss1Col == -1)
        {
            return;
        }

        int nRow = -1;
        int nCol = -1;
        bool bAttackOn = false;
        // A quick pass that asks only whether at least one cell could be a target. It checks
        // NewCanMoveItemOut, isNotChangeitem2 and the orange rule. It skips the stage filter and
        // the itemObject check that the random search applies.
        for (int k = 0; k < Map.maxRow; k++)
        {
            for (int l = 0; l < Map.maxCol; l++)
            {
                Square _Square = Map.Instance.GetSquare(k, l);
                if (_Square.item != null)
                {
                    if (_Square.NewCanMoveItemOut() == true)
                    {
                        if (_Square.item.isNotChangeitem2() == false)
                        {
                            // When m_nMaxCnt is 5 or less, orange items never count as targets,
                            // both in this pass and in the random search.
                            if (m_nMaxCnt <= 5)
                            {
                                if (_Square.item.type == ItemType.orange)
                                {
                                    continue;
                                }
                            }
                            bAttackOn = true;

                            // This break leaves only the column loop, so the row loop keeps
                            // running. bAttackOn stays true once set, so the result is still
                            // correct.
                            break;
                        }
                    }
                }
            }
        }

        // With no candidate at all, neither the attack nor the boss animation happens.
        if (bAttackOn == false)
        {
            return;
        }

        int nCnt = 0;
        bool bFailed = false;
        bool bEnd = false;
        while (bEnd == false)
        {
            nCnt++;

            // The cap is tested before the pick, so the 51st attempt marks the search as failed
            // whatever it draws. A cell found on attempts 1 to 50 ends the loop as a success.
            if (nCnt > 50)
            {
                bEnd = true;
                bFailed = true;
            }

            // The integer Random.Range excludes its upper bound. Rows come from 0 to maxRow-2, so
            // the last row is never picked, while columns cover 0 to maxCol-1.
            nRow = Random.Range(0, (Map.maxRow - 1));
            nCol = Random.Range(0, Map.maxCol);

            Square _Square = Map.Instance.GetSquare(nRow, nCol);
            if (_Square != null)
            {
                if (_Square.item != null)
                {
                    if (_Square.item.itemObject != null)
                    {
                        if (_Square.NewCanMoveItemOut() == true)
                        {
                            if (_Square.item.isNotChangeitem2() == false)
                            {
                                // The stage filter applies here, so on a restricted stage most
                                // draws may be rejected, and the 50-attempt cap is what ends the
                                // loop.
                                if (IsCheckMakeBossAttack(nRow, nCol) == true)
                                {
                                    if (m_nMaxCnt <= 5)
                                    {
                                        if (_Square.item.type == ItemType.orange)
                                        {
                                            // Rejecting an orange item leaves bEnd false, so the
                                            // loop draws again. It exits only when the cap has
                                            // already been hit on this attempt.
                                            continue;
                                        }
                                    }
                                    bEnd = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        Square square = null;
        // On failure, no square is claimed and IsCheckBossAttack is left as it was. The boss still
        // animates and updates its damage stage.
        if (bFailed == true || nRow == -1 || nCol == -1)
        {
            square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
            if (square != null)
            {
                BossAni boss = square.blockObjects[0].GetComponent<BossAni>();
                boss.PlayAttackAni();
                boss.isattack = true;
                float fLife = (float)m_nBigBoss1Life / m_nBigBoss1DataLife;
                if (fLife <= 0.2f)
                {
                    StartCoroutine(OnUpdateBossDamage_3(boss, true));
                }
                else
                {
                    if (fLife <= 0.6f)
                    {
                        StartCoroutine(OnUpdateBossDamage_2(boss, true));
                    }
                    else
                    {
                        StartCoroutine(OnUpdateBossDamage_1(boss, true));
                    }
                }
            }
        }
        else
        {
            // The picked square is struck without the glass-type check that the squares beside it
            // must pass.
            IsCheckBossAttack = true;
            if(bossAttacklist.Exists(value => value == Map.Instance.GetSquare(nRow, nCol)) == false)
            {
                bossAttacklist.Add(Map.Instance.GetSquare(nRow, nCol));
                StartCoroutine(OnStartBossAttack(nRow, nCol));
            }
            

            // Asks for columns nCol+1 up to nCol+maxCol-1, which runs past the last column for any
            // nCol above 0. Squares that come back null are skipped. Picking column 0 sweeps the
            // whole row to its right.
            for (int i = 1; i < Map.maxCol; i++)
            {
                Square _Square = Map.Instance.GetSquare(nRow, (nCol + i));
                if (_Square != null)
                {
                    if (_Square.item != null)
                    {
                        if (_Square.IsGlassType() == false)
                        {
                            if(bossAttacklist.Exists(value => value == _Square) == false)
                            {
                                bossAttacklist.Add(_Square);
                                
                                StartCoroutine(OnStartBossAttack(nRow, (nCol + i)));
                            }
                        }
                    }
                }
            }

            square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
            if (square != null)
            {
                BossAni boss = square.blockObjects[0].GetComponent<BossAni>();
                boss.isattack = true;
                boss.PlayAttackAni();
                float fLife = (float)m_nBigBoss1Life / m_nBigBoss1DataLife;
                if (fLife <= 0.2f)
                {
                    StartCoroutine(OnUpdateBossDamage_3(boss, true));
                }
                else
                {
                    if (fLife <= 0.6f)
                    {
                        StartCoroutine(OnUpdateBossDamage_2(boss, true));
                    }
                    else
                    {
                        StartCoroutine(OnUpdateBossDamage_1(boss, true));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Strikes a 2x2 block: the random pick, the square to its right, and the two squares directly
    /// above those. It uses the same eligibility scan, 50-attempt random search and fallback
    /// animation as the row attack above.
    /// </summary>
    private void MakeBigBossAttack2_1()
    {
        if (m_nBigBoss1Row == -1 || m_nBigBoss1Col == -1)
        {
            return;
        }


        int nRow = -1;
        int nCol = -1;
        bool bAttackOn = false;
        for (int k = 0; k < Map.maxRow; k++)
        {
            for (int l = 0; l < Map.maxCol; l++)
            {
                Square _Square = Map.Instance.GetSquare(k, l);
                if (_Square.item != null)
                {
                    if (_Square.NewCanMoveItemOut() == true)
                    {
                        if (_Square.item.isNotChangeitem2() == false)
                        {
                            if (m_nMaxCnt <= 5)
                            {
                                if (_Square.item.type == ItemType.orange)
                                {
                                    continue;
                                }
                            }
                            bAttackOn = true;

                            break;
                        }
                    }
                }
            }
        }

        if (bAttackOn == false)
        {
            return;
        }

        int nCnt = 0;
        bool bFailed = false;
        bool bEnd = false;
        while (bEnd == false)
        {
            nCnt++;

            if (nCnt > 50)
            {
                bEnd = true;
                bFailed = true;
            }

            // As in the row attack, the picked row never reaches the last row, because
            // Random.Range's upper bound is exclusive.
            nRow = Random.Range(0, (Map.maxRow - 1));
            nCol = Random.Range(0, Map.maxCol);

            Square _Square = Map.Instance.GetSquare(nRow, nCol);
            if (_Square != null)
            {
                if (_Square.item != null)
                {
                    if (_Square.item.itemObject != null)
                    {
                        if (_Square.NewCanMoveItemOut() == true)
                        {
                            if (_Square.item.isNotChangeitem2() == false)
                            {
                                if (IsCheckMakeBossAttack(nRow, nCol) == true)
                                {
                                    if (m_nMaxCnt <= 5)
                                    {
                                        if (_Square.item.type == ItemType.orange)
                                        {
                                            continue;
                                        }
                                    }
                                    bEnd = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        Square square = null;
        if (bFailed == true || nRow == -1 || nCol == -1)
        {
            square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
            if (square != null)
            {
                BossAni boss = square.blockObjects[0].GetComponent<BossAni>();
                boss.isattack = true;
                boss.PlayAttackAni();
                float fLife = (float)m_nBigBoss1Life / m_nBigBoss1DataLife;
                if (fLife <= 0.2f)
                {
                    StartCoroutine(OnUpdateBossDamage_3(boss, true));
                }
                else
                {
                    if (fLife <= 0.6f)
                    {
                        StartCoroutine(OnUpdateBossDamage_2(boss, true));
                    }
                    else
                    {
                        StartCoroutine(OnUpdateBossDamage_1(boss, true));
                    }
                }
            }
        }
        else
        {
            IsCheckBossAttack = true;
            if(bossAttacklist.Exists(value => value == Map.Instance.GetSquare(nRow, nCol)) == false)
            {
                bossAttacklist.Add(Map.Instance.GetSquare(nRow, nCol));
                StartCoroutine(OnStartBossAttack(nRow, nCol));
            }
            

            // With the pick at (3, 5), the block covers (3, 5), (3, 6), (2, 5) and (2, 6). Each
            // neighbour must exist, hold an item, not be glass and not be claimed already.
            Square _Square = Map.Instance.GetSquare(nRow, (nCol + 1));
            if (_Square != null)
            {
                if (_Square.item != null)
                {
                    if (_Square.IsGlassType() == false)
                    {
                        if(bossAttacklist.Exists(value => value == _Square) == false)
                        {
                            bossAttacklist.Add(_Square);

                            StartCoroutine(OnStartBossAttack(nRow, (nCol + 1)));
                        }
                    }
                }
            }

            // When the pick is in row 0, this asks for row -1. The null check then skips both
            // upper squares, leaving at most two hits.
            Square _Square2 = Map.Instance.GetSquare(nRow - 1, nCol);
            if (_Square2 != null)
            {
                if (_Square2.item != null)
                {
                    if (_Square2.IsGlassType() == false)
                    {
                        if(bossAttacklist.Exists(value => value == _Square2) == false)
                        {
                            bossAttacklist.Add(_Square2);

                            
                            StartCoroutine(OnStartBossAttack(nRow - 1, nCol));
                        }
                    }
                }
            }

            Square _Square3 = Map.Instance.GetSquare(nRow - 1, (nCol + 1));
            if (_Square3 != null)
            {
                if (_Square3.item != null)
                {
                    if (_Square3.IsGlassType() == false)
                    {
                        if(bossAttacklist.Exists(value => value == _Square3) == false)
                        {
                            bossAttacklist.Add(_Square3);

                            StartCoroutine(OnStartBossAttack(nRow - 1, (nCol + 1)));
                        }
                    }
                }
            }

            square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
            if (square != null)
            {
                BossAni boss = square.blockObjects[0].GetComponent<BossAni>();
                boss.isattack = true;
                boss.PlayAttackAni();
                float fLife = (float)m_nBigBoss1Life / m_nBigBoss1DataLife;
                if (fLife <= 0.2f)
                {
                    StartCoroutine(OnUpdateBossDamage_3(boss, true));
                }
                else
                {
                    if (fLife <= 0.6f)
                    {
                        StartCoroutine(OnUpdateBossDamage_2(boss, true));
                    }
                    else
                    {
                        StartCoroutine(OnUpdateBossDamage_1(boss, true));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Strikes four distinct random eligible squares. If four cannot be found within the attempt
    /// cap, it releases any partial picks and only animates the boss.
    /// </summary>
    private void MakeBigBossAttack2_2()
    {
        if (m_nBigBoss1Row == -1 || m_nBigBoss1Col == -1)
        {
            return;
        }

        int nRow = -1;
        int nCol = -1;
        // Holds this attack's own picks, kept apart from bossAttacklist so that a failed search
        // can undo just these entries.
        List<Square> square4List = new List<Square>();
        bool bAttackOn = false;
        for (int k = 0; k < Map.maxRow; k++)
        {
            for (int l = 0; l < Map.maxCol; l++)
            {
                Square _Square = Map.Instance.GetSquare(k, l);
                if (_Square.item != null)
                {
                    if (_Square.NewCanMoveItemOut() == true)
                    {
                        if (_Square.item.isNotChangeitem2() == false)
                        {
                            if (m_nMaxCnt <= 5)
                            {
                                if (_Square.item.type == ItemType.orange)
                                {
                                    continue;
                                }
                            }
                            bAttackOn = true;

                            break;
                        }
                    }
                }
            }

            // Unlike the scans in the other two attacks, this one also stops the row loop as soon
            // as a candidate is found.
            if (bAttackOn == true)
            {
                break;
            }
        }

        if (bAttackOn == false)
        {
            return;
        }

        int nCnt = 0;
        bool bFailed = false;
        bool bEnd = false;
        while (bEnd == false)
        {
            nCnt++;

            if (nCnt > 50)
            {
                bEnd = true;
                bFailed = true;
            }

            nRow = Random.Range(0, (Map.maxRow - 1));
            nCol = Random.Range(0, Map.maxCol);

            Square _Square = Map.Instance.GetSquare(nRow, nCol);
            if (_Square != null)
            {
                if (_Square.item != null)
                {
                    if (_Square.item.itemObject != null)
                    {
                        if (_Square.NewCanMoveItemOut() == true)
                        {
                            if (_Square.item.isNotChangeitem2() == false)
                            {
                                if (IsCheckMakeBossAttack(nRow, nCol) == true)
                                {
                                    if (m_nMaxCnt <= 5)
                                    {
                                        if (_Square.item.type == ItemType.orange)
                                        {
                                            continue;
                                        }
                                    }
                                    // A square only counts if neither this attack nor an earlier
                                    // one this turn has claimed it. Drawing an already-claimed
                                    // square uses up an attempt without adding a pick.
                                    if (square4List.Exists(value => value == _Square) == false)
                                    {
                                        if(bossAttacklist.Exists(value => value == _Square) == false)
                                        {
                                            bossAttacklist.Add(_Square);
                                            square4List.Add(_Square);
                                        }
                                    }

                                    // The search ends after exactly four distinct picks. The last
                                    // draw's nRow and nCol are used only for the -1 check below.
                                    if (square4List.Count == 4)
                                    {
                                        bEnd = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        Square square = null;
        if (bFailed == true || nRow == -1 || nCol == -1)
        {
            // Removes the partial picks from bossAttacklist so that later attacks this turn may
            // use those squares. No coroutine has been started for them yet.
            bossAttacklist.RemoveAll(square4List.Contains);
            square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
            if (square != null)
            {
                BossAni boss = square.blockObjects[0].GetComponent<BossAni>();
                boss.isattack = true;
                boss.PlayAttackAni();
                float fLife = (float)m_nBigBoss1Life / m_nBigBoss1DataLife;
                if (fLife <= 0.2f)
                {
                    StartCoroutine(OnUpdateBossDamage_3(boss, true));
                }
                else
                {
                    if (fLife <= 0.6f)
                    {
                        StartCoroutine(OnUpdateBossDamage_2(boss, true));
                    }
                    else
                    {
                        StartCoroutine(OnUpdateBossDamage_1(boss, true));
                    }
                }
            }
        }
        else
        {
            // The coroutines start only after all four squares are chosen, one per square in the
            // order they were picked.
            IsCheckBossAttack = true;
            for (int k = 0; k < square4List.Count; k++)
            {
                StartCoroutine(OnStartBossAttack(square4List[k].row, square4List[k].col));
            }

            square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
            if (square != null)
            {
                BossAni boss = square.blockObjects[0].GetComponent<BossAni>();
                boss.isattack = true;
                boss.PlayAttackAni();
                float fLife = (float)m_nBigBoss1Life / m_nBigBoss1DataLife;
                if (fLife <= 0.2f)
                {
                    StartCoroutine(OnUpdateBossDamage_3(boss, true));
                }
                else
                {
                    if (fLife <= 0.6f)
                    {
                        StartCoroutine(OnUpdateBossDamage_2(boss, true));
                    }
                    else
                    {
                        StartCoroutine(OnUpdateBossDamage_1(boss, true));
                    }
                }
            }
        }
    }
}
