/*
 * Ticks down timed bombs on items and bomb obstacles once per call and starts the failure sequence
 * when one runs out. It also runs the time-mode countdown and the hint and idle-animation
 * coroutines. It scans the board for swappable special pieces, and sorts special items into the
 * four m_Bonus lists that every IsBonusTime variant clears and refills. The last variant called
 * decides their contents. The Add/Flower methods spawn effect prefabs that fly from one square to
 * another. The IsCheckLineElec1 and IsCheckLineElec2 flags limit the opening burst to the first
 * call until something else clears them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour
{
	/** 폭발물 체크 **/
	public bool SetBombCnt() 
	{
		// Scans the board row by row and returns true at the first bomb that triggers failure, so
		// squares after it are not counted down on that call. It returns false when no bomb fails.
		for(int i=0;i<Map.maxRow;i++){
			for(int j=0;j<Map.maxCol;j++){
				Square square = Map.Instance.GetSquare(i,j);
				if(square !=null)
				{
					if (square.item != null)
					{
						// Only items with a positive countdown that were not created this turn
						// tick down. For example, boomitem 3 becomes 2 and the label shows "2". A
						// new bomb starts counting on the next call because newItem is cleared
						// below.
						if (square.item.boomitem > 0 && square.item.newItem == false)
						{
							square.item.boomitem--;
							square.item.itemObject.boomcntlabel.text = "" + square.item.boomitem;
							if(square.item.boomitem == 0)
							{
								// With limitAmount at or above zero and the mission already won
								// and checked, a bomb at zero fails the level only in TimeLimit
								// mode. In every other case a bomb at zero always fails the level.
								if(LevelData.limitAmount >= 0 && MissionManager.Instance.IsWin() == true && IsCheckMission() == true){
									if(LevelData.mode==GameMode.TimeLimit){
										enableOption = false;
										square.item.itemObject.anim.Play("ItemDynamite");
										// The coroutine is started by its string name, so renaming
										// OnBombObstacleFail breaks this call without a compile
										// error. Setting enableOption false just before it is part
										// of entering the failure state.
										StartCoroutine("OnBombObstacleFail");
										return true;
									}
								}else{
									enableOption = false;
									square.item.itemObject.anim.Play("ItemDynamite");
									StartCoroutine("OnBombObstacleFail");
									return true;
								}	
							}
							else if(square.item.boomitem == 1) 
							{
								// A countdown of 1 means one turn is left, and the item's
								// TweenColor is enabled as a warning.
								square.item.itemObject.GetComponent<TweenColor>().enabled = true;
							}
						}
						
						// This is reset for every item, bomb or not, so newItem protects an item
						// from ticking for exactly one call.
						square.item.newItem = false;
					}
					
					//장애물 : 폭발물
					if(square.type == SquareType.block_Bomb5 || square.type == SquareType.block_Bomb7 || square.type == SquareType.block_Bomb10)
					{
						// The obstacle's remaining count lives only in the text of the UILabel
						// under its first block object. int.Parse throws if that text is not an
						// integer.
						UILabel numLabel = square.blockObjects[0].GetComponentInChildren<UILabel>();
						int num = int.Parse(numLabel.text);

						//폭발
						if (num <= 1)
						{
							// When the mission is complete, a bomb showing 1 or less does not fail
							// the level. Control falls through to the decrement, so the label can
							// go to 0 and below on later calls.
							if(LevelData.limitAmount >= 0 && MissionManager.Instance.IsWin() == true && IsCheckMission() == true){
								
							}else{
								enableOption = false;
								square.blockObjects[0].GetComponent<Animation>().Play("ItemDynamite");
								StartCoroutine("OnBombObstacleFail");
								return true;
							}
						}
						
						// The decrement comes after the explode check, so a label showing 1 at the
						// start of a call is the last turn. Equally, a label showing 2 becomes 1
						// here and explodes on the next call.
						numLabel.text = (num-1).ToString();
						//tweenScale duration 조절
						if (square.type == SquareType.block_Bomb10)
						{
							if (num-1 == 15)
							{
								square.blockObjects[0].GetComponent<TweenScale>().duration = 0.75f;
							}
							else if (num-1 == 10)
							{
								square.blockObjects[0].GetComponent<TweenScale>().duration = 0.5f;
								square.blockObjects[0].GetComponent<TweenColor>().enabled = true;
							}
							else if (num-1 == 5)
							{
								square.blockObjects[0].GetComponent<TweenScale>().duration = 0.25f;
							}
						}
						else if (square.type == SquareType.block_Bomb7)
						{
							if (num-1 == 12)
							{
								square.blockObjects[0].GetComponent<TweenScale>().duration = 0.75f;
							}
							else if (num-1 == 8)
							{
								square.blockObjects[0].GetComponent<TweenScale>().duration = 0.5f;
								square.blockObjects[0].GetComponent<TweenColor>().enabled = true;
							}
							else if (num-1 == 4)
							{
								square.blockObjects[0].GetComponent<TweenScale>().duration = 0.25f;
							}
						}
						else
						{
							if (num-1 == 7)
							{
								square.blockObjects[0].GetComponent<TweenScale>().duration = 0.75f;
							}
							else if (num-1 == 5)
							{
								square.blockObjects[0].GetComponent<TweenScale>().duration = 0.5f;
								square.blockObjects[0].GetComponent<TweenColor>().enabled = true;
							}
							else if (num-1 == 3)
							{
								square.blockObjects[0].GetComponent<TweenScale>().duration = 0.25f;
							}
						}
					}
				}
			}
		}		
		return false;
	}
	
	/// <summary>
	/// Each call spends one unit of limitAmount. When it reaches zero or below, the timer is zeroed
	/// and input and options are blocked. Any further call repeats this block.
	/// </summary>
	void OnTimeMode()
	{
		LevelData.limitAmount--;
		if ( LevelData.limitAmount <= 0 )
		{
			secondTimer = 0.0f;
			isBlockedInput = true;
			m_IsMoveCheck = true;
			isnotOption = true;

			// CheckWin(false) is skipped when IsTimeBreakCheck is set, so a level already
			// restarted midway does not get a result from the expiring clock.
			if ( !IsTimeBreakCheck )	//도중에 리트라이를 안했을때
				CheckWin(false);
		}
	}

	/// <summary>
	/// After the delay, hintItems is replaced with the moves FindNextMove finds. FindHintItems is
	/// called only when that list is empty.
	/// </summary>
	IEnumerator OnTimeNoMoreMatchCheck(float delayTime)
	{		
		yield return new WaitForSeconds (delayTime);
		hintItems = Map.Instance.FindNextMove();
		if(hintItems.Count == 0) {
			FindHintItems();
		}
	}

	/// <summary>
	/// The coroutine reschedules itself by name with the same delay for as long as IsEnd is false.
	/// IsEnd is tested before the wait, so one more UnHint and shuffle animation still run if the
	/// game ends during a wait.
	/// </summary>
	IEnumerator OnTimeCheck(float delayTime)
	{		
		if(IsEnd == false) {
			yield return new WaitForSeconds (delayTime);
			UnHint ();
			SetRanMoveItems();
			StartCoroutine ("OnTimeCheck",delayTime);
		}
	}
	
	/// <summary>
	/// Does nothing while IsCheckDUnicon is set. Otherwise it rebuilds RanMoveItems from every
	/// square that holds an item and animates a random quarter of them.
	/// </summary>
	void SetRanMoveItems (){
		if(IsCheckDUnicon == true) {
			return;
		}
		
		RanMoveItems.Clear ();
		for(int i=0;i<Map.maxRow;i++){
			for(int j=0;j<Map.maxCol;j++){
				Square square = Map.Instance.GetSquare(i,j);
				if(square.item!=null)
				{
					RanMoveItems.Add(square);
				}
			}
		}
		
		// Picks Count/4 times with replacement, so one square may be picked twice. For example, 64
		// items give 16 picks, and fewer than 4 items give none. The int overload of Random.Range
		// excludes its maximum, so every index is valid.
		for(int i=0;(i< RanMoveItems.Count/4);i++)
		{
			int nIndex = Random.Range(0, RanMoveItems.Count);			
			Square _Square = RanMoveItems[nIndex];
			if(_Square !=null && _Square.item != null && null != _Square.item.itemObject && null != _Square.item.itemObject.anim)
			{
				int boomcnt = _Square.item.boomitem;
				// Only items with a negative boomitem play "ItemChange". Bomb items with a
				// countdown of zero or more keep still.
				if( boomcnt < 0 ) {
					_Square.item.itemObject.anim.Play("ItemChange");
				}
			}
		}
	}

	/** 특수블럭 확인 **/
	public bool IsSpecialColorItem() 
	{
		// Returns true as soon as a non-glass Special item has a non-glass neighbour, left, right,
		// below or above, whose isNotChangeitem2() is false. Neighbours off the board are handled
		// by GetSquare returning null, which each neighbour check tests for.
		for(int i=0;i<Map.maxRow;i++){
			for(int j=0;j<Map.maxCol;j++){
				Square square = Map.Instance.GetSquare(i,j);
				if(square.item != null && square.IsGlassType() == false && square.item.type==ItemType.Special)
				{			
					Square item = Map.Instance.GetSquare(i,j-1);
					if(item!=null && item.item!=null && item.IsGlassType() == false && item.item.isNotChangeitem2() == false){
						return true;						
					}
												
					item = Map.Instance.GetSquare(i,j+1);
					if(item!=null && item.item!=null && item.IsGlassType() == false && item.item.isNotChangeitem2() == false){						
						return true;
					}
					
					item = Map.Instance.GetSquare(i+1,j);
					if(item!=null && item.item!=null && item.IsGlassType() == false && item.item.isNotChangeitem2() == false){						
						return true;
					}

					item = Map.Instance.GetSquare(i-1,j);
					if(item!=null && item.item!=null && item.IsGlassType() == false && item.item.isNotChangeitem2() == false){						
						return true;
					}

				}
			}
		}
		return false;
	}
	
	//현재 위치를 기점으로 상/하 1 & 좌/우 1 & 가로/ 세로 줄 특수블럭 체크 학
	bool IsSpecialLineAreaItem(){
		// An item counts as a line-type special when the second dash-separated token of its
		// itemScript.defaultImage is "Cross", "Hor" or "Ver". Names without a dash split into one
		// token and are skipped. The method returns true when such an item has an adjacent
		// non-glass item of the same kind.
		for(int i=0;i<Map.maxRow;i++){
			for(int j=0;j<Map.maxCol;j++){
				Square square = Map.Instance.GetSquare(i,j);
				if(square!=null && square.item!=null && square.IsGlassType() == false){
					string[] types = square.item.itemObject.itemScript.defaultImage.Split('-');
					if(types.Length!=1){
						if( types[1].CompareTo("Cross") == 0 || types[1].CompareTo("Hor") == 0 || types[1].CompareTo("Ver") == 0 )	{
						
							Square item = Map.Instance.GetSquare(i+1,j);
							Square item2 = Map.Instance.GetSquare(i-1,j);
							Square item3 = Map.Instance.GetSquare(i,j-1);
							Square item4 = Map.Instance.GetSquare(i,j+1);
							
							if(item!=null && item.item!=null && item.IsGlassType() == false){
								// types is overwritten with the neighbour's tokens. The outer
								// check splits again for each square, so the reuse does not carry
								// over between squares.
								types = item.item.itemObject.itemScript.defaultImage.Split('-');
								if(types.Length!=1){
									if( types[1].CompareTo("Cross") == 0 || types[1].CompareTo("Hor") == 0 || types[1].CompareTo("Ver") == 0 )	{
										return true;
									}
								}
							}
							
							if(item2!=null && item2.item!=null && item2.IsGlassType() == false){
								types = item2.item.itemObject.itemScript.defaultImage.Split('-');
								if(types.Length!=1){
									if( types[1].CompareTo("Cross") == 0 || types[1].CompareTo("Hor") == 0 || types[1].CompareTo("Ver") == 0 )	{
										return true;
									}
								}															
							}
							
							if(item3!=null && item3.item!=null && item3.IsGlassType() == false){
								types = item3.item.itemObject.itemScript.defaultImage.Split('-');
								if(types.Length!=1){
									if( types[1].CompareTo("Cross") == 0 || types[1].CompareTo("Hor") == 0 || types[1].CompareTo("Ver") == 0 ){
										return true;
									}
								}															
							}
							
							if(item4!=null && item4.item!=null && item4.IsGlassType() == false){
								types = item4.item.itemObject.itemScript.defaultImage.Split('-');
								if(types.Length!=1){
									if( types[1].CompareTo("Cross") == 0 || types[1].CompareTo("Hor") == 0 || types[1].CompareTo("Ver") == 0 ){
										return true;
									}
								}															
							}
						}
					}
				}
			}
		}
		return false;
	}
		
	/// <summary>
	/// Clears all four bonus lists and then fills only the row list with items whose image type is
	/// 1. It scans from the last row down to row 0, so items lower in the array come first. The
	/// return value reports whether anything was found.
	/// </summary>
	private bool IsBonusTime1() 
	{
		bool bHit = false;
		
		m_BonusSpecialItems.Clear();
		m_BonusLineRowItems.Clear();
		m_BonusLineColItems.Clear();
		m_BonusAreaItems.Clear();

		for(int i=Map.maxRow-1;i>=0;i--){
			for(int j=0;j<Map.maxCol;j++)
			{
				Square square = Map.Instance.GetSquare(i,j);
				if (square.item != null && IsSpecialImgType(square.item.defaultImage) == 1)
				{
					//폭발물이 아닌 커진 기본 폭발물을 넣어준다
					m_BonusLineRowItems.Add(square.item);	
					bHit = true;
				}
			}
		}
		
		return bHit;
	}

	/// <summary>
	/// Same as IsBonusTime1, except that image type 2 goes into the column list.
	/// </summary>
	private bool IsBonusTime2() 
	{
		bool bHit = false;
		
		m_BonusSpecialItems.Clear();
		m_BonusLineRowItems.Clear();
		m_BonusLineColItems.Clear();
		m_BonusAreaItems.Clear();

		for(int i=Map.maxRow-1;i>=0;i--){
			for(int j=0;j<Map.maxCol;j++)
			{
				Square square = Map.Instance.GetSquare(i,j);
				if (square.item != null && IsSpecialImgType(square.item.defaultImage) == 2)
				{
					//폭발물이 아닌 커진 기본 폭발물을 넣어준다
					m_BonusLineColItems.Add(square.item);
					bHit = true;
				}
			}
		}
		
		return bHit;
	}

	/// <summary>
	/// Collects image type 3 into the area list. An nType of -1 accepts every item, and any other
	/// value keeps only items whose ItemType cast to int equals nType.
	/// </summary>
	private bool IsBonusTime3(int nType = -1) 
	{
		bool bHit = false;
		
		m_BonusSpecialItems.Clear();
		m_BonusLineRowItems.Clear();
		m_BonusLineColItems.Clear();
		m_BonusAreaItems.Clear();
		
		for(int i=Map.maxRow-1;i>=0;i--){
			for(int j=0;j<Map.maxCol;j++)
			{
				Square square = Map.Instance.GetSquare(i,j);

				if(square.item!=null) {
					if(nType == -1 || nType == (int)square.item.type) {
						if (IsSpecialImgType(square.item.defaultImage) == 3)
						{
							m_BonusAreaItems.Add(square.item);
							bHit = true;
						}
					}
				}
			}
		}		
		
		return bHit;
	}
	
	/// <summary>
	/// Collects every item whose ItemType falls between hbline and Special in enum order. Unlike
	/// IsBonusTime, it does not check isNotChangeitem2.
	/// </summary>
	private bool IsBonusTime4() {
		bool bHit = false;
		
		m_BonusSpecialItems.Clear();
		m_BonusLineRowItems.Clear();
		m_BonusLineColItems.Clear();
		m_BonusAreaItems.Clear();
		
		for(int i=Map.maxRow-1;i>=0;i--){
			for(int j=0;j<Map.maxCol;j++)
			{
				Square square = Map.Instance.GetSquare(i,j);
				
				if(square.item!=null) {
					if(ItemType.hbline <= square.item.type && square.item.type <= ItemType.Special)
					{
						m_BonusSpecialItems.Add(square.item);
						bHit = true;
					}
				}
			}
		}		
		
		return bHit;
	}
	
	/// <summary>
	/// The combined scan puts each item into at most one list, in order of preference: image type 1
	/// goes to row, 2 to column, 3 to area, and the hbline..Special range to special. The range
	/// case applies only to items whose isNotChangeitem2() is false, and nType filters as in
	/// IsBonusTime3.
	/// </summary>
	private bool IsBonusTime(int nType = -1) 
	{
		bool bHit = false;

		m_BonusSpecialItems.Clear();
		m_BonusLineRowItems.Clear();
		m_BonusLineColItems.Clear();
		m_BonusAreaItems.Clear();

		for(int i=Map.maxRow-1;i>=0;i--){
			for(int j=0;j<Map.maxCol;j++)
			{
				Square square = Map.Instance.GetSquare(i,j);
				
				if(square.item!=null) {
					if(nType == -1 || nType == (int)square.item.type) {
						if (IsSpecialImgType(square.item.defaultImage) == 1)
						{
							m_BonusLineRowItems.Add(square.item);
							bHit = true;
						}
						else if (IsSpecialImgType(square.item.defaultImage) == 2)
						{
							m_BonusLineColItems.Add(square.item);
							bHit = true;
						}
						else if (IsSpecialImgType(square.item.defaultImage) == 3)
						{
							m_BonusAreaItems.Add(square.item);
							bHit = true;
						}
						else if(ItemType.hbline <= square.item.type && square.item.type <= ItemType.Special && square.item.isNotChangeitem2 () == false) 
						{
							m_BonusSpecialItems.Add(square.item);
							bHit = true;
						}
					}
				}
			}
		}		
		
		return bHit;
	}

	/// <summary>
	/// The projectile starts from the start square's first block object and ends at the end
	/// square's item. It returns early when the end square or its item is missing, but the start
	/// square is not checked.
	/// </summary>
	void AddLineElectroAttack(int _StartRow, int _StartCol, int _nEndRow, int _nEndCol, int nType = -1) {
		Square _StartSquare = Map.Instance.GetSquare(_StartRow, _StartCol);
		Square _EndSquare = Map.Instance.GetSquare(_nEndRow, _nEndCol);
		if(_EndSquare == null) {
			return;
		}
		if(_EndSquare.item == null) {
			return;
		}

		GameObject _StartGo = _StartSquare.blockObjects[0].gameObject;
		GameObject _EndGo = _EndSquare.item.itemObject.gameObject;

		// The effect is instantiated at the start object's local position and rotation and then
		// parented under it. Its AttactCurvetween gets both transforms to travel between.
		GameObject attack = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/ZombieAttack/Fx-Zombie-1") ,_StartGo.transform.localPosition, _StartGo.transform.localRotation);
		attack.SetParent(_StartGo);

		attack.GetComponent<AttactCurvetween> ().startPosition = _StartGo.transform;
		attack.GetComponent<AttactCurvetween> ().finishPosition = _EndGo.transform;

		UISprite _attack_sprite = attack.GetComponentInChildren<UISprite>();
		// nType only swaps the sprite on the projectile, and 3, 4 and 5 all use "Dynamite". Any
		// value outside 0 to 10, including the default of -1, keeps the prefab's sprite.
		if(nType == 0) {
			_attack_sprite.spriteName = "Zombie_attack0";
		} else if(nType==1) {
			_attack_sprite.spriteName = "Virus";
		} else if(nType==2) {
			_attack_sprite.spriteName = "Zombie-2";
		} else if(nType == 3) {
			_attack_sprite.spriteName = "Dynamite";
		} else if(nType==4) {
			_attack_sprite.spriteName = "Dynamite";
		} else if(nType==5) {
			_attack_sprite.spriteName = "Dynamite";
		} else if(nType==6) {
			_attack_sprite.spriteName = "Box-basic";
		} else if(nType==7) {
			_attack_sprite.spriteName = "zombie_Shield3";
		} else if(nType==8) {
			_attack_sprite.spriteName = "Trash";
		} else if(nType==9) {
			_attack_sprite.spriteName = "Fence";
		} else if(nType==10) {
			_attack_sprite.spriteName = "zombie_Shield2";
		}
		// Only nType 0 adds an impact effect. It is parented under the object found as "Panel",
		// placed at the target's localPosition, and destroyed after 1.3 seconds.
		if(nType == 0) {
			GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/ZombieAttack/Fx-Zombie-2"));
			hit.transform.parent = GameObject.Find("Panel").transform;
			hit.transform.localPosition = _EndGo.transform.localPosition;
			hit.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			Destroy(hit, 1.3f);

		}
		MyInfo.Instance.UpdateSound ();
	}

	/// <summary>
	/// The target is the end square's item object. For an empty block_boss square it is the boss
	/// GameObject whose stored start cell matches the coordinates, and for an empty block_BigBoss1
	/// square it is "BigBoss". Any other empty end square returns without effects.
	/// </summary>
	void AddLineElectro(int _StartRow, int _StartCol, int _nEndRow, int _nEndCol, bool IsCheck) 
	{
		Square _StartSquare = Map.Instance.GetSquare(_StartRow,_StartCol);
		
		if(_StartSquare == null || _StartSquare.item == null || null == _StartSquare.item.itemObject) {
			return;
		}
		
		Square _EndSquare = Map.Instance.GetSquare(_nEndRow,_nEndCol);
		if(_EndSquare == null) {
			return;
		}
		GameObject _EndGo = null;

		if(_EndSquare.item == null || null == _EndSquare.item.itemObject) 
		{
			if(_EndSquare.type == SquareType.block_boss) {
				if(_nEndRow == m_nStartBoss1Row && _nEndCol == m_nStartBoss1Col) {
					_EndGo = GameObject.Find("Boss1");
				} else if(_nEndRow == m_nStartBoss2Row && _nEndCol == m_nStartBoss2Col) {
					_EndGo = GameObject.Find("Boss2");
				} else if(_nEndRow == m_nStartBoss3Row && _nEndCol == m_nStartBoss3Col) {
					_EndGo = GameObject.Find("Boss3");
				}
			}else 
			if(_EndSquare.type == SquareType.block_BigBoss1 ) {
				_EndGo = GameObject.Find("BigBoss");
			} else{
				return;
			}
		} else {
			_EndGo = _EndSquare.item.itemObject.gameObject;
		}

		GameObject _StartGo = _StartSquare.item.itemObject.gameObject;

		// The opening ball effect spawns only while IsCheckLineElec1 is false, so a chain of calls
		// shows it once on the first start item. It is destroyed after 1 second.
		if (IsCheckLineElec1 == false)
		{
			IsCheckLineElec1 = true;
			GameObject bomb_ball = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/BombBall/Fx-Bomb-0"));
			bomb_ball.SetParent(_StartGo);
			Destroy(bomb_ball, 1.0f);
		}
		
		GameObject attack = null ;

		// Every call launches a projectile from start to end and places a hit effect on the
		// target, which is destroyed after 1.1 seconds.
		attack = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/BombBall/Fx-Bomb-1A"));
		attack.SetParent(_StartGo);
		
		attack.GetComponent<AttactCurvetween>().startPosition = _StartGo.transform;
		attack.GetComponent<AttactCurvetween>().finishPosition = _EndGo.transform;
		GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/BombBall/Fx-Bomb-2A"));
		hit.SetParent(_EndGo);
		Destroy(hit,1.1f);
		
		MyInfo.Instance.UpdateSound ();

	}
	
	/// <summary>
	/// Resolves its target the same way as AddLineElectro, but also awards score and hands it to
	/// the projectile together with the target item.
	/// </summary>
	void AddLineElectro3(int _StartRow, int _StartCol, int _nEndRow, int _nEndCol, bool lastcount)
	{
		Square _StartSquare = Map.Instance.GetSquare(_StartRow,_StartCol);
		
		if(_StartSquare == null || _StartSquare.item == null || null == _StartSquare.item.itemObject) {
			return;
		}
		
		Square _EndSquare = Map.Instance.GetSquare(_nEndRow,_nEndCol);
		if(_EndSquare == null) {
			return;
		}
		GameObject _EndGo = null;
		
		if(_EndSquare.item == null || null == _EndSquare.item.itemObject) 
		{
			if(_EndSquare.type == SquareType.block_boss) {
				if(_nEndRow == m_nStartBoss1Row && _nEndCol == m_nStartBoss1Col) {
					_EndGo = GameObject.Find("Boss1");
				} else if(_nEndRow == m_nStartBoss2Row && _nEndCol == m_nStartBoss2Col) {
					_EndGo = GameObject.Find("Boss2");
				} else if(_nEndRow == m_nStartBoss3Row && _nEndCol == m_nStartBoss3Col) {
					_EndGo = GameObject.Find("Boss3");
				}
			}else 
			if(_EndSquare.type == SquareType.block_BigBoss1 ) {
				_EndGo = GameObject.Find("BigBoss");
			} else{
				return;
			}
		} else {
			_EndGo = _EndSquare.item.itemObject.gameObject;
		}
		
		GameObject _StartGo = _StartSquare.item.itemObject.gameObject;
		GameObject bomb_ball = null; 

		if (IsCheckLineElec1 == false)
		{
			IsCheckLineElec1 = true;

			bomb_ball = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/BombBall/Fx-Special-0"));
			bomb_ball.SetParent(_StartGo);
		}
		// bomb_ball is non-null only if this same call spawned the opening effect. When lastcount
		// is true, doublecolorfinishani is set whatever the case.
		if(lastcount == true){
			Destroy(bomb_ball, 1.0f);
			doublecolorfinishani = true;
		}
		// The score shrinks by 10 per m_nFailCnt. For example, 0 gives 100 and 3 gives 70. It is
		// added to the Score mission at once and also copied into the projectile's _score.
		int add_score = 100 - 10 * m_nFailCnt;
		MissionManager.Instance.AddScore(add_score, MissionType.Score);
		
		GameObject attack = null ;
		
		attack = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/BombBall/Fx-Bomb-1A"));
		attack.SetParent(_StartGo);
		
		attack.GetComponent<AttactCurvetween>().startPosition = _StartGo.transform;
		attack.GetComponent<AttactCurvetween>().finishPosition = _EndGo.transform;
		attack.GetComponent<AttactCurvetween>().item = _EndSquare.item;
		attack.GetComponent<AttactCurvetween>()._score = add_score;
		MyInfo.Instance.UpdateSound ();
		
	}

	
	/// <summary>
	/// Both squares must hold items with item objects, because neither is null-checked.
	/// IsCheckLineElec2 limits the stripe opening effect to the first call.
	/// </summary>
	void AddLineElectro2(int _StartRow, int _StartCol, int _nEndRow, int _nEndCol)
	{
		Square _StartSquare = Map.Instance.GetSquare(_StartRow,_StartCol);
		Square _EndSquare = Map.Instance.GetSquare(_nEndRow,_nEndCol);

		GameObject _StartGo = _StartSquare.item.itemObject.gameObject;
		GameObject _EndGo = _EndSquare.item.itemObject.gameObject;

		if (IsCheckLineElec2 == false)
		{
			IsCheckLineElec2 = true;

			GameObject bomb_stripe = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/BombStripe/Fx-BombSprite-0"));
			bomb_stripe.SetParent(_StartGo);
		}
		GameObject bomb_stripe1 = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/BombStripe/Fx-BombSprite-1"));
		bomb_stripe1.SetParent(_StartGo);

		// The beam aims at the target through LookAtTarget and is stretched through TweenHeight to
		// the local-position distance cut to an int. For example, start (0,0,0) to end (0,150,0)
		// gives a height of 150.
		LookAtTarget _Target = bomb_stripe1.GetComponentInChildren<LookAtTarget>();
		_Target.target = _EndGo.transform;

		float distance = Vector3.Distance(_StartGo.transform.localPosition, _EndGo.transform.localPosition);
		
		TweenHeight _Height = bomb_stripe1.GetComponentInChildren<TweenHeight>();
		_Height.to = (int)distance;
				
		
		GameObject bomb_stripe2 = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/BombStripe/Fx-BombSprite-2"));
		bomb_stripe2.SetParent(_EndGo);
		
		MyInfo.Instance.UpdateSound ();
	}
	
	/// <summary>
	/// Both ends use the squares' first block objects rather than items. The projectile is flagged
	/// with isflowerA for AttactCurvetween.
	/// </summary>
	void FlowerAttackAni(int _StartRow, int _StartCol, int _nEndRow, int _nEndCol)
	{
		Square _StartSquare = Map.Instance.GetSquare(_StartRow,_StartCol);
		Square _EndSquare = Map.Instance.GetSquare(_nEndRow,_nEndCol);

		GameObject _StartGo = _StartSquare.blockObjects[0].gameObject;
		GameObject _EndGo = _EndSquare.blockObjects[0].gameObject;
		
		GameObject flower_attack = null;
		
		flower_attack = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/ZombieAttack/Fx-ZAtk-1"));
		flower_attack.SetParent(_StartGo);
		
		flower_attack.GetComponent<AttactCurvetween>().startPosition = _StartGo.transform;
		flower_attack.GetComponent<AttactCurvetween>().finishPosition = _EndGo.transform;
		flower_attack.GetComponent<AttactCurvetween>().isflowerA = true;
		
		MyInfo.Instance.UpdateSound ();
	}
	
	/// <summary>
	/// Returns early only when the end square is missing. It uses first block objects like
	/// FlowerAttackAni and also sets isflowerA, so the attack and heal projectiles differ only in
	/// prefab.
	/// </summary>
	void FlowerHealAni(int _StartRow, int _StartCol, int _nEndRow, int _nEndCol)
	{
		Square _StartSquare = Map.Instance.GetSquare(_StartRow,_StartCol);
		Square _EndSquare = Map.Instance.GetSquare(_nEndRow,_nEndCol);
		if(_EndSquare == null) {
			return;
		}
		GameObject _StartGo = _StartSquare.blockObjects[0].gameObject;
		GameObject _EndGo = _EndSquare.blockObjects[0].gameObject;

		
		GameObject flower_heal = null;
		
		flower_heal = (GameObject)Instantiate(Resources.Load("Prefabs/Fx/ZombieAttack/Fx-ZHeal-1"),_StartGo.transform.localPosition, _StartGo.transform.localRotation);
		flower_heal.SetParent(_StartGo);
		
		flower_heal.GetComponent<AttactCurvetween>().startPosition = _StartGo.transform;
		flower_heal.GetComponent<AttactCurvetween>().finishPosition = _EndGo.transform;	
		flower_heal.GetComponent<AttactCurvetween>().isflowerA = true;
		
		MyInfo.Instance.UpdateSound ();
	}

	
}
