/*
 * Handles the in-game pop-ups and two boosters for the match board. The options pop-up pauses play
 * by setting Time.timeScale to 0, and its resume, close, exit and restart handlers undo that. The
 * shop flow runs from the item-buy pop-up, which spends jewels, to the cash shop, which hands a
 * pack number to BuyGoods. Booster 1 is a two-leg tween chain: PlayItem1 flies an effect to a
 * square, OnPlayEndItem1 breaks it, and EndItem1 sends the effect off to OnPlayEndItem2. Booster 2
 * is a two-tap swap driven by OnBlockPress and the IsItem2Use1/IsItem2Use2 flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Linq;

public partial class GamePlay : MonoBehaviour
{
	private void OnResumePopup()
	{
		// Time.timeScale goes back to 1 because onExit set it to 0 when the pop-up opened.
		Destroy(m_ExitPopup);
        isOption = false;
        Time.timeScale = 1.0f;
	}

	private void OnRestartPopup()
	{
		// This check uses Unity's bool conversion, so an exit pop-up that was already destroyed is
		// skipped as well as a null one.
		if (m_ExitPopup) {
			Destroy (m_ExitPopup);
		}
		if (m_FailPopup != null) {
			Destroy (m_FailPopup);
		}
		if (m_BonusPopup != null) {
			Destroy (m_BonusPopup);
		}
		if (m_ClearPopup != null) {
			Destroy (m_ClearPopup);
		}
		// Restart is reachable from the options pop-up or the end-of-stage pop-ups, so every one
		// of these is removed before the level is rebuilt.
		RestartStage ();
	}

	public void OnExit()
	{
		MyInfo.Instance.m_IsOkNext = false;
		// The map scene name is one-based while m_nArea is zero-based, so area 0 loads "Map1" and
		// area 2 loads "Map3".
		SceneManager.LoadScene(string.Format("Map{0}",MyInfo.Instance.m_nArea+1));
    }


	private void OnExitPopup()
	{		
		// Time.timeScale is global and survives a scene load, so it must be restored to 1 before
		// leaving; otherwise the map would start paused.
		Time.timeScale = 1.0f;
		MyInfo.Instance.ShowLoadingCut();
		OnExit ();
	}

	/// <summary>
	/// Rebuilds the current level from scratch. Every tracked boss position is first reset to -1,
	/// the "none" row and column, so StartLevel does not see positions left over from the last run.
	/// </summary>
	void RestartStage()
	{
        m_nStartBoss1Row = -1;
        m_nStartBoss1Col = -1;
        m_nStartBoss2Row = -1;
        m_nStartBoss2Col = -1;
        m_nStartBoss3Row = -1;
        m_nStartBoss3Col = -1;

        m_nBigBoss1Row = -1;
        m_nBigBoss1Col = -1;

        m_nBigBoss2Row = -1;
        m_nBigBoss2Col = -1;

        m_nBigBoss3Row = -1;
        m_nBigBoss3Col = -1;

        m_nBigBoss4Row = -1;
        m_nBigBoss4Col = -1;

        hintItems.Clear();

        // The no-more-match coroutine is stopped by name before StartLevel so the old check cannot
        // run against the new board.
        StopCoroutine("OnTimeNoMoreMatchCheck");
        StartLevel(currentLevel);
	}

    private void OnClosePopup()
    {
        Destroy(m_ExitPopup);
        isOption = false;
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Opens the in-game options pop-up unless one is already open, the stage has ended, options
    /// are disabled, or isnotOption is set. Each button handler is bound here, and play is paused
    /// last.
    /// </summary>
    public void onExit()
    {
		if (null != m_ExitPopup) {
			return;
        }

        if (IsEnd) {

            return;
        }

		if (!enableOption) {
			return;
		}

		if (isnotOption) {
			return;
		}

        isOption = true;

        GameObject Popups = GameObject.Find("Popup");
        m_ExitPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Option (InGame)"));
        m_ExitPopup.name = "OptionInGamePopup";
        MyInfo.Instance.popupstack.Push(m_ExitPopup);
        // The pop-up is parented under the scene's "Popup" object, then reset to local origin and
        // unit scale so it sits in the UI root's space.
        m_ExitPopup.transform.parent = Popups.transform;
        m_ExitPopup.transform.localPosition = new Vector3(0, 0, 0);
        m_ExitPopup.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        GameObject objClose = GameObject.Find("Button (CloseSetting)");
        UIEventTrigger eventTrigger = null;
        // Each button gets a UIEventTrigger, reusing one that is already on it. The handler is
        // added only when Exists finds no matching delegate in onClick.
        if (objClose.GetComponent<UIEventTrigger>() == null) {
            eventTrigger = objClose.AddComponent<UIEventTrigger>();
        } else {
            eventTrigger = objClose.GetComponent<UIEventTrigger>();
        }
        if (false == eventTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnClosePopup"))) {
            eventTrigger.onClick.Add(new EventDelegate(this, "OnClosePopup"));
        }

        GameObject objEx = GameObject.Find("Button (Exit)");
        UIEventTrigger eventTrigger2 = null;
        if (objEx.GetComponent<UIEventTrigger>() == null) {
            eventTrigger2 = objEx.AddComponent<UIEventTrigger>();
        } else {
            eventTrigger2 = objEx.GetComponent<UIEventTrigger>();
        }
        if (false == eventTrigger2.onClick.Exists(value => value == new EventDelegate(this, "OnExitPopup"))) {
            eventTrigger2.onClick.Add(new EventDelegate(this, "OnExitPopup"));
        }

		GameObject objRestart = GameObject.Find("Button (Restart)");
		UIEventTrigger eventTrigger3 = null;
		if (objRestart.GetComponent<UIEventTrigger>() == null) {
			eventTrigger3 = objRestart.AddComponent<UIEventTrigger>();
		} else {
			eventTrigger3 = objRestart.GetComponent<UIEventTrigger>();
		}
		if (false == eventTrigger3.onClick.Exists(value => value == new EventDelegate(this, "OnRestartPopup"))) {
			eventTrigger3.onClick.Add(new EventDelegate(this, "OnRestartPopup"));
		}

		GameObject objResume = GameObject.Find("Button (Resume)");
		UIEventTrigger eventTrigger4 = null;
		if (objResume.GetComponent<UIEventTrigger>() == null) {
			eventTrigger4 = objResume.AddComponent<UIEventTrigger>();
		} else {
			eventTrigger4 = objResume.GetComponent<UIEventTrigger>();
		}
		if (false == eventTrigger4.onClick.Exists(value => value == new EventDelegate(this, "OnResumePopup"))) {
			eventTrigger4.onClick.Add(new EventDelegate(this, "OnResumePopup"));
		}

		MyInfo.Instance.UpdateSound ();

        // Pausing comes after all wiring; OnResumePopup, OnClosePopup and OnExitPopup each set the
        // scale back to 1.
        Time.timeScale = 0.0f;
    }

	/// <summary>
	/// Undoes the first pick of the swap booster: if an item was chosen, the flow goes back to
	/// waiting for a first tap and that item's marker effect is removed.
	/// </summary>
	void InitItemUse2()
	{
        if (null != m_UseMoveItem) {
            IsItem2Use1 = true;
            m_UseMoveItem = null;
            Destroy(m_WarpEff1);
        }
	}
        

    /// <summary>
    /// Runs the swap booster one tap at a time. When IsItem2Use1 is set, the tapped item is marked
    /// and stored in m_UseMoveItem, and the flow moves to IsItem2Use2. On the next tap the second
    /// item is marked, PlayItem2 gets the second item plus the first item's square, and both snack
    /// sprites get a particle effect.
    /// </summary>
    private void SetItemUse2(Item _SelItem)
    {
		if (IsItem2Use1 && null!=_SelItem) {
            IsItem2Use1 = false;
            IsItem2Use2 = true;

            if (null != m_WarpEff1) {
                Destroy(m_WarpEff1);
            }

			m_WarpEff1 = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Booster/Fx-Booster (exchangewing)1"));
			m_WarpEff1.transform.parent = _SelItem.itemObject.gameObject.transform.parent;
			m_WarpEff1.transform.localPosition = _SelItem.itemObject.gameObject.transform.localPosition;
			m_WarpEff1.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
						
            m_UseMoveItem = _SelItem;
            InitSel ();
            // Clearing _SelItem here stops the second block from also firing on this same tap.
            // Without it, m_UseMoveItem would already be set and the first item would be swapped
            // with itself.
            _SelItem = null;
        }
		if (IsItem2Use2 && null != _SelItem && null != m_UseMoveItem) {
            IsItem2Use2 = false;            
            Destroy(m_ItemChoice);     
			if (null != m_WarpEff2) {
				Destroy (m_WarpEff2);
			}

			m_WarpEff2 = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Booster/Fx-Booster (exchangewing)1"));
			m_WarpEff2.transform.parent = _SelItem.itemObject.gameObject.transform.parent;
			m_WarpEff2.transform.localPosition = _SelItem.itemObject.gameObject.transform.localPosition;
			m_WarpEff2.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
            // The first item's row and column are read before PlayItem2 runs and are passed to it
            // with the second item.
            int nRow = m_UseMoveItem.staySquare.row;
            int nCol = m_UseMoveItem.staySquare.col;
            PlayItem2(_SelItem,nRow,nCol);           

            UISprite[] children = m_UseMoveItem.itemObject.GetComponentsInChildren<UISprite>();
            if (children != null)
            {            
                for(int index = 0; index < children.Length; index++)
                {
                    if (children[index].name.CompareTo("Sprite (Snack)") == 0) {
                        // The snack sprite of each swapped item is raised to depth 47 so it draws
                        // above the board while the particle plays.
                        children[index].depth = 47;
		
						if (null != m_ParticleEff1) {
							Destroy (m_ParticleEff1);
						}

						m_ParticleEff1 = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Booster/Fx-Booster (exchangewing)2"));
						m_ParticleEff1.transform.parent = children[index].gameObject.transform;
						m_ParticleEff1.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
						m_ParticleEff1.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
                    }
                }
            }

            UISprite[] children2 = _SelItem.itemObject.GetComponentsInChildren<UISprite>();
            if (children2 != null)
            {            
                for(int index = 0; index < children2.Length; index++)
                {
                    if (children2[index].name.CompareTo("Sprite (Snack)") == 0) {
                        children2[index].depth = 47;
						if (null != m_ParticleEff2) {
							Destroy (m_ParticleEff2);
						}

						m_ParticleEff2 = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Booster/Fx-Booster (exchangewing)2"));
						m_ParticleEff2.transform.parent = children2[index].gameObject.transform;
						m_ParticleEff2.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
						m_ParticleEff2.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
                    }
                }
            }


			// Clearing m_UseMoveItem ends the swap. A further tap does nothing until IsItem2Use1
			// is set again.
			m_UseMoveItem = null;
            InitSel();
            _SelItem = null;
        }

        MyInfo.Instance.UpdateSound();
    }

    private void OnBlockPress(GameObject obj)
    {
        // Block objects are named "row-col", so "3-5" gives row 3 and column 5. A name without a
        // '-' or with a non-numeric part makes the parse throw.
        string[] split = obj.name.Split('-');
        int row = int.Parse(split[0]);
        int col = int.Parse(split[1]);

        Square tmpSquare = Map.Instance.GetSquare(row, col);
		// Only squares that hold an item and are not glass can take part in the swap.
		if (null != tmpSquare && null!=tmpSquare.item && false==tmpSquare.IsGlassType()) {
			SetItemUse2 (tmpSquare.item);
		}
    }


    public void UpdateItemCount()
    {
        UpdateItemCnt();

    }

    /// <summary>
    /// Opens the buy pop-up, then tells its ItemBuy script which booster index is being bought. If
    /// the pop-up is already open, the existing one just gets the new id.
    /// </summary>
    public void ShowBuyItemPopup()
    {
        ShowItemBuyPopup();

        ItemBuy script = m_ItemBuyPopup.GetComponent<ItemBuy>();
        script.id = m_nSelItemIdx;
    }
        


    private void ShowItemBuyPopup()
    {
        if (null != m_ItemBuyPopup) {
            return;
        }

        GameObject Popups = GameObject.Find("Popup");
        m_ItemBuyPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/ItemBuy"));
        MyInfo.Instance.popupstack.Push(m_ItemBuyPopup);
        m_ItemBuyPopup.transform.parent = Popups.transform;
        m_ItemBuyPopup.transform.localPosition = new Vector3(0, 0, 0);
        m_ItemBuyPopup.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                
        // Four buttons are wired: close, buy one, buy five, and the cash display, which opens the
        // cash shop.
        GameObject obj = GameObject.Find("ItemBuyClose");
        UIEventTrigger eventTrigger = null;
        if (obj.GetComponent<UIEventTrigger>() == null) {
            eventTrigger = obj.AddComponent<UIEventTrigger>();
        } else {
            eventTrigger = obj.GetComponent<UIEventTrigger>();
        }
        if (false == eventTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnItemBuyClose"))) {
            eventTrigger.onClick.Add(new EventDelegate(this, "OnItemBuyClose"));
        }
                
        GameObject objBuy = GameObject.Find("ItemBuyButton");
        UIEventTrigger eventTrigger2 = null;
        if (objBuy.GetComponent<UIEventTrigger>() == null) {
            eventTrigger2 = objBuy.AddComponent<UIEventTrigger>();
        } else {
            eventTrigger2 = objBuy.GetComponent<UIEventTrigger>();
        }
        if (false == eventTrigger2.onClick.Exists(value => value == new EventDelegate(this, "OnBuyButton"))) {
            eventTrigger2.onClick.Add(new EventDelegate(this, "OnBuyButton"));
        }
                
        objBuy = GameObject.Find("ItemBuyButton5");
        UIEventTrigger eventTrigger3 = null;
        if (objBuy.GetComponent<UIEventTrigger>() == null) {
            eventTrigger3 = objBuy.AddComponent<UIEventTrigger>();
        } else {
            eventTrigger3 = objBuy.GetComponent<UIEventTrigger>();
        }
        if (false == eventTrigger3.onClick.Exists(value => value == new EventDelegate(this, "OnBuyButton5"))) {
            eventTrigger3.onClick.Add(new EventDelegate(this, "OnBuyButton5"));
        }

        GameObject objMyCash = GameObject.Find("MyCash");
        UIEventTrigger eventTrigger4 = null;
        if (objMyCash.GetComponent<UIEventTrigger>() == null) {
            eventTrigger4 = objMyCash.AddComponent<UIEventTrigger>();
        } else {
            eventTrigger4 = objMyCash.GetComponent<UIEventTrigger>();
        }
        if (false == eventTrigger4.onClick.Exists(value => value == new EventDelegate(this, "OnRubs"))) {
            eventTrigger4.onClick.Add(new EventDelegate(this, "OnRubs"));
        }

		UpdateCash ();
		
		MyInfo.Instance.UpdateSound ();
    }


	/// <summary>
	/// Shows the saved jewel count on the label, if that label exists in the current pop-up.
	/// </summary>
	void UpdateCash() {
        GameObject objCash = GameObject.Find("Label(MyCash)");

		if( null != objCash )
		{
			UILabel title = objCash.GetComponent< UILabel >();
			title.text = MyInfo.Instance.SaveJewel.ToString();
		}
	}

    void OnItemBuyClose()
    {
        Destroy(m_ItemBuyPopup);
    }

    void OnBuyButton()
    {
		// The pop-up is closed before the price check, so the buyer ends up either on the result
		// pop-up or in the cash shop.
		Destroy (m_ItemBuyPopup);

        // If the balance is too low, nothing is spent and the cash shop opens instead.
        if (MyInfo.Instance.SaveJewel >= GamePlay.ITEM_BUY_PRICE) {
            MyInfo.Instance.SaveJewel -= GamePlay.ITEM_BUY_PRICE;
            SuccessBuyItem(1);
            UpdateItemCount();
            ShowItemBuyResultPopup();
        } else {
            OnRubs();
        }
    }

	void OnBuyButton5()
	{
		Destroy (m_ItemBuyPopup);

		// The five-pack has a fixed price of 500 jewels; for example, a balance of 520 leaves 20
		// after adding five items.
		if (MyInfo.Instance.SaveJewel >= 500) {
			MyInfo.Instance.SaveJewel -= 500;
			SuccessBuyItem(5);
			UpdateItemCount();
			ShowItemBuyResultPopup();
		} else {
			OnRubs();
		}
	}

    /// <summary>
    /// Adds count to the stored total for the booster that m_nSelItemIdx currently selects.
    /// </summary>
    public void SuccessBuyItem(int count)
    {
        MyInfo.Instance.UpdateAddItemCount(m_nSelItemIdx, count);
    }

    void OnRubs()
    {
		// Opens the cash shop. The screen block is removed first, even when the shop is already
		// open and the method returns early.
		Destroy (m_ScreenBlock);
        if (null != m_CashShopPopup) {
            return;
        }

        GameObject Popups = GameObject.Find("Popup");
        m_CashShopPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Shop/CashShopPopup"));
        m_CashShopPopup.SetParent(Popups);
        MyInfo.Instance.popupstack.Push(m_CashShopPopup);

        GameObject obj = GameObject.Find("Button (CloseCashItemShop)");
        UIEventTrigger eventTrigger = null;
        if (obj.GetComponent<UIEventTrigger>() == null) {
            eventTrigger = obj.AddComponent<UIEventTrigger>();
        } else {
            eventTrigger = obj.GetComponent<UIEventTrigger>();
        }
        if (false == eventTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnCloseCashShop"))) {
            eventTrigger.onClick.Add(new EventDelegate(this, "OnCloseCashShop"));
        }

        // The shop buttons are named CashItem1 to CashItem4, each bound to the handler with the
        // same number.
        for (int index = 0; index < 4; index++) {
            string itemCashName = string.Format("CashItem{0}", index + 1);
            GameObject objItemCash = GameObject.Find(itemCashName);
            UIEventTrigger eventTrigger2 = null;
            if (objItemCash.GetComponent<UIEventTrigger>() == null) {
                eventTrigger2 = objItemCash.AddComponent<UIEventTrigger>();
            } else {
                eventTrigger2 = objItemCash.GetComponent<UIEventTrigger>();
            }

            if (false == eventTrigger2.onClick.Exists(value => value == new EventDelegate(this, string.Format("OnCashItem{0}", index + 1)))) {
                eventTrigger2.onClick.Add(new EventDelegate(this, string.Format("OnCashItem{0}", index + 1)));
            }
        }

        // The price labels are numbered from 0, so "Label (Price)-Cash-0" shows 6 for CashItem1
        // and "Label (Price)-Cash-3" shows 178 for CashItem4.
        int[] CashPrice = new int[] { 6, 25, 60, 178 };
        for (int index = 0; index < 4; index++) {
            string cashLabelName2 = string.Format("Label (Price)-Cash-{0}", index);
            GameObject objLabel2 = GameObject.Find(cashLabelName2);
            UILabel title2 = objLabel2.GetComponent<UILabel>();
            title2.text = CashPrice[index].ToString();
        }
        
		MyInfo.Instance.UpdateSound ();
    }

    void OnCloseCashShop()
    {
        Destroy(m_CashShopPopup);
    }

    /// <summary>
    /// On the iPhone player only, puts a full-screen overlay under "Popup" before a purchase
    /// starts. On other platforms it does nothing.
    /// </summary>
    void ShowScreen()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GameObject Popups = GameObject.Find("Popup");
            m_Screen = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Screen"));
            m_Screen.transform.parent = Popups.transform;
            m_Screen.transform.localPosition = new Vector3(0, 0, 0);
            m_Screen.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// Each cash item closes the shop and passes its one-based pack number to BuyGoods.
    /// </summary>
    void OnCashItem1()
    {
        ShowScreen();

        OnCloseCashShop();
        WechatManager.getInstance.BuyGoods(1);
    }

    void OnCashItem2()
    {
        ShowScreen();

        OnCloseCashShop();
        WechatManager.getInstance.BuyGoods(2);
    }

    void OnCashItem3()
    {
        ShowScreen();

        OnCloseCashShop();
        WechatManager.getInstance.BuyGoods(3);
    }

    void OnCashItem4()
    {
        ShowScreen();

        OnCloseCashShop();
        WechatManager.getInstance.BuyGoods(4);
    }

    /// <summary>
    /// Each close handler turns off the close button's collider so it cannot be tapped again during
    /// the 0.5 s before the choice panel is destroyed.
    /// </summary>
    void OnCloseChoice0()
    {
		GameObject obj = GameObject.Find ("Btn (BoosterChoiceClose)");
		if (null != obj) {
			obj.GetComponent<Collider> ().enabled = false;
		}

        Destroy(m_ItemChoice, 0.5f);
        InitItemUse();
		Destroy (m_WarpEff1);
    }

    void OnCloseChoice1()
    {
		GameObject obj = GameObject.Find ("Btn (BoosterChoiceClose)");
		if (null != obj) {
			obj.GetComponent<Collider> ().enabled = false;
		}

        Destroy(m_ItemChoice, 0.5f);
        InitItemUse();
		Destroy (m_WarpEff1);
    }

    void OnCloseChoice2()
    {
		GameObject obj = GameObject.Find ("Btn (BoosterChoiceClose)");
		if (null != obj) {
			obj.GetComponent<Collider> ().enabled = false;
		}

        Destroy(m_ItemChoice, 0.5f);
        InitItemUse();
		Destroy (m_WarpEff1);
    }

    void OnCloseChoice3()
    {
		GameObject obj = GameObject.Find ("Btn (BoosterChoiceClose)");
		if (null != obj) {
			obj.GetComponent<Collider> ().enabled = false;
		}

        Destroy(m_ItemChoice, 0.5f);
        InitItemUse();
		Destroy (m_WarpEff1);
    }

    void OnCloseChoice4()
    {
		GameObject obj = GameObject.Find ("Btn (BoosterChoiceClose)");
		if (null != obj) {
			obj.GetComponent<Collider> ().enabled = false;
		}

        Destroy(m_ItemChoice, 0.5f);
        InitItemUse();
		Destroy (m_WarpEff1);
    }

    void OnCloseChoice5()
    {
		GameObject obj = GameObject.Find ("Btn (BoosterChoiceClose)");
		if (null != obj) {
			obj.GetComponent<Collider> ().enabled = false;
		}

        Destroy(m_ItemChoice, 0.5f);
        InitItemUse();
		Destroy (m_WarpEff1);
    }

    void OnCloseChoice6()
    {
		GameObject obj = GameObject.Find ("Btn (BoosterChoiceClose)");
		if (null != obj) {
			obj.GetComponent<Collider> ().enabled = false;
		}

        Destroy(m_ItemChoice, 0.5f);
        InitItemUse();
		Destroy (m_WarpEff1);
    }

    /// <summary>
    /// Shows the booster-choice panel for booster nSel, 0 to 5, unless one is already open. Every
    /// other booster sprite is hidden, and the close button's first onClick entry is renamed to the
    /// matching handler, so nSel 2 calls OnCloseChoice2.
    /// </summary>
    void ShowItemChoice(int nSel)
    {
        if (null != m_ItemChoice) {
            return;
        }

        GameObject Popups = GameObject.Find("Popup");
        m_ItemChoice = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Booster/Booster Choice"));
        m_ItemChoice.transform.parent = Popups.transform;
        m_ItemChoice.transform.localPosition = new Vector3(0, 0, 0);
        m_ItemChoice.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        GameObject obj = GameObject.Find("Btn (BoosterChoiceClose)");
        UIEventTrigger eventTrigger = null;
        if (obj.GetComponent<UIEventTrigger>() == null) {
            eventTrigger = obj.AddComponent<UIEventTrigger>();
        } else {
            eventTrigger = obj.GetComponent<UIEventTrigger>();
        }
        if (false == eventTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnCloseChoice"))) {
            eventTrigger.onClick.Add(new EventDelegate(this, "OnCloseChoice"));
        }

        for (int index = 0; index < 6; index++) {
            if (index != nSel) {
                string name = string.Format("Sprite (Booster)-{0}", index);
                GameObject obj2 = GameObject.Find(name);
                obj2.SetActive(false);
            } else {
                eventTrigger.onClick[0].methodName = "OnCloseChoice" + index.ToString();
            }
        }

        MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// Sets the first-leg flight time for booster 1 from the target column. Column 0 takes 2.9 s,
    /// dropping by 0.3 s per column to 0.5 s at column 8; any other column gets 1.0 s.
    /// </summary>
    float GetDuration1(int _nCol)
    {
        float duration = 1.0f;
        if (0 == _nCol) {
            duration = 2.9f;
        } else if (1 == _nCol) {
            duration = 2.6f;
        } else if (2 == _nCol) {
            duration = 2.3f;
        } else if (3 == _nCol) {
            duration = 2.0f;
        } else if (4 == _nCol) {
            duration = 1.7f;
        } else if (5 == _nCol) {
            duration = 1.4f;
        } else if (6 == _nCol) {
            duration = 1.1f;
        } else if (7 == _nCol) {
            duration = 0.8f;
        } else if (8 == _nCol) {
            duration = 0.5f;
        }               

        return duration;
    }

    /// <summary>
    /// Mirrors GetDuration1, so the two legs always add up to 3.4 s for columns 0 to 8. For
    /// example, column 3 gives 2.0 + 1.4; columns outside that range give 1.0 + 1.0.
    /// </summary>
    float GetDuration2(int _nCol)
    {
        float duration = 1.0f;
        if (0 == _nCol) {
            duration = 0.5f;
        } else if (1 == _nCol) {
            duration = 0.8f;
        } else if (2 == _nCol) {
            duration = 1.1f;
        } else if (3 == _nCol) {
            duration = 1.4f;
        } else if (4 == _nCol) {
            duration = 1.7f;
        } else if (5 == _nCol) {
            duration = 2.0f;
        } else if (6 == _nCol) {
            duration = 2.3f;
        } else if (7 == _nCol) {
            duration = 2.6f;
        } else if (8 == _nCol) {
            duration = 2.9f;
        }               

        return duration;
    }


	/// <summary>
	/// Starts the booster's return leg. A second TweenTransform moves the effect to one of six
	/// random "Fin" anchors and then calls OnPlayEndItem2.
	/// </summary>
	public void EndItem1()
	{
		TweenTransform tween = m_PlayItem1.AddComponent< TweenTransform >();
		tween.eventReceiver = this.gameObject;
		tween.callWhenFinished = "OnPlayEndItem2";
		tween.duration = GetDuration2 (m_nItem1Col);
		int nRan = UnityEngine.Random.Range (0, 6);
		string toname = string.Format ("Booster-0 (Fin)-{0}", nRan);
		GameObject objTo = GameObject.Find (toname);
		tween.to = objTo.transform;
		tween.ignoreTimeScale = false;

		// The target square is cleared to -1 here, so BreakBlock must have run before this.
		m_nItem1Row = -1;
		m_nItem1Col = -1;	
	}

	/// <summary>
	/// Breaks the links at the booster's target square, then removes them with no delay and clears
	/// IsItemUse so boosters can be used again.
	/// </summary>
	public void BreakBlock()
	{
		Map.Instance.LinkCheckCombine(m_nItem1Row,m_nItem1Col,null,0);
		Map.Instance.LinkRemove(0.0f, true, true, true);
		IsItemUse = false;
	}

    void OnPlayEndItem1()
    {
        Animation anim = m_PlayItem1.GetComponentInChildren<Animation>();
        anim.Play("Booster-1(SavePet)");
        // BreakBlock runs before EndItem1 because EndItem1 resets m_nItem1Row and m_nItem1Col to
        // -1.
        BreakBlock();
        EndItem1();
    }

    /// <summary>
    /// Ends the booster 1 chain: removes the effect and the input-blocking screen, then opens
    /// tutorial step 4 and binds its highlight circle, if present, to OnTuto34End.
    /// </summary>
    void OnPlayEndItem2()
    {
        Destroy(m_PlayItem1);
        Destroy(m_ScreenBlock);

		ShowTuto3 (4);
		IsShowTuto34 = true;

        IsItem1Use2 = false;

		GameObject obj = GameObject.Find("Fx-Circle-1");
		if (null != obj) {
			UIEventTrigger eventTrigger = null;
			if (obj.GetComponent<UIEventTrigger>() == null) {
				eventTrigger = obj.AddComponent<UIEventTrigger>();
			} else {
				eventTrigger = obj.GetComponent<UIEventTrigger>();
			}
			if (false == eventTrigger.onClick.Exists(value => value == new EventDelegate(this, "OnTuto34End"))) {
				eventTrigger.onClick.Add(new EventDelegate(this, "OnTuto34End"));
			}
		}
    }

    /// <summary>
    /// Fires booster 1 at a square. It spends one of booster 0, blocks input, and tweens the effect
    /// from one of six random start anchors (Random.Range(0, 6) gives 0 to 5) onto the square's
    /// item. An SOS marker is attached to that item, and the square is kept for BreakBlock.
    /// </summary>
    void PlayItem1(int _nRow,int _nCol)
    {
		MyInfo.Instance.UpdateSubItemCount(0, 1);
		UpdateItemCount();

        GameObject Popups = GameObject.Find("Popup");
		m_PlayItem1 = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Booster/Fx-Booster-0"));
		m_PlayItem1.transform.parent = Popups.transform;
		m_PlayItem1.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		m_PlayItem1.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
        ShowScreenBlock();

		TweenTransform tween = m_PlayItem1.AddComponent< TweenTransform >();
		tween.eventReceiver = this.gameObject;
		tween.callWhenFinished = "OnPlayEndItem1";
		tween.duration = GetDuration1 (_nCol);
		int nRan = UnityEngine.Random.Range (0, 6);
        string fromname = string.Format("Booster-0 (Start)-{0}", nRan);
		GameObject objFrom = GameObject.Find(fromname);
		tween.from = objFrom.transform;
		Square tmp = Map.Instance.GetSquare(_nRow, _nCol);
		// The square at _nRow, _nCol must hold an item; the tween target and the SOS marker both
		// use its transform.
		tween.to = tmp.item.itemObject.gameObject.transform;
		tween.ignoreTimeScale = false;


		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/Booster/Fx-Booster-0(SOS)"));
		obj.transform.parent = tmp.item.itemObject.gameObject.transform;
		obj.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		obj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

		m_nItem1Row = _nRow;
		m_nItem1Col = _nCol;

	    MyInfo.Instance.UpdateSound ();
    }

    /// <summary>
    /// Starts booster 1 by showing choice panel 0 and tutorial step 3; the target square is picked
    /// later.
    /// </summary>
    public void UseItem1()
    {
        IsItem1Use = true;
		ShowItemChoice(0);

		ShowTuto3 (3);
		IsShowTuto33 = true;
    }
}
