/*
 * Runs the in-game booster buttons, the purchase-result popup, the stage tutorial popups and the
 * bonus-turn balloon meter, all as part of GamePlay. Each OnItemN handler checks that the game is
 * running and no choice is open, clears the use flags, records the slot in m_nSelItemIdx, then
 * opens the shop popup when the count is zero or starts the booster. Bonus turns run as a chain:
 * CheckUpdateBonusTurn counts matching pieces, BonusTurnProgress and its coroutine decide on a
 * reward, then either OnBonusTurnFx adds moves or time, or MakeRanSItem, OnMakeItemEnd and
 * OnStartMakeSItem turn a random piece special. Both branches end by zeroing the counter and
 * clearing m_IsCheckUpdateBonusTurn, which blocks new counting while a reward is in flight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GamePlay : MonoBehaviour
{

	void OnItem1()
	{
		if( IsEnd ) return;
		// A non-null m_ItemChoice means a selection overlay is still open, so a second booster
		// cannot start over it.
		if( m_ItemChoice != null ) return;

		InitItemUse();
		m_nSelItemIdx = 0;
		// When ishellitem is set, item 1 is used without checking the stored count, and the flag
		// is cleared so this happens only once.
		if( ishellitem )
		{
			ishellitem = false;
			UseItem1();
		}
		else
		{
			int nCount = MyInfo.Instance.GetItemCount(0);

			if( nCount == 0 )
			{
				ShowBuyItemPopup();
			}
			else
			{
				UseItem1();
			}
		}
	}

	/// <summary>
	/// Spends one of item 2 and refreshes the count labels before the swap, so the stock drops as
	/// soon as a target square is chosen.
	/// </summary>
	private void PlayItem2( Item _SelItem, int _nRow, int _nCol )
	{
		MyInfo.Instance.UpdateSubItemCount( 1, 1 );
		UpdateItemCount();
		
		_SelItem.ItemSwap(_nRow, _nCol);
	}

	public void UseItem2()
	{
		IsItem2Use1 = true;
		ShowItemChoice(1);
	}

	void OnItem2()
	{
		if( IsEnd ) return;
		if( m_ItemChoice != null ) return;

		InitItemUse();
		m_nSelItemIdx = 1;
		int nCount = MyInfo.Instance.GetItemCount(1);

		if(nCount == 0 )
		{
			ShowBuyItemPopup();
		}
		else
		{
			UseItem2();
		}
	}

	public void UseItem3()
	{
		Destroy( m_ItemChoice, 0.5f );

		StartItem3TurnPlay();
	}

	void OnItem3()
	{
		if( IsEnd ) return;
		if( m_ItemChoice != null ) return;

		InitItemUse();
		m_nSelItemIdx = 2;
		int nCount = MyInfo.Instance.GetItemCount(2);

		if(nCount == 0 )
		{
			ShowBuyItemPopup();
		}
		else
		{
			// Unlike items 2, 4 and 5, item 3 is taken from stock here, before its effect starts.
			MyInfo.Instance.UpdateSubItemCount( 2, 1 );
			UpdateItemCount();
			UseItem3();
		}
	}

	public void UseItem4()
	{
		IsItem4Use = true;
		ShowItemChoice(3);
	}
	
	void OnItem4()
	{
		if( IsEnd ) return;
		if( m_ItemChoice != null ) return;

		InitItemUse();
		m_nSelItemIdx = 3;
		int nCount = MyInfo.Instance.GetItemCount(3);
		
		if(nCount == 0 )
		{
			ShowBuyItemPopup();
		}
		else
		{
			UseItem4();
		}
	}

	public void UseItem5()
	{
		IsItem5Use = true;
		ShowItemChoice(4);
	}

	void OnItem5()
	{
		if( IsEnd ) return;
		if( m_ItemChoice != null ) return;

		InitItemUse();
		m_nSelItemIdx = 4;
		int nCount = MyInfo.Instance.GetItemCount(4);
		
		if(nCount == 0 )
		{
			ShowBuyItemPopup();
		}
		else
		{
			UseItem5();
		}
	}

	/// <summary>
	/// Clears every booster-in-use flag so that only the flag set by the next UseItemN call is
	/// active.
	/// </summary>
	void InitItemUse()
	{
		IsItem1Use = false;
		IsItem2Use1 = false;
		IsItem2Use2 = false;
		IsItem4Use = false;
		IsItem5Use = false;
	}

	/// <summary>
	/// For each slot i, itemUse[i] holds a 1-based item number, or 0 for a locked slot; e.g.
	/// itemUse[1] = 3 wires the box to OnItem3, shows sprite "Item-2" and the count of item index
	/// 2.
	/// </summary>
	void UpdateItem( int nStage )
	{
		// Every scene object is looked up by a name built from the slot index, so each slot needs
		// all four objects present and active in the scene.
		for( int i=0; i<itemUse.Length; ++i )
		{
			GameObject obj = GameObject.Find(string.Format("ItemBox-{0}", i));
			GameObject objLock = GameObject.Find(string.Format("ItemBox-Lock-{0}", i));
			GameObject objSprite = GameObject.Find(string.Format("Location (Item)-{0}", i));
			GameObject objLabel = GameObject.Find(string.Format("Label (ItemQuanty-{0})", i));

			if(itemUse[i] == 0 )
			{ 
				obj.SetActive(false);
				objLock.SetActive(true);
			}
			else if( itemUse[i] != 0 )
			{
				
				obj.SetActive(true);
				objLock.SetActive(false);

				UIEventTrigger eventTrigger = null;
				
				if( obj.GetComponent<UIEventTrigger>() == null )
				{
					eventTrigger = obj.AddComponent<UIEventTrigger>();
				}
				else
				{
					eventTrigger = obj.GetComponent<UIEventTrigger>();
				}
				
				string funcName = string.Format("OnItem{0:N0}", itemUse[i]);
				// The Exists check keeps repeated calls from adding the same click handler twice,
				// which would fire the booster twice per tap.
				if(!eventTrigger.onClick.Exists((value) => { return value == new EventDelegate(this, funcName); }))
				{
					eventTrigger.onClick.Add(new EventDelegate(this, funcName));
				}

				UISprite spriteItem = objSprite.GetComponent<UISprite>();
				spriteItem.spriteName = string.Format("Item-{0:N0}", (itemUse[i]-1));

				UILabel itemCountLabel = objLabel.GetComponent<UILabel>();
				itemCountLabel.text = MyInfo.Instance.GetItemCount(itemUse[i]-1).ToString();
			}
		}
	}

	/// <summary>
	/// Plays the booster effect for 2 seconds and the level animation, then starts adding moves
	/// after the same 2-second delay.
	/// </summary>
	public void StartItem3TurnPlay()
	{
		GameObject FxBoosterObj = GameObject.Find("Fx-Booster");
		GameObject Booster2Obj = (GameObject)GameObject.Instantiate( Resources.Load( "Prefabs/Fx/Booster/Fx-Booster2 (VitaWater)" ) );
		Booster2Obj.SetParent( FxBoosterObj );
		Destroy( Booster2Obj, 2.0f );
		
		GameObject LevelObj = GameObject.Find("Level");
		Animation LevelAni = LevelObj.GetComponent<Animation>();
		LevelAni.Play();
		
		StartCoroutine( "OnStartItem3Turn" );

		MyInfo.Instance.UpdateSound();
	}

	private IEnumerator OnStartItem3Turn()
	{
		yield return new WaitForSeconds(2.0f);
		
		Item3TurnPlay();
	}

	public void StartItem3TurnPlay2()
	{
		StartCoroutine( "OnStartItem3Turn2" );		
	}

	private IEnumerator OnStartItem3Turn2()
	{
		yield return new WaitForSeconds(0.2f);

		Item3TurnPlay();
	}

	/// <summary>
	/// Each call adds one move and schedules the next call 0.2 seconds later; starting from 0,
	/// calls 1 to 5 each add a move and call 6 resets the counter to 0 and stops, so one use adds
	/// five moves.
	/// </summary>
	private void Item3TurnPlay()
	{
		m_nItem3TurnCnt++;
		
		if (m_nItem3TurnCnt > 5)
		{
			m_nItem3TurnCnt = 0;
		}
		else
		{
			GameObject MoveNumObj = GameObject.Find("MoveNumber");
			// Restarting the scale tween makes the move counter pulse each time it changes.
			TweenScale TweenScale = MoveNumObj.GetComponent<TweenScale>();
			TweenScale.enabled = true;
			TweenScale.ResetToBeginning();
			
			LevelData.limitAmount++;
			moveNumber.text = LevelData.limitAmount + string.Empty;
			
			StartItem3TurnPlay2();
		}	
	}

	/// <summary>
	/// The popup is built only while m_ItemBuyResultPopup is null; OnCloseBuyResult destroys it, so
	/// the next purchase builds a fresh one.
	/// </summary>
	public void ShowItemBuyResultPopup()
	{
		Destroy(m_ScreenBlock);
		GameObject PopupObj = GameObject.Find("Popup");
		if(m_ItemBuyResultPopup == null)
		{
			m_ItemBuyResultPopup = (GameObject)GameObject.Instantiate( Resources.Load( "Prefabs/Popup/Shop/Purchase Ok" ) );
			m_ItemBuyResultPopup.SetParent( PopupObj );
			
			// The button is found by name after the popup is instantiated, so the lookup reaches
			// the newly created button.
			GameObject goCloseBtn = GameObject.Find("Button (Purchase)");
			UIEventTrigger eventTrigger = null;
			
			if( goCloseBtn.GetComponent<UIEventTrigger>() == null )
			{
				eventTrigger = goCloseBtn.AddComponent<UIEventTrigger>();
			}
			else
			{
				eventTrigger = goCloseBtn.GetComponent<UIEventTrigger>();
			}
			
			if(!eventTrigger.onClick.Exists((value) => { return value == new EventDelegate(this, "OnCloseBuyResult"); }))
			{
				eventTrigger.onClick.Add(new EventDelegate(this, "OnCloseBuyResult"));
			}

			MyInfo.Instance.UpdateSound();
		}
	}

	private void OnCloseBuyResult()
	{
		Destroy(m_ItemBuyResultPopup);
	}

	void OnTuto1End()
	{
		ShowTuto1( 2 );
	}

	/// <summary>
	/// Runs only on stage 0 and while SaveTuto1 is not 1; any popup already shown is destroyed
	/// first, and nSel 0 loads no new prefab.
	/// </summary>
	private void ShowTuto1( int nSel )
	{
		int nStage = MyInfo.Instance.m_nStage;

		if(nStage != 0)
		{
			return;
		}

		if(MyInfo.Instance.SaveTuto1 == 1)
		{
			return;
		}

		Destroy(m_MissionTutoObj);
		if( nSel != 0 )
		{		
			m_MissionTutoObj = (GameObject)GameObject.Instantiate( Resources.Load( string.Format( "Prefabs/Tutorial/Tutorial (Mission)-{0:N0}", nSel ) ) );
		}

		GameObject PopupObj = GameObject.Find("Popup");
		if( null != m_MissionTutoObj )
		{
			m_MissionTutoObj.SetParent( PopupObj );
		}

		MyInfo.Instance.UpdateSound();
	}

	/// <summary>
	/// Shown only on stage 5 and while SaveTuto6 is not 1; the step prefab is chosen by nSel and
	/// placed 30 units up inside the Popup object.
	/// </summary>
	private void ShowTuto7(int nSel)	//시간제한 게임 튜토리얼
	{
		int nStage = MyInfo.Instance.m_nStage;

		if(nStage != 5)
		{
			return;
		}

		if(MyInfo.Instance.SaveTuto6 == 1)
		{
			return;
		}

		Destroy(m_MissionTutoObj);
		
		if( nSel != 0 )
		{		
			m_MissionTutoObj = (GameObject)GameObject.Instantiate( Resources.Load( string.Format( "Prefabs/Tutorial/Tutorial (TimeMission)-{0:N0}", nSel ) ) );
		}
		
		GameObject PopupObj = GameObject.Find("Popup");
		if( null != m_MissionTutoObj )
		{
			m_MissionTutoObj.SetParent( PopupObj );
			m_MissionTutoObj.transform.localPosition = new Vector3(0, 30, 0);
		}
		
		MyInfo.Instance.UpdateSound();
	}

	/// <summary>
	/// Runs only on stage 4 and while SaveTuto5 is not 1; nSel values outside 1 to 4 load no
	/// prefab.
	/// </summary>
	public void ShowTuto6(int nSel)
	{
		int nStage = MyInfo.Instance.m_nStage;

		if(nStage != 4)
		{
			return;
		}

		if(MyInfo.Instance.SaveTuto5 == 1)
		{
			return;
		}

		Destroy(m_MissionTutoObj);

		GameObject PopupObj = GameObject.Find("Popup");

		if( nSel == 1)
		{
			// Step 1 first turns the item on square (3, 3) into special type 5 before its prefab
			// is loaded.
			Square square = Map.Instance.GetSquare(3, 3);

			MakeSpecialItem(square.item, 5);

			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (TwoStripe)-1"));
		}
		else if( nSel == 2)
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (TwoStripe)-2"));
		}
		else if( nSel == 3)
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (TwoStripe)-3"));
		}
		else if(nSel == 4)
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (TwoStripe)-4"));
		}

		if( null != m_MissionTutoObj )
		{
			m_MissionTutoObj.SetParent( PopupObj );
			m_MissionTutoObj.transform.localPosition = new Vector3(0, 30, 0);
		}

		MyInfo.Instance.UpdateSound();
	}

	/// <summary>
	/// Runs only on stage 3 and while SaveTuto4 is not 1; nSel picks one of four prefabs, and any
	/// other value loads nothing.
	/// </summary>
	public void ShowTuto5(int nSel)
	{
		int nStage = MyInfo.Instance.m_nStage;
		
		if(nStage != 3)
		{
			return;
		}
		
		if(MyInfo.Instance.SaveTuto4 == 1)
		{
			return;
		}

		Destroy(m_MissionTutoObj);
		
		GameObject PopupObj = GameObject.Find("Popup");

		if( nSel == 1)
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Unicorn)-1"));
		}
		else if( nSel == 2)
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Unicorn)-2"));
		}
		else if( nSel == 3)
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Unicorn)-3"));
		}
		else if(nSel == 4)
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Unicorn)-4"));
		}
		
		if( null != m_MissionTutoObj )
		{
			m_MissionTutoObj.SetParent( PopupObj );
			m_MissionTutoObj.transform.localPosition = new Vector3(0, 30, 0);
		}

		MyInfo.Instance.UpdateSound();
	}

	/// <summary>
	/// Runs only on stage 2 and while SaveTuto3 is not 1; nSel from 1 to 4 picks the prefab, e.g.
	/// nSel 2 loads "Tutorial (BombSpecial)-2".
	/// </summary>
	public void ShowTuto4(int nSel)
	{
		int nStage = MyInfo.Instance.m_nStage;

		if(nStage != 2)
		{
			return;
		}

		if(MyInfo.Instance.SaveTuto3 == 1)
		{
			return;
		}

		if( m_MissionTutoObj != null)
		{
			Destroy(m_MissionTutoObj);
		}

		GameObject PopupObj = GameObject.Find("Popup");

		string path = "";

		for (int i = 0; i < 4; ++i)
		{
			if (i + 1 == nSel)
			{
				path = string.Format("Prefabs/Tutorial/Tutorial (BombSpecial)-{0}", i + 1);
				m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load(path, typeof(GameObject)));

				break;
			}
		}

		if( null != m_MissionTutoObj )
		{
			m_MissionTutoObj.SetParent( PopupObj );
			m_MissionTutoObj.transform.localPosition = new Vector3(0, 30, 0);
		}

		MyInfo.Instance.UpdateSound();
	}

	/// <summary>
	/// Runs only on stage 1 and while SaveTuto2 is not 1; nSel 1 to 4 load the four steps and 5 to
	/// 8 load the four special variants of step 4.
	/// </summary>
	public void ShowTuto3(int nSel)
	{
		int nStage = MyInfo.Instance.m_nStage;
		
		if(nStage != 1)
		{
			return;
		}
		
		if(MyInfo.Instance.SaveTuto2 == 1)
		{
			return;
		}


		Destroy(m_MissionTutoObj);
		
		// These returns come after the Destroy, so a repeated request for step 3 or 4 still
		// removes the current popup but shows nothing new.
		if( nSel == 3 && IsShowTuto33 ) return;
		if( nSel == 4 && IsShowTuto34 ) return;

		GameObject PopupObj = GameObject.Find("Popup");
		
		if( nSel == 1 )
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission3)-1"));
		}
		else if( nSel == 2 )
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission3)-2"));
		}
		else if( nSel == 3 )
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission3)-3"));
		}
		else if( nSel == 4 )
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission3)-4"));
		}
		else if( nSel == 5 )
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission3)-4(Special)-1"));
		}
		else if( nSel == 6 )
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission3)-4(Special)-2"));
		}
		else if( nSel == 7 )
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission3)-4(Special)-3"));
		}
		else if( nSel == 8 )
		{
			m_MissionTutoObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission3)-4(Special)-4"));
		}
		
		if( null != m_MissionTutoObj )
		{
			m_MissionTutoObj.SetParent( PopupObj );
			m_MissionTutoObj.transform.localPosition = new Vector3(0, 30, 0);
		}

		MyInfo.Instance.UpdateSound();
	}

	/// <summary>
	/// A maximum of -1 turns the bonus-turn reward off for this level.
	/// </summary>
	private void BonusTurnProgress()
	{
		if( nBonusTurnMaxCnt == -1 ) return;
		
		Animation animation = m_BonusTurnPet.GetComponent<Animation>();
		animation.Play();

		StartCoroutine( "OnBonusTurnProgress" );
	}

	private IEnumerator OnBonusTurnProgress()
	{
		yield return new WaitForSeconds(1.0f);
		
		// Percentages are computed in float; e.g. 3 pieces counted out of a maximum of 4 gives 75.
		float fBonusTurnCnt = nBonusTurnCnt;
		float fBonusTurnMaxCnt = nBonusTurnMaxCnt;
		float fPerBonus = fBonusTurnCnt / fBonusTurnMaxCnt * 100;
		nPerBonus = (int)fPerBonus;
		
		// The reward fires only while moves or time remain, the game is running, bonus time is not
		// active and the counter has reached its maximum; otherwise the in-flight flag is cleared
		// at once.
		if ( LevelData.limitAmount > 0 && false == IsEnd && false == m_IsBonusTime && nBonusTurnCnt >= nBonusTurnMaxCnt )
		{
			GameObject _ParentObj = GameObject.Find("balloon");
			
			GameObject BonusTurnFx = null;
			
			int nSkill = 0;
			
			// In time-limit mode the clock is paused during the reward, and GetBonusTurnSkill2 is
			// used instead of GetBonusTurnSkill when 3 or fewer units remain.
			if( LevelData.mode == GameMode.TimeLimit )
			{
				m_IsStartTime = false;

				if(LevelData.limitAmount > 3)
				{
					nSkill = MyInfo.Instance.GetBonusTurnSkill();
				}
				else
				{
					nSkill = MyInfo.Instance.GetBonusTurnSkill2();
				}
			}
			else
			{
				nSkill = MyInfo.Instance.GetBonusTurnSkill();
			}
			
			GameObject FxBalloonLocObj = GameObject.Find("Fx_balloon_location");
			
			GameObject BalloonBomb = (GameObject)GameObject.Instantiate( Resources.Load( "Prefabs/Fx/Fx-Balloonbomb" ) );
			BalloonBomb.SetParent(FxBalloonLocObj);
			
			Destroy(BalloonBomb, 1.0f);
			
			float fDelTime = 2.0f;
			
			// Skills 4, 5 and 6 mean a random special piece rather than extra moves, and their
			// effect is removed after 1 second instead of 2.
			if(nSkill == 4 || nSkill == 5 || nSkill == 6)
			{
				BonusTurnFx = (GameObject)GameObject.Instantiate( Resources.Load( "Prefabs/BounsTrun/Fx-BonusTurn (RandomPet)" ));
				fDelTime = 1.0f;
			}
			else if( LevelData.mode == GameMode.Moves )
			{
				BonusTurnFx = (GameObject)GameObject.Instantiate( Resources.Load( "Prefabs/BounsTrun/Fx-BonusTurn_move" ));
			}
			else
			{					
				BonusTurnFx = (GameObject)GameObject.Instantiate( Resources.Load( "Prefabs/BounsTrun/Fx-BonusTurn_time" ));
			}
			
			BonusTurnFx.SetParent(_ParentObj);
			
			Destroy(BonusTurnFx, fDelTime);		
			
			if(nSkill == 4 || nSkill == 5 || nSkill == 6)
			{
				GameObject _MakeParentObj = GameObject.Find("RandomPet Location");
				
				m_RanMakeSItem = (GameObject)GameObject.Instantiate( Resources.Load( "Prefabs/BounsTrun/Fx-RandomPet" ) );

				m_RanMakeSItem.transform.parent = _MakeParentObj.transform;
				m_RanMakeSItem.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				m_RanMakeSItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

				MyInfo.Instance.UpdateSound();

				// The short wait lets the pet effect appear before MakeRanSItem starts its tween.
				yield return new WaitForSeconds(0.2f);

				MakeRanSItem(nSkill);
			}
			else
			{
				// Time-limit rewards are multiplied by 5; e.g. skill 2 adds 10 and the label shows
				// "+10".
				if (LevelData.mode == GameMode.TimeLimit)
				{
					nSkill = nSkill * 5;
				}

				StartCoroutine(OnBonusTurnFx(nSkill));				

				GameObject BonusTurnNumberObj = GameObject.Find("ScoreNumber(Txt)");
				UILabel scoreTxt = BonusTurnNumberObj.GetComponent<UILabel>();
				scoreTxt.text = "+" + nSkill.ToString();
			}
		}
		else
		{
			m_IsCheckUpdateBonusTurn = false;
		}
		
		// The balloon is refreshed here as well, before the reward coroutines reset the counter.
		SetBonusTurnProgress();

		MyInfo.Instance.UpdateSound();
	}

	/// <summary>
	/// Keeps drawing random squares until one holds a movable, changeable, not yet special piece,
	/// skipping orange pieces while m_nMaxCnt is 5 or less. There is no limit on the number of
	/// tries.
	/// </summary>
	private void MakeRanSItem(int nSkill)
	{
		bool IsMakeItem = false;
		while(!IsMakeItem)
		{
			bool IsOrange = false;
			int _row = UnityEngine.Random.Range(0, Map.maxRow);
			int _col = UnityEngine.Random.Range(0, Map.maxCol);

			Square _sq = Map.Instance.GetSquare(_row, _col);

			if(m_nMaxCnt <= 5 && _sq.item != null && _sq.item.type == ItemType.orange)
			{
				IsOrange = true;
			}
			
			if(_sq.item != null && _sq.NewCanMoveItemOut() && !_sq.item.isNotChangeitem2() && !IsOrange)
			{
				int nSpecialType = IsSpecialImgType(_sq.item.defaultImage);

				if(nSpecialType == SpecialType.none)
				{
					// Row, column and skill are stored in fields because OnMakeItemEnd is started
					// by the tween callback and takes no arguments.
					m_nMakeRSItemRow = _row;
					m_nMakeRSItemCol = _col;

					m_nSkill = nSkill;
					if( null != m_RanMakeSItem )
					{
						// The tween moves the pet effect onto the chosen piece in 0.5 seconds,
						// then calls OnMakeItemEnd on this object.
						TweenTransform tween = m_RanMakeSItem.AddComponent<TweenTransform>();
						tween.eventReceiver = this.gameObject;
						tween.callWhenFinished = "OnMakeItemEnd";
						tween.to = _sq.item.itemObject.gameObject.transform;
						tween.duration = 0.5f;
						tween.ignoreTimeScale = false;
					}	

					IsMakeItem = true;
				}
			}			
		}
	}

	/// <summary>
	/// Hides every child sprite named "Sprite (Snack)" on the target piece, plays the pet
	/// animation, then starts the special-item coroutine.
	/// </summary>
	void OnMakeItemEnd()
	{
		Square square = Map.Instance.GetSquare(m_nMakeRSItemRow, m_nMakeRSItemCol);
		if( square.item != null && null != square.item.itemObject )
		{
			UISprite[] allSprite = square.item.itemObject.GetComponentsInChildren<UISprite>();
			
			if(allSprite != null)
			{
				for(int i = 0; i < allSprite.Length; ++i)
				{
					if(allSprite[i].name.CompareTo ("Sprite (Snack)") == 0)
					{   
						allSprite[i].enabled = false;
					}
				}
			}
		}

		
		if( null != m_RanMakeSItem )
		{				
			Animation ani = m_RanMakeSItem.GetComponent<Animation>();
			ani.Play();
		}		

		StartCoroutine( OnStartMakeSItem(m_nSkill) );		
	}

	/// <summary>
	/// After 0.2 seconds, restarts the time-limit clock, makes the special piece unless the game
	/// has ended, removes the pet effect and resets the meter so counting can resume.
	/// </summary>
	private IEnumerator OnStartMakeSItem(int _nSkill)
	{
		yield return new WaitForSeconds(0.2f);

		if( LevelData.mode == GameMode.TimeLimit )
		{
			m_IsStartTime = true;
		}

		if(!IsEnd)
		{
			Square square = Map.Instance.GetSquare(m_nMakeRSItemRow, m_nMakeRSItemCol);
			MakeSpecialItem(square.item, _nSkill);
		}

		Destroy(m_RanMakeSItem);

		nBonusTurnCnt = 0;
		nPerBonus = 0;
		SetBonusTurnProgress ();
		m_IsCheckUpdateBonusTurn = false;
	}

	/// <summary>
	/// Waits 2 seconds to match the reward effect, pulses the move counter, restarts the clock and
	/// adds the reward only if the game has not ended; the meter is reset either way.
	/// </summary>
	private IEnumerator OnBonusTurnFx(int nNum)
	{
		yield return new WaitForSeconds(2.0f);
		
		GameObject MoveNumObj = GameObject.Find("MoveNumber");
		TweenScale TweenScale = MoveNumObj.GetComponent<TweenScale>();
		TweenScale.enabled = true;
		TweenScale.ResetToBeginning();

		if( LevelData.mode == GameMode.TimeLimit )
		{
			m_IsStartTime = true;
		}

		if(!IsEnd)
		{
			LevelData.limitAmount += nNum;
			moveNumber.text = LevelData.limitAmount + string.Empty;
		}

		nBonusTurnCnt = 0;
		nPerBonus = 0;
		SetBonusTurnProgress ();
		m_IsCheckUpdateBonusTurn = false;
	}

	/// <summary>
	/// Maps the count ratio to a balloon stage; e.g. 3 of 10 gives 0.3, above 0.2, so stage 4. A
	/// ratio of 0 shows stage 1.
	/// </summary>
	private void SetBonusTurnProgress()
	{
		float fPer = ((float)nBonusTurnCnt / (float)nBonusTurnMaxCnt);

		if(fPer > 0.8)
		{

			UpdateBalloon(7);
		}
		else if(fPer > 0.6)
		{
			UpdateBalloon(6);
		}
		else if(fPer > 0.4)
		{
			UpdateBalloon(5);
		}
		else if(fPer > 0.2)
		{
			UpdateBalloon(4);
		}
		else if(fPer > 0.1)
		{
			UpdateBalloon(3);
		}
		else if(fPer <= 0.1 && fPer > 0)
		{
			UpdateBalloon(2);
		}
		else
		{
			UpdateBalloon(1);
		}

		GameObject BonusTurnCntObj = GameObject.Find("Label (BT Count)");
		UILabel countTxt = BonusTurnCntObj.GetComponent<UILabel>();

		// The label is capped at 100 percent, since the counter can pass its maximum before the
		// reward resets it.
		if(nPerBonus > 100)
		{
			nPerBonus = 100;
		}

		countTxt.text = nPerBonus.ToString() + "%";
	}

	/// <summary>
	/// nType is the type of a piece being counted; only pieces matching m_nBonusTurnPet add to the
	/// counter and start a progress check.
	/// </summary>
	public void CheckUpdateBonusTurn( int nType )
	{		
		if(LevelData.limitAmount <= 0) return;

		if( LevelData.limitAmount >= 0 && MissionManager.Instance.IsWin() && IsCheckMission() ) return;

		if( m_IsUpdateBreak ) return;
		if( true == IsEnd ) return;
		if( true == m_IsBonusTime ) return;
		// While a reward sequence is running, new pieces are not counted at all.
		if( m_IsCheckUpdateBonusTurn ) return;
		
		if( nType == m_nBonusTurnPet )
		{
			nBonusTurnCnt += 1;
		}

		if( nType == m_nBonusTurnPet )
		{
			m_IsCheckUpdateBonusTurn = true;
			BonusTurnProgress();
		}
	}

	/// <summary>
	/// Hides all seven balloon sprites and shows only the one for nType 1 to 7; any other value
	/// leaves all hidden.
	/// </summary>
	private void UpdateBalloon( int nType )
	{
		GameObject ball0Obj			= GameObject.Find ("balloon_0");
		GameObject ball1_10Obj		= GameObject.Find ("balloon_0-10");
		GameObject ball10_20Obj	= GameObject.Find ("balloon_10-20");
		GameObject ball20_40Obj	= GameObject.Find ("balloon_20-40");
		GameObject ball40_60Obj	= GameObject.Find ("balloon_40-60");
		GameObject ball60_80Obj	= GameObject.Find ("balloon_60-80");
		GameObject ball80_99Obj	= GameObject.Find ("balloon_80-99");

		UISprite sBalloon0			= ball0Obj.GetComponent<UISprite>();
		UISprite sBalloon1_10 		= ball1_10Obj.GetComponent<UISprite>();
		UISprite sBalloon10_20 		= ball10_20Obj.GetComponent<UISprite>();
		UISprite sBalloon20_40 		= ball20_40Obj.GetComponent<UISprite>();
		UISprite sBalloon40_60 		= ball40_60Obj.GetComponent<UISprite>();
		UISprite sBalloon60_80 		= ball60_80Obj.GetComponent<UISprite>();
		UISprite sBalloon80_99		= ball80_99Obj.GetComponent<UISprite>();

		TweenScale tsBalloon1_10	 = ball1_10Obj.GetComponent<TweenScale>();
		TweenScale tsBalloon10_20	 = ball10_20Obj.GetComponent<TweenScale>();
		TweenScale tsBalloon20_40 	 = ball20_40Obj.GetComponent<TweenScale>();
		TweenScale tsBalloon40_60 	 = ball40_60Obj.GetComponent<TweenScale>();
		TweenScale tsBalloon60_80 	 = ball60_80Obj.GetComponent<TweenScale>();
		TweenScale tsBalloon80_99 	 = ball80_99Obj.GetComponent<TweenScale>();

		sBalloon0.enabled 			= false;
		sBalloon1_10.enabled		= false;
		sBalloon10_20.enabled		= false;
		sBalloon20_40.enabled		= false;
		sBalloon40_60.enabled		= false;
		sBalloon60_80.enabled		= false;
		sBalloon80_99.enabled		= false;

		if( nType == 1 )
		{
			sBalloon0.enabled		= true;
		}
		else if( nType == 2 )
		{
			sBalloon1_10.enabled	= true;
			// The scale tween restarts only when it is not already running, so repeated updates at
			// the same stage do not restart its animation.
			if( false == tsBalloon1_10.enabled )
			{
				tsBalloon1_10.enabled = true;
				tsBalloon1_10.ResetToBeginning();
			}
		}
		else if( nType == 3 )
		{
			sBalloon10_20.enabled	= true;
			if( false == tsBalloon10_20.enabled )
			{
				tsBalloon10_20.enabled = true;
				tsBalloon10_20.ResetToBeginning();
			}
		}
		else if( nType == 4 )
		{
			sBalloon20_40.enabled	= true;
			if( false == tsBalloon20_40.enabled )
			{
				tsBalloon20_40.enabled = true;
				tsBalloon20_40.ResetToBeginning();
			}
		}
		else if( nType == 5 )
		{
			sBalloon40_60.enabled	= true;
			if( false == tsBalloon40_60.enabled )
			{
				tsBalloon40_60.enabled = true;
				tsBalloon40_60.ResetToBeginning();
			}
		}
		else if( nType == 6 )
		{
			sBalloon60_80.enabled	= true;
			if( false == tsBalloon60_80.enabled )
			{
				tsBalloon60_80.enabled = true;
				tsBalloon60_80.ResetToBeginning();
			}
		}
		else if( nType == 7 )
		{
			sBalloon80_99.enabled	= true;
			if( false == tsBalloon80_99.enabled )
			{
				tsBalloon80_99.enabled = true;
				tsBalloon80_99.ResetToBeginning();
			}
		}
	}
	
	/// <summary>
	/// The counter is zeroed first, so the ratio is 0, or NaN when the maximum is 0; every
	/// comparison fails and stage 1 is always shown.
	/// </summary>
	private void InitBonusTurn()
	{
		nBonusTurnCnt = 0;
		nPerBonus = 0;
		
		float fPer = ((float)nBonusTurnCnt / (float)nBonusTurnMaxCnt);
		
		if(fPer > 0.8)
		{
			UpdateBalloon(7);
		}
		else if(fPer > 0.6)
		{
			UpdateBalloon(6);
		}
		else if(fPer > 0.4)
		{
			UpdateBalloon(5);
		}
		else if(fPer > 0.2)
		{
			UpdateBalloon(4);
		}
		else if(fPer > 0.1)
		{
			UpdateBalloon(3);
		}
		else if(fPer <= 0.1 && fPer > 0)
		{
			UpdateBalloon(2);
		}
		else
		{
			UpdateBalloon(1);
		}
		
		GameObject BonusTurnCntObj = GameObject.Find("Label (BT Count)");
		UILabel countTxt = BonusTurnCntObj.GetComponent<UILabel>();


		countTxt.text = nPerBonus.ToString() + "%";

		MyInfo.Instance.UpdateSound();
	}

	/// <summary>
	/// Starts boxani on this component, so the coroutine stops if this GameplAy object is disabled
	/// or destroyed.
	/// </summary>
	public void Startboxani(GameObject obj)
	{
		StartCoroutine(boxani(obj));
	}

	// 보스가 떠난 자리의 박스: 보스 이동이 끝나면 보인다
	IEnumerator boxani(GameObject obj)
	{
		// The 0.5-second wait comes before the sprites are re-enabled, and a null object is
		// skipped after the wait.
		yield return new WaitForSeconds(0.5f);

		if (obj != null)
		{
			UISprite[] uiss = obj.GetComponentsInChildren<UISprite>();
			for (int i = 0; i < uiss.Length; i++)
				uiss[i].enabled = true;

			Animation ani = obj.GetComponent<Animation>();
			ani.Play();
		}
	}

}
