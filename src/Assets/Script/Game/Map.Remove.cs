/*
 * Tears down the board and turns chosen squares' items into one-item Combine entries queued in
 * Linkcombines. LinkRemove hands the queue, with LinkRemoveSquare, to the RemoveCombines coroutine
 * and then empties both. LinkCheckCombine and LinkCheckCombine2 queue an item only once and also
 * fire its line or cross effect, which they read from the text after '-' in the item's
 * defaultImage. CheckVaccine queues every vaccine standing on a drop-finish square and removes the
 * whole batch at once. LineSpecialBomb and SetSpecial work only from Map fields (m_nRaw, m_nCol,
 * m_nSpecial, m_nColor, m_IsSpecialS) that other code sets or reads.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Map : MonoBehaviour {
	
	/// <summary>
	/// The row and column loops here run up to and including these bounds, so columns 0..maxCol are
	/// visited.
	/// </summary>
	public static int maxCol = 8;	
    public static int maxRow = 9;
	/// <summary>
	/// Square.PositionY is MAP_START_Y + row * Square.SIZE. For example, row 2 gives -310 + 140 =
	/// -170.
	/// </summary>
	public static int MAP_START_Y = -310;
    /// <summary>
    /// Square.PositionX is MAP_START_X + col * Square.SIZE. For example, col 3 gives -245 + 210 =
    /// -35.
    /// </summary>
    public static int MAP_START_X = -245;

    /// <summary>
    /// Each square destroys its own objects and item first, then RemoveTile sweeps the panel, and
    /// only then is the list cleared, so no square is dropped before its objects are gone.
    /// </summary>
    public void RemoveMap()
    {
        for (int i = 0; i < squares.Count; i++)
            squares[i].RemoveAllObjects();

        RemoveTile();
		squares.Clear();
	}

    void RemoveTile()
    {
        // An active object named "Panel" must exist, because GetComponentsInChildren is called on
        // the result without a null check.
        GameObject panel = GameObject.Find("Panel");

        UISprite[] listTile = panel.GetComponentsInChildren<UISprite>();
        if (listTile != null)
        {
            for (int i = 0; i < listTile.Length; i++)
            {
                // Tiles are named "NewTile_" plus their corner sum by Square.LoadObjectBack, so
                // "NewTile_10" gives "NewTile" as its first part. A name without '_' still yields
                // one element, so name[0] always exists.
                string[] name = listTile[i].name.Split('_');
                if (name[0].CompareTo("NewTile") == 0)
                {
                    Destroy(listTile[i].gameObject);
                }

            }
        }

        

    }
    /// <summary>
    /// Returns true when at least one vaccine reached a finish square. Each blue vaccine decrements
    /// m_nowVaccineCnt1 and reports mission 300. Each red one decrements m_nowVaccineCnt2 and
    /// reports 301. All of them are removed through LinkRemove as one combine.
    /// </summary>
    bool CheckVaccine()
    {
        List<Item> useVaccineList = new List<Item>();
        for (int row = 0; row <= maxRow; row++)
        {
            for (int col = 0; col <= maxCol; col++)
            {
                // GetSquare can return null for positions with no square, so those positions are
                // skipped.
                Square square = GetSquare(row, col);

				if(square == null)
					continue;

                // Only these five finish types count. A vaccine on any other square stays where it
                // is.
                if (square.type != SquareType.drop_finish &&
                    square.type != SquareType.emptynormal_dropfinish &&
                    square.type != SquareType.emptyplate_dropfinish &&
                    square.type != SquareType.plate_dropfinish &&
                    square.type != SquareType.plateX2_dropfinish)
                    continue;

                if (square.item != null && square.item.type == ItemType.VaccineBlue)
                {
                    m_nowVaccineCnt1--;
                    MyInfo.Instance.CheckMission(300);
                    useVaccineList.Add(square.item);
                }
                else if (square.item != null && square.item.type == ItemType.VaccineRed)
                {
                    m_nowVaccineCnt2--;
                    MyInfo.Instance.CheckMission(301);
                    useVaccineList.Add(square.item);
                }
            }
        }

        if (useVaccineList.Count > 0)
        {
            // All found vaccines go into a single Combine, which is appended to whatever
            // Linkcombines already holds. LinkRemove then removes everything queued, not only the
            // vaccines.
            Combine addCombine = new Combine();
            addCombine.AddItems(useVaccineList);
            Linkcombines.Add(addCombine);

            LinkRemove(0, false, true);

            useVaccineList.Clear();
            return true;
        }

        return false;
    }
	
	/// <summary>
	/// Queues the item at (_row,_col) as a one-item Combine. It is skipped when it belongs to any
	/// combine in list, when isNotChangeitem3 is true, or when it is already queued. A caller
	/// passing isHorVerCross 1 suppresses the horizontal line effect of a "Hor" item, and 2
	/// suppresses the vertical effect of a "Ver" item.
	/// </summary>
	public void LinkCheckCombine(int _row, int _col, List<Combine> list = null, int isHorVerCross = 0)
	{
		List<Item> combine = new List<Item>();

		Square square = GetSquare(_row, _col);

        if (square == null)
            return;

        if (square.item == null)
            return;

        bool IsInList = false;
        // The break leaves only the inner loop, but IsInList stays true, so the outcome is the
        // same as stopping early.
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < list[i].items.Count; j++)
                {
                    if (list[i].items[j] == square.item)
                    {
                        IsInList = true;
                        break;
                    }
                }
            }
        }
        
		if(!square.item.isNotChangeitem3() && IsInList == false)
		{
            combine.Add(square.item);

            Combine addCombine = new Combine();
            addCombine.AddItems(combine);

            bool isAdd = false;
            // Stops the same item from being queued twice when several effects reach the same
            // square.
            for (int k = 0; k < Linkcombines.Count; k++)
            {
                if (Linkcombines[k].items.Exists(value => value == square.item))
                    isAdd = true;
            }

            if(!isAdd)
            {
                Linkcombines.Add(addCombine);

				// A name such as "Item1-Hor" splits into "Item1" and "Hor". A name with no '-'
				// gives one part and triggers no effect.
				string[] strParts = square.item.itemObject.itemScript.defaultImage.Split ('-');
				// Items in glass are queued but never set off their special here.
				if(square.IsGlassType () == false)
				{
					// Goal은 스페셜 터지지 않게 하기 위해서임.
					bool isGoal = (square.row == Instance.m_nTargetRaw && square.col == Instance.m_nTargetCol) ||
					              (square.row == Instance.m_nStayRaw && square.col == Instance.m_nStayCol);

					if(!isGoal && strParts.Length != 1)
					{
						if(strParts[1].CompareTo("Cross") == 0)
						{
							//이펙트만
							GamePlay.Instance.AreaSpecial_(square.item.itemObject,false, true);
						}
	                    else if (strParts[1].CompareTo("Hor") == 0)
	                    {
							// LineBSpecial_ below takes the column first and the row second, the
							// reverse of LineASpecial_.
							if(isHorVerCross != 1)
	                        	GamePlay.Instance.LineASpecial_(square.row,square.col,0,true);
	                    }
	                    else if (strParts[1].CompareTo("Ver") == 0)
	                    {
							if(isHorVerCross != 2)
	                        	GamePlay.Instance.LineBSpecial_(square.col, square.row, 0, true);
	                    }
					}
				}
            }
		}
		combine.Clear();
	}

    //전체 검색대상
    public void LinkCheckCombine2(int _row, int _col)
    {
        List<Item> combine = new List<Item>();

        Square square = GetSquare(_row, _col);

        if (square == null)
            return;

        if (square.item == null)
            return;

        if (square.item.isNotChangeitem2() == false)
        {
            combine.Add(square.item);

            Combine addCombine = new Combine();
            addCombine.AddItems(combine);
            bool isAdd = false;
            for (int i = 0; i < Linkcombines.Count; i++)
            {
                if (Linkcombines[i].items.Exists(value => value == square.item))
                    isAdd = true;
            }

            if (!isAdd)
            {
                Linkcombines.Add(addCombine);

                string[] strParts = square.item.itemObject.itemScript.defaultImage.Split('-');
                if (square.IsGlassType() == false)
                {
					// Goal은 스페셜 터지지 않게 하기 위해서임.
                    bool isGoal = (square.row == Instance.m_nTargetRaw && square.col == Instance.m_nTargetCol) ||
                                  (square.row == Instance.m_nStayRaw && square.col == Instance.m_nStayCol);

                    if (!isGoal && strParts.Length != 1)
                    {
                        if (strParts[1].CompareTo("Cross") == 0)
                        {
                            //이펙트만
                            GamePlay.Instance.AreaSpecial(square.item.itemObject, false, true);
                        }
                        else if (strParts[1].CompareTo("Hor") == 0)
                        {
                            GamePlay.Instance.LineASpecial(square.row, square.col, 0, false, false);
                        }
                        else if (strParts[1].CompareTo("Ver") == 0)
                        {
                            GamePlay.Instance.LineBSpecial(square.col, square.row, 0, false, false);
                        }
                    }
                }
            }
        }
        combine.Clear();
    }
    /// <summary>
    /// With IsCheck true, an empty queue does nothing. With IsCheck false, the coroutine starts
    /// even when both queues are empty. Hint state is reset before the removal starts.
    /// </summary>
    public void LinkRemove(float fMakeTime = 0f, bool IsShowScore = false, bool IsSound = true,bool IsCheck = true)
    {
        if (IsCheck)
        {
            if (Linkcombines.Count == 0 && LinkRemoveSquare.Count == 0)
                return;
        }        

        GamePlay.Instance.UnHint();
        GamePlay.Instance.isFindHint = false;
        GamePlay.Instance.findHintDelayTime = 0.0f;

        // Cross suppression is passed as !IsCrossIng. The live Linkcombines and LinkRemoveSquare
        // lists are passed as arguments.
        StartCoroutine(RemoveCombines(Linkcombines, !IsCrossIng, false, fMakeTime, IsShowScore, IsSound, true, LinkRemoveSquare));
		GamePlay.Instance.IsItemUse = false;
        // Emptying both queues lets the next LinkCheckCombine calls build a new batch.
        LinkRemoveSquare.Clear();
        Linkcombines.Clear();
    }
	
	// LINE 스페셜 라인 연산
	public void LineSpecialBomb(List<Combine> list = null)
	{
		if(m_nRaw != -1)
		{
            if (GamePlay.Instance.IsEnd == false)
            {
                GamePlay.Instance.LineASpecial(m_nRaw, m_nCheckCol, 0, true, true, list);
            }
            else
            {
                GamePlay.Instance.LineASpecial(m_nRaw, m_nCheckCol, 0, false, true, list);
            }
		}
		
		if(m_nCol != -1)
		{           
            if (GamePlay.Instance.IsEnd == false)
            {
                GamePlay.Instance.LineBSpecial(m_nCol, m_nCheckRaw, 0, true, true, list);
            }
            else
            {
                GamePlay.Instance.LineBSpecial(m_nCol, m_nCheckRaw, 0, false, true, list);
            }
		}
	}

	/// <summary>
	/// Looks at obj1, obj2 and obj3 in that order, and only the first "Cross" item among them is
	/// used. It stores that item's type in m_nCheckCrossColor, starts its area effect and returns
	/// true. Returns false and changes nothing when none is a cross.
	/// </summary>
	bool IsCheckCross(ItemObject obj1, ItemObject obj2, ItemObject obj3)
	{
		string[] strParts = obj1.itemScript.defaultImage.Split('-');
		if(strParts.Length != 1)
		{
			if(strParts[1].CompareTo("Cross") == 0)
			{
				m_nCheckCrossColor = (int)obj1.itemScript.type;				
				GamePlay.Instance.AreaSpecial(obj1, false, true);
				return true;
			}
		}
		
		strParts = obj2.itemScript.defaultImage.Split('-');
		if(strParts.Length != 1)
		{
			if(strParts[1].CompareTo("Cross") == 0)
			{
				m_nCheckCrossColor = (int)obj2.itemScript.type;	
				GamePlay.Instance.AreaSpecial(obj2, false, true);
				return true;
			}
		}
		
		strParts = obj3.itemScript.defaultImage.Split('-');
		if(strParts.Length != 1)
		{
			if(strParts[1].CompareTo("Cross") == 0)
			{
				m_nCheckCrossColor = (int)obj3.itemScript.type;	
				GamePlay.Instance.AreaSpecial(obj3, false, true);
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// A count of 4 sets m_nSpecial to 1 when nHor is 1 and to 2 otherwise. It then sets m_nColor
	/// from names "Item1".."Item6" to 1..6, and any other name leaves m_nColor unchanged. For
	/// example, SetSpecial(4, 0, "Item3", r, c) gives m_nSpecial 2 and m_nColor 3. A count of 5 or
	/// more only sets m_IsSpecialS, and a count below 4 changes nothing.
	/// </summary>
	void SetSpecial(int nCnt, int nHor, string strName, int _nRow ,int _nCol)
	{
		if(nCnt == 4)
		{
			if(nHor == 1)
			{
				m_nSpecial = 1;
			}
			else
			{
				m_nSpecial = 2;
			}
			
			if(strName.CompareTo("Item1") == 0)
			{
				m_nColor = 1;				
			}
			else if(strName.CompareTo("Item2") == 0)
			{
				m_nColor = 2;				
			}
			else if(strName.CompareTo("Item3") == 0)
			{
				m_nColor = 3;				
			}
			else if(strName.CompareTo("Item4") == 0)
			{
				m_nColor = 4;				
			}
			else if(strName.CompareTo("Item5") == 0)
			{
				m_nColor = 5;				
			}
			else if(strName.CompareTo("Item6") == 0)
			{
				m_nColor = 6;				
			}
		}
		else if(nCnt >= 5)
		{
			m_IsSpecialS = true;
		}
	}
}
