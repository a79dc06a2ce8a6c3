/*
 * Runs the board-wide effects of special item combinations, spawns the stripe and round visual
 * effects, and turns special kinds into mission ids. The two coroutines scan the whole grid
 * through Map.Instance for items of _item1's type. They first draw a link from _item1's square to
 * each match, then convert the matches one at a time with short waits between them. After that
 * they destroy both input items, may trigger a bonus, call LinkRemove and finally reset the shared
 * IsCheckLineElec2 flag. The Fx methods pick a prefab by type and size, place it at the item and
 * destroy it on a timer. The image helpers classify names split on '-'.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Coroutine that changes every item sharing _item1's type into a line piece. The grid is read
    /// twice: once to draw links and once to convert, so the links are all visible before any item
    /// changes.
    /// </summary>
    private System.Collections.IEnumerator OnColorLineSpecial(Item _item1, Item _item2)
    {
        MyInfo.Instance.CheckMission(100);

        // First pass only draws links from _item1's square to each same-type item; nothing on the
        // board is changed yet.
        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square temp = Map.Instance.GetSquare(i, j);
                if (temp != null && temp.item != null)
                {
                    // _item1's own square is skipped, so it never links to or converts itself.
                    if (i == _item1.staySquare.row && j == _item1.staySquare.col)
                    {
                        continue;
                    }

                    if (temp.item.type == _item1.type)
                    {
                        AddLineElectro2(_item1.staySquare.row, _item1.staySquare.col, i, j);
                    }
                }
            }
        }

        // Short pause so the links appear before the conversions start.
        yield return new WaitForSeconds(0.1f);

        // Second pass reads each square again, so a square whose item changed during the pause is
        // judged by the item it holds now.
        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square temp = Map.Instance.GetSquare(i, j);
                if (temp != null && temp.item != null)
                {
                    if (i == _item1.staySquare.row && j == _item1.staySquare.col)
                    {
                        continue;
                    }

                    if (temp.item.type == _item1.type)
                    {
                        // With int arguments Random.Range excludes the upper bound, so nRand is 0
                        // or 1 and each match independently gets argument 1 or 2 at even odds.
                        int nRand = Random.Range(0, 2);
                        if (nRand == 0)
                        {
                            // The type is passed shifted by one: a type of 0 is passed as 1.
                            MakeLineSnack(i, j, 1, ((int)_item1.type) + 1);
  
                        }
                        else
                        {
                            MakeLineSnack(i, j, 2, ((int)_item1.type) + 1);
                        }

                        // One wait per converted item, so N matches stretch this pass to about N ×
                        // 0.1 seconds.
                        yield return new WaitForSeconds(0.1f);
                    }
                }
            }
        }


        // Each input item is destroyed only if it still sits on a square.
        if (_item1 != null && _item1.staySquare != null)
        {
            _item1.Destroy2();
        }

        if (_item2 != null && _item2.staySquare != null)
        {
            _item2.Destroy2();
        }

        // The flag decides only the last argument of the LinkRemove call below.
        bool IsCheckBonus = false;

        // When IsBonusTime accepts the type, SpecialNLine runs before the removal and LinkRemove
        // gets true as its last argument.
        if (IsBonusTime((int)_item1.type) == true)
        {
            SpecialNLine();
            IsCheckBonus = true;
        }

        if (IsCheckBonus == true)
        {
            Map.Instance.LinkRemove(0f, true, true, true);

        }
        else
        {
            Map.Instance.LinkRemove(0f, true, true, false);

        }

        // The flag is cleared only when the coroutine reaches its end; if the coroutine is stopped
        // earlier it stays set.
        IsCheckLineElec2 = false;
    }

    /// <summary>
    /// Public entry for the area combination; it starts the coroutine and returns at once, before
    /// any effect has played.
    /// </summary>
    public void ColorAreaSpecial(Item _item1, Item _item2)
    {
        StartCoroutine(OnColorAreaSpecial(_item1, _item2));
    }


    /// <summary>
    /// Same two-pass shape as OnColorLineSpecial, but each match becomes an area piece. The type is
    /// passed without the +1 shift the line version uses.
    /// </summary>
    private System.Collections.IEnumerator OnColorAreaSpecial(Item _item1, Item _item2)
    {
        MyInfo.Instance.CheckMission(100);

        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square temp = Map.Instance.GetSquare(i, j);
                if (temp != null && temp.item != null)
                {
                    if (i == _item1.staySquare.row && j == _item1.staySquare.col)
                    {
                        continue;
                    }

                    if (temp.item.type == _item1.type)
                    {
                        AddLineElectro2(_item1.staySquare.row, _item1.staySquare.col, i, j);
                    }
                }
            }
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < Map.maxRow; i++)
        {
            for (int j = 0; j < Map.maxCol; j++)
            {
                Square temp = Map.Instance.GetSquare(i, j);
                if (temp != null && temp.item != null)
                {
                    if (i == _item1.staySquare.row && j == _item1.staySquare.col)
                    {
                        continue;
                    }

                    if (temp.item.type == _item1.type)
                    {
                        // No random choice here: every match gets the same area conversion,
                        // followed by a 0.1 second wait.
                        MakeAreaSnack(i, j, (int)_item1.type);
                        yield return new WaitForSeconds(0.1f);
                    }
                }
            }
        }


        if (_item1 != null && _item1.staySquare != null)
        {
            _item1.Destroy2();
        }

        if (_item2 != null && _item2.staySquare != null)
        {
            _item2.Destroy2();
        }

        bool IsBonusArea = false;

        // In bonus time every entry of m_BonusAreaItems is set off as an area special before the
        // final removal.
        if (IsBonusTime3((int)_item1.type) == true)
        {

            foreach (Item item in this.m_BonusAreaItems)
            {
                // Entries that are null, have lost their object or script, or are no longer on a
                // square are skipped, which covers items already destroyed during the conversions.
                if (item != null && null != item.itemObject && item.itemObject.itemScript != null && item.itemObject.itemScript.staySquare != null)
                {
                    AreaSpecial(item.itemObject, false, true, null);
                }

            }

            IsBonusArea = true;
        }


        if (IsBonusArea == true)
        {
            Map.Instance.LinkRemove(0f, true, true, true);

        }
        else
        {
            Map.Instance.LinkRemove(0f, true, true, false);

        }

        IsCheckLineElec2 = false;
    }

    /// <summary>
    /// Spawns the horizontal stripe effect at a cell. nType 0 to 4 select yellow, red, blue, purple
    /// and orange; any other value, including 5 or a negative one, falls through to green. IsBig
    /// picks the PackStripe "B" prefab over the plain Stripe one.
    /// </summary>
    public void HLineFx(int nRow, int nCol, int nType,bool IsBig, bool IsMission, bool IsFx = true)
    {
        if (IsFx)
        {
            Square square = Map.Instance.GetSquare(nRow, nCol);
            // No effect is made for an empty or missing square, but the sound update below still
            // runs.
            if (square != null && square.item != null)
            {
                GameObject objFx = null;

                if (nType == 0)
                {
                    if (IsBig)
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/PackStripe/Fx-Yellow-HorB"));
                    else
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Stripe/Fx-Yellow-Hor"));
                }
                else if (nType == 1)
                {
                    if (IsBig)
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/PackStripe/Fx-Red-HorB"));
                    else
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Stripe/Fx-Red-Hor"));
                }
                else if (nType == 2)
                {
                    if (IsBig)
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/PackStripe/Fx-Blue-HorB"));
                    else
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Stripe/Fx-Blue-Hor"));
                }
                else if (nType == 3)
                {
                    if (IsBig)
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/PackStripe/Fx-Purple-HorB"));
                    else
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Stripe/Fx-Purple-Hor"));
                }
                else if (nType == 4)
                {
                    if (IsBig)
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/PackStripe/Fx-Orange-HorB"));
                    else
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Stripe/Fx-Orange-Hor"));
                }
                else
                {
                    if (IsBig)
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/PackStripe/Fx-Green-HorB"));
                    else
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Stripe/Fx-Green-Hor"));
                }


                // Assigning transform.parent keeps the world transform, so the local position is
                // copied from the item and the local scale is reset to 1 to line the effect up
                // with the item in its parent's space.
                objFx.transform.parent = square.item.itemObject.transform.parent;
                objFx.transform.localPosition = square.item.itemObject.transform.localPosition;
                objFx.transform.localScale = new Vector3(1f, 1f, 1f);
                // The effect removes itself after 3 seconds.
                Destroy(objFx, 3f);
            }
        }

        // Runs on every call, even when IsFx is false.
        MyInfo.Instance.UpdateSound();


    }

    /// <summary>
    /// Vertical twin of HLineFx: same colour mapping by nType, same fallback to green and same
    /// placement and lifetime, using the "Ver" prefabs.
    /// </summary>
    public void VLineFx(int nRow, int nCol, int nType, bool IsBig, bool IsMission, bool IsFx = true)
    {
        if (IsFx == true)
        {
            Square square = Map.Instance.GetSquare(nRow, nCol);
            if (square != null && square.item != null)
            {
                GameObject objFx = null;

                if (nType == 0)
                {
                    if (IsBig)
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/PackStripe/Fx-Yellow-VerB"));
                    else
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Stripe/Fx-Yellow-Ver"));
                }
                else if (nType == 1)
                {
                    if (IsBig)
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/PackStripe/Fx-Red-VerB"));
                    else
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Stripe/Fx-Red-Ver"));
                }
                else if (nType == 2)
                {
                    if (IsBig)
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/PackStripe/Fx-Blue-VerB"));
                    else
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Stripe/Fx-Blue-Ver"));
                }
                else if (nType == 3)
                {
                    if (IsBig)
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/PackStripe/Fx-Purple-VerB"));
                    else
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Stripe/Fx-Purple-Ver"));
                }
                else if (nType == 4)
                {
                    if (IsBig)
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/PackStripe/Fx-Orange-VerB"));
                    else
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Stripe/Fx-Orange-Ver"));
                }
                else
                {
                    if (IsBig)
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/PackStripe/Fx-Green-VerB"));
                    else
                        objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Stripe/Fx-Green-Ver"));
                }

                objFx.transform.parent = square.item.itemObject.transform.parent;
                objFx.transform.localPosition = square.item.itemObject.transform.localPosition;
                objFx.transform.localScale = new Vector3(1f, 1f, 1f);
                Destroy(objFx, 3f);
            }
        }

        MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// Reports a mission id built as (nType + 1) × 10 + (specialtype + 1). For example, specialtype
    /// 1 with nType 2 reports 32.
    /// </summary>
    public void CheckSpecialMission(int specialtype, int nType)
    {

        // For specialtype 0 and 1, an nType outside 0 to 5 reports nothing. A specialtype other
        // than 0, 1 or 2 reports nothing at all.
        if (specialtype == 0)
        {
            if (nType == 0)
            {
                MyInfo.Instance.CheckMission(11);
            }
            else if (nType == 1)
            {
                MyInfo.Instance.CheckMission(21);
            }
            else if (nType == 2)
            {
                MyInfo.Instance.CheckMission(31);
            }
            else if (nType == 3)
            {
                MyInfo.Instance.CheckMission(41);
            }
            else if (nType == 4)
            {
                MyInfo.Instance.CheckMission(51);
            }
            else if (nType == 5)
            {
                MyInfo.Instance.CheckMission(61);
            }
        }
        else if (specialtype == 1)
        {

            if (nType == 0)
            {
                MyInfo.Instance.CheckMission(12);
            }
            else if (nType == 1)
            {
                MyInfo.Instance.CheckMission(22);
            }
            else if (nType == 2)
            {
                MyInfo.Instance.CheckMission(32);
            }
            else if (nType == 3)
            {
                MyInfo.Instance.CheckMission(42);
            }
            else if (nType == 4)
            {
                MyInfo.Instance.CheckMission(52);
            }
            else if (nType == 5)
            {
                MyInfo.Instance.CheckMission(62);
            }
        }
        else if (specialtype == 2)
        {

            if (nType == 0)
            {
                MyInfo.Instance.CheckMission(13);
            }
            else if (nType == 1)
            {
                MyInfo.Instance.CheckMission(23);
            }
            else if (nType == 2)
            {
                MyInfo.Instance.CheckMission(33);
            }
            else if (nType == 3)
            {
                MyInfo.Instance.CheckMission(43);
            }
            else if (nType == 4)
            {
                MyInfo.Instance.CheckMission(53);
            }
            else
            {
                // Unlike the two branches above, specialtype 2 sends every nType other than 0 to 4
                // to 63.
                MyInfo.Instance.CheckMission(63);
            }
        }
    }

    /// <summary>
    /// Spawns the round effect at a cell, the big or normal prefab by IsBig. Unlike the stripe
    /// effects, it lives 1 second and the sound update runs only when the square has an item.
    /// </summary>
    public void RoundFx(int nRow, int nCol, int nType, bool IsBig)
    {
        Square square = Map.Instance.GetSquare(nRow, nCol);
        if (square != null && square.item != null)
        {
            GameObject objFx = null;
            if (IsBig)
                objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Round/Fx-Round-B"));
            else
                objFx = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Round/Fx-Round"));

            objFx.transform.parent = square.item.itemObject.transform.parent;
            objFx.transform.localPosition = square.item.itemObject.transform.localPosition;
            objFx.transform.localScale = new Vector3(1f, 1f, 1f);
            Destroy(objFx, 1f);
            MyInfo.Instance.UpdateSound();
        }
    }

    /// <summary>
    /// True when the name holds at least one '-'. "Red-Hor" splits into two parts and is special,
    /// while "Red" is not. An empty string splits into one empty part and gives false.
    /// </summary>
    private bool IsSpecialImg(string strImg)
    {
        string[] arrStr = strImg.Split(new char[] { '-' });

        if (arrStr.Length > 1)
            return true;

        return false;
    }
    /// <summary>
    /// Classifies a dash-separated name: the second part "Hor" gives 1, "Ver" 2, "Cross" 3;
    /// otherwise a first part of "Light" gives 4; anything else, including names without '-', gives
    /// 0.
    /// </summary>
    public int IsSpecialImgType(string strImg)
    {
        string[] arrStr = strImg.Split(new char[] { '-' });

        if (arrStr.Length > 1)
        {

            // The second part is checked before the first, so "Light-Hor" gives 1, not 4.
            if (arrStr[1].CompareTo("Hor") == 0)
            {
                return 1;
            }
            else if (arrStr[1].CompareTo("Ver") == 0)
            {
                return 2;
            }
            else if (arrStr[1].CompareTo("Cross") == 0)
            {
                return 3;
            }
            else if (arrStr[0].CompareTo("Light") == 0)
            {
                return 4;
            }
        }

        return 0;
    }

    /// <summary>
    /// Same classification as IsSpecialImgType, but only half the time: a coin flip made before the
    /// name is parsed forces 0 on the other half, even for special names.
    /// </summary>
    public int IsSpecialImgType2(string strImg)
    {
        bool IsRand = false;

        int nRand = Random.Range(0, 2);
        if (nRand == 0)
        {
            IsRand = true;
        }


        string[] arrStr = strImg.Split(new char[] { '-' });

        if (arrStr.Length > 1 && IsRand == true)
        {

            if (arrStr[1].CompareTo("Hor") == 0)
            {
                return 1;
            }
            else if (arrStr[1].CompareTo("Ver") == 0)
            {
                return 2;
            }
            else if (arrStr[1].CompareTo("Cross") == 0)
            {
                return 3;
            }
            else if (arrStr[0].CompareTo("Light") == 0)
            {
                return 4;
            }
        }

        return 0;
    }
}
