/*
 * Finds the boss squares on the map, keeps each boss's life bar, stun state and animations in step
 * with its health, and runs the out-of-moves, purchase-fail and fail popups. StartBoss has to run
 * first, because the life updates read the row and column fields it fills, and -1 marks a slot
 * with no boss. Each life update divides current life by full life and picks one of three tiers:
 * 0.2 or less, 0.6 or less, or above. The tier sets the bar colour, the damage number and which
 * coroutine later puts back an idle animation. Closing the revival popup or the purchase-fail
 * popup leads to the fail popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GamePlay : MonoBehaviour
{
    public void StartBoss()
    {
        // Row-major scan that puts each block_boss square into the first slot whose row is still
        // -1, trying slot 1 and then slot 2. Any third or later match goes into slot 3. For
        // example, boss squares at (0,2), (3,1) and (5,5) become slots 1, 2 and 3. With a fourth
        // square, slot 3 keeps whichever of the last two the scan reached last.
        for (int nRow = 0; nRow < Map.maxRow; nRow++)
        {
            for (int nCol = 0; nCol < Map.maxCol; nCol++)
            {
                Square square = Map.Instance.GetSquare(nRow, nCol);
                if (square.type == SquareType.block_boss)
                {
                    if (m_nStartBoss1Row == -1)
                    {
                        m_nStartBoss1Row = nRow;
                        m_nStartBoss1Col = nCol;
                    }
                    else if (m_nStartBoss2Row == -1)
                    {
                        m_nStartBoss2Row = nRow;
                        m_nStartBoss2Col = nCol;
                    }
                    else
                    {
                        m_nStartBoss3Row = nRow;
                        m_nStartBoss3Col = nCol;
                    }
                }
            }
        }
        // Same slot filling for block_BigBoss1 squares, with four slots. The fourth slot takes
        // every match after the first three.
        for (int nRow = 0; nRow < Map.maxRow; nRow++)
        {
            for (int nCol = 0; nCol < Map.maxCol; nCol++)
            {
                Square square = Map.Instance.GetSquare(nRow, nCol);
                if (square.type == SquareType.block_BigBoss1)
                {
                    if (m_nBigBoss1Row == -1)
                    {
                        m_nBigBoss1Row = nRow;
                        m_nBigBoss1Col = nCol;
                    }
                    else if (m_nBigBoss2Row == -1)
                    {
                        m_nBigBoss2Row = nRow;
                        m_nBigBoss2Col = nCol;
                    }
                    else if (m_nBigBoss3Row == -1)
                    {
                        m_nBigBoss3Row = nRow;
                        m_nBigBoss3Col = nCol;
                    }
                    else
                    {
                        m_nBigBoss4Row = nRow;
                        m_nBigBoss4Col = nCol;
                    }
                }
            }
        }
        // Called only for its side effect of playing the attack-ready animation, so its bit mask
        // is thrown away. It must come after the slot scans, because it skips any boss slot whose
        // row is still -1.
        IsUpdateBossDamage();

        // Rows rise inside each column pass, so for each column the last SetMaxRow call carries
        // that column's largest non-empty row. For example, column 4 with squares in rows 1 and 6
        // ends with the call SetMaxRow(4, 6).
        for (int nRow = 0; nRow < Map.maxRow; nRow++)
        {
            for (int nCol = 0; nCol < Map.maxCol; nCol++)
            {
                Square square = Map.Instance.GetSquare(nRow, nCol);
                if (square.type != SquareType.none)
                {
                    MyInfo.Instance.SetMaxRow(nCol, nRow);
                }
            }
        }
        // Column-major mirror of the loop above: for each row, the last SetMaxCol call carries
        // that row's largest non-empty column.
        for (int nCol = 0; nCol < Map.maxCol; nCol++)
        {
            for (int nRow = 0; nRow < Map.maxRow; nRow++)
            {
                Square square = Map.Instance.GetSquare(nRow, nCol);
                if (square.type != SquareType.none)
                {
                    MyInfo.Instance.SetMaxCol(nRow, nCol);
                }
            }
        }
    }

    /// <summary>
    /// Updates boss 3's animation, life bar and damage number after its life changes. An isflower
    /// of 1 or 2 plays the damage or heal animation. When isnotAni is false the stun counter also
    /// runs, so one call can start two animations and the later one is the one left playing.
    /// </summary>
    public void UpdateBoss3Life(bool isnotAni = false, int isflower = 0)
    {
        Square square = Map.Instance.GetSquare(m_nStartBoss3Row, m_nStartBoss3Col);
        BossAni bossAni = null;
        GameObject zombieHp = null;

        // If the slot square is null, zombieHp stays null and the method returns below without
        // touching the bar or the damage number.
        if (square != null)
        {
            bossAni = square.blockObjects[0].GetComponent<BossAni>();
            if (isflower == 1)
            {
                bossAni.PlayDamageAni();
            }
            else if (isflower == 2)
            {
                bossAni.PlayHealAni();
            }
            if (isnotAni == false)
            {
                // The hit counter only grows while the boss is not stunned. The first hit plays
                // the damage animation, the second sets onBoss3Stun and plays the stun animation,
                // and every hit while stunned replays the stun animation.
                if (onBoss3Stun == false)
                {
                    onBoss3DamageCnt++;
                    if (onBoss3DamageCnt == 2)
                    {
                        bossAni.PlayBossStunAni();
                        onBoss3Stun = true;
                    }
                    else
                    {
                        bossAni.PlayDamageAni();
                    }
                }
                else
                {
                    bossAni.PlayBossStunAni();
                }
            }
            // The first child label named exactly "ZombieHP" becomes the anchor for the life bar.
            // Without such a label the method ends at the null check below.
            UILabel[] nUILabels = square.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
            if (nUILabels != null)
            {
                for (int nJ = 0; nJ < nUILabels.Length; nJ++)
                {
                    if (nUILabels[nJ].name.CompareTo("ZombieHP") == 0)
                    {
                        zombieHp = nUILabels[nJ].gameObject;
                        break;
                    }

                }
            }
        }
        if (null == zombieHp)
            return;

        // The bar prefab is created once and cached. Later calls reuse it, so it stays under the
        // anchor found on the first successful call.
        if (null == m_Boss3HpProgress)
        {
            m_Boss3HpProgress = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHp-2"));
            m_Boss3HpProgress.SetParent(zombieHp);
        }


        // The cast makes this float division; integer division would give 0 for any life below
        // full. For example, life 30 of 100 gives 0.3, the orange middle tier. A full life of 0
        // gives infinity or NaN, and both fail the two ≤ tests, so the green tier is used.
        float fHp = (float)m_nBoss3Life / m_nBoss3DataLife;

        // The bounds are inclusive: exactly 0.2 gives red and the _3 coroutine, and exactly 0.6
        // gives orange and the _2 coroutine.
        if (fHp <= 0.2f)
        {
            if (!m_IsBossHahaSound3)
            {
                m_IsBossHahaSound3 = true;
            }
            StartCoroutine(OnUpdateBossDamage_3(bossAni));
            // Shows the pending m_nBossDamage above this boss and then zeroes it. Whichever life
            // update runs first after damage is recorded consumes the amount.
            UpdateBossDamage(
                        m_nBossDamage,
                        m_nStartBoss3Row,
                        m_nStartBoss3Col,
                        isflower);
            UpdateBossHpProgress(m_Boss3HpProgress, fHp, Color.red);
        }
        else if (fHp <= 0.6f)
        {
            StartCoroutine(OnUpdateBossDamage_2(bossAni));
            UpdateBossDamage(
                        m_nBossDamage,
                        m_nStartBoss3Row,
                        m_nStartBoss3Col,
                        isflower);
            UpdateBossHpProgress(
                m_Boss3HpProgress,
                fHp,
                new Color(255f / 255f, 110f / 255f, 0f / 255f));
        }
        else
        {
            StartCoroutine(OnUpdateBossDamage_1(bossAni));
            UpdateBossDamage(
                        m_nBossDamage,
                        m_nStartBoss3Row,
                        m_nStartBoss3Col,
                        isflower);
            UpdateBossHpProgress(
                m_Boss3HpProgress,
                fHp,
                new Color(194f/255f, 1f, 0f));
        }
    }

    /// <summary>
    /// Same flow as UpdateBoss3Life, but it reads boss 2's slot, hit counter, stun flag, life
    /// fields and its own cached bar.
    /// </summary>
    public void UpdateBoss2Life(bool isnotAni = false, int isflower = 0)
    {
        Square square = Map.Instance.GetSquare(m_nStartBoss2Row, m_nStartBoss2Col);
        BossAni bossAni = null;
        GameObject zombieHp = null;
        if (square != null)
        {
            bossAni = square.blockObjects[0].GetComponent<BossAni>();
            if (isflower == 1)
            {
                bossAni.PlayDamageAni();
            }
            else if (isflower == 2)
            {
                bossAni.PlayHealAni();
            }
            if (isnotAni == false)
            {
                if (onBoss2Stun == false)
                {
                    onBoss2DamageCnt++;
                    if (onBoss2DamageCnt == 2)
                    {
                        bossAni.PlayBossStunAni();
                        onBoss2Stun = true;
                    }
                    else
                    {
                        bossAni.PlayDamageAni();
                    }
                }
                else
                {
                    bossAni.PlayBossStunAni();
                }
            }
            UILabel[] nUILabels = square.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
            if (nUILabels != null)
            {
                for (int nJ = 0; nJ < nUILabels.Length; nJ++)
                {
                    if (nUILabels[nJ].name.CompareTo("ZombieHP") == 0)
                    {
                        zombieHp = nUILabels[nJ].gameObject;
                        break;
                    }

                }
            }
        }
        if (null == zombieHp)
            return;

        if (null == m_Boss2HpProgress)
        {
            m_Boss2HpProgress = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHp-2"));
            m_Boss2HpProgress.SetParent(zombieHp);
        }


        float fHp = (float)m_nBoss2Life / m_nBoss2DataLife;

        if (fHp <= 0.2f)
        {
            if (!m_IsBossHahaSound2)
            {
                m_IsBossHahaSound2 = true;
            }
            StartCoroutine(OnUpdateBossDamage_3(bossAni));
            UpdateBossDamage(
                        m_nBossDamage,
                        m_nStartBoss2Row,
                        m_nStartBoss2Col,
                        isflower);
            UpdateBossHpProgress(m_Boss2HpProgress, fHp, Color.red);
        }
        else if (fHp <= 0.6f)
        {
            StartCoroutine(OnUpdateBossDamage_2(bossAni));
            UpdateBossDamage(
                        m_nBossDamage,
                        m_nStartBoss2Row,
                        m_nStartBoss2Col,
                        isflower);
            UpdateBossHpProgress(
                m_Boss2HpProgress,
                fHp,
                new Color(255f / 255f, 110f / 255f, 0f / 255f));
        }
        else
        {
            StartCoroutine(OnUpdateBossDamage_1(bossAni));
            UpdateBossDamage(
                        m_nBossDamage,
                        m_nStartBoss2Row,
                        m_nStartBoss2Col,
                        isflower);
            UpdateBossHpProgress(
                m_Boss2HpProgress,
                fHp,
                new Color(194f / 255f, 1f, 0f));
        }
    }



    /// <summary>
    /// Boss 1 differs from bosses 2 and 3: zombieHp starts as a scene-wide lookup instead of null,
    /// and there is no early return. The ratio, the bar and the damage number are therefore updated
    /// even when the slot square is null. In that case a null bossAni reaches the coroutine, which
    /// checks for null before it uses it.
    /// </summary>
    public void UpdateBossLife(bool isnotAni = false, int isflower = 0)
    {
        Square square = Map.Instance.GetSquare(m_nStartBoss1Row, m_nStartBoss1Col);
        BossAni bossAni = null;
        GameObject zombieHp = GameObject.Find("ZombieHP");
        if (square != null)
        {
            bossAni = square.blockObjects[0].GetComponent<BossAni>();
            if (isflower == 1)
            {
                bossAni.PlayDamageAni();
            }
            else if (isflower == 2)
            {
                bossAni.PlayHealAni();
            }
            if(isnotAni == false)
            {
                if (onBoss1Stun == false)
                {
                    onBoss1DamageCnt++;
                    if (onBoss1DamageCnt == 2)
                    {
                        bossAni.PlayBossStunAni();
                        onBoss1Stun = true;
                    }
                    else
                    {
                        bossAni.PlayDamageAni();
                    }
                }
                else
                {
                    bossAni.PlayBossStunAni();
                }
            }
            UILabel[] nUILabels = square.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
            if (nUILabels != null)
            {
                for (int nJ = 0; nJ < nUILabels.Length; nJ++)
                {
                    if (nUILabels[nJ].name.CompareTo("ZombieHP") == 0)
                    {
                        zombieHp = nUILabels[nJ].gameObject;
                        break;
                    }

                }
            }
        }
        // Same ratio as for the other bosses: 45 of 60 gives 0.75, which is the green tier and
        // starts OnUpdateBossDamage_1.
        float fHp = (float)m_nBoss1Life / m_nBoss1DataLife;

        if (null == m_BossHpProgress)
        {
            m_BossHpProgress = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHp-2"));
            m_BossHpProgress.SetParent(zombieHp);
        }

        if (fHp <= 0.2f)
        {
            if (!m_IsBossHahaSound1)
            {
                m_IsBossHahaSound1 = true;
            }
            StartCoroutine(OnUpdateBossDamage_3(bossAni));
            UpdateBossDamage(
                        m_nBossDamage,
                        m_nStartBoss1Row,
                        m_nStartBoss1Col,
                        isflower);
            UpdateBossHpProgress(m_BossHpProgress, fHp, Color.red);
        }
        else if (fHp <= 0.6f)
        {
            StartCoroutine(OnUpdateBossDamage_2(bossAni));
            UpdateBossDamage(
                        m_nBossDamage,
                        m_nStartBoss1Row,
                        m_nStartBoss1Col,
                        isflower);
            UpdateBossHpProgress(
                m_BossHpProgress,
                fHp,
                new Color(255f / 255f, 110f / 255f, 0f / 255f));
        }
        else
        {
            StartCoroutine(OnUpdateBossDamage_1(bossAni));
            UpdateBossDamage(
                        m_nBossDamage,
                        m_nStartBoss1Row,
                        m_nStartBoss1Col,
                        isflower);
            UpdateBossHpProgress(
                m_BossHpProgress,
                fHp,
                new Color(194f / 255f, 1f, 0f));
        }
        // Runs after every tier, so sound settings are applied once per boss 1 update.
        MyInfo.Instance.UpdateSound();
    }
    /// <summary>
    /// Sets the UISlider value directly to the life ratio and tints the sprite on the child named
    /// "Foreground". The prefab must contain that child, or the GetComponent call runs on a null
    /// transform.
    /// </summary>
    private void UpdateBossHpProgress(GameObject progressObj, float fHp, Color color)
    {
        UISlider slider = progressObj.GetComponent<UISlider>();
        slider.value = fHp;

        Transform foregroundTransform = progressObj.transform.FindChild("Foreground");
        UISprite foreground = foregroundTransform.GetComponent<UISprite>();
        foreground.color = color;
    }
    /// <summary>
    /// Big boss version. It has no stun counter: when isnotAni is false it simply plays the damage
    /// animation again. The phase flags below reset its three attack-turn counters the first time
    /// life falls into each lower band.
    /// </summary>
    public void UpdateBigBossLife(bool isnotAni = false, int isflower = 0)
    {
        Square square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
        BossAni bossAni = null;
        GameObject zombieHp = GameObject.Find("ZombieHP");
        if (square != null)
        {
            bossAni = square.blockObjects[0].GetComponent<BossAni>();
            if (isflower == 1)
            {
                bossAni.PlayDamageAni();
            }
            else if (isflower == 2)
            {
                bossAni.PlayHealAni();
            }
            if (isnotAni == false)
            {
                bossAni.PlayDamageAni();
            }
            UILabel[] nUILabels = square.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
            if (nUILabels != null)
            {
                for (int nJ = 0; nJ < nUILabels.Length; nJ++)
                {
                    if (nUILabels[nJ].name.CompareTo("ZombieHP") == 0)
                    {
                        zombieHp = nUILabels[nJ].gameObject;
                        break;
                    }

                }
            }
        }
        float fHp = (float)m_nBigBoss1Life / m_nBigBoss1DataLife;

        // One-shot phase changes. Dropping from 0.7 straight to 0.15 with both flags set takes
        // only the first branch, which clears both flags, so the 0.6 reset never happens. Dropping
        // to 0.5 first clears only the half flag, and crossing 0.2 later resets the counters a
        // second time.
        if (fHp <= 0.2f && isquabigbosslife == true)
        {
            isquabigbosslife = false;                         
            ishalfbigbosslife = false;
            m_nCheckBigBoss1Attack1Turn = 0;
            m_nCheckBigBoss1Attack2Turn = 0;
            m_nCheckBigBoss1Attack3Turn = 0;
        }
        else if (fHp <= 0.6f && ishalfbigbosslife == true)
        {
            ishalfbigbosslife = false;
            m_nCheckBigBoss1Attack1Turn = 0;
            m_nCheckBigBoss1Attack2Turn = 0;
            m_nCheckBigBoss1Attack3Turn = 0;
        }

        // Like boss 1, the bar falls back to the scene-wide "ZombieHP" object when the square has
        // no child label of that name.
        if (null == m_BigBossHpProgress)
        {
            m_BigBossHpProgress = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHp-2"));
            m_BigBossHpProgress.SetParent(zombieHp);
        }

        if (fHp <= 0.2f)
        {
            if (!m_IsBigBossHahaSound)
            {
                m_IsBigBossHahaSound = true;
            }
            // IsCheckBigBoss true makes the coroutine play the tier animation straight away
            // instead of going through the name and attack-ready checks in
            // UpdateBossPlayDefaultAni.
            StartCoroutine(OnUpdateBossDamage_3(bossAni, false, true));
            UpdateBossDamage(
                        m_nBossDamage,
                        m_nBigBoss1Row,
                        m_nBigBoss1Col,
                        isflower);
            UpdateBossHpProgress(m_BigBossHpProgress, fHp, Color.red);
        }
        else if (fHp <= 0.6f)
        {
            StartCoroutine(OnUpdateBossDamage_2(bossAni, false, true));
            UpdateBossDamage(
                        m_nBossDamage,
                        m_nBigBoss1Row,
                        m_nBigBoss1Col,
                        isflower);
            UpdateBossHpProgress(
                m_BigBossHpProgress,
                fHp,
                new Color(255f / 255f, 110f / 255f, 0f / 255f));
        }
        else
        {
            StartCoroutine(OnUpdateBossDamage_1(bossAni, false, true));
            UpdateBossDamage(
                        m_nBossDamage,
                        m_nBigBoss1Row,
                        m_nBigBoss1Col,
                        isflower);
            UpdateBossHpProgress(
                m_BigBossHpProgress,
                fHp,
                new Color(194f / 255f, 1f, 0f));
        }
        MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// A damage of 0 returns at once, so neither a popup nor a sound is produced. Random.Range with
    /// int arguments excludes the upper bound, so the anchor name is Damage-0, Damage-1 or
    /// Damage-2. A child label of that name on the boss square takes the place of the scene-wide
    /// match.
    /// </summary>
    private void UpdateBossDamage(int nDamage, int nBossRow, int nBossCol, int isflower = 0)
    {
        if (nDamage == 0)
            return;

        int nIndex = UnityEngine.Random.Range(0,3);
        string pattern = string.Format("Damage-{0}", nIndex.ToString());

        GameObject zombieDamage = GameObject.Find(pattern);
        Square square = Map.Instance.GetSquare(nBossRow, nBossCol);
        if (square != null)
        {
            UILabel[] nUILabels = square.blockObjects[0].gameObject.GetComponentsInChildren<UILabel>();
            if (nUILabels != null)
            {
                for (int nJ = 0; nJ < nUILabels.Length; nJ++)
                {
                    if (nUILabels[nJ].name.CompareTo(pattern) == 0)
                    {
                        zombieDamage = nUILabels[nJ].gameObject;
                        break;
                    }

                }
            }
        }

        GameObject goDamage = null;
        // An isflower of 2 uses the heal prefab, but the label still shows the same positive
        // amount.
        if (isflower == 2)
        {
            goDamage = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossHeal"));
        }
        else
        {
            goDamage = (GameObject)Instantiate(Resources.Load("Prefabs/Squares/BossDamage"));
        }

        goDamage.SetParent(zombieDamage);
        // The popup is removed one second after it is spawned, so repeated hits do not pile up
        // objects.
        Destroy(goDamage, 1f);
        UILabel DamageLabel = goDamage.GetComponentInChildren<UILabel>();
        DamageLabel.text = nDamage.ToString();
        // Cleared so the next life update does not show the same amount again.
        m_nBossDamage = 0;
        MyInfo.Instance.UpdateSound();
    }
    /// <summary>
    /// Returns a bit mask of the bosses one turn away from attacking: 1 for boss 1, 2 for boss 2, 4
    /// for boss 3. For example, an attack turn of 3 with a check turn of 2 sets that boss's bit.
    /// Every call also replays the attack-ready animation for each flagged boss.
    /// </summary>
    private int IsUpdateBossDamage()
    {
        int nCheck = 0;
        if (m_nCheckBoss1AttackTurn == (m_nBoss1AttackTurn - 1) && m_nStartBoss1Row != -1)
        {
            nCheck |= 1;
            Square square1 = Map.Instance.GetSquare(m_nStartBoss1Row, m_nStartBoss1Col);
            square1.blockObjects[0].GetComponent<BossAni>().PlayAttackReadyAni();
            
        }


        if (m_nCheckBoss2AttackTurn == (m_nBoss2AttackTurn - 1) && m_nStartBoss2Row != -1)
        {
            nCheck |= 2;
            Square square2 = Map.Instance.GetSquare(m_nStartBoss2Row, m_nStartBoss2Col);
            square2.blockObjects[0].GetComponent<BossAni>().PlayAttackReadyAni();
        }

        if (m_nCheckBoss3AttackTurn == (m_nBoss3AttackTurn - 1) && m_nStartBoss3Row != -1)
        {
            nCheck |= 4;
            Square square3 = Map.Instance.GetSquare(m_nStartBoss3Row, m_nStartBoss3Col);
            square3.blockObjects[0].GetComponent<BossAni>().PlayAttackReadyAni();
        }
        return nCheck;
    }

    /// <summary>
    /// Chooses the boss by the animator object's name and does nothing for any other name. It skips
    /// the idle animation while that boss's ready bit is set, so the attack-ready pose is not
    /// replaced. nType 1 gives the default idle, 2 the Hp50 idle and any other value the Hp10 idle.
    /// </summary>
    private void UpdateBossPlayDefaultAni(BossAni ani, int nType)
    {
        // This call also replays the ready animation on every flagged boss, not only the one
        // passed in.
        int nCheck = IsUpdateBossDamage();
        if (ani.name == "Boss1")
        {
            if ((nCheck & 1) == 0)
            {
                if (nType == 1)
                {
                    ani.PlayDefaultAni();
                }
                else if (nType == 2)
                {
                    ani.PlayHp50AniAni();
                }
                else
                {
                    ani.PlayHp10AniAni();
                }
            }
        }
        else if (ani.name == "Boss2")
        {
            if ((nCheck & 2) == 0)
            {
                if (nType == 1)
                {
                    ani.PlayDefaultAni();
                }
                else if (nType == 2)
                {
                    ani.PlayHp50AniAni();
                }
                else
                {
                    ani.PlayHp10AniAni();
                }
            }
        }
        else if (ani.name == "Boss3" && (nCheck & 4) == 0)
        {
            if (nType == 1)
            {
                ani.PlayDefaultAni();
            }
            else if (nType == 2)
            {
                ani.PlayHp50AniAni();
            }
            else
            {
                ani.PlayHp10AniAni();
            }
        }
    }

    /// <summary>
    /// Puts back the full-health idle after a hit. If any of the three boss stun flags is set, it
    /// waits 2 seconds and then clears isstun on this animator, even when the stunned boss is a
    /// different one. An attacking boss waits 1.1 seconds and clears isattack; otherwise it waits
    /// 0.7 seconds.
    /// </summary>
    IEnumerator OnUpdateBossDamage_1(BossAni ani, bool IsBoss = false, bool IsCheckBigBoss = false)
    {
        if (onBoss1Stun == true || onBoss2Stun == true || onBoss3Stun == true)
        {
            yield return new WaitForSeconds(2.0f);
            if (ani != null)
            {
                ani.isstun = false;
            }
        }
        else if (IsBoss == true)
        {
            yield return new WaitForSeconds(1.1f);
            ani.isattack = false;
        }
        else
        {
            yield return new WaitForSeconds(0.7f);
        }

        // The idle is put back only when the animator still exists and isstun is false. A stun
        // animation set during the wait therefore keeps playing.
        if (ani != null && ani.isstun == false)
        {
            if (IsCheckBigBoss == true)
            {
                ani.PlayDefaultAni();
            }
            else
            {
                UpdateBossPlayDefaultAni(ani, 1);
            }
        }
    }

    /// <summary>
    /// Same timing as OnUpdateBossDamage_1, but for the mid-health band. It ends in the Hp50 idle,
    /// and ordinary bosses go through nType 2.
    /// </summary>
    IEnumerator OnUpdateBossDamage_2(BossAni ani, bool IsBoss = false, bool IsCheckBigBoss = false)
    {
        if (onBoss1Stun == true || onBoss2Stun == true || onBoss3Stun == true)
        {
            yield return new WaitForSeconds(2.0f);
            if (ani != null)
            {
                ani.isstun = false;
            }
        }
        else if (IsBoss == true)
        {
            yield return new WaitForSeconds(1.1f);
            ani.isattack = false;
        }
        else
        {
            yield return new WaitForSeconds(0.7f);
        }
        if (ani != null && ani.isstun == false)
        {
            if (IsCheckBigBoss == true)
            {
                ani.PlayHp50AniAni();
            }
            else
            {
                UpdateBossPlayDefaultAni(ani, 2);
            }
        }
    }

    /// <summary>
    /// Same timing again, for the low-health band. It ends in the Hp10 idle, and ordinary bosses go
    /// through nType 3.
    /// </summary>
    IEnumerator OnUpdateBossDamage_3(BossAni ani, bool IsBoss = false, bool IsCheckBigBoss = false)
    {
        if (onBoss1Stun == true || onBoss2Stun == true || onBoss3Stun == true)
        {
            yield return new WaitForSeconds(2.0f);
            if (ani != null)
            {
                ani.isstun = false;
            }
        }
        else if (IsBoss == true)
        {
            yield return new WaitForSeconds(1.1f);
            ani.isattack = false;
        }
        else
        {
            yield return new WaitForSeconds(0.7f);
        }
        if (ani != null && ani.isstun == false)
        {
            if (IsCheckBigBoss == true)
            {
                ani.PlayHp10AniAni();
            }
            else
            {
                UpdateBossPlayDefaultAni(ani, 3);
            }
        }
    }

    /// <summary>
    /// Adds to the fail count on every call but builds the revival popup only while no earlier one
    /// exists. The buttons are found by name right after the prefab is parented, and
    /// GameObject.Find returns the first active match, so those names must not appear twice in the
    /// scene.
    /// </summary>
    private void AddRevivalPopup()
    {
        GameObject popupManager = GameObject.Find("Popup");
        m_nFailCnt++;

        if (null == m_RevivalPopup)
        {
            m_RevivalPopup = (GameObject)Instantiate(Resources.Load(
                "Prefabs/Popup/OutOfMoves"));
            m_RevivalPopup.SetParent(popupManager);
            m_RevivalPopup.name = "OutOfMovesPopup";
            MyInfo.Instance.popupstack.Push(m_RevivalPopup);

            GameObject LabelPrice = GameObject.Find("Label (Price)");
            UILabel LabelPriceSt = LabelPrice.GetComponent<UILabel>();
            // Shows the same price of 5 that OnRevival checks and takes from SaveJewel.
            LabelPriceSt.text = string.Format("x{0}", 5);

            GameObject BtnClose = GameObject.Find(
                "Button (CloseMoves)");
            UIEventTrigger closerButtonTrigger = null;

            // Reuses an existing trigger if the button already has one, and adds the handler only
            // when onClick has no matching entry.
            if (BtnClose.GetComponent<UIEventTrigger>() == null)
            {
                closerButtonTrigger = BtnClose.AddComponent<UIEventTrigger>();
            }
            else
            {
                closerButtonTrigger = BtnClose.GetComponent<UIEventTrigger>();
            }
            if (!closerButtonTrigger.onClick.Exists(
                delegate (EventDelegate value)
                {
                    return value == new EventDelegate(
                        this, "OnRevivalClose");
                }))
            {
                closerButtonTrigger.onClick.Add(new EventDelegate(
                    this, "OnRevivalClose"));
            }

            GameObject BtnOutOfMoves = GameObject.Find(
                "Button (OutOfMoves)");
            UIEventTrigger buttonTrigger = null;

            if (BtnOutOfMoves.GetComponent<UIEventTrigger>() == null)
            {
                buttonTrigger = BtnOutOfMoves.AddComponent<UIEventTrigger>();
            }
            else
            {
                buttonTrigger = BtnOutOfMoves.GetComponent<UIEventTrigger>();
            }
            if (!buttonTrigger.onClick.Exists(
                delegate (EventDelegate value)
                {
                    return value == new EventDelegate(
                        this, "OnRevival");
                }))
            {
                buttonTrigger.onClick.Add(new EventDelegate(
                    this, "OnRevival"));
            }

            // Runs only when the popup is first built, so the cash display is refreshed once per
            // popup.
            UpdateCash();
        }
        MyInfo.Instance.UpdateSound();
    }
    /// <summary>
    /// Creates a new blocker under "Popup" on every call and points m_ScreenBlock at the newest
    /// one.
    /// </summary>
    private void ShowScreenBlock()
    {
        GameObject popupManager = GameObject.Find("Popup");
        m_ScreenBlock = (GameObject)Instantiate(Resources.Load("Prefabs/Screen Block"));
        m_ScreenBlock.SetParent(popupManager);
    }

    /// <summary>
    /// Unity's overloaded null check treats a destroyed object as null once destruction completes,
    /// so a later AddRevivalPopup builds a new popup. Declining the revival goes straight on to the
    /// fail popup.
    /// </summary>
    private void OnRevivalClose()
    {
        Destroy(m_RevivalPopup);
        AddFailPopup();
    }

    /// <summary>
    /// With 5 or more jewels, a revival increases the stored GameRevivalCount, which starts from 0
    /// when no value is saved, then takes 5 jewels and restarts the level. For example, 7 jewels
    /// leave 2. The achievement call runs only on the revival that brings the stored count to
    /// exactly 10.
    /// </summary>
    private void OnRevival()
    {
        if (MyInfo.Instance.SaveJewel >= 5)
        {
            int RevivalCount = PlayerPrefs.GetInt("GameRevivalCount", 0);
            PlayerPrefs.SetInt("GameRevivalCount", RevivalCount + 1);

            if(RevivalCount + 1 == 10)
            {
                GamecenterMgr.Instance.ReportAchievement("ACHIEVEMENT_ID_PLACEHOLDER", 100);
            }
            MyInfo.Instance.SaveJewel -= 5;
            MyInfo.Instance.curGameRevivalCount++;
            ReStartLevel(string.Empty);
            isnotOption = false;
        }
        else
        {
            // With fewer than 5 jewels nothing is charged and OnRubs takes over.
            OnRubs();
        }
    }
    /// <summary>
    /// The response argument is not read. While the earlier purchase-fail popup still exists the
    /// call returns, so only one of these popups is open at a time.
    /// </summary>
    private void BuyFail(string response)
    {
        if (null != m_BuyFailPopup)
            return;

        GameObject popupManager = GameObject.Find("Popup");
        m_BuyFailPopup = (GameObject)Instantiate(Resources.Load
            ("Prefabs/Popup/Shop/Purchase Fail"));
        m_BuyFailPopup.SetParent(popupManager);

        // There is no null check: the prefab has to provide "Button (Purchase)" as soon as it is
        // instantiated.
        GameObject closeButtonObj = GameObject.Find("Button (Purchase)");
        UIEventTrigger closerButtonTrigger = null;
        if (closeButtonObj.GetComponent<UIEventTrigger>() == null)
        {
            closerButtonTrigger = closeButtonObj.AddComponent<UIEventTrigger>();
        }
        else
        {
            closerButtonTrigger = closeButtonObj.GetComponent<UIEventTrigger>();
        }
        if (!closerButtonTrigger.onClick.Exists(
            delegate (EventDelegate value)
            {
                return value == new EventDelegate(
                    this, "OnClose");
            }))
        {
            closerButtonTrigger.onClick.Add(new EventDelegate(
                this, "OnClose"));
        }

        MyInfo.Instance.UpdateSound();
    }
    /// <summary>
    /// Same ending as OnRevivalClose: the purchase-fail popup is removed and the level-fail popup
    /// follows.
    /// </summary>
    private void OnClose()
    {
        Destroy(m_BuyFailPopup);
        AddFailPopup();
    }
    /// <summary>
    /// Turning the AudioSource component on or off starts or stops the background music playing
    /// from it.
    /// </summary>
    private void BGMONOFF(bool IsOnOff)
    {
        GameObject bgmObj = GameObject.Find("BGM");
        bgmObj.GetComponent<AudioSource>().enabled = IsOnOff;
    }
    /// <summary>
    /// ShowClearAds starts before the clear-popup check, so it runs even when the method then
    /// returns. An existing clear popup takes priority, and in that case no fail popup is shown and
    /// the music keeps playing.
    /// </summary>
    private void AddFailPopup()
    {
        StartCoroutine(ShowClearAds());
        if (null != m_ClearPopup)
            return;

        BGMONOFF(false);

        GameObject popupManager = GameObject.Find("Popup");

        // The popup is built only once. Unlike the revival popup, each button here is
        // null-checked, so a prefab that lacks one of them still opens.
        if (null == m_FailPopup)
        {
            m_FailPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Fail"));
            m_FailPopup.SetParent(popupManager);
            m_FailPopup.name = "FailPopup";
            MyInfo.Instance.popupstack.Push(m_FailPopup);

            GameObject BtnClose = GameObject.Find("Button (Close)");
            if (null != BtnClose)
            {
                UIEventTrigger closerButtonTrigger = null;

                if (BtnClose.GetComponent<UIEventTrigger>() == null)
                {
                    closerButtonTrigger = BtnClose.AddComponent<UIEventTrigger>();
                }
                else
                {
                    closerButtonTrigger = BtnClose.GetComponent<UIEventTrigger>();
                }
                if (!closerButtonTrigger.onClick.Exists(
                    delegate (EventDelegate value)
                    {
                        return value == new EventDelegate(
                            this, "OnExitFailPopup");
                    }))
                {
                    closerButtonTrigger.onClick.Add(new EventDelegate(
                        this, "OnExitFailPopup"));
                }
            }

            GameObject BtnHome = GameObject.Find("Button (Home)");
            if (null != BtnHome)
            {
                UIEventTrigger homeButtonTrigger = null;

                if (BtnHome.GetComponent<UIEventTrigger>() == null)
                {
                    homeButtonTrigger = BtnHome.AddComponent<UIEventTrigger>();
                }
                else
                {
                    homeButtonTrigger = BtnHome.GetComponent<UIEventTrigger>();
                }
                if (!homeButtonTrigger.onClick.Exists(
                    delegate (EventDelegate value)
                    {
                        return value == new EventDelegate(
                            this, "OnHome");
                    }))
                {
                    homeButtonTrigger.onClick.Add(new EventDelegate(
                        this, "OnHome"));
                }
            }
            GameObject BtnReStart = GameObject.Find("Button (Restart)");
            if (null != BtnReStart)
            {
                UIEventTrigger restartButtonTrigger = null;

                if (BtnReStart.GetComponent<UIEventTrigger>() == null)
                {
                    restartButtonTrigger = BtnReStart.AddComponent<UIEventTrigger>();
                }
                else
                {
                    restartButtonTrigger = BtnReStart.GetComponent<UIEventTrigger>();
                }
                if (!restartButtonTrigger.onClick.Exists(
                    delegate (EventDelegate value)
                    {
                        return value == new EventDelegate(
                            this, "OnFailReStart");
                    }))
                {
                    restartButtonTrigger.onClick.Add(new EventDelegate(
                        this, "OnFailReStart"));
                }
            }

            GameObject ResultStage = GameObject.Find("Label (Stage)");
            if (null != ResultStage)
            {
                UILabel retStage = ResultStage.GetComponent<UILabel>();
                // m_nStage is zero-based, so stage index 0 is shown as 1.
                retStage.text = string.Format("关卡 {0}",(MyInfo.Instance.m_nStage + 1).ToString());
            }
            GameObject resultScore = GameObject.Find("Label (Score)");
            if (null != resultScore)
            {
                UILabel retScore = resultScore.GetComponent<UILabel>();
                // The label shows the Score mission's amount only when such a mission exists;
                // otherwise the prefab's text stays as it is.
                Mission targetMission = missionManager.GetMission(MissionType.Score);
                if (targetMission != null)
                    retScore.text = targetMission.amount.ToString();
            }
        }
        MyInfo.Instance.UpdateSound();
    }
    /// <summary>
    /// Time.timeScale is global and carries over scene loads, so it is reset to 1 before the area
    /// map loads. The scene name is built from the zero-based area, so area 0 loads "Map1".
    /// </summary>
    private void OnExitFailPopup()
    {
        MyInfo.Instance.ShowLoadingCut();
        MyInfo.Instance.m_IsOkNext = false;
        isOption = false;
        Time.timeScale = 1.0f;
        string pattern = string.Format("Map{0}", MyInfo.Instance.m_nArea + 1);
        SceneManager.LoadScene(pattern);
    }


    /// <summary>
    /// Clears the same flags and time scale as OnExitFailPopup, then hands off to OnExit instead of
    /// loading an area map.
    /// </summary>
    void OnHome()
    {
        MyInfo.Instance.m_IsOkNext = false;
        isOption = false;
        Time.timeScale = 1.0f;      
        OnExit();
    }

    private void StageClearEvent()
    {
    }
}
