/*
 * Refreshes the in-game mission panel for a Unity scene, with NGUI-style UILabel components, in
 * two related steps. UpdateMission destroys the previous mission icons through InitMissionIcon. It
 * then picks a numbered layout from which missions are active and passes it to UpdateMissionIcon.
 * UpdateMissionCount picks the matching BlockNumber label objects and writes how many units of
 * each goal remain. When a goal reaches zero, it clears that label and attaches a one-time check
 * sprite. Goals come from nMission1..3 with their targets nMission1Cnt..3Cnt, from box, plate and
 * score targets on MyInfo.Instance, and from progress read through missionManager.
 */
using UnityEngine;

public partial class GamePlay : MonoBehaviour {

	/// <summary>
	/// Works in two phases. The first picks up to three label GameObjects from the active missions.
	/// The second computes target minus progress for each slot and shows the remainder. At zero or
	/// below, it marks the slot done instead. Each m_MissionCheck field holds the marker it has
	/// created, so repeated calls add each marker and play its sound at most once.
	/// </summary>
	private void UpdateMissionCount() {
		// GetCheckMission gives the progress for each mission id. A result of 0 makes the second
		// phase skip that mission's slot entirely, so its label text is left unchanged.
		int nMission1_Result = MyInfo.Instance.GetCheckMission(nMission1);
		int nMission2_Result = MyInfo.Instance.GetCheckMission(nMission2);
		int nMission3_Result = MyInfo.Instance.GetCheckMission(nMission3);

		GameObject label1 = null;
		GameObject label2 = null;
		GameObject label3 = null;

		// The layout depends on whether a box goal exists. Within each case, it also depends on
		// which numbered missions are set and on the plate and score goals. The BlockNumber_N_k
		// objects are slot k of an N-slot row, and a slot that is not chosen stays null.
		if (MyInfo.Instance.m_nMissionBlockCnt_box != 0) {
			// 박스 깨기
			if(nMission1 != 0 && nMission2 != 0) {
				label1 = BlockNumber_3_1;
				label2 = BlockNumber_3_2;
				label3 = BlockNumber_3_3;

			} else if(nMission1 != 0) {
				// With one numbered mission plus a box goal, an extra score or plate goal moves to
				// the three-slot row. Otherwise only the two-slot row is used.
				if(MyInfo.Instance.m_nMissionScore != 0) {
					label1 = BlockNumber_3_1;
					label2 = BlockNumber_3_2;
					label3 = BlockNumber_3_3;

				} else if(MyInfo.Instance.m_nMissionBlockCnt_plate != 0) {
					label1 = BlockNumber_3_1;
					label2 = BlockNumber_3_2;
					label3 = BlockNumber_3_3;

				} else {
					label1 = BlockNumber_2_1;
					label2 = BlockNumber_2_2;

				}
			} else {
				// With no numbered mission, slot 1 stays empty. The box and plate, or box and
				// score, goals go in label2 and label3, which can both come from the same row.
				if(MyInfo.Instance.m_nMissionBlockCnt_plate != 0) {
					if(MyInfo.Instance.m_nMissionScore != 0) {
						label2 = BlockNumber_3_1;
						label3 = BlockNumber_3_3;
					} else {
						label2 = BlockNumber_2_1;
						label3 = BlockNumber_2_2;
					}

				} else {
					label2 = BlockNumber_1_1;

				}
			}
		} else {
			// When there is no box goal, the count of numbered missions and the extra plate or
			// score goals decide the row. Three numbered missions always use the three-slot row.
			if(nMission1 != 0 && nMission2 != 0 && nMission3 != 0) {
				label1 = BlockNumber_3_1;
				label2 = BlockNumber_3_2;
				label3 = BlockNumber_3_3;

			} else if(nMission1 != 0 && nMission2 != 0) {
				if(MyInfo.Instance.m_nMissionScore != 0) {
					label1 = BlockNumber_3_1;
					label2 = BlockNumber_3_2;
					label3 = BlockNumber_3_3;
				} else if(MyInfo.Instance.m_nMissionBlockCnt_plate != 0) {
					label1 = BlockNumber_3_1;
					label2 = BlockNumber_3_2;
					label3 = BlockNumber_3_3;
				} else {
					label1 = BlockNumber_2_1;
					label2 = BlockNumber_2_2;
				}
			} else if(nMission1 != 0) {
				if(MyInfo.Instance.m_nMissionBlockCnt_plate != 0) {
					if(MyInfo.Instance.m_nMissionScore != 0) {
						label1 = BlockNumber_3_1;
						label2 = BlockNumber_3_2;
						label3 = BlockNumber_3_3;

					} else {
						label1 = BlockNumber_2_1;
						label2 = BlockNumber_2_2;
					}
				} else {
					// With a single numbered mission, a score goal alone still takes a second
					// slot. With nothing extra, the one-slot row holds only label1.
					if(MyInfo.Instance.m_nMissionScore != 0) {
						label1 = BlockNumber_2_1;
						label2 = BlockNumber_2_2;
					} else {
						label1 = BlockNumber_1_1;
					}
				}
			} else {
				// With no numbered mission and no box goal, only a plate goal gets a slot, label2
				// on the one-slot row. Otherwise every label stays null.
				if(MyInfo.Instance.m_nMissionBlockCnt_plate != 0) {
					label2 = BlockNumber_1_1;
				}
			}
		}

		// A label component is fetched only for a slot chosen above. Any slot left unchosen keeps
		// a null UILabel, so the branches below must only write to slots that the first phase
		// filled.
		UILabel prtLabel1 = null;
		UILabel prtLabel2 = null;
		UILabel prtLabel3 = null;
		if (null != label1) {
			prtLabel1 = label1.GetComponent<UILabel>();
		}
		if (null != label2) {
			prtLabel2 = label2.GetComponent<UILabel>();
		}
		if (null != label3) {
			prtLabel3 = label3.GetComponent<UILabel>();
		}

		// This phase splits again, first on the box goal and then on score or plate. Its order is
		// not quite the same as the first phase's branches.
		if (MyInfo.Instance.m_nMissionBlockCnt_box != 0) {
			if(MyInfo.Instance.m_nMissionScore != 0)  {
				// 유저 미션 확인
				if(nMission1_Result != 0) {
					// Remaining count is target minus progress. For example, with nMission1Cnt 10
					// and a result of 7, the label reads 3. A result of 10 or more gives 0 or
					// below, which clears the text and marks the mission done.
					int resultNum = nMission1Cnt - nMission1_Result;

					if(resultNum > 0) {
						prtLabel1.text = resultNum.ToString();
					} else {
						prtLabel1.text = string.Empty;

						// The null check on the stored marker keeps the check sprite and the
						// UpdateSound call to one per slot. Without it, every refresh after
						// completion would stack another sprite.
						if(null == m_MissionCheck1) {
							m_MissionCheck1 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
							// The marker becomes a sibling of the label under the same parent. It
							// is then set to local origin and unit scale, so it sits over the slot
							// whatever the parent's transform is.
							m_MissionCheck1.transform.parent = label1.transform.parent;

							m_MissionCheck1.transform.localPosition = new Vector3(0f, 0f, 0f);
							m_MissionCheck1.transform.localScale = new Vector3(1f, 1f, 1f);

							MyInfo.Instance.UpdateSound();

							// Mission id 200 also swaps the visible boss object for its defeated
							// version once the marker is first created.
							if(nMission1 == 200) { // 보스
								// 보스변경
								bossAliveObj.SetActive(false);
								bossDeadObj.SetActive(true);
							}
						}
					}
				}

				Mission m = null;
				// 유저 미션 확인
				m = missionManager.GetMission(MissionType.MBox_);
				// Box remaining is the MyInfo box target minus the MBox_ mission's amount. For
				// example, a target of 12 and an amount of 9 shows 3.
				int resultNum_Box = MyInfo.Instance.m_nMissionBlockCnt_box - m.amount;

				if(resultNum_Box > 0) {
					prtLabel2.text = resultNum_Box.ToString();
				} else {
					prtLabel2.text = string.Empty;

					if(null == m_MissionCheck2) {
						m_MissionCheck2 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
						m_MissionCheck2.transform.parent = label2.transform.parent;

						m_MissionCheck2.transform.localPosition = new Vector3(0f, 0f, 0f);
						m_MissionCheck2.transform.localScale = new Vector3(1f, 1f, 1f);

						MyInfo.Instance.UpdateSound();
					}
				}

				// 유저 미션 확인
				Mission mScore = missionManager.GetMission(MissionType.Score);
				// The score goal never writes text. It only adds a marker once the score target
				// minus the Score mission's amount reaches 0 or below, and only if a third slot
				// was chosen.
				int resultNum_Score = MyInfo.Instance.m_nMissionScore - mScore.amount;

				if(resultNum_Score <= 0 && null != label3) {
					if(null == m_MissionCheck3) {
						m_MissionCheck3 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
						m_MissionCheck3.transform.parent = label3.transform.parent;

						m_MissionCheck3.transform.localPosition = new Vector3(0f, 0f, 0f);
						m_MissionCheck3.transform.localScale = new Vector3(1f, 1f, 1f);

						MyInfo.Instance.UpdateSound();
					}
				}

			} else if(MyInfo.Instance.m_nMissionBlockCnt_plate != 0) {
				// 유저 미션 확인
				if(nMission1_Result != 0) {
					int resultNum = nMission1Cnt - nMission1_Result;
					
					if(resultNum > 0) {
						prtLabel1.text = resultNum.ToString();
					} else {
						prtLabel1.text = string.Empty;
						if(null == m_MissionCheck1) {
							m_MissionCheck1 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
							m_MissionCheck1.transform.parent = label1.transform.parent;
							
							m_MissionCheck1.transform.localPosition = new Vector3(0f, 0f, 0f);
							m_MissionCheck1.transform.localScale = new Vector3(1f, 1f, 1f);
							
							MyInfo.Instance.UpdateSound();

							if(nMission1 == 200) { // 보스
								// 보스변경
								bossAliveObj.SetActive(false);
								bossDeadObj.SetActive(true);
							}
						}
					}
				}

				Mission m = null;
				// 유저 미션 확인
				m = missionManager.GetMission(MissionType.MBox_);
				int resultNum_Box = MyInfo.Instance.m_nMissionBlockCnt_box - m.amount;
				
				if(resultNum_Box > 0) {
					prtLabel2.text = resultNum_Box.ToString();
				} else {
					prtLabel2.text = string.Empty;
					if(null == m_MissionCheck2) {
						m_MissionCheck2 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
						m_MissionCheck2.transform.parent = label2.transform.parent;
						
						m_MissionCheck2.transform.localPosition = new Vector3(0f, 0f, 0f);
						m_MissionCheck2.transform.localScale = new Vector3(1f, 1f, 1f);
						
						MyInfo.Instance.UpdateSound();
					}
				}

				// 유저 미션 확인
				m = missionManager.GetMission(MissionType.MBlock_);
				// The plate goal reuses the box variables. It subtracts the MBlock_ mission's
				// amount from the plate target and shows the result in the third slot.
				resultNum_Box = MyInfo.Instance.m_nMissionBlockCnt_plate - m.amount;
				
				if(resultNum_Box > 0) {
					prtLabel3.text = resultNum_Box.ToString();
				} else {
					prtLabel3.text = string.Empty;
					if(null == m_MissionCheck3) {
						m_MissionCheck3 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
						m_MissionCheck3.transform.parent = label3.transform.parent;
						
						m_MissionCheck3.transform.localPosition = new Vector3(0f, 0f, 0f);
						m_MissionCheck3.transform.localScale = new Vector3(1f, 1f, 1f);
						
						MyInfo.Instance.UpdateSound();
					}
				}
			} else {
				// 유저 미션 확인
				if(nMission1_Result != 0) {
					int resultNum = nMission1Cnt - nMission1_Result;
					
					if(resultNum > 0) {
						prtLabel1.text = resultNum.ToString();
					} else {
						prtLabel1.text = string.Empty;
						if(null == m_MissionCheck1) {
							m_MissionCheck1 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
							m_MissionCheck1.transform.parent = label1.transform.parent;
							
							m_MissionCheck1.transform.localPosition = new Vector3(0f, 0f, 0f);
							m_MissionCheck1.transform.localScale = new Vector3(1f, 1f, 1f);

							MyInfo.Instance.UpdateSound();

							if(nMission1 == 200) { // 보스
								// 보스변경
								bossAliveObj.SetActive(false);
								bossDeadObj.SetActive(true);
							}
						}
					}
				}
				
				// A nonzero nMission2Cnt means the second numbered mission owns slot 2, which
				// pushes the box count to slot 3. Otherwise the box count takes slot 2.
				if(nMission2Cnt != 0) {
					if(nMission2_Result != 0) {
						int resultNum = nMission2Cnt - nMission2_Result;
						
						if(resultNum > 0) {
							prtLabel2.text = resultNum.ToString();
						} else {
							prtLabel2.text = string.Empty;
							if(null == m_MissionCheck2) {
								m_MissionCheck2 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
								m_MissionCheck2.transform.parent = label2.transform.parent;
								
								m_MissionCheck2.transform.localPosition = new Vector3(0f, 0f, 0f);
								m_MissionCheck2.transform.localScale = new Vector3(1f, 1f, 1f);
								
								MyInfo.Instance.UpdateSound();
							}
						}
					}

					Mission m = null;
					// 유저 미션 확인
					m = missionManager.GetMission(MissionType.MBox_);
					int resultNum_Box = MyInfo.Instance.m_nMissionBlockCnt_box - m.amount;
					
					if(resultNum_Box > 0) {
						prtLabel3.text = resultNum_Box.ToString();
					} else {
						prtLabel3.text = string.Empty;
						if(null == m_MissionCheck3) {
							m_MissionCheck3 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
							m_MissionCheck3.transform.parent = label3.transform.parent;
							
							m_MissionCheck3.transform.localPosition = new Vector3(0f, 0f, 0f);
							m_MissionCheck3.transform.localScale = new Vector3(1f, 1f, 1f);
							
							MyInfo.Instance.UpdateSound();
						}
					}
				} else {
					Mission m = null;
					// 유저 미션 확인
					m = missionManager.GetMission(MissionType.MBox_);
					int resultNum_Box = MyInfo.Instance.m_nMissionBlockCnt_box - m.amount;
					
					if(resultNum_Box > 0) {
						prtLabel2.text = resultNum_Box.ToString();
					} else {
						prtLabel2.text = string.Empty;
						if(null == m_MissionCheck2) {
							m_MissionCheck2 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
							m_MissionCheck2.transform.parent = label2.transform.parent;
							
							m_MissionCheck2.transform.localPosition = new Vector3(0f, 0f, 0f);
							m_MissionCheck2.transform.localScale = new Vector3(1f, 1f, 1f);
							
							MyInfo.Instance.UpdateSound();
						}
					}
				}
			}
		} else {
			// 유저 미션 확인
			if(nMission1_Result != 0) {
				int resultNum = nMission1Cnt - nMission1_Result;

				if(resultNum > 0) {
					prtLabel1.text = resultNum.ToString();
				} else {
					prtLabel1.text = string.Empty;
					if(null == m_MissionCheck1) {
						m_MissionCheck1 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
						m_MissionCheck1.transform.parent = label1.transform.parent;
						
						m_MissionCheck1.transform.localPosition = new Vector3(0f, 0f, 0f);
						m_MissionCheck1.transform.localScale = new Vector3(1f, 1f, 1f);
						
						MyInfo.Instance.UpdateSound();

						// Without a box goal, mission ids 200 and 210 both trigger the boss swap
						// when the first mission completes.
						if(nMission1 == 200) { // 보스
							// 보스변경
							bossAliveObj.SetActive(false);
							bossDeadObj.SetActive(true);
						} else if(nMission1 == 210) {
							// 보스변경
							bossAliveObj.SetActive(false);
							bossDeadObj.SetActive(true);
						}
					}
				}
			}
			
			// When no second numbered mission has a target, slot 2 goes to the plate goal if one
			// exists. Any score goal then only marks slot 3. Failing a plate goal, slot 2 shows
			// the score goal's marker.
			if(nMission2Cnt == 0) {
				if(MyInfo.Instance.m_nMissionBlockCnt_plate != 0) {
					Mission m = null;
					// 유저 미션 확인
					m = missionManager.GetMission(MissionType.MBlock_);
					int resultNum = MyInfo.Instance.m_nMissionBlockCnt_plate - m.amount;

					if(resultNum > 0) {
						prtLabel2.text = resultNum.ToString();
					} else {
						prtLabel2.text = string.Empty;
						if(null == m_MissionCheck2) {
							m_MissionCheck2 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
							m_MissionCheck2.transform.parent = label2.transform.parent;
							
							m_MissionCheck2.transform.localPosition = new Vector3(0f, 0f, 0f);
							m_MissionCheck2.transform.localScale = new Vector3(1f, 1f, 1f);
							
							MyInfo.Instance.UpdateSound();
						}
					}

					// 유저 미션 확인
					if(MyInfo.Instance.m_nMissionScore != 0) {
						Mission mScore = missionManager.GetMission(MissionType.Score);
						int resultNum_Score = MyInfo.Instance.m_nMissionScore - mScore.amount;
						if(resultNum_Score <= 0 && null != label3) {
							if(null == m_MissionCheck3) {
								m_MissionCheck3 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
								m_MissionCheck3.transform.parent = label3.transform.parent;
								
								m_MissionCheck3.transform.localPosition = new Vector3(0f, 0f, 0f);
								m_MissionCheck3.transform.localScale = new Vector3(1f, 1f, 1f);
								
								MyInfo.Instance.UpdateSound();
							}
						}
					}
				} else if(MyInfo.Instance.m_nMissionScore != 0) {
					// 유저 미션 확인
					Mission mScore = missionManager.GetMission(MissionType.Score);
					int resultNum_Score = MyInfo.Instance.m_nMissionScore - mScore.amount;
					// The score goal here uses slot 2 only for its marker and never sets the label
					// text.
					if(resultNum_Score <= 0) {
						if(null == m_MissionCheck2) {
							m_MissionCheck2 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
							m_MissionCheck2.transform.parent = label2.transform.parent;

							m_MissionCheck2.transform.localPosition = new Vector3(0f, 0f, 0f);
							m_MissionCheck2.transform.localScale = new Vector3(1f, 1f, 1f);
							
							MyInfo.Instance.UpdateSound();
						}
					}
				}
			} else {
				if(nMission2_Result != 0) {
					int resultNum = nMission2Cnt - nMission2_Result;
					
					if(resultNum > 0) {
						prtLabel2.text = resultNum.ToString();
					} else {
						prtLabel2.text = string.Empty;
						if(null == m_MissionCheck2) {
							m_MissionCheck2 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
							m_MissionCheck2.transform.parent = label2.transform.parent;
							
							m_MissionCheck2.transform.localPosition = new Vector3(0f, 0f, 0f);
							m_MissionCheck2.transform.localScale = new Vector3(1f, 1f, 1f);
							
							MyInfo.Instance.UpdateSound();
						}
					}
				}

				// With no third numbered target, slot 3 shows the plate goal first. It falls back
				// to the score marker only when there is no plate goal.
				if(nMission3Cnt == 0) {
					// 유저 미션 확인
					if(MyInfo.Instance.m_nMissionBlockCnt_plate != 0) {
						Mission m = null;
						// 유저 미션 확인
						m = missionManager.GetMission(MissionType.MBlock_);
						int resultNum = MyInfo.Instance.m_nMissionBlockCnt_plate - m.amount;

						if(resultNum > 0) {
							prtLabel3.text = resultNum.ToString();
						} else {
							prtLabel3.text = string.Empty;
							if(null == m_MissionCheck3) {
								m_MissionCheck3 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
								m_MissionCheck3.transform.parent = label3.transform.parent;
								
								m_MissionCheck3.transform.localPosition = new Vector3(0f, 0f, 0f);
								m_MissionCheck3.transform.localScale = new Vector3(1f, 1f, 1f);
								
								MyInfo.Instance.UpdateSound();
							}
						}
					} else if(MyInfo.Instance.m_nMissionScore != 0) {
						// 유저 미션 확인
						Mission mScore = missionManager.GetMission(MissionType.Score);
						int resultNum_Score = MyInfo.Instance.m_nMissionScore - mScore.amount;
						if(resultNum_Score <= 0) {
							if(null == m_MissionCheck3) {
								m_MissionCheck3 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
								m_MissionCheck3.transform.parent = label3.transform.parent;

								m_MissionCheck3.transform.localPosition = new Vector3(0f, 0f, 0f);
								m_MissionCheck3.transform.localScale = new Vector3(1f, 1f, 1f);
								
								MyInfo.Instance.UpdateSound();
							}
						}
					}
				} else {
					// A third numbered mission follows the same remaining-count rule as the first
					// two, using nMission3Cnt and its GetCheckMission result.
					if(nMission3_Result != 0) {
						int resultNum = nMission3Cnt - nMission3_Result;
						
						if(resultNum > 0) {
							prtLabel3.text = resultNum.ToString();
						} else {
							prtLabel3.text = string.Empty;
							if(null == m_MissionCheck3) {
								m_MissionCheck3 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Sprite (MissioinCheck)"));
								m_MissionCheck3.transform.parent = label3.transform.parent;
								
								m_MissionCheck3.transform.localPosition = new Vector3(0f, 0f, 0f);
								m_MissionCheck3.transform.localScale = new Vector3(1f, 1f, 1f);
								
								MyInfo.Instance.UpdateSound();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the mission icons. It clears the old ones first, then calls UpdateMissionIcon once
	/// with a layout code from 1 to 11 and all mission ids and targets. If there is no box goal, no
	/// numbered mission and no plate goal, it calls nothing, so the panel stays empty.
	/// </summary>
	private void UpdateMission() {
		// 초기화
		InitMissionIcon();

		// This only records whether a score goal exists. The score target itself is not passed on.
		bool bScore = false;
		if(MyInfo.Instance.m_nMissionScore != 0) {
			bScore = true;
		}

		// For example, a box goal, nMission1 set, nMission2 zero and a plate goal give code 7. The
		// same case without a plate goal gives code 2.
		if(MyInfo.Instance.m_nMissionBlockCnt_box != 0) {
			// 박스 깨기
			if(nMission1 != 0 && nMission2 != 0) {
				UpdateMissionIcon(3, nMission1, nMission2, nMission3, nMission1Cnt, nMission2Cnt, nMission3Cnt, bScore);
			} else if(nMission1 != 0) {
				if(MyInfo.Instance.m_nMissionBlockCnt_plate != 0) {
					UpdateMissionIcon(7, nMission1, nMission2, nMission3, nMission1Cnt, nMission2Cnt, nMission3Cnt, bScore);
				} else {
					UpdateMissionIcon(2, nMission1, nMission2, nMission3, nMission1Cnt, nMission2Cnt, nMission3Cnt, bScore);
				}
			} else {
				if(MyInfo.Instance.m_nMissionBlockCnt_plate != 0) {
					UpdateMissionIcon(8, nMission1, nMission2, nMission3, nMission1Cnt, nMission2Cnt, nMission3Cnt, bScore);
				} else {
					UpdateMissionIcon(1, nMission1, nMission2, nMission3, nMission1Cnt, nMission2Cnt, nMission3Cnt, bScore);
				}
			}
		} else {
			if(nMission1 != 0 && nMission2 != 0 && nMission3 != 0) {
				UpdateMissionIcon(6, nMission1, nMission2, nMission3, nMission1Cnt, nMission2Cnt, nMission3Cnt, bScore);
			} else if(nMission1 != 0 && nMission2 != 0) {
				if(MyInfo.Instance.m_nMissionBlockCnt_plate != 0) {
					UpdateMissionIcon(9, nMission1, nMission2, nMission3, nMission1Cnt, nMission2Cnt, nMission3Cnt, bScore);
				} else {
					UpdateMissionIcon(5, nMission1, nMission2, nMission3, nMission1Cnt, nMission2Cnt, nMission3Cnt, bScore);
				}
			} else if(nMission1 != 0) {
				if(MyInfo.Instance.m_nMissionBlockCnt_plate != 0) {
					UpdateMissionIcon(10, nMission1, nMission2, nMission3, nMission1Cnt, nMission2Cnt, nMission3Cnt, bScore);
				} else {
					UpdateMissionIcon(4, nMission1, nMission2, nMission3, nMission1Cnt, nMission2Cnt, nMission3Cnt, bScore);
				}
			} else {
				if(MyInfo.Instance.m_nMissionBlockCnt_plate != 0) {
					UpdateMissionIcon(11, nMission1, nMission2, nMission3, nMission1Cnt, nMission2Cnt, nMission3Cnt, bScore);
				}
			}
		}
	}

	/// <summary>
	/// Destroys every non-null GameObject in missionlist. Null entries are skipped, so an empty or
	/// partly destroyed list is handled.
	/// </summary>
	private void InitMissionIcon() {
		for(int i = 0; i < missionlist.Count; i++) {
			if(null != missionlist[i]) {
				Destroy(missionlist[i]);
			}
		}
		
		// Clearing after the loop drops the references to the destroyed objects. This leaves the
		// list empty for the icons built next, even though Unity finishes Destroy only at the end
		// of the frame.
		missionlist.Clear();
	}
}
