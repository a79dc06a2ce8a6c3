/*
 * Builds the mission goal icons shown for a stage. From a layout code nType, up to three mission
 * ids with target counts and an isScore flag, UpdateMissionIcon loads prefabs from Resources and
 * places them under scene slots found by name, "Mission Icon-N-k" and "Icon-N-k", where N is the
 * slot count, and writes the target numbers into the matching labels. When the first mission id is
 * 200, a suffix taken from the shared boss turn counters picks variant prefabs, and the visible
 * and hidden instances of that pair are kept in bossAliveObj and bossDeadObj. Instances placed
 * under "Mission Icon" slots go into missionlist; those under "Icon" slots do not. Every path ends
 * with MyInfo.Instance.UpdateSound().
 */
using UnityEngine;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// nType selects both the slot set (one, two or three slots) and what fills each slot: a
	/// mission prefab from an id, a Box or Dish prefab, or the Mission-Score prefab. isScore is
	/// only read for types 2, 4, 5, 8 and 10, and it moves the layout to one more slot. nMission3
	/// and nMission3Cnt are only read for type 6. An nType outside 1 to 11 places nothing. Nothing
	/// here removes earlier children or clears missionlist, so a second call adds new instances
	/// next to the ones already there.
	/// </summary>
	private void UpdateMissionIcon(int nType, int nMission1, int nMission2, int nMission3,  int nMission1Cnt, int nMission2Cnt, int nMission3Cnt, bool isScore)
	{
		// The suffix is appended to prefab paths only where nMission1 is 200. Trace:
		// m_nBoss1MoveTurn 0 and m_nBoss1AttackTurn 8 give "-mister", so the hidden prefab path
		// becomes "Prefabs/Mission/Mission-203-mister".
		string bossTurnStr = string.Empty;

		// The move turn check comes first. Any m_nBoss1MoveTurn of 1 or more yields "-ninja"
		// whatever the attack turn is, so the attack turn ranges below only matter while the move
		// turn is 0 or below.
		if(1 <= m_nBoss1MoveTurn)
		{
			bossTurnStr = "-ninja";
		}
		else if(0 <= m_nBoss1AttackTurn && 3 >= m_nBoss1AttackTurn)
		{
			// Attack turns 0 to 3 inclusive select "-girl". For example, move turn 0 and attack
			// turn 2 lead to the visible prefab path "Prefabs/Mission/Mission-202-girl".
			bossTurnStr = "-girl";
		}
		else if(4 <= m_nBoss1AttackTurn && 6 >= m_nBoss1AttackTurn)
		{
			// Attack turns 4 to 6 leave the suffix empty, so the plain paths such as
			// "Prefabs/Mission/Mission-202" are used. The same happens when the attack turn is
			// negative, because none of the branches match and the initial empty string stays.
			bossTurnStr = string.Empty;
		}
		else if(7 <= m_nBoss1AttackTurn)
		{
			// Attack turns of 7 or more select "-mister". The ranges 0-3, 4-6 and 7 and up cover
			// every non-negative attack turn, with no overlap.
			bossTurnStr = "-mister";
		}

		// Type 1 uses the single-slot set: one Box in "Mission Icon-1-1" and one Box in
		// "Icon-1-0". Both labels show the box count from MyInfo rather than any mission count
		// parameter.
		if (1 == nType)
		{
			// GameObject.Find only returns active objects with this exact name. If the slot is
			// missing or inactive it returns null, and the transform access below throws.
			GameObject mission1_1 = GameObject.Find("Mission Icon-1-1");
			GameObject box_obj = null;
			string sPrefabName_1 = null;

			sPrefabName_1 = "Prefabs/Mission/Box";
			// Resources.Load resolves the path inside a Resources folder and returns null when no
			// asset matches. Instantiate then throws on the null argument, so every prefab path
			// built in this method must exist.
			box_obj = (GameObject)Instantiate(Resources.Load(sPrefabName_1));

			// Assigning transform.parent keeps the world position, so the next two assignments
			// reset position and scale in the slot's own space. Without the scale reset the child
			// would inherit a compensating scale.
			box_obj.transform.parent = mission1_1.transform;
			// The child's local offset is set equal to the slot's own local offset within its
			// parent, not to zero. The "Icon-N-k" slots elsewhere use a zero offset instead.
			box_obj.transform.localPosition = mission1_1.transform.localPosition;
			box_obj.transform.localScale = new Vector3(1, 1, 1);

			// BlockNumber_1_1 is a field holding the count label of the first "Mission Icon" slot.
			// The code casts the component straight to UILabel, so the field must hold an object
			// with a UILabel, or the text assignment throws.
			GameObject Blocknumber_mission_1_1 = BlockNumber_1_1;
			UILabel label_1 = (UILabel)Blocknumber_mission_1_1.GetComponent(typeof(UILabel));
			label_1.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();

			// Only instances under "Mission Icon" slots are appended to missionlist; the copy
			// under "Icon-1-0" below is not.
			missionlist.Add(box_obj);

			GameObject mission_icon1_0 = GameObject.Find("Icon-1-0");
			GameObject obj_1_0 = null;

			sPrefabName_1 = "Prefabs/Mission/Box";
			obj_1_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_1));
			// Here the "Icon" copy is attached through UnityGoExtensions.SetParent, while most
			// other branches set parent, position and scale directly.
			UnityGoExtensions.SetParent(obj_1_0, mission_icon1_0);

			// The labels of the "Icon" slot set are looked up by name on every call, unlike the
			// "Mission Icon" labels, which come from BlockNumber fields.
			GameObject Missionnumber_mission_1_0 = GameObject.Find("Label (Mission)-1-0");
			UILabel label_1_0 = (UILabel)Missionnumber_mission_1_0.GetComponent(typeof(UILabel));
			label_1_0.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();

		}
		else if (2 == nType)
		{
			// With isScore the layout uses three slots: first mission, Box, then the Mission-Score
			// prefab. Without it, the layout uses two slots: first mission and Box.
			if(isScore)
			{
				// bossDieSprite holds the path of the instance that stays visible. Only in the 200
				// case is a second, hidden instance created in the same slot.
				GameObject mission3_1 = GameObject.Find("Mission Icon-3-1");
				GameObject box_obj3 = null;
				string bossDieSprite = string.Empty;
				// For id 200 two prefabs share slot 3-1: id 203 with the suffix, hidden, and id
				// 202 with the suffix, shown. In this branch 202 is always used, whatever
				// nMission2 is.
				if (200 == nMission1)
				{
					// bossTurnStr is concatenated into the format string before formatting.
					// Example: "-ninja" gives "Prefabs/Mission/Mission-{0}-ninja", then
					// "Prefabs/Mission/Mission-202-ninja".
					bossDieSprite = string.Format("Prefabs/Mission/Mission-{0}"+bossTurnStr, 202);
					string sPrefabName_3 = string.Format("Prefabs/Mission/Mission-{0}"+bossTurnStr, 203);
					box_obj3 = (GameObject)Instantiate(Resources.Load(sPrefabName_3));

					box_obj3.transform.parent = mission3_1.transform;
					box_obj3.transform.localPosition = mission3_1.transform.localPosition;
					box_obj3.transform.localScale = new Vector3(1, 1, 1);

					// The 203 instance starts inactive, so only one of the pair is visible. It is
					// still added to missionlist so it is tracked with the other slot children.
					box_obj3.SetActive(false);

					missionlist.Add(box_obj3);
				}
				else
				{
					// The N0 format writes the id with no decimals. For 150 it gives
					// "Prefabs/Mission/Mission-150". For ids of 1000 or more it inserts the
					// current culture's group separator, for example "1,000" under en-US.
					bossDieSprite = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}

				// This is the visible instance for either case: id 202 with suffix for 200, or the
				// plain id prefab otherwise.
				GameObject box_obj3_1 = (GameObject)Instantiate(Resources.Load(bossDieSprite));
				Animation ani = box_obj3_1.GetComponent<Animation>();
				// GetComponent returns null when the prefab has no Animation. The guard skips
				// enabling in that case, so prefabs without an Animation component still work.
				if (null != ani)
				{
					ani.enabled = true;
				}

				box_obj3_1.transform.parent = mission3_1.transform;
				box_obj3_1.transform.localPosition = mission3_1.transform.localPosition;
				box_obj3_1.transform.localScale = new Vector3(1, 1, 1);

				// The pair is only recorded for id 200. For other ids bossAliveObj and bossDeadObj
				// are not touched, so they keep whatever value they had before this call.
				if (200 == nMission1)
				{
					bossAliveObj = box_obj3_1;
					bossDeadObj = box_obj3;
				}

					
				// The first slot shows nMission1Cnt. The Box slot below shows the box count from
				// MyInfo instead.
				GameObject Blocknumber_mission_3_1 = BlockNumber_3_1;
				UILabel label_3_1 = (UILabel)Blocknumber_mission_3_1.GetComponent(typeof(UILabel));
				label_3_1.text = nMission1Cnt.ToString();

				missionlist.Add(box_obj3_1);

				// The second slot always gets a Box, labelled with
				// MyInfo.Instance.m_nMissionBlockCnt_box.
				GameObject mission3_2 = GameObject.Find("Mission Icon-3-2");
				GameObject box_obj3_2 = null;
				box_obj3_2 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Box"));

				box_obj3_2.transform.parent = mission3_2.transform;
				box_obj3_2.transform.localPosition = mission3_2.transform.localPosition;
				box_obj3_2.transform.localScale = new Vector3(1, 1, 1);

				missionlist.Add(box_obj3_2);


				GameObject Blocknumber_mission_3_2 = BlockNumber_3_2;
				UILabel label_3_2 = (UILabel)Blocknumber_mission_3_2.GetComponent(typeof(UILabel));
				label_3_2.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();


				GameObject mission3_3 = GameObject.Find("Mission Icon-3-3");

				// The score slot uses one shared Mission-Score prefab for every type that sets
				// isScore.
				string sPrefabName_3_score = "Prefabs/Mission/Mission-Score";
				GameObject box_obj3_3_score = (GameObject)Instantiate(Resources.Load(sPrefabName_3_score));

				// If the prefab has no ScoreMission component, both the text and the label offset
				// are skipped and the prefab shows whatever it holds by default.
				ScoreMission scoreCombocomp = box_obj3_3_score.GetComponent<ScoreMission>();
				if (scoreCombocomp != null)
				{
					scoreCombocomp.scoretext.text = MyInfo.Instance.m_nMissionScore.ToString();
					// The score text is moved 30 units down in its parent's local space, so it
					// sits below the icon rather than on it.
					scoreCombocomp.scoretext.gameObject.transform.localPosition = new Vector3(0f, -30f, 0f);
				}

				box_obj3_3_score.transform.parent = mission3_3.transform;
				box_obj3_3_score.transform.localPosition = mission3_3.transform.localPosition;
				box_obj3_3_score.transform.localScale = new Vector3(1, 1, 1);

				missionlist.Add(box_obj3_3_score);

				// The "Icon" copy of the first mission uses id 200 itself plus the suffix, not 202
				// or 203. Example: suffix "-girl" gives "Prefabs/Mission/Mission-200-girl".
				GameObject mission_icon3_0 = GameObject.Find("Icon-3-0");
				string sPrefabName_3_0 = null;
				if (200 == nMission1)
				{
					sPrefabName_3_0 = string.Format("Prefabs/Mission/Mission-{0}"+bossTurnStr, nMission1);
				}
				else
				{
					// The plain path here uses {0} rather than {0:N0}. The two differ only for ids
					// of 1000 or more, where N0 adds group separators.
					sPrefabName_3_0 = string.Format("Prefabs/Mission/Mission-{0}", nMission1);
				}
				GameObject obj_3_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_0));
				obj_3_0.transform.parent = mission_icon3_0.transform;
				// "Icon" slot children sit at zero offset under their slot, unlike the "Mission
				// Icon" children above.
				obj_3_0.transform.localPosition = new Vector3(0, 0, 0);
				obj_3_0.transform.localScale = new Vector3(1, 1, 1);

				GameObject Missionnumber_mission_3_0 = GameObject.Find("Label (Mission)-3-0");
				UILabel label_3_0 = (UILabel)Missionnumber_mission_3_0.GetComponent(typeof(UILabel));
				// The "Icon" labels repeat the same counts as the "Mission Icon" labels:
				// nMission1Cnt here and the box count next.
				label_3_0.text = nMission1Cnt.ToString();

				GameObject mission_icon3_1 = GameObject.Find("Icon-3-1");
				GameObject obj_3_1 = null;
				
				sPrefabName_3_0 = "Prefabs/Mission/Box";
				obj_3_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_0));
				obj_3_1.transform.parent = mission_icon3_1.transform;
				obj_3_1.transform.localPosition = new Vector3(0, 0, 0);
				obj_3_1.transform.localScale = new Vector3(1, 1, 1);

				GameObject Missionnumber_mission_3_1 = GameObject.Find("Label (Mission)-3-1");
				UILabel label_3_1_1 = (UILabel)Missionnumber_mission_3_1.GetComponent(typeof(UILabel));
				label_3_1_1.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();

				// The third "Icon" slot gets its own Mission-Score instance. It is set up the same
				// way as the one above but is not added to missionlist.
				GameObject mission_icon3_2 = GameObject.Find("Icon-3-2");
				string sPrefabName_3_2_score = "Prefabs/Mission/Mission-Score";
				GameObject obj_3_2_score = (GameObject)Instantiate(Resources.Load(sPrefabName_3_2_score));

				ScoreMission scoreCombocomp3 = obj_3_2_score.GetComponent<ScoreMission>();
				if (scoreCombocomp3 != null)
				{
					scoreCombocomp3.scoretext.text = MyInfo.Instance.m_nMissionScore.ToString();
					scoreCombocomp3.scoretext.gameObject.transform.localPosition = new Vector3(0f, -30f, 0f);
				}

				obj_3_2_score.transform.parent = mission_icon3_2.transform;
				obj_3_2_score.transform.localPosition = new Vector3(0, 0, 0);
				obj_3_2_score.transform.localScale = new Vector3(1, 1, 1);
			}
			else
			{
				// The two-slot version of type 2 fills "Mission Icon-2-1" with the first mission
				// and "Mission Icon-2-2" with a Box. The "Icon-2-0" and "Icon-2-1" slots get
				// matching copies.
				GameObject mission2_1 = GameObject.Find("Mission Icon-2-1");
				GameObject box_obj2 = null;
				string bossDieSprite = string.Empty;
				// Like the score layout, the 200 case always chooses 202 for the visible instance
				// and 203 for the hidden one, independent of nMission2.
				if (200 == nMission1)
				{
					bossDieSprite = string.Format("Prefabs/Mission/Mission-{0}"+bossTurnStr, 202);
					string sPrefabName_2 = string.Format("Prefabs/Mission/Mission-{0}"+bossTurnStr, 203);
					box_obj2 = (GameObject)Instantiate(Resources.Load(sPrefabName_2));

					box_obj2.transform.parent = mission2_1.transform;
					box_obj2.transform.localPosition = mission2_1.transform.localPosition;
					box_obj2.transform.localScale = new Vector3(1, 1, 1);

					// Hidden from the start. The instance is reachable later through bossDeadObj
					// as well as missionlist.
					box_obj2.SetActive(false);

					missionlist.Add(box_obj2);
				}
				else
				{
					bossDieSprite = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}

				// The visible instance is loaded after the hidden one, so in the slot's child
				// order it comes second.
				GameObject box_obj2_1 = (GameObject)Instantiate(Resources.Load(bossDieSprite));
				Animation ani1 = box_obj2_1.GetComponent<Animation>();
				if (null != ani1)
				{
					ani1.enabled = true;
				}
				box_obj2_1.transform.parent = mission2_1.transform;
				box_obj2_1.transform.localPosition = mission2_1.transform.localPosition;
				box_obj2_1.transform.localScale = new Vector3(1, 1, 1);

				// The pair assignment happens after both instances are parented, so both fields
				// refer to instances already placed in the slot.
				if (200 == nMission1)
				{
					bossAliveObj = box_obj2_1;
					bossDeadObj = box_obj2;
				}
				GameObject Blocknumber_mission_2_1 = BlockNumber_2_1;
				UILabel label_2_1 = (UILabel)Blocknumber_mission_2_1.GetComponent(typeof(UILabel));
				// BlockNumber_2_1 is the first count label of the two-slot set. It receives
				// nMission1Cnt regardless of which prefab was chosen.
				label_2_1.text = nMission1Cnt.ToString();

				missionlist.Add(box_obj2_1);

				GameObject mission2_2 = GameObject.Find("Mission Icon-2-2");
				GameObject box_obj2_2 = null;
				box_obj2_2 = (GameObject)Instantiate(Resources.Load("Prefabs/Mission/Box"));

				box_obj2_2.transform.parent = mission2_2.transform;
				box_obj2_2.transform.localPosition = mission2_2.transform.localPosition;
				box_obj2_2.transform.localScale = new Vector3(1, 1, 1);

				GameObject Blocknumber_mission_2_2 = BlockNumber_2_2;
				UILabel label_2_2 = (UILabel)Blocknumber_mission_2_2.GetComponent(typeof(UILabel));
				// The Box count comes from MyInfo, not from nMission2Cnt, which this type never
				// reads.
				label_2_2.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();

				missionlist.Add(box_obj2_2);

				GameObject mission_icon2_0 = GameObject.Find("Icon-2-0");
				string sPrefabName_2_0 = null;
				if (200 == nMission1)
				{
					// For id 200 the "Icon" copy uses the 200 prefab with the current suffix,
					// matching the score branch.
					sPrefabName_2_0 = string.Format("Prefabs/Mission/Mission-{0}"+bossTurnStr, nMission1);
				}
				else
				{
					sPrefabName_2_0 = string.Format("Prefabs/Mission/Mission-{0}", nMission1);
				}

				GameObject obj_2_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_2_0));
				obj_2_0.transform.parent = mission_icon2_0.transform;
				obj_2_0.transform.localPosition = new Vector3(0, 0, 0);
				obj_2_0.transform.localScale = new Vector3(1, 1, 1);

				GameObject Missionnumber_mission_2_0 = GameObject.Find("Label (Mission)-2-0");
				UILabel label2_0 = (UILabel)Missionnumber_mission_2_0.GetComponent(typeof(UILabel));
				label2_0.text = nMission1Cnt.ToString();

				GameObject mission_icon2_1 = GameObject.Find("Icon-2-1");
				GameObject obj_2_1 = null;
				string sPrefabName_2_1 = "Prefabs/Mission/Box";
				obj_2_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_2_1));
				obj_2_1.transform.parent = mission_icon2_1.transform;
				obj_2_1.transform.localPosition = new Vector3(0, 0, 0);
				obj_2_1.transform.localScale = new Vector3(1, 1, 1);

				GameObject Missionnumber_mission_2_1 = GameObject.Find("Label (Mission)-2-1");
				UILabel label2_1 = (UILabel)Missionnumber_mission_2_1.GetComponent(typeof(UILabel));
				// The last "Icon" label shows the box count again, mirroring the "Mission
				// Icon-2-2" label.
				label2_1.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();
			}
		}
		else if (3 == nType)
		{
			// Type 3 fills three slots: first mission, second mission from nMission2, then a Box.
			// isScore is not read here.
			GameObject mission_1 = GameObject.Find("Mission Icon-3-1");
			GameObject obj_3_1 = null;
			string sPrefabName = string.Empty;
			if (200 == nMission1)
			{
				// For id 200 the visible prefab depends on nMission2. Any of 300, 301, 400, 401 or
				// 402 selects 202; any other value selects 201. Example: nMission2 301 with empty
				// suffix gives "Prefabs/Mission/Mission-202", and 500 gives "Mission-201".
				if (300 == nMission2 || 301 == nMission2 || 400 == nMission2 || 401 == nMission2 || 402 == nMission2 )
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 202);

				}
				else
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 201);
				}
					
				// The hidden instance is always id 203 with the suffix, whichever visible id was
				// chosen.
				string sPrefabName_3 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 203);
				obj_3_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_3));

				obj_3_1.transform.parent = mission_1.transform;
				obj_3_1.transform.localPosition = mission_1.transform.localPosition;
				obj_3_1.transform.localScale = new Vector3(1, 1, 1);

				// Deactivated right after placement so that only the visible instance of the pair
				// renders.
				obj_3_1.SetActive(false);

				missionlist.Add(obj_3_1);
			}
			else
			{
				sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
			}

			// sPrefabName was set by one of the branches above. For ids other than 200 it is the
			// plain id path without a suffix.
			GameObject obj_3_1_1 = (GameObject)Instantiate(Resources.Load(sPrefabName));
			Animation ani_1 = obj_3_1_1.GetComponent<Animation>();
			if (null != ani_1)
			{
				ani_1.enabled = true;
			}
			obj_3_1_1.transform.parent = mission_1.transform;
			obj_3_1_1.transform.localPosition = mission_1.transform.localPosition;
			obj_3_1_1.transform.localScale = new Vector3(1, 1, 1);

			// In this branch the visible instance is added to missionlist before the pair fields
			// are set. The order has no effect, since both refer to the same object.
			missionlist.Add(obj_3_1_1);

			if (200 == nMission1)
			{
				bossAliveObj = obj_3_1_1;
				bossDeadObj = obj_3_1;
			}
			GameObject Blocknumber_mission_3_1 = BlockNumber_3_1;
			UILabel label_3_1 = (UILabel)Blocknumber_mission_3_1.GetComponent(typeof(UILabel));
			label_3_1.text = nMission1Cnt.ToString();

			GameObject mission3_2 = GameObject.Find("Mission Icon-3-2");
			// The second mission never gets the boss suffix or the hidden pair, even if nMission2
			// were 200. Its path is always the plain id form.
			string sPrefabName_1_2 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission2);
			GameObject obj_3_2 = (GameObject)Instantiate(Resources.Load(sPrefabName_1_2));

			// Second-slot prefabs may carry an Animation too. It is enabled under the same null
			// guard as the first slot.
			Animation ani_2 = obj_3_2.GetComponent<Animation>();
			if (null != ani_2)
			{
				ani_2.enabled = true;
			}
			obj_3_2.transform.parent = mission3_2.transform;
			obj_3_2.transform.localPosition = mission3_2.transform.localPosition;
			obj_3_2.transform.localScale = new Vector3(1, 1, 1);

			missionlist.Add(obj_3_2);
			GameObject Blocknumber_mission_3_2 = BlockNumber_3_2;
			UILabel label_3_2 = (UILabel)Blocknumber_mission_3_2.GetComponent(typeof(UILabel));
			// The second slot shows nMission2Cnt. This is the first type that reads the second
			// mission's count.
			label_3_2.text = nMission2Cnt.ToString();

			GameObject mission3_3 = GameObject.Find("Mission Icon-3-3");
			GameObject obj_3_3 = null;
			// The third slot is a Box and shows the box count from MyInfo.
			string sPrefabName_3_0 = "Prefabs/Mission/Box";
			obj_3_3 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_0));

			obj_3_3.transform.parent = mission3_3.transform;
			obj_3_3.transform.localPosition = mission3_3.transform.localPosition;
			obj_3_3.transform.localScale = new Vector3(1, 1, 1);

			missionlist.Add(obj_3_3);
			GameObject Blocknumber_mission_3_3 = BlockNumber_3_3;
			UILabel label_3_3 = (UILabel)Blocknumber_mission_3_3.GetComponent(typeof(UILabel));
			label_3_3.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();


			GameObject mission_icon3_0 = GameObject.Find("Icon-3-0");
			string sPrefabName_3_0_0 = string.Empty;
			if (200 == nMission1)
			{
				// "Icon-3-0" mirrors the first slot, using 200 plus suffix for id 200 and the
				// plain id otherwise.
				sPrefabName_3_0_0 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, nMission1);
			}
			else
			{
				sPrefabName_3_0_0 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
			}

			GameObject obj_3_0_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_0_0));
			UnityGoExtensions.SetParent(obj_3_0_0, mission_icon3_0);

			GameObject Missionnumber_mission_3_0 = GameObject.Find("Label (Mission)-3-0");
			UILabel label_3_0_1 = (UILabel)Missionnumber_mission_3_0.GetComponent(typeof(UILabel));
			label_3_0_1.text = nMission1Cnt.ToString();

			GameObject mission_icon3_1 = GameObject.Find("Icon-3-1");
			string sPrefabName_3_1 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission2);
			GameObject obj_3_1_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_1));
			// The "Icon" copy of the second mission is not animated. Only instances under "Mission
			// Icon" slots get their Animation enabled.
			UnityGoExtensions.SetParent(obj_3_1_0, mission_icon3_1);

			GameObject Missionnumber_mission_3_1 = GameObject.Find("Label (Mission)-3-1");
			UILabel label_3_1_2 = (UILabel)Missionnumber_mission_3_1.GetComponent(typeof(UILabel));
			label_3_1_2.text = nMission2Cnt.ToString();

			GameObject mission_icon3_2 = GameObject.Find("Icon-3-2");

			GameObject obj_3_2_0 = null;
			string sPrefabName_3_2 = "Prefabs/Mission/Box";
			obj_3_2_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_2));
			UnityGoExtensions.SetParent(obj_3_2_0, mission_icon3_2);

			GameObject Missionnumber_mission_3_2 = GameObject.Find("Label (Mission)-3-2");
			UILabel label_3_2_2 = (UILabel)Missionnumber_mission_3_2.GetComponent(typeof(UILabel));
			// The Box count appears in both slot sets, so a change to m_nMissionBlockCnt_box after
			// this call is not reflected until the labels are written again.
			label_3_2_2.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();

		}
		else if (4 == nType)
		{
			// Type 4 with isScore uses two slots: first mission and Mission-Score. Without isScore
			// it uses the single-slot set with only the first mission.
			if(isScore)
			{
				GameObject mission2_1 = GameObject.Find("Mission Icon-2-1");
				GameObject obj_2_1 = null;
				string sPrefabName = string.Empty;
				if (200 == nMission1)
				{
					// In the score layout the 200 case always uses 202 for the visible instance,
					// regardless of nMission2.
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 202);
					string sPrefabName_2 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 203);
					obj_2_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_2));

					obj_2_1.transform.parent = mission2_1.transform;
					obj_2_1.transform.localPosition = mission2_1.transform.localPosition;
					obj_2_1.transform.localScale = new Vector3(1, 1, 1);

					obj_2_1.SetActive(false);

					missionlist.Add(obj_2_1);
				}
				else
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}

				GameObject obj_2_1_1 = (GameObject)Instantiate(Resources.Load(sPrefabName));
				Animation ani_1 = obj_2_1_1.GetComponent<Animation>();
				if (null != ani_1)
				{
					ani_1.enabled = true;
				}
				obj_2_1_1.transform.parent = mission2_1.transform;
				obj_2_1_1.transform.localPosition = mission2_1.transform.localPosition;
				obj_2_1_1.transform.localScale = new Vector3(1, 1, 1);

				missionlist.Add(obj_2_1_1);

				if (200 == nMission1)
				{
					bossAliveObj = obj_2_1_1;
					bossDeadObj = obj_2_1;
				}

				GameObject Blocknumber_mission_2_1 = BlockNumber_2_1;
				UILabel label_2_1 = (UILabel)Blocknumber_mission_2_1.GetComponent(typeof(UILabel));
				label_2_1.text = nMission1Cnt.ToString();

				// The second slot holds only the score prefab. Its label field BlockNumber_2_2 is
				// not written in this branch.
				GameObject mission2_2 = GameObject.Find("Mission Icon-2-2");

				string sPrefabName_2_2_score = "Prefabs/Mission/Mission-Score";
				GameObject obj_2_2_score = (GameObject)Instantiate(Resources.Load(sPrefabName_2_2_score));

				ScoreMission scoreCombocomp = obj_2_2_score.GetComponent<ScoreMission>();
				if (scoreCombocomp != null)
				{
					scoreCombocomp.scoretext.text = MyInfo.Instance.m_nMissionScore.ToString();
					scoreCombocomp.scoretext.gameObject.transform.localPosition = new Vector3(0f, -30f, 0f);
				}

				obj_2_2_score.transform.parent = mission2_2.transform;
				obj_2_2_score.transform.localPosition = mission2_2.transform.localPosition;
				obj_2_2_score.transform.localScale = new Vector3(1, 1, 1);

				missionlist.Add(obj_2_2_score);

				GameObject mission_icon2_0 = GameObject.Find("Icon-2-0");
				string sPrefabName_2_0 = string.Empty;
				if (200 == nMission1)
				{
					// Same "Icon" rule as elsewhere: id 200 adds the suffix to the 200 prefab
					// path, other ids use the plain path.
					sPrefabName_2_0 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, nMission1);
				}
				else
				{
					sPrefabName_2_0 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}
				GameObject obj_2_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_2_0));
				obj_2_0.transform.parent = mission_icon2_0.transform;
				obj_2_0.transform.localPosition = new Vector3(0, 0, 0);
				obj_2_0.transform.localScale = new Vector3(1, 1, 1);

				GameObject Missionnumber_mission_2_0 = GameObject.Find("Label (Mission)-2-0");
				UILabel label_2_0 = (UILabel)Missionnumber_mission_2_0.GetComponent(typeof(UILabel));
				label_2_0.text = nMission1Cnt.ToString();

				GameObject mission_icon2_1 = GameObject.Find("Icon-2-1");
				string sPrefabName_2_1_score = "Prefabs/Mission/Mission-Score";
				GameObject obj_2_1_score = (GameObject)Instantiate(Resources.Load(sPrefabName_2_1_score));

				ScoreMission scoreCombocomp2 = obj_2_1_score.GetComponent<ScoreMission>();
				if (scoreCombocomp2 != null)
				{
					scoreCombocomp2.scoretext.text = MyInfo.Instance.m_nMissionScore.ToString();
					scoreCombocomp2.scoretext.gameObject.transform.localPosition = new Vector3(0f, -30f, 0f);
				}

				obj_2_1_score.transform.parent = mission_icon2_1.transform;
				obj_2_1_score.transform.localPosition = new Vector3(0, 0, 0);
				// Zero offset under "Icon-2-1", matching the other "Icon" slot children.
				obj_2_1_score.transform.localScale = new Vector3(1, 1, 1);
			}
			else
			{
				// Without isScore, type 4 is the only layout that handles id 210 separately. Id
				// 200 always uses 201 as the visible prefab here.
				GameObject mission1_1 = GameObject.Find("Mission Icon-1-1");
				GameObject obj_1_1 = null;
				string sPrefabName = string.Empty;
				if (200 == nMission1)
				{
					// The single-slot layout uses 201 for the 200 case, not 202, and does not look
					// at nMission2.
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 201);
					string sPrefabName_1 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 203);
					obj_1_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_1));

					obj_1_1.transform.parent = mission1_1.transform;
					obj_1_1.transform.localPosition = mission1_1.transform.localPosition;
					obj_1_1.transform.localScale = new Vector3(1, 1, 1);

					obj_1_1.SetActive(false);

					missionlist.Add(obj_1_1);
				}
				else if (210 == nMission1)
				{
					// For id 210 the path comes from StageResourcesLoader using the current stage,
					// a name pattern with two placeholders and a default path. Only the result is
					// used here.
					sPrefabName = Loader.StageResourcesLoader.Instance.GetBigBossResourceName(MyInfo.Instance.m_nStage, "Prefabs/Mission/Mission-BB-{0}{1}", "Prefabs/Mission/Mission-BB-1A");
					// An empty result falls back to "Prefabs/Mission/Mission-BB-1A", so the
					// visible instance always has a path to load.
					if (sPrefabName.Equals(string.Empty))
					{
						sPrefabName = "Prefabs/Mission/Mission-BB-1A";
					}

					// The hidden instance uses the chosen path plus "-die". With the fallback it
					// becomes "Prefabs/Mission/Mission-BB-1A-die". That asset must exist for every
					// path the loader can return.
					string sPrefabName_1 = string.Format(sPrefabName + "-die");
					obj_1_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_1));

					obj_1_1.transform.parent = mission1_1.transform;
					obj_1_1.transform.localPosition = mission1_1.transform.localPosition;
					obj_1_1.transform.localScale = new Vector3(1, 1, 1);

					// Hidden from the start, like the 203 instance in the 200 case. The two form
					// the same kind of pair.
					obj_1_1.SetActive(false);

					missionlist.Add(obj_1_1);
				}
				else
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}

				// For 210 this loads the loader's path or the fallback. For other ids other than
				// 200 it loads the plain id prefab.
				GameObject obj_1_1_1 = (GameObject)Instantiate(Resources.Load(sPrefabName));
				Animation ani_1 = obj_1_1_1.GetComponent<Animation>();
				if (null != ani_1)
				{
					ani_1.enabled = true;
				}
				obj_1_1_1.transform.parent = mission1_1.transform;
				obj_1_1_1.transform.localPosition = mission1_1.transform.localPosition;
				obj_1_1_1.transform.localScale = new Vector3(1, 1, 1);

				missionlist.Add(obj_1_1_1);

				// Ids 200 and 210 both store the visible and hidden instances in bossAliveObj and
				// bossDeadObj. Other ids leave the fields as they were.
				if (200 == nMission1)
				{
					bossAliveObj = obj_1_1_1;
					bossDeadObj = obj_1_1;
				}
				else if (210 == nMission1)
				{
					bossAliveObj = obj_1_1_1;
					bossDeadObj = obj_1_1;
				}

				GameObject Blocknumber_mission_1_1 = BlockNumber_1_1;
				UILabel label_1_1 = (UILabel)Blocknumber_mission_1_1.GetComponent(typeof(UILabel));
				// BlockNumber_1_1 shows nMission1Cnt here, while types 1 and 11 put MyInfo counts
				// in the same label.
				label_1_1.text = nMission1Cnt.ToString();

				GameObject mission_icon1_0 = GameObject.Find("Icon-1-0");
				string sPrefabName_1_0 = string.Empty;
				if (200 == nMission1)
				{
					sPrefabName_1_0 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, nMission1);
				}
				else if (210 == nMission1)
				{
					// For 210 the "Icon" copy asks the loader for a pattern ending in "-icon". The
					// default passed in is the plain path, here "Prefabs/Mission/Mission-210".
					sPrefabName_1_0 = Loader.StageResourcesLoader.Instance.GetBigBossResourceName(MyInfo.Instance.m_nStage, "Prefabs/Mission/Mission-BB-{0}{1}-icon", string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1));
					// If the loader returns an empty string, the same plain "Mission-210" path is
					// used, so the icon falls back to the generic prefab for that id.
					if (sPrefabName_1_0.Equals(string.Empty))
					{
						sPrefabName_1_0 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
					}
				}
				else
				{
					sPrefabName_1_0 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}

				GameObject obj_1_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_1_0));
				UnityGoExtensions.SetParent(obj_1_0, mission_icon1_0);

				GameObject Missionnumber_mission_1_0 = GameObject.Find("Label (Mission)-1-0");
				UILabel label_1_0 = (UILabel)Missionnumber_mission_1_0.GetComponent(typeof(UILabel));
				// The single-slot "Icon" label gets nMission1Cnt, matching the "Mission Icon"
				// label above.
				label_1_0.text = nMission1Cnt.ToString();
			}
		}
		else if (5 == nType)
		{
			// Type 5 with isScore fills three slots: first mission, second mission, then
			// Mission-Score. Without isScore it uses two slots with both missions.
			if(isScore)
			{
				GameObject mission_1 = GameObject.Find("Mission Icon-3-1");
				GameObject obj_3_1 = null;
				string sPrefabName = string.Empty;
				if (200 == nMission1)
				{
					// The nMission2 list decides 202 or 201 for id 200 here too. For example,
					// nMission2 400 gives 202, and nMission2 0 gives 201.
					if (300 == nMission2 || 301 == nMission2 || 400 == nMission2 || 401 == nMission2 || 402 == nMission2 )
					{
						sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 202);
					}
					else
					{
						sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 201);
					}

					string sPrefabName_3 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 203);
					obj_3_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_3));

					obj_3_1.transform.parent = mission_1.transform;
					obj_3_1.transform.localPosition = mission_1.transform.localPosition;
					obj_3_1.transform.localScale = new Vector3(1, 1, 1);

					obj_3_1.SetActive(false);

					missionlist.Add(obj_3_1);
				}
				else
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}

				GameObject obj_3_1_1 = (GameObject)Instantiate(Resources.Load(sPrefabName));
				Animation ani_1 = obj_3_1_1.GetComponent<Animation>();
				if (null != ani_1)
				{
					ani_1.enabled = true;
				}
				obj_3_1_1.transform.parent = mission_1.transform;
				obj_3_1_1.transform.localPosition = mission_1.transform.localPosition;
				obj_3_1_1.transform.localScale = new Vector3(1, 1, 1);

				missionlist.Add(obj_3_1_1);

				if (200 == nMission1)
				{
					bossAliveObj = obj_3_1_1;
					bossDeadObj = obj_3_1;
				}

				GameObject Blocknumber_mission_3_1 = BlockNumber_3_1;
				UILabel label_3_1 = (UILabel)Blocknumber_mission_3_1.GetComponent(typeof(UILabel));
				label_3_1.text = nMission1Cnt.ToString();

				GameObject mission3_2 = GameObject.Find("Mission Icon-3-2");
				// The second mission prefab comes straight from nMission2 and is always the plain
				// id path.
				string sPrefabName_1_2 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission2);
				GameObject obj_3_2 = (GameObject)Instantiate(Resources.Load(sPrefabName_1_2));

				Animation ani_2 = obj_3_2.GetComponent<Animation>();
				if (null != ani_2)
				{
					ani_2.enabled = true;
				}
				obj_3_2.transform.parent = mission3_2.transform;
				obj_3_2.transform.localPosition = mission3_2.transform.localPosition;
				obj_3_2.transform.localScale = new Vector3(1, 1, 1);

				missionlist.Add(obj_3_2);

				GameObject Blocknumber_mission_3_2 = BlockNumber_3_2;
				UILabel label_3_2 = (UILabel)Blocknumber_mission_3_2.GetComponent(typeof(UILabel));
				label_3_2.text = nMission2Cnt.ToString();

				GameObject mission3_3 = GameObject.Find("Mission Icon-3-3");

				// The third "Mission Icon" slot gets the score prefab. The score is read from
				// MyInfo.Instance.m_nMissionScore, not from a parameter.
				string sPrefabName_3_score = "Prefabs/Mission/Mission-Score";
				GameObject obj_3_3_score = (GameObject)Instantiate(Resources.Load(sPrefabName_3_score));

				ScoreMission scoreCombocomp = obj_3_3_score.GetComponent<ScoreMission>();
				if (scoreCombocomp != null)
				{
					scoreCombocomp.scoretext.text = MyInfo.Instance.m_nMissionScore.ToString();
					scoreCombocomp.scoretext.gameObject.transform.localPosition = new Vector3(0f, -30f, 0f);
				}

				obj_3_3_score.transform.parent = mission3_3.transform;
				obj_3_3_score.transform.localPosition = mission3_3.transform.localPosition;
				obj_3_3_score.transform.localScale = new Vector3(1, 1, 1);

				missionlist.Add(obj_3_3_score);

				GameObject mission_icon3_0 = GameObject.Find("Icon-3-0");
				string sPrefabName_3_0_0 = string.Empty;
				if (200 == nMission1)
				{
					sPrefabName_3_0_0 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, nMission1);
				}
				else
				{
					sPrefabName_3_0_0 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}
				GameObject obj_3_0_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_0_0));
				obj_3_0_0.transform.parent = mission_icon3_0.transform;
				obj_3_0_0.transform.localPosition = new Vector3(0, 0, 0);
				obj_3_0_0.transform.localScale = new Vector3(1, 1, 1);

				GameObject Missionnumber_mission_3_0 = GameObject.Find("Label (Mission)-3-0");
				UILabel label_3_0_1 = (UILabel)Missionnumber_mission_3_0.GetComponent(typeof(UILabel));
				label_3_0_1.text = nMission1Cnt.ToString();

				GameObject mission_icon3_1 = GameObject.Find("Icon-3-1");
				// The "Icon" copy of the second mission is placed at zero offset and, unlike the
				// "Mission Icon" copy, is not added to missionlist.
				string sPrefabName_3_1 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission2);
				GameObject obj_3_1_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_1));
				obj_3_1_0.transform.parent = mission_icon3_1.transform;
				obj_3_1_0.transform.localPosition = new Vector3(0, 0, 0);
				obj_3_1_0.transform.localScale = new Vector3(1, 1, 1);

				GameObject Missionnumber_mission_3_1 = GameObject.Find("Label (Mission)-3-1");
				UILabel label_3_1_2 = (UILabel)Missionnumber_mission_3_1.GetComponent(typeof(UILabel));
				label_3_1_2.text = nMission2Cnt.ToString();

				GameObject mission_icon3_2 = GameObject.Find("Icon-3-2");
				string sPrefabName_3_2_score = "Prefabs/Mission/Mission-Score";
				GameObject obj_3_2_score = (GameObject)Instantiate(Resources.Load(sPrefabName_3_2_score));

				ScoreMission scoreCombocomp3 = obj_3_2_score.GetComponent<ScoreMission>();
				if (scoreCombocomp3 != null)
				{
					scoreCombocomp3.scoretext.text = MyInfo.Instance.m_nMissionScore.ToString();
					scoreCombocomp3.scoretext.gameObject.transform.localPosition = new Vector3(0f, -30f, 0f);
				}

				obj_3_2_score.transform.parent = mission_icon3_2.transform;
				obj_3_2_score.transform.localPosition = new Vector3(0, 0, 0);
				obj_3_2_score.transform.localScale = new Vector3(1, 1, 1);
			}
			else
			{
				// The two-slot variant of type 5 places the first mission in "Mission Icon-2-1"
				// and the second in "Mission Icon-2-2", with matching "Icon" copies.
				GameObject mission2_1 = GameObject.Find("Mission Icon-2-1");
				GameObject obj_2_1 = null;
				string sPrefabName = string.Empty;
				if (200 == nMission1)
				{
					// As in the score layout, the choice between 202 and 201 depends on the
					// nMission2 list when nMission1 is 200.
					if (300 == nMission2 || 301 == nMission2 || 400 == nMission2 || 401 == nMission2 || 402 == nMission2 )
					{
						sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 202);
					}
					else
					{
						sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 201);
					}

					string sPrefabName_2 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 203);
					obj_2_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_2));

					obj_2_1.transform.parent = mission2_1.transform;
					obj_2_1.transform.localPosition = mission2_1.transform.localPosition;
					obj_2_1.transform.localScale = new Vector3(1, 1, 1);

					obj_2_1.SetActive(false);

					missionlist.Add(obj_2_1);
				}
				else
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}

				GameObject obj_2_1_1 = (GameObject)Instantiate(Resources.Load(sPrefabName));
				Animation ani_1 = obj_2_1_1.GetComponent<Animation>();
				if (null != ani_1)
				{
					ani_1.enabled = true;
				}
				obj_2_1_1.transform.parent = mission2_1.transform;
				obj_2_1_1.transform.localPosition = mission2_1.transform.localPosition;
				obj_2_1_1.transform.localScale = new Vector3(1, 1, 1);

				missionlist.Add(obj_2_1_1);

				if (200 == nMission1)
				{
					bossAliveObj = obj_2_1_1;
					bossDeadObj = obj_2_1;
				}

				GameObject Blocknumber_mission_2_1 = BlockNumber_2_1;
				UILabel label_2_1 = (UILabel)Blocknumber_mission_2_1.GetComponent(typeof(UILabel));
				label_2_1.text = nMission1Cnt.ToString();

				GameObject mission2_2 = GameObject.Find("Mission Icon-2-2");
				// Plain path from nMission2, placed in the second slot with its Animation enabled
				// if present.
				string sPrefabName_2_2 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission2);
				GameObject obj_2_2 = (GameObject)Instantiate(Resources.Load(sPrefabName_2_2));

				Animation ani_2 = obj_2_2.GetComponent<Animation>();
				if (null != ani_2)
				{
					ani_2.enabled = true;
				}
				obj_2_2.transform.parent = mission2_2.transform;
				obj_2_2.transform.localPosition = mission2_2.transform.localPosition;
				obj_2_2.transform.localScale = new Vector3(1, 1, 1);

				missionlist.Add(obj_2_2);

				GameObject Blocknumber_mission_2_2 = BlockNumber_2_2;
				UILabel label_2_2 = (UILabel)Blocknumber_mission_2_2.GetComponent(typeof(UILabel));
				// BlockNumber_2_2 shows nMission2Cnt here, whereas types 2, 8 and 10 write MyInfo
				// counts into it.
				label_2_2.text = nMission2Cnt.ToString();

				GameObject mission_icon2_0 = GameObject.Find("Icon-2-0");
				string sPrefabName_2_0 = string.Empty;
				if (200 == nMission1)
				{
					sPrefabName_2_0 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, nMission1);
				}
				else
				{
					sPrefabName_2_0 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}
				GameObject obj_2_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_2_0));
				obj_2_0.transform.parent = mission_icon2_0.transform;
				obj_2_0.transform.localPosition = new Vector3(0, 0, 0);
				obj_2_0.transform.localScale = new Vector3(1, 1, 1);

				GameObject Missionnumber_mission_2_0 = GameObject.Find("Label (Mission)-2-0");
				UILabel label_2_0 = (UILabel)Missionnumber_mission_2_0.GetComponent(typeof(UILabel));
				label_2_0.text = nMission1Cnt.ToString();

				GameObject mission_icon2_1 = GameObject.Find("Icon-2-1");
				// The second "Icon" slot mirrors the second mission, labelled with nMission2Cnt.
				string sPrefabName_2_1 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission2);
				GameObject obj_2_1_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_2_1));
				obj_2_1_0.transform.parent = mission_icon2_1.transform;
				obj_2_1_0.transform.localPosition = new Vector3(0, 0, 0);
				obj_2_1_0.transform.localScale = new Vector3(1, 1, 1);

				GameObject Missionnumber_mission_2_1 = GameObject.Find("Label (Mission)-2-1");
				UILabel label_2_1_1 = (UILabel)Missionnumber_mission_2_1.GetComponent(typeof(UILabel));
				label_2_1_1.text = nMission2Cnt.ToString();
			}
		}
		else if (6 == nType)
		{
			// Type 6 fills all three slots with mission prefabs from nMission1, nMission2 and
			// nMission3. It is the only branch that reads nMission3 and nMission3Cnt. isScore is
			// ignored.
			GameObject mission_1 = GameObject.Find("Mission Icon-3-1");
			GameObject obj_3_1 = null;
			string sPrefabName = string.Empty;
			if (200 == nMission1)
			{
				// Even with three missions, the 202 or 201 choice for id 200 depends only on
				// nMission2, not on nMission3.
				if (300 == nMission2 || 301 == nMission2 || 400 == nMission2 || 401 == nMission2 || 402 == nMission2 )
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 202);

				}
				else
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 201);
				}

				string sPrefabName_3 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 203);
				obj_3_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_3));

				obj_3_1.transform.parent = mission_1.transform;
				obj_3_1.transform.localPosition = mission_1.transform.localPosition;
				obj_3_1.transform.localScale = new Vector3(1, 1, 1);

				obj_3_1.SetActive(false);

				missionlist.Add(obj_3_1);
			}
			else
			{
				sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
			}

			GameObject obj_3_1_1 = (GameObject)Instantiate(Resources.Load(sPrefabName));
			Animation ani_1 = obj_3_1_1.GetComponent<Animation>();
			if (null != ani_1)
			{
				ani_1.enabled = true;
			}
			obj_3_1_1.transform.parent = mission_1.transform;
			obj_3_1_1.transform.localPosition = mission_1.transform.localPosition;
			obj_3_1_1.transform.localScale = new Vector3(1, 1, 1);

			missionlist.Add(obj_3_1_1);

			if (200 == nMission1)
			{
				bossAliveObj = obj_3_1_1;
				bossDeadObj = obj_3_1;
			}

			GameObject Blocknumber_mission_3_1 = BlockNumber_3_1;
			UILabel label_3_1 = (UILabel)Blocknumber_mission_3_1.GetComponent(typeof(UILabel));
			label_3_1.text = nMission1Cnt.ToString();

			GameObject mission3_2 = GameObject.Find("Mission Icon-3-2");
			string sPrefabName_1_2 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission2);
			GameObject obj_3_2 = (GameObject)Instantiate(Resources.Load(sPrefabName_1_2));

			Animation ani_2 = obj_3_2.GetComponent<Animation>();
			if (null != ani_2)
			{
				ani_2.enabled = true;
			}
			obj_3_2.transform.parent = mission3_2.transform;
			obj_3_2.transform.localPosition = mission3_2.transform.localPosition;
			obj_3_2.transform.localScale = new Vector3(1, 1, 1);

			missionlist.Add(obj_3_2);

			GameObject Blocknumber_mission_3_2 = BlockNumber_3_2;
			UILabel label_3_2 = (UILabel)Blocknumber_mission_3_2.GetComponent(typeof(UILabel));
			label_3_2.text = nMission2Cnt.ToString();

			GameObject mission_3_3 = GameObject.Find("Mission Icon-3-3");
			// The third mission uses the plain id path and enables its Animation if present, like
			// the second.
			string sPrefabName_2_3 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission3);
			GameObject obj_3_3 = (GameObject)Instantiate(Resources.Load(sPrefabName_2_3));
			Animation ani_3 = obj_3_3.GetComponent<Animation>();
			if (null != ani_3)
			{
				ani_3.enabled = true;
			}
			obj_3_3.transform.parent = mission_3_3.transform;
			obj_3_3.transform.localPosition = mission_3_3.transform.localPosition;
			obj_3_3.transform.localScale = new Vector3(1, 1, 1);

			missionlist.Add(obj_3_3);


			GameObject Blocknumber_mission_3_3 = BlockNumber_3_3;
			UILabel label_3_3 = (UILabel)Blocknumber_mission_3_3.GetComponent(typeof(UILabel));
			// nMission3Cnt goes into BlockNumber_3_3. Types 3 and 7 put MyInfo counts there
			// instead.
			label_3_3.text = nMission3Cnt.ToString();


			GameObject mission_icon3_0 = GameObject.Find("Icon-3-0");
			string sPrefabName_3_0_0 = string.Empty;
			if (200 == nMission1)
			{
				sPrefabName_3_0_0 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, nMission1);
			}
			else
			{
				sPrefabName_3_0_0 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
			}
			GameObject obj_3_0_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_0_0));
			obj_3_0_0.transform.parent = mission_icon3_0.transform;
			obj_3_0_0.transform.localPosition = new Vector3(0, 0, 0);
			obj_3_0_0.transform.localScale = new Vector3(1, 1, 1);

			GameObject Missionnumber_mission_3_0 = GameObject.Find("Label (Mission)-3-0");
			UILabel label_3_0_1 = (UILabel)Missionnumber_mission_3_0.GetComponent(typeof(UILabel));
			label_3_0_1.text = nMission1Cnt.ToString();

			GameObject mission_icon3_1 = GameObject.Find("Icon-3-1");
			string sPrefabName_3_1 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission2);
			GameObject obj_3_1_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_1));
			obj_3_1_0.transform.parent = mission_icon3_1.transform;
			obj_3_1_0.transform.localPosition = new Vector3(0, 0, 0);
			obj_3_1_0.transform.localScale = new Vector3(1, 1, 1);

			GameObject Missionnumber_mission_3_1 = GameObject.Find("Label (Mission)-3-1");
			UILabel label_3_1_2 = (UILabel)Missionnumber_mission_3_1.GetComponent(typeof(UILabel));
			label_3_1_2.text = nMission2Cnt.ToString();

			GameObject mission_icon3_2 = GameObject.Find("Icon-3-2");

			// The third "Icon" slot mirrors nMission3, with zero offset and no Animation change.
			string sPrefabName_3_2 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission3);
			GameObject obj_3_2_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_2));
			obj_3_2_0.transform.parent = mission_icon3_2.transform;
			obj_3_2_0.transform.localPosition = new Vector3(0, 0, 0);
			obj_3_2_0.transform.localScale = new Vector3(1, 1, 1);

			GameObject Missionnumber_mission_3_2 = GameObject.Find("Label (Mission)-3-2");
			UILabel label_3_2_2 = (UILabel)Missionnumber_mission_3_2.GetComponent(typeof(UILabel));
			label_3_2_2.text = nMission3Cnt.ToString();

		}
		else if (7 == nType)
		{
			// Type 7 uses three slots: first mission, Box, then Dish. nMission2 is not turned into
			// a prefab here, but it still decides 202 or 201 in the 200 case.
			GameObject mission_1 = GameObject.Find("Mission Icon-3-1");
			GameObject obj_3_1 = null;
			string sPrefabName = string.Empty;
			if (200 == nMission1)
			{
				// The same nMission2 list applies. For example, nMission1 200 and nMission2 402
				// give the visible path "Prefabs/Mission/Mission-202" plus suffix.
				if (300 == nMission2 || 301 == nMission2 || 400 == nMission2 || 401 == nMission2 || 402 == nMission2 )
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 202);

				}
				else
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 201);
				}

				string sPrefabName_3 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 203);
				obj_3_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_3));

				obj_3_1.transform.parent = mission_1.transform;
				obj_3_1.transform.localPosition = mission_1.transform.localPosition;
				obj_3_1.transform.localScale = new Vector3(1, 1, 1);

				obj_3_1.SetActive(false);

				missionlist.Add(obj_3_1);
			}
			else
			{
				sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
			}

			GameObject obj_3_1_1 = (GameObject)Instantiate(Resources.Load(sPrefabName));
			Animation ani_1 = obj_3_1_1.GetComponent<Animation>();
			if (null != ani_1)
			{
				ani_1.enabled = true;
			}
			obj_3_1_1.transform.parent = mission_1.transform;
			obj_3_1_1.transform.localPosition = mission_1.transform.localPosition;
			obj_3_1_1.transform.localScale = new Vector3(1, 1, 1);

			missionlist.Add(obj_3_1_1);

			if (200 == nMission1)
			{
				bossAliveObj = obj_3_1_1;
				bossDeadObj = obj_3_1;
			}

			GameObject Blocknumber_mission_3_1 = BlockNumber_3_1;
			UILabel label_3_1 = (UILabel)Blocknumber_mission_3_1.GetComponent(typeof(UILabel));
			label_3_1.text = nMission1Cnt.ToString();

			GameObject mission3_2 = GameObject.Find("Mission Icon-3-2");
			string sPrefabName_1_2 = "Prefabs/Mission/Box";
			GameObject obj_3_2 = (GameObject)Instantiate(Resources.Load(sPrefabName_1_2));
			obj_3_2.transform.parent = mission3_2.transform;
			obj_3_2.transform.localPosition = mission3_2.transform.localPosition;
			obj_3_2.transform.localScale = new Vector3(1, 1, 1);

			missionlist.Add(obj_3_2);
			GameObject Blocknumber_mission_3_2 = BlockNumber_3_2;
			UILabel label_3_2 = (UILabel)Blocknumber_mission_3_2.GetComponent(typeof(UILabel));
			label_3_2.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();

			GameObject mission3_3 = GameObject.Find("Mission Icon-3-3");
			// The Dish prefab is shown with MyInfo.Instance.m_nMissionBlockCnt_plate, while Box
			// always shows m_nMissionBlockCnt_box.
			string sPrefabName_2_1 = "Prefabs/Mission/Dish";
			GameObject obj_3_3 = (GameObject)Instantiate(Resources.Load(sPrefabName_2_1));
			obj_3_3.transform.parent = mission3_3.transform;
			obj_3_3.transform.localPosition = mission3_3.transform.localPosition;
			obj_3_3.transform.localScale = new Vector3(1, 1, 1);

			missionlist.Add(obj_3_3);


			GameObject Blocknumber_mission_3_3 = BlockNumber_3_3;
			UILabel label_3_3 = (UILabel)Blocknumber_mission_3_3.GetComponent(typeof(UILabel));
			// The third count label shows the plate count. Neither nMission2Cnt nor nMission3Cnt
			// is read in this type.
			label_3_3.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();


			GameObject mission_icon3_0 = GameObject.Find("Icon-3-0");
			string sPrefabName_3_0_0 = string.Empty;
			if (200 == nMission1)
			{
				sPrefabName_3_0_0 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, nMission1);
			}
			else
			{
				sPrefabName_3_0_0 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
			}
			GameObject obj_3_0_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_0_0));
			obj_3_0_0.transform.parent = mission_icon3_0.transform;
			obj_3_0_0.transform.localPosition = new Vector3(0, 0, 0);
			obj_3_0_0.transform.localScale = new Vector3(1, 1, 1);

			GameObject Missionnumber_mission_3_0 = GameObject.Find("Label (Mission)-3-0");
			UILabel label_3_0_1 = (UILabel)Missionnumber_mission_3_0.GetComponent(typeof(UILabel));
			label_3_0_1.text = nMission1Cnt.ToString();

			GameObject mission_icon3_1 = GameObject.Find("Icon-3-1");
			GameObject obj_3_1_0 = null;
			// The second "Icon" slot gets a Box to match "Mission Icon-3-2", labelled with the box
			// count.
			string sPrefabName_3_1 = "Prefabs/Mission/Box";
			obj_3_1_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_1));
			obj_3_1_0.transform.parent = mission_icon3_1.transform;
			obj_3_1_0.transform.localPosition = new Vector3(0, 0, 0);
			obj_3_1_0.transform.localScale = new Vector3(1, 1, 1);

			GameObject Missionnumber_mission_3_1 = GameObject.Find("Label (Mission)-3-1");
			UILabel label_3_1_2 = (UILabel)Missionnumber_mission_3_1.GetComponent(typeof(UILabel));
			label_3_1_2.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();

			GameObject mission_icon3_2 = GameObject.Find("Icon-3-2");
			GameObject obj_3_2_0 = null;
			// The third "Icon" slot gets a Dish to match "Mission Icon-3-3", labelled with the
			// plate count.
			string sPrefabName_3_2 = "Prefabs/Mission/Dish";
			obj_3_2_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_2));
			obj_3_2_0.transform.parent = mission_icon3_2.transform;
			obj_3_2_0.transform.localPosition = new Vector3(0, 0, 0);
			obj_3_2_0.transform.localScale = new Vector3(1, 1, 1);

			GameObject Missionnumber_mission_3_2 = GameObject.Find("Label (Mission)-3-2");
			UILabel label_3_2_2 = (UILabel)Missionnumber_mission_3_2.GetComponent(typeof(UILabel));
			label_3_2_2.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();
		}
		else if (8 == nType)
		{
			// Type 8 reads no mission ids or mission counts. With isScore it fills Box, Dish and
			// Mission-Score in the three-slot set; without it, Box and Dish in the two-slot set.
			// bossAliveObj and bossDeadObj are not touched.
			if(isScore)
			{
				GameObject mission3_1 = GameObject.Find("Mission Icon-3-1");
				GameObject obj_3_1 = null;
				string sPrefabName = "Prefabs/Mission/Box";
				obj_3_1 = (GameObject)Instantiate(Resources.Load(sPrefabName));

				obj_3_1.transform.parent = mission3_1.transform;
				obj_3_1.transform.localPosition = mission3_1.transform.localPosition;
				obj_3_1.transform.localScale = new Vector3(1, 1, 1);

				// The Box in the first slot is added to missionlist before its label is written.
				// The order does not matter, since the label is a separate object.
				missionlist.Add(obj_3_1);


				GameObject Blocknumber_mission_3_1 = BlockNumber_3_1;
				UILabel label_3_1 = (UILabel)Blocknumber_mission_3_1.GetComponent(typeof(UILabel));
				label_3_1.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();

				GameObject mission3_2 = GameObject.Find("Mission Icon-3-2");
				GameObject obj_3_2 = null;
				string sPrefabName_1_2 = "Prefabs/Mission/Dish";
				obj_3_2 = (GameObject)Instantiate(Resources.Load(sPrefabName_1_2));
				obj_3_2.transform.parent = mission3_2.transform;
				obj_3_2.transform.localPosition = mission3_2.transform.localPosition;
				obj_3_2.transform.localScale = new Vector3(1, 1, 1);

				missionlist.Add(obj_3_2);
				GameObject Blocknumber_mission_3_2 = BlockNumber_3_2;
				UILabel label_3_2 = (UILabel)Blocknumber_mission_3_2.GetComponent(typeof(UILabel));
				// The Dish slot shows the plate count from MyInfo.
				label_3_2.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();

				GameObject mission3_3 = GameObject.Find("Mission Icon-3-3");

				string sPrefabName_3_score = "Prefabs/Mission/Mission-Score";
				GameObject obj_3_3_score = (GameObject)Instantiate(Resources.Load(sPrefabName_3_score));

				ScoreMission scoreCombocomp = obj_3_3_score.GetComponent<ScoreMission>();
				if (scoreCombocomp != null)
				{
					scoreCombocomp.scoretext.text = MyInfo.Instance.m_nMissionScore.ToString();
					scoreCombocomp.scoretext.gameObject.transform.localPosition = new Vector3(0f, -30f, 0f);
				}

				obj_3_3_score.transform.parent = mission3_3.transform;
				obj_3_3_score.transform.localPosition = mission3_3.transform.localPosition;
				obj_3_3_score.transform.localScale = new Vector3(1, 1, 1);

				// The score instance under "Mission Icon-3-3" is tracked in missionlist. Its
				// "Icon" copy further down is not.
				missionlist.Add(obj_3_3_score);

				GameObject mission_icon3_0 = GameObject.Find("Icon-3-0");
				GameObject obj_3_0 = null;
				// sPrefabName is reused for the "Icon" copies, first Box and then Dish, so its
				// value changes between the two instantiations.
				sPrefabName = "Prefabs/Mission/Box";
				obj_3_0 = (GameObject)Instantiate(Resources.Load(sPrefabName));
				obj_3_0.transform.parent = mission_icon3_0.transform;
				obj_3_0.transform.localPosition = new Vector3(0, 0, 0);
				obj_3_0.transform.localScale = new Vector3(1, 1, 1);

				GameObject Blocknumber_mission_3_0 = GameObject.Find("Label (Mission)-3-0");
				UILabel label_3_0 = (UILabel)Blocknumber_mission_3_0.GetComponent(typeof(UILabel));
				label_3_0.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();


				GameObject mission_icon3_1 = GameObject.Find("Icon-3-1");
				GameObject obj_3_1_0 = null;
				sPrefabName = "Prefabs/Mission/Dish";
				obj_3_1_0 = (GameObject)Instantiate(Resources.Load(sPrefabName));
				obj_3_1_0.transform.parent = mission_icon3_1.transform;
				obj_3_1_0.transform.localPosition = new Vector3(0, 0, 0);
				obj_3_1_0.transform.localScale = new Vector3(1, 1, 1);


				GameObject Blocknumber_mission_3_1_0 = GameObject.Find("Label (Mission)-3-1");
				UILabel label_3_1_0 = (UILabel)Blocknumber_mission_3_1_0.GetComponent(typeof(UILabel));
				// The "Icon" Dish label repeats the plate count, matching the "Mission Icon" Dish
				// label.
				label_3_1_0.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();

				GameObject mission_icon3_2 = GameObject.Find("Icon-3-2");
				string sPrefabName_3_2_score = "Prefabs/Mission/Mission-Score";
				GameObject obj_3_2_score = (GameObject)Instantiate(Resources.Load(sPrefabName_3_2_score));

				ScoreMission scoreCombocomp3 = obj_3_2_score.GetComponent<ScoreMission>();
				if (scoreCombocomp3 != null)
				{
					scoreCombocomp3.scoretext.text = MyInfo.Instance.m_nMissionScore.ToString();
					scoreCombocomp3.scoretext.gameObject.transform.localPosition = new Vector3(0f, -30f, 0f);
				}

				obj_3_2_score.transform.parent = mission_icon3_2.transform;
				obj_3_2_score.transform.localPosition = new Vector3(0, 0, 0);
				obj_3_2_score.transform.localScale = new Vector3(1, 1, 1);

			}
			else
			{
				// The two-slot variant places Box in "Mission Icon-2-1" and Dish in "Mission
				// Icon-2-2", with both counts read from MyInfo.
				GameObject mission2_1 = GameObject.Find("Mission Icon-2-1");
				GameObject obj_2_1 = null;

				string sPrefabName = "Prefabs/Mission/Box";
				obj_2_1 = (GameObject)Instantiate(Resources.Load(sPrefabName));

				obj_2_1.transform.parent = mission2_1.transform;
				obj_2_1.transform.localPosition = mission2_1.transform.localPosition;
				obj_2_1.transform.localScale = new Vector3(1, 1, 1);

				GameObject Blocknumber_mission_2_1 = BlockNumber_2_1;
				UILabel label_2_1 = (UILabel)Blocknumber_mission_2_1.GetComponent(typeof(UILabel));
				label_2_1.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();

				missionlist.Add(obj_2_1);
				GameObject mission2_2 = GameObject.Find("Mission Icon-2-2");

				GameObject obj_2_2 = null;
				string sPrefabName_2_2 = "Prefabs/Mission/Dish";
				obj_2_2 = (GameObject)Instantiate(Resources.Load(sPrefabName_2_2));
				obj_2_2.transform.parent = mission2_2.transform;
				obj_2_2.transform.localPosition = mission2_2.transform.localPosition;
				obj_2_2.transform.localScale = new Vector3(1, 1, 1);

				GameObject Blocknumber_mission_2_2 = BlockNumber_2_2;
				UILabel label_2_2 = (UILabel)Blocknumber_mission_2_2.GetComponent(typeof(UILabel));
				label_2_2.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();

				missionlist.Add(obj_2_2);

				// mission2_3 holds the "Icon-2-0" slot, which receives the Box copy.
				GameObject mission2_3 = GameObject.Find("Icon-2-0");

				GameObject obj_2_0 = null;
				sPrefabName = "Prefabs/Mission/Box";
				obj_2_0 = (GameObject)Instantiate(Resources.Load(sPrefabName));
				obj_2_0.transform.parent = mission2_3.transform;
				obj_2_0.transform.localPosition = new Vector3(0, 0, 0);
				obj_2_0.transform.localScale = new Vector3(1, 1, 1);

				GameObject Blocknumber_2_0 = GameObject.Find("Label (Mission)-2-0");
				UILabel label_2_0 = (UILabel)Blocknumber_2_0.GetComponent(typeof(UILabel));
				label_2_0.text = MyInfo.Instance.m_nMissionBlockCnt_box.ToString();

				// mission2_4 holds the "Icon-2-1" slot, which receives the Dish copy.
				GameObject mission2_4 = GameObject.Find("Icon-2-1");
				GameObject obj_2_4 = null;
				sPrefabName = "Prefabs/Mission/Dish";
				obj_2_4 = (GameObject)Instantiate(Resources.Load(sPrefabName));
				obj_2_4.transform.parent = mission2_4.transform;
				obj_2_4.transform.localPosition = new Vector3(0, 0, 0);
				obj_2_4.transform.localScale = new Vector3(1, 1, 1);

				GameObject Blocknumber_2_1 = GameObject.Find("Label (Mission)-2-1");
				UILabel label_2_1_1 = (UILabel)Blocknumber_2_1.GetComponent(typeof(UILabel));
				label_2_1_1.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();
			}
		}
		else if (9 == nType)
		{
			// Type 9 uses three slots: first mission, second mission, then Dish. isScore is not
			// read.
			GameObject mission_1 = GameObject.Find("Mission Icon-3-1");
			GameObject obj_3_1 = null;
			string sPrefabName = string.Empty;
			if (200 == nMission1)
			{
				// For id 200 the visible prefab is again chosen by whether nMission2 is one of
				// 300, 301, 400, 401 or 402.
				if (300 == nMission2 || 301 == nMission2 || 400 == nMission2 || 401 == nMission2 || 402 == nMission2 )
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 202);

				}
				else
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 201);
				}

				string sPrefabName_3 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 203);
				obj_3_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_3));

				obj_3_1.transform.parent = mission_1.transform;
				obj_3_1.transform.localPosition = mission_1.transform.localPosition;
				obj_3_1.transform.localScale = new Vector3(1, 1, 1);

				obj_3_1.SetActive(false);

				missionlist.Add(obj_3_1);
			}
			else
			{
				sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
			}

			GameObject obj_3_1_1 = (GameObject)Instantiate(Resources.Load(sPrefabName));
			Animation ani_1 = obj_3_1_1.GetComponent<Animation>();
			if (null != ani_1)
			{
				ani_1.enabled = true;
			}
			obj_3_1_1.transform.parent = mission_1.transform;
			obj_3_1_1.transform.localPosition = mission_1.transform.localPosition;
			obj_3_1_1.transform.localScale = new Vector3(1, 1, 1);

			missionlist.Add(obj_3_1_1);

			if (200 == nMission1)
			{
				bossAliveObj = obj_3_1_1;
				bossDeadObj = obj_3_1;
			}

			GameObject Blocknumber_mission_3_1 = BlockNumber_3_1;
			UILabel label_3_1 = (UILabel)Blocknumber_mission_3_1.GetComponent(typeof(UILabel));
			label_3_1.text = nMission1Cnt.ToString();

			GameObject mission3_2 = GameObject.Find("Mission Icon-3-2");
			GameObject obj_3_2 = null;
			// The second mission is a plain id prefab. Its count label below uses nMission2Cnt.
			string sPrefabName_1_2 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission2);
			obj_3_2 = (GameObject)Instantiate(Resources.Load(sPrefabName_1_2));
			Animation ani_2 = obj_3_2.GetComponent<Animation>();
			if (null != ani_2)
			{
				ani_2.enabled = true;
			}
			obj_3_2.transform.parent = mission3_2.transform;
			obj_3_2.transform.localPosition = mission3_2.transform.localPosition;
			obj_3_2.transform.localScale = new Vector3(1, 1, 1);

			missionlist.Add(obj_3_2);

			GameObject Blocknumber_mission_3_2 = BlockNumber_3_2;
			UILabel label_3_2 = (UILabel)Blocknumber_mission_3_2.GetComponent(typeof(UILabel));
			label_3_2.text = nMission2Cnt.ToString();

			GameObject mission_3_3 = GameObject.Find("Mission Icon-3-3");
			GameObject obj_3_3 = null;
			// The third slot is a Dish showing the plate count, where type 6 would show the third
			// mission.
			string sPrefabName_2_3 = "Prefabs/Mission/Dish";
			obj_3_3 = (GameObject)Instantiate(Resources.Load(sPrefabName_2_3));
			obj_3_3.transform.parent = mission_3_3.transform;
			obj_3_3.transform.localPosition = mission_3_3.transform.localPosition;
			obj_3_3.transform.localScale = new Vector3(1, 1, 1);

			missionlist.Add(obj_3_3);


			GameObject Blocknumber_mission_3_3 = BlockNumber_3_3;
			UILabel label_3_3 = (UILabel)Blocknumber_mission_3_3.GetComponent(typeof(UILabel));
			label_3_3.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();

			GameObject mission_icon3_0 = GameObject.Find("Icon-3-0");
			string sPrefabName_3_0_0 = string.Empty;
			if (200 == nMission1)
			{
				sPrefabName_3_0_0 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, nMission1);
			}
			else
			{
				sPrefabName_3_0_0 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
			}
			GameObject obj_3_0_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_0_0));
			obj_3_0_0.transform.parent = mission_icon3_0.transform;
			obj_3_0_0.transform.localPosition = new Vector3(0, 0, 0);
			obj_3_0_0.transform.localScale = new Vector3(1, 1, 1);

			GameObject Missionnumber_mission_3_0 = GameObject.Find("Label (Mission)-3-0");
			UILabel label_3_0_1 = (UILabel)Missionnumber_mission_3_0.GetComponent(typeof(UILabel));
			label_3_0_1.text = nMission1Cnt.ToString();

			GameObject mission_icon3_1 = GameObject.Find("Icon-3-1");
			GameObject obj_3_1_0 = null;
			// The second "Icon" slot mirrors nMission2 with the plain path and nMission2Cnt.
			string sPrefabName_3_1 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission2);
			obj_3_1_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_1));
			obj_3_1_0.transform.parent = mission_icon3_1.transform;
			obj_3_1_0.transform.localPosition = new Vector3(0, 0, 0);
			obj_3_1_0.transform.localScale = new Vector3(1, 1, 1);

			GameObject Missionnumber_mission_3_1 = GameObject.Find("Label (Mission)-3-1");
			UILabel label_3_1_2 = (UILabel)Missionnumber_mission_3_1.GetComponent(typeof(UILabel));
			label_3_1_2.text = nMission2Cnt.ToString();

			GameObject mission_icon3_2 = GameObject.Find("Icon-3-2");
			GameObject obj_3_2_0 = null;
			string sPrefabName_3_2 = "Prefabs/Mission/Dish";
			obj_3_2_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_2));
			obj_3_2_0.transform.parent = mission_icon3_2.transform;
			obj_3_2_0.transform.localPosition = new Vector3(0, 0, 0);
			obj_3_2_0.transform.localScale = new Vector3(1, 1, 1);

			GameObject Missionnumber_mission_3_2 = GameObject.Find("Label (Mission)-3-2");
			UILabel label_3_2_2 = (UILabel)Missionnumber_mission_3_2.GetComponent(typeof(UILabel));
			// The Dish "Icon" label shows the plate count, like "Mission Icon-3-3".
			label_3_2_2.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();

		}
		else if (10 == nType)
		{
			// Type 10 with isScore fills first mission, Dish and Mission-Score in three slots.
			// Without isScore it fills first mission and Dish in two slots.
			if(isScore)
			{
				GameObject mission3_1 = GameObject.Find("Mission Icon-3-1");
				GameObject obj_3_1 = null;
				string sPrefabName = string.Empty;
				if (200 == nMission1)
				{
					// In both type 10 layouts the 200 case always uses 202 for the visible
					// instance, without looking at nMission2.
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 202);
					string sPrefabName_3 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 203);
					obj_3_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_3));

					obj_3_1.transform.parent = mission3_1.transform;
					obj_3_1.transform.localPosition = mission3_1.transform.localPosition;
					obj_3_1.transform.localScale = new Vector3(1, 1, 1);

					obj_3_1.SetActive(false);

					missionlist.Add(obj_3_1);
				}
				else
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}

				GameObject obj_3_1_1 = (GameObject)Instantiate(Resources.Load(sPrefabName));
				Animation ani_3_1 = obj_3_1_1.GetComponent<Animation>();
				if (null != ani_3_1)
				{
					ani_3_1.enabled = true;
				}
				obj_3_1_1.transform.parent = mission3_1.transform;
				obj_3_1_1.transform.localPosition = mission3_1.transform.localPosition;
				obj_3_1_1.transform.localScale = new Vector3(1, 1, 1);

				// Here the pair fields are set before the visible instance is added to
				// missionlist. Both end up tracked, as in the other branches.
				if (200 == nMission1)
				{
					bossAliveObj = obj_3_1_1;
					bossDeadObj = obj_3_1;
				}
					
				GameObject Blocknumber_mission_3_1 = BlockNumber_3_1;
				UILabel label_3_1 = (UILabel)Blocknumber_mission_3_1.GetComponent(typeof(UILabel));
				label_3_1.text = nMission1Cnt.ToString();

				// The visible first-slot instance is added after its count label is written, so
				// missionlist receives it after the hidden 203 instance when that one exists.
				missionlist.Add(obj_3_1_1);
				GameObject mission3_2 = GameObject.Find("Mission Icon-3-2");
				GameObject obj_3_2_1 = null;
				string sPrefabName_1_2_1 = "Prefabs/Mission/Dish";
				obj_3_2_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_1_2_1));
				obj_3_2_1.transform.parent = mission3_2.transform;
				obj_3_2_1.transform.localPosition = mission3_2.transform.localPosition;
				obj_3_2_1.transform.localScale = new Vector3(1, 1, 1);

				missionlist.Add(obj_3_2_1);
				GameObject Blocknumber_mission_3_2 = BlockNumber_3_2;
				UILabel label_3_2 = (UILabel)Blocknumber_mission_3_2.GetComponent(typeof(UILabel));
				// The Dish in the second slot shows the plate count.
				label_3_2.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();

				GameObject mission_3_3 = GameObject.Find("Mission Icon-3-3");
				string sPrefabName_3_score = "Prefabs/Mission/Mission-Score";
				GameObject obj_3_3_score = (GameObject)Instantiate(Resources.Load(sPrefabName_3_score));

				ScoreMission scoreCombocomp = obj_3_3_score.GetComponent<ScoreMission>();
				if (scoreCombocomp != null)
				{
					scoreCombocomp.scoretext.text = MyInfo.Instance.m_nMissionScore.ToString();
					scoreCombocomp.scoretext.gameObject.transform.localPosition = new Vector3(0f, -30f, 0f);
				}

				// The score prefab sits in the third "Mission Icon" slot, with its text lowered 30
				// units as elsewhere.
				obj_3_3_score.transform.parent = mission_3_3.transform;
				obj_3_3_score.transform.localPosition = mission_3_3.transform.localPosition;
				obj_3_3_score.transform.localScale = new Vector3(1, 1, 1);

				missionlist.Add(obj_3_3_score);
				GameObject mission_icon3_0 = GameObject.Find("Icon-3-0");
				string sPrefabName_3_0_0 = string.Empty;
				if (200 == nMission1)
				{
					sPrefabName_3_0_0 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, nMission1);
				}
				else
				{
					sPrefabName_3_0_0 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}
				GameObject obj_3_0_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_3_0_0));
				obj_3_0_0.transform.parent = mission_icon3_0.transform;
				obj_3_0_0.transform.localPosition = new Vector3(0, 0, 0);
				obj_3_0_0.transform.localScale = new Vector3(1, 1, 1);

				GameObject Missionnumber_mission_3_0 = GameObject.Find("Label (Mission)-3-0");
				UILabel label_3_0_1 = (UILabel)Missionnumber_mission_3_0.GetComponent(typeof(UILabel));
				label_3_0_1.text = nMission1Cnt.ToString();

				GameObject mission_icon3_1 = GameObject.Find("Icon-3-1");
				GameObject obj_3_1_0 = null;
				// sPrefabName is reused here for the Dish copy under "Icon-3-1". It no longer
				// holds the first mission path at this point.
				sPrefabName = "Prefabs/Mission/Dish";
				obj_3_1_0 = (GameObject)Instantiate(Resources.Load(sPrefabName));
				obj_3_1_0.transform.parent = mission_icon3_1.transform;
				obj_3_1_0.transform.localPosition = new Vector3(0, 0, 0);
				obj_3_1_0.transform.localScale = new Vector3(1, 1, 1);

				GameObject Blocknumber_mission_3_1_0 = GameObject.Find("Label (Mission)-3-1");
				UILabel label_3_1_0 = (UILabel)Blocknumber_mission_3_1_0.GetComponent(typeof(UILabel));
				label_3_1_0.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();

				GameObject mission_icon3_2 = GameObject.Find("Icon-3-2");
				string sPrefabName_3_2_score = "Prefabs/Mission/Mission-Score";
				// The third "Icon" slot gets its own score instance, set up the same way but not
				// added to missionlist.
				GameObject obj_3_2_score = (GameObject)Instantiate(Resources.Load(sPrefabName_3_2_score));

				ScoreMission scoreCombocomp3 = obj_3_2_score.GetComponent<ScoreMission>();
				if (scoreCombocomp3 != null)
				{
					scoreCombocomp3.scoretext.text = MyInfo.Instance.m_nMissionScore.ToString();
					scoreCombocomp3.scoretext.gameObject.transform.localPosition = new Vector3(0f, -30f, 0f);
				}

				obj_3_2_score.transform.parent = mission_icon3_2.transform;
				obj_3_2_score.transform.localPosition = new Vector3(0, 0, 0);
				obj_3_2_score.transform.localScale = new Vector3(1, 1, 1);

			}
			else
			{
				// The two-slot variant places the first mission in "Mission Icon-2-1" and a Dish
				// in "Mission Icon-2-2".
				GameObject mission2_1 = GameObject.Find("Mission Icon-2-1");
				GameObject obj_2_1 = null;
				string sPrefabName = string.Empty;
				if (200 == nMission1)
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 202);
					string sPrefabName_2 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, 203);
					obj_2_1 = (GameObject)Instantiate(Resources.Load(sPrefabName_2));

					obj_2_1.transform.parent = mission2_1.transform;
					obj_2_1.transform.localPosition = mission2_1.transform.localPosition;
					obj_2_1.transform.localScale = new Vector3(1, 1, 1);

					obj_2_1.SetActive(false);

					missionlist.Add(obj_2_1);
				}
				else
				{
					sPrefabName = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}

				// box2_1 is the visible first-mission instance, despite its name. For id 200 it is
				// the 202 prefab with the suffix.
				GameObject box2_1 = (GameObject)Instantiate(Resources.Load(sPrefabName));
				Animation ani2_1 = box2_1.GetComponent<Animation>();
				if (null != ani2_1)
				{
					ani2_1.enabled = true;
				}
				box2_1.transform.parent = mission2_1.transform;
				box2_1.transform.localPosition = mission2_1.transform.localPosition;
				box2_1.transform.localScale = new Vector3(1, 1, 1);

				// The visible and hidden instances are recorded only for id 200. For other ids
				// obj_2_1 stays null and the fields keep their earlier values.
				if (200 == nMission1)
				{
					bossAliveObj = box2_1;
					bossDeadObj = obj_2_1;
				}
				GameObject Blocknumber_mission_2_1 = BlockNumber_2_1;
				UILabel label_2_1 = (UILabel)Blocknumber_mission_2_1.GetComponent(typeof(UILabel));
				label_2_1.text = nMission1Cnt.ToString();

				missionlist.Add(box2_1);

				GameObject mission2_2 = GameObject.Find("Mission Icon-2-2");
				GameObject obj_2_2 = null;
				string sPrefabName_2_2 = "Prefabs/Mission/Dish";
				obj_2_2 = (GameObject)Instantiate(Resources.Load(sPrefabName_2_2));
				obj_2_2.transform.parent = mission2_2.transform;
				obj_2_2.transform.localPosition = mission2_2.transform.localPosition;
				obj_2_2.transform.localScale = new Vector3(1, 1, 1);

				GameObject Blocknumber_mission_2_2 = BlockNumber_2_2;
				UILabel label_2_2 = (UILabel)Blocknumber_mission_2_2.GetComponent(typeof(UILabel));
				// The Dish slot label shows the plate count from MyInfo.
				label_2_2.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();

				missionlist.Add(obj_2_2);

				// mission2_3 holds "Icon-2-0", which receives the first-mission copy built from
				// nMission1.
				GameObject mission2_3 = GameObject.Find("Icon-2-0");
				string sPrefabName_2_0 = string.Empty;
				if (200 == nMission1)
				{
					sPrefabName_2_0 = string.Format("Prefabs/Mission/Mission-{0:N0}"+bossTurnStr, nMission1);
				}
				else
				{
					sPrefabName_2_0 = string.Format("Prefabs/Mission/Mission-{0:N0}", nMission1);
				}

				GameObject obj_2_0 = null;
				obj_2_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_2_0));
				obj_2_0.transform.parent = mission2_3.transform;
				obj_2_0.transform.localPosition = new Vector3(0, 0, 0);
				obj_2_0.transform.localScale = new Vector3(1, 1, 1);

				GameObject Blocknumber_mission_2_0 = GameObject.Find("Label (Mission)-2-0");
				UILabel label_2_0 = (UILabel)Blocknumber_mission_2_0.GetComponent(typeof(UILabel));
				label_2_0.text = nMission1Cnt.ToString();

				GameObject mission2_4 = GameObject.Find("Icon-2-1");
				GameObject obj_2_4 = null;
				// sPrefabName is reused for the Dish copy under "Icon-2-1", after its earlier use
				// for the first mission.
				sPrefabName = "Prefabs/Mission/Dish";
				obj_2_4 = (GameObject)Instantiate(Resources.Load(sPrefabName));
				obj_2_4.transform.parent = mission2_4.transform;
				obj_2_4.transform.localPosition = new Vector3(0, 0, 0);
				obj_2_4.transform.localScale = new Vector3(1, 1, 1);

				GameObject Blocknumber_2_1 = GameObject.Find("Label (Mission)-2-1");
				UILabel label_2_1_1 = (UILabel)Blocknumber_2_1.GetComponent(typeof(UILabel));
				label_2_1_1.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();
			}
		}
		else if (11 == nType)
		{
			// Type 11 mirrors type 1 but with a Dish instead of a Box. Both the "Mission Icon-1-1"
			// label and the "Icon-1-0" label show the plate count from MyInfo.
			GameObject mission1_1 = GameObject.Find("Mission Icon-1-1");
			GameObject box_obj = null;
			string sPrefabName_1 = null;

			sPrefabName_1 = "Prefabs/Mission/Dish";
			box_obj = (GameObject)Instantiate(Resources.Load(sPrefabName_1));

			box_obj.transform.parent = mission1_1.transform;
			box_obj.transform.localPosition = mission1_1.transform.localPosition;
			box_obj.transform.localScale = new Vector3(1, 1, 1);


			GameObject Blocknumber_mission_1_1 = BlockNumber_1_1;
			UILabel label_1 = (UILabel)Blocknumber_mission_1_1.GetComponent(typeof(UILabel));
			label_1.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();

			// Only the "Mission Icon" Dish is added to missionlist. The "Icon-1-0" copy is
			// parented directly and not tracked.
			missionlist.Add(box_obj);

			GameObject mission_icon1_0 = GameObject.Find("Icon-1-0");
			GameObject obj_1_0 = null;
			sPrefabName_1 = "Prefabs/Mission/Dish";
			obj_1_0 = (GameObject)Instantiate(Resources.Load(sPrefabName_1));
			obj_1_0.transform.parent = mission_icon1_0.transform;
			obj_1_0.transform.localPosition = new Vector3(0, 0, 0);
			obj_1_0.transform.localScale = new Vector3(1, 1, 1);

			GameObject Missionnumber_mission_1_0 = GameObject.Find("Label (Mission)-1-0");
			UILabel label_1_0 = (UILabel)Missionnumber_mission_1_0.GetComponent(typeof(UILabel));
			label_1_0.text = MyInfo.Instance.m_nMissionBlockCnt_plate.ToString();

		}	 

		// Runs after whichever branch executed, including an nType outside 1 to 11 where nothing
		// was placed, so the sound refresh happens on every call.
		MyInfo.Instance.UpdateSound();
	}
}
