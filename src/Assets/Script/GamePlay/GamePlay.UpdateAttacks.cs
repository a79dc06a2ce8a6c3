using UnityEngine;
using System.Collections;
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public partial class GamePlay : MonoBehaviour {

	void Update () {		
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(MyInfo.Instance.popupstack.Count > 0)			
			{
				while ((MyInfo.Instance.popupstack.Count != 0 && MyInfo.Instance.popupstack.Peek()==null))
					MyInfo.Instance.popupstack.Pop();

				if (MyInfo.Instance.popupstack.Count == 0)
				{
					if (null == m_TutorialPopup && null == m_MissionTutoObj && !IsItem1Use2)
						onExit();
				}					
				else
				{
					GameObject topPopup = MyInfo.Instance.popupstack.Peek();					
					if (topPopup.name == "ClearPopup")
						OnExitClearPopup();
					else if (topPopup.name == "OutOfMovesPopup")
						OnRevivalClose();
					else if (topPopup.name == "FailPopup")
						OnExitFailPopup();
					else if (topPopup.name == "OptionInGamePopup")
						OnClosePopup();
					else
						Destroy(topPopup);
				}
			}
			else
			{
				if (null == m_TutorialPopup && null == m_MissionTutoObj && !IsItem1Use2)
					onExit();
			}
		}
#if UNITY_EDITOR
		if(Input.GetKeyUp(KeyCode.Z))
		{
			SceneManager.LoadScene(MyInfo.Instance.mapscene);
	    	SceneManager.LoadScene("Main");		
			MyInfo.Instance.m_nStage++ ;
			isOption = false;
            Time.timeScale=1;
		}
		if(Input.GetKeyUp(KeyCode.X))
		{
			SceneManager.LoadScene(MyInfo.Instance.mapscene);
	    	SceneManager.LoadScene("Main");		
			MyInfo.Instance.m_nStage-- ;		
			isOption = false;
            Time.timeScale=1;
		}
#endif
		if(Input.GetKeyUp(KeyCode.L))
		{
			ReviewPopup.Show(GameObject.Find("Popup"));
		}

		switch(currentState)
		{
			case GameState.WaitConfirm:
				currentState = GameState.Ready;				
				Map.Instance.RemoveMap();				
				Map.Instance.LoadMap( LevelData.map );
				currentState = GameState.Playing;
				StartBoss();
				break;
			case GameState.Playing:
				RaycastHit hitInfo;
				Ray ray = UICamera.mainCamera.ScreenPointToRay (Input.mousePosition);
				Physics.Raycast(ray, out hitInfo);
				if (hitInfo.collider != null && hitInfo.collider.name.CompareTo("Sprite (Blind)") != 0 && selectedItem != null && !isBlockedInput && !m_IsMoveCheck)
				{
					//마우스로 선택.
					GetInput();
				}

				if (LevelData.mode == GameMode.TimeLimit)
				{
					if(m_IsStartTime)
					{
						secondTimer+=Time.deltaTime;
					}
					if(secondTimer>=1f)
					{
						secondTimer=0f;
						OnTimeMode();				
					}
				}
	
				if(isFindHint)
				{
					if(isOption==false)
					{
						findHintDelayTime+=Time.deltaTime;				
					} 
	
					if(findHintDelayTime>1f)
					{										
						isFindHint = false;
						findHintDelayTime = 0f;
	
						if(IsTimeBreakCheck==false)				
						{
							OnFindHintItems_time();
						}
					}
				}
				CheckHint();
				DisplayScore();
				UpdateMissionCount();
			if(!isBlockedInput)
			{	
#if UNITY_EDITOR
				if (Input.GetKeyUp(KeyCode.A))
				{
					MakeBossAttack(1);											
				}
				
				if (Input.GetKeyUp(KeyCode.B)&& selectedItem != null)
				{
					TestMakeSnack(ItemType.green, selectedItem);
					InitSel();
				}
				if (Input.GetKeyUp(KeyCode.C) && selectedItem != null )
				{
					int cnt = GetLineBSpecialCnt(selectedItem.staySquare.col, selectedItem.staySquare.row);
					LineBSpecial(selectedItem.staySquare.col, selectedItem.staySquare.row, cnt);
					InitSel();
				}
				if (Input.GetKeyUp(KeyCode.D) && selectedItem != null )
				{
					int cnt = GetLineASpecialCnt(selectedItem.staySquare.row, selectedItem.staySquare.col);
					LineASpecial(selectedItem.staySquare.row, selectedItem.staySquare.col, cnt);
					InitSel();
				}
				if (Input.GetKeyUp(KeyCode.E) && selectedItem != null )
				{
					LineDoubleSpecial(selectedItem.itemObject);
					InitSel();
				}
				if (Input.GetKeyUp(KeyCode.F) && selectedItem != null )
				{						
					IsItemUse = true;
					int row = selectedItem.itemObject.itemScript.staySquare.row;
					int col = selectedItem.itemObject.itemScript.staySquare.col;
					Map.Instance.LinkCheckCombine(row,col,null);
					Map.Instance.LinkRemove();					
					IsItemUse = false;
					InitSel();
				}
				//테스트 용도
				if (Input.GetKeyUp(KeyCode.G) )
				{
					UnHint();						
					hintItems.Clear();
					IsSpecialItem();
					InitItemUse2();
					Map.Instance.ReGenItems ();
				}
				if (Input.GetKeyUp (KeyCode.H) && selectedItem != null && IsSpecialImgType(selectedItem.defaultImage)==SpecialType.none)
				{
					int _specialtype = UnityEngine.Random.Range (4, 7);
					MakeSpecialItem(selectedItem, _specialtype);
					InitSel ();
				}
#endif
				if (IsItem1Use && selectedItem != null && selectedItem.isNotChangeitem4() == false)
				{
					Destroy(m_ItemChoice);

					IsItem1Use = false;
					isnotOption = true;
					IsItemUse = true;
					IsItem1Use2 = true;
					int row = selectedItem.itemObject.itemScript.staySquare.row;
					int col = selectedItem.itemObject.itemScript.staySquare.col;

					PlayItem1(row,col);				
					ShowTuto3(0);
					InitSel();
				}
				if (IsItem4Use  && selectedItem != null && selectedItem.isNotChangeitem4() == false)
				{
					Destroy(m_ItemChoice);
					IsItem4Use = false;
					isnotOption = true;
					IsItemUse = true;
					IsItemUse2 = true;
					MyInfo.Instance.UpdateSubItemCount(3, 1);
					UpdateItemCount();

					Map.Instance.m_IsSpecialLineFx = false;
					Map.Instance.IsSwapLineBomb = true;

					int cnt = 0;
					int cnt1 = GetLineASpecialCnt(selectedItem.staySquare.row, selectedItem.staySquare.col);
					int cnt2 = GetLineBSpecialCnt(selectedItem.staySquare.col, selectedItem.staySquare.row);
					if(cnt1>cnt2)
					{
						cnt = cnt1;
					}
					else
					{
						cnt = cnt2;
					}
					int row = selectedItem.staySquare.row;
					int col = selectedItem.staySquare.col;
					HLineFx(row ,col , (int)selectedItem.type,false,true);
					VLineFx(row ,col , (int)selectedItem.type,false,true);					
					LineASpecial(row, col, cnt);
					LineBSpecial(col, row, cnt);
					InitSel();
					Map.Instance.m_IsSpecialLineFx = false;
					Map.Instance.IsSwapLineBomb = false;
				}
				if (IsItem5Use  && selectedItem != null && selectedItem.isNotChangeitem4() == false)
				{
					Destroy(m_ItemChoice);
					isnotOption = true;
					MyInfo.Instance.UpdateSubItemCount(4, 1);
					UpdateItemCount();

					AreaSpecial(selectedItem.itemObject,false,true);
					IsItem5Use = false;
					InitSel();
				}
				if (selectedItem != null && selectedItem.isNotChangeitem4() == false)
					{
					SetItemUse2(selectedItem);																	
				}
			}
			break;
			case GameState.GameOver:
				DisplayScore();
				UpdateMissionCount();
				break;
		}

        if (isReGen)
        {
            regenDelayTime += Time.deltaTime;
            if (regenDelayTime > 1f)
            {
                isReGen = false;
                regenDelayTime = 0f;
                Map.Instance.ReGenItems();
                _timeHintNextMove = timeHintNextMove;
            }
        }
	}	
	//아이템 갯수 24.02.12
	public void UpdateItemCnt(){

		
		for(int i=0; i<itemUse.Length;i++){
			GameObject itemCntObj = GameObject.Find(string.Format("Label (ItemQuanty-{0})", i));
			if (itemCntObj == null)
			{
				return;
			}
			UILabel countLabel = itemCntObj.GetComponent<UILabel>();
			countLabel.text = MyInfo.Instance.GetItemCount (itemUse[i]-1 ).ToString ();	// itemUse
		}
	}

	void MakeSpecialItem(Item _item,int nSkill)
	{
		if (_item == null)
			return;
		
		if (_item.isNotChangeitem2() == true)
			return;

		if (m_nMaxCnt <= 5 && _item.type == ItemType.orange)
			return;

		int nItemType = (int)_item.type;
		int row = _item.staySquare.row;
		int col = _item.staySquare.col;
		if (nSkill == 4)
		{			
			Map.Instance.m_nSpecial = 1;
			if (nItemType == (int)ItemType.blue)
			{
				TestMakeSnack (ItemType.hbline, _item);
			}
			else if (nItemType == (int)ItemType.green)
			{
				TestMakeSnack (ItemType.hgline, _item);
			}
			else if (nItemType == (int)ItemType.skyBlue)
			{
				TestMakeSnack (ItemType.hpline, _item);
			}					
			else if (nItemType == (int)ItemType.red)
			{
				TestMakeSnack (ItemType.hrline, _item);
			}
			else if (nItemType == (int)ItemType.yellow)
			{
				TestMakeSnack (ItemType.hyline, _item);
			}		
			else
			{
				TestMakeSnack (ItemType.holine, _item);
			}
			
		}
		else if(nSkill == 5)
		{
			Map.Instance.m_nSpecial = 2;
			if (nItemType == (int)ItemType.blue)
			{
				TestMakeSnack (ItemType.vbline, _item);
			}
			else if (nItemType == (int)ItemType.green)
			{
				TestMakeSnack (ItemType.vgline, _item);
			}
			else if (nItemType == (int)ItemType.skyBlue)
			{
				TestMakeSnack (ItemType.vpline, _item);
			}					
			else if (nItemType == (int)ItemType.red)
			{
				TestMakeSnack (ItemType.vrline, _item);
			}
			else if (nItemType == (int)ItemType.yellow)
			{
				TestMakeSnack (ItemType.vyline, _item);
			}		
			else
			{
				TestMakeSnack (ItemType.voline, _item);
			}
		}
		else
		{
			MakeAreaSnack(row, col, nItemType);
		}
		MyInfo.Instance.UpdateSound();
	}

	IEnumerator OnStartBossAttack(int _row, int _col , int type=0,bool IsBoss=false) {
		if (type == 0)
		{
			if (IsBoss)
				yield return new WaitForSeconds(1);
			else
				yield return new WaitForSeconds(1);
		}
		else
			yield return new WaitForSeconds(1);
		
		StartBossAttack (_row,_col,type,IsBoss);
	}
	void StartBossAttack(int _row, int _col, int type, bool IsBoss) {
		IsCheckBossAttack = false;
		Square square = Map.Instance.GetSquare (_row, _col);

		if (square == null)
			return;
		
		if (square.item == null)
			return;
		
		int itemType = -1;

		if (square.item.type != ItemType.Special)
        {
			itemType = (int)square.item.type;
        }
		else
        {
			itemType = 6;
		}

        if (type == 1)
        {
			square.item.AttackDestroy();
			square.type = SquareType.block_choco;
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Squares/brick_Choco2"));
			obj.transform.parent = GameObject.Find("Panel").transform;
			obj.transform.localScale = new Vector3(1, 1, 0);
			Map.Instance.GetSquare(_row, _col).AddObject(obj);
		}
        else if (type == 2) {
			square.item.AttackDestroy();
			square.type = SquareType.block_shield1;

            shieldid+=1;
			Map.Instance.GetSquare(_row,_col).shieldid= shieldid;

            GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Squares/Boss_shield1"));
			obj.transform.parent = GameObject.Find("Panel").transform;
			obj.transform.localScale = new Vector3(1, 1, 0);
			Map.Instance.GetSquare(_row, _col).shieldCounter = m_shieldcounter1;
			
			GameObject counterObj = GameObject.Find("Label(ShieldCounter)");
            counterObj.name = "ShieldCounter" + Map.Instance.GetSquare(_row, _col).shieldid.ToString();

            obj.GetComponent<ShieldClass>().shieldnum.text = Map.Instance.GetSquare (_row,_col).shieldCounter .ToString ();
			obj.name = _row.ToString()+"-"+_col.ToString();
			Map.Instance.GetSquare(_row, _col).AddObject(obj);
		}
        else if (type == 3)
        {
			square.item.AttackDestroy();
			square.type = SquareType.block_Bomb5;
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Squares/bomb5"));
			obj.name = "Block_Bomb5";
			obj.transform.parent = GameObject.Find("Panel").transform;
			obj.transform.localScale = new Vector3(1, 1, 0);
			Map.Instance.GetSquare(_row, _col).AddObject(obj);
		}
        else if (type == 4) {
			square.item.AttackDestroy();
			square.type = SquareType.block_Bomb7;
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Squares/bomb7"));
			obj.name = "Block_Bomb7";
			obj.transform.parent = GameObject.Find("Panel").transform;
			obj.transform.localScale = new Vector3(1, 1, 0);
			Map.Instance.GetSquare(_row, _col).AddObject(obj);
		}
        else if (type == 5) {
			square.item.AttackDestroy();
			square.type = SquareType.block_Bomb10;
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Squares/bomb10"));
			obj.transform.parent = GameObject.Find("Panel").transform;
			obj.transform.localScale = new Vector3(1, 1, 0);
			obj.name = "Block_Bomb10";
			Map.Instance.GetSquare(_row, _col).AddObject(obj);
		}
        else if (type == 6) {
			square.item.AttackDestroy();
			square.type = SquareType.block_RanBlock;
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Squares/RanBlock"));
			obj.transform.parent = GameObject.Find("Panel").transform;
			obj.transform.localScale = new Vector3(1, 1, 0);
			obj.name = "Block_RanBlock";
			Map.Instance.GetSquare(_row, _col).AddObject(obj);
		}
        else if (type == 7) {
			square.item.AttackDestroy();
			square.type = SquareType.block_shield3;

            shieldid += 1;
			Map.Instance.GetSquare(_row,_col).shieldid= shieldid;
			GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Squares/Boss_shield3"));
			obj.transform.parent = GameObject.Find ("Panel").transform;
			obj.transform.localScale = new Vector3 (1, 1, 0);
			Map.Instance.GetSquare (_row, _col).shieldCounter = 2;
			GameObject counterObj = GameObject.Find ("Label(ShieldCounter)");
            counterObj.name = "ShieldCounter" + Map.Instance.GetSquare(_row, _col).shieldid.ToString();

            obj.GetComponent<ShieldClass> ().shieldnum.text = Map.Instance.GetSquare (_row, _col).shieldCounter.ToString ();
			obj.name=_row.ToString()+"-"+_col.ToString();
			Map.Instance.GetSquare (_row, _col).AddObject (obj);
		}
        else if (type == 8)
        {
			TestMakeSnack(ItemType.block, square.item);
			InitSel();
		}
        else if (type == 10)
        {
			square.item.AttackDestroy();
			square.type = SquareType.block_shield2;

            shieldid += 1;
			Map.Instance.GetSquare(_row, _col).shieldid = shieldid;
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Squares/Boss_shield2"));
			obj.transform.parent = GameObject.Find("Panel").transform;
			obj.transform.localScale = new Vector3(1, 1, 0);
			Map.Instance.GetSquare(_row, _col).shieldCounter = m_shieldcounter2;
			
			GameObject counterObj = GameObject.Find("Label(ShieldCounter)");
            counterObj.name = "ShieldCounter" + Map.Instance.GetSquare(_row, _col).shieldid.ToString();

            obj.GetComponent<ShieldClass>().shieldnum.text = Map.Instance.GetSquare(_row, _col).shieldCounter.ToString();
			obj.name = _row.ToString()+"-"+_col.ToString();
			Map.Instance.GetSquare(_row, _col).AddObject(obj);
		}
        else
        {
            if (square.type == SquareType.plate || square.type == SquareType.block_emptyblock || square.type == SquareType.item_blockplate )
            {
               square.isplate = 1;
            }
           
            if (square.type == SquareType.plateX2 || square.type == SquareType.emptyplateX2 || square.type == SquareType.item_blockplate2)
            {
                square.isplate = 2;
            }

            if (square.type == SquareType.drop_start || square.type == SquareType.vaccineblue_dropstart || square.type == SquareType.vaccinered_dropstart)
            {
                square.isvaccine = 1;
            }
            
            if (square.type == SquareType.item4typestart)
            {
                square.itemstart = 1;
            }
            
            if (square.type == SquareType.item3typestart)
            {
                square.itemstart = 2;
            }

            if (square.type == SquareType.drop_finish || square.type == SquareType.emptynormal_dropfinish)
            {
                square.isvaccine = 2;
            }

            if (square.type == SquareType.plate_dropstart)
            {
                square.isplate = 3;
            }
            
            if (square.type == SquareType.plateX2_dropstart)
            {
                square.isplate = 4;
            }
            
            if (square.type == SquareType.plate_dropfinish || square.type == SquareType.emptyplate_dropfinish)
            {
                square.isplate = 5;
            }
            
            if (square.type == SquareType.plateX2_dropfinish || square.type == SquareType.emptyplateX2_dropfinish)
            {
                square.isplate = 6;
            }

            if (square.type == SquareType.blockitem_start || square.type == SquareType.blockitem_start2)
            {
                square.isvaccine = 3;
            }

            if (square.type == SquareType.boomitem_start || square.type == SquareType.boomitem_start2)
            {
                square.isvaccine = 4;
            }

            if (square.type == SquareType.boomitem_start456)
            {
                square.isvaccine = 5;
            }

            square.item.AttackDestroy();
			square.type = SquareType.block_bossattack1;
			GameObject obj = null;
			if (IsBoss)
				obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Squares/brick_BossStone"));
			else
				obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Squares/brick_BossAttack"));

			UISprite sp = obj.GetComponent<UISprite> ();
            if (itemType != -1)
            {
                sp.spriteName = "BAttack" + (itemType + 1);
			}
			obj.transform.parent = GameObject.Find("Panel").transform;
			obj.transform.localScale = new Vector3(1, 1, 0);
			Map.Instance.GetSquare(_row, _col).AddObject(obj);
		}
		MyInfo.Instance.UpdateSound();
	}	

	IEnumerator OnStartBossObstacleAttack(int _row, int _col) {
		yield return new WaitForSeconds(1);
		StartBossObstacleAttack (_row,_col);
	}	
	void StartBossObstacleAttack(int _row, int _col) {
		IsCheckBossAttack = false;
		Square square = Map.Instance.GetSquare (_row, _col);

		if (square == null)
			return;		

        if (square.type == SquareType.plate || square.type == SquareType.block_emptyblock || square.type == SquareType.item_blockplate )
        {
           square.isplate = 1;
        }
        else if (square.type == SquareType.plateX2 || square.type == SquareType.emptyplateX2 || square.type == SquareType.item_blockplate2)
        {
            square.isplate = 2;
        }
        else if (square.type == SquareType.drop_start || square.type == SquareType.vaccineblue_dropstart || square.type == SquareType.vaccinered_dropstart)
        {
            square.isvaccine = 1;
        }
        else if (square.type == SquareType.blockitem_start || square.type == SquareType.blockitem_start2)
        {
            square.isvaccine = 3;
        }
        else if (square.type == SquareType.boomitem_start || square.type == SquareType.boomitem_start2)
        {
            square.isvaccine = 4;
        }
        else if (square.type == SquareType.boomitem_start456)
        {
            square.isvaccine = 5;
        }
        else if (square.type == SquareType.drop_finish || square.type == SquareType.emptynormal_dropfinish)
        {
            square.isvaccine = 2;
        }
        else if (square.type == SquareType.plate_dropstart)
        {
            square.isplate = 3;
        }
        else if (square.type == SquareType.plateX2_dropstart)
        {
            square.isplate = 4;
        }
        else if (square.type == SquareType.plate_dropfinish || square.type == SquareType.emptyplate_dropfinish)
        {
            square.isplate = 5;
        }
        else if (square.type == SquareType.plateX2_dropfinish || square.type == SquareType.emptyplateX2_dropfinish)
        {
            square.isplate = 6;
        }
        else if (square.type == SquareType.item4typestart)
        {
            square.itemstart = 1;
        }
        else if (square.type == SquareType.item3typestart)
        {
            square.itemstart = 2;
        }

        square.type = SquareType.block_glass;
		GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Squares/Obstacle-Bottle"));
		obj.transform.parent = GameObject.Find ("Panel").transform;
		obj.transform.localScale = new Vector3 (1, 1, 0);
		Map.Instance.GetSquare (_row, _col).AddObject (obj);
		MyInfo.Instance.UpdateSound ();
	}

    public void MakeBigbossAttackType(int type)
    {
        if ((type <= 4 && type >= 1) || type == 20)
        {
            switch (type)
            {
                case 1:
                    MakeBigBossAttack1();
                    break;
                case 2:
                    MakeBigBossAttack2_1();
                    break;
                case 3:
                    MakeBigBossAttack2_2();
                    break;
                case 4:
                    MakeBigBossAttack3();
                    break;
                case 20:
                    MakeBigBossAttack2_3();
                    break;
            }
        }
        else if (type > 4)
        {
            MakeBigBossAttack4(type-4);
        }
        else if(type == 0)
        {
            MakeBigBossAttack4(0);
        }
    }    

    void PlayBigBossAttack2()
    {
        Square square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);

        if (square != null)
        {            
		    BossAni ani = square.blockObjects[0].GetComponent<BossAni>();
            ani.PlayAttack2Ani();
            StartCoroutine(OnUpdateBossDamage_1(ani, true, true));
        }       
    }

    void PlayBigBossAttackReady()
    {
        bool IsPlayAttack = false;
        
        if (!isquabigbosslife)
        {
            if (m_nBigBoss1Attack1Turn_qua - m_nCheckBigBoss1Attack1Turn == 1)
            {
                IsPlayAttack = true;
            }
            else if (m_nBigBoss1Attack2Turn_qua - m_nCheckBigBoss1Attack2Turn==1)
            {
                IsPlayAttack = true;
            }
            else if (m_nBigBoss1Attack3Turn_qua - m_nCheckBigBoss1Attack3Turn == 1)
            {
                IsPlayAttack = true;
            }
        }
        else if (!ishalfbigbosslife)
        {
            if (m_nBigBoss1Attack1Turn_half - m_nCheckBigBoss1Attack1Turn == 1)
            {
                IsPlayAttack = true;
            }
            else if (m_nBigBoss1Attack2Turn_half - m_nCheckBigBoss1Attack2Turn == 1)
            {
                IsPlayAttack = true;
            }
            else if (m_nBigBoss1Attack3Turn_half - m_nCheckBigBoss1Attack3Turn == 1)
            {
                IsPlayAttack = true;
            }
        }
        else
        {
            if (m_nBigBoss1Attack1Turn_full - m_nCheckBigBoss1Attack1Turn == 1)
            {
                IsPlayAttack = true;
            }
            else if (m_nBigBoss1Attack2Turn_full - m_nCheckBigBoss1Attack2Turn == 1)
            {
                IsPlayAttack = true;
            }
            else if (m_nBigBoss1Attack3Turn_full - m_nCheckBigBoss1Attack3Turn == 1)
            {
                IsPlayAttack = true;
            }
        }

        if (IsPlayAttack)
        {
            Square square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
            if (square != null)
            {
                BossAni ani = square.blockObjects[0].GetComponent<BossAni>();
                ani.PlayAttackReadyAni();
            }
        }
    }

    public void Initreadyani()
    {
        if (!isquabigbosslife)
        {
            if (!isonce25hp)
            {
                isonce25hp = true;
                Square square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
                if (square != null)
                {
                    BossAni ani = square.blockObjects[0].GetComponent<BossAni>();
                    ani.isready = false;
                    ani.isstun = false;
                    UpdateBigBossLife(false);
                }
            }
        }
        else if (!ishalfbigbosslife)
        {
            if (!isonce50hp)
            {
                isonce50hp = true;
                Square square = Map.Instance.GetSquare(m_nBigBoss1Row, m_nBigBoss1Col);
                if (square != null)
                {
                    BossAni ani = square.blockObjects[0].GetComponent<BossAni>();
                    ani.isready = false;
                    ani.isstun = false;
                }
                UpdateBigBossLife(false);
            }
        }
    }
}
