/*
 * Builds the board from a flat row-major array of square codes, fills it with items and keeps a
 * playable move available. LoadMap stores the array and creates a Square for each cell, plus a
 * border row and column that carry only background pieces. It then reports occupied cells to
 * MyInfo and starts GenItems, which drops scripted tutorial items or normal items while input is
 * blocked. The shuffle path, ReGenItems, shrinks changeable items, scatters GamePlay's pending
 * special items onto random squares, regenerates the rest and re-checks for matches and hints.
 * Both paths call AutoMatchingSystem, which gives every item of the Combine picked by ItemPick1
 * the first item's type when FindNextMove finds nothing; ItemPick3 collects neighbour candidates
 * into ableSquarelist3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Map : MonoBehaviour
{

	/// <summary>
	/// Set in Awake. StartSetMaxRow2 and ItemPick3 reach the board through it, so the most recently
	/// awakened Map is the one used.
	/// </summary>
	public static Map Instance;
	public int m_nSpecial;
	public int m_nRanSpecial;
	public bool m_nRanCross;
	public int m_nColor;
	public int m_nCheckCross;
	public int m_nCheckCombo;
	public int m_nCheckSoundCombo;
	public bool m_IsSpecialS;
	/// <summary>
	/// Filled only by GenSquare, one entry per real cell in row-major order. The border squares
	/// made by GenSquareBack are never added.
	/// </summary>
	[HideInInspector] public List<Square> squares = new List<Square>();

	public bool m_IsCheckCross;
	/// <summary>
	/// Set to true only while OnReGenItems builds a cross-range special. It is reset to false at
	/// the end of that loop and before the first auto-match in GenItems.
	/// </summary>
	public bool m_IsCorss; //크로스 판별
	public int m_nCheckCrossColor = -1; //크로스 컬러 판별
	public bool m_IsTest;
	public bool IsSwapLineBomb;

	public bool m_IsSpecialLineFx;
	public bool IsCrossIng;

	bool IsDropRight;
	bool IsDropLeft;
	bool m_IsDropIng;
	int m_nTutoIdx;
	int m_nTutoAddCnt;
	public int m_nVaccineCnt1;
	public int m_nowVaccineCnt1;
	public int m_nVaccineCnt2;
	public int m_nowVaccineCnt2;
	int m_nCheckDropCnt2;
	bool isleftright;
	int dropSide;

	public int m_nRaw = -1;
	public int m_nCol = -1;
	public int m_nCheckRaw = -1;
	public int m_nCheckCol = -1;
	public int m_nTargetRaw = -1;
	public int m_nTargetCol = -1;
	public int m_nStayRaw = -1;
	public int m_nStayCol = -1;
	public int nCrossRow = -1;
	public int nCrossCol = -1;
	public List<Item> nextMoveItems = new List<Item>();
	public int m_nSRow = -1;
	public int m_nSCol = -1;
	public int m_nSSRow = -1;
	public int m_nSSCol = -1;
	int m_nCheckDropCnt = -1;
	List<Combine> Linkcombines = new List<Combine>();
	public List<Square> LinkRemoveSquare = new List<Square>();
	/// <summary>
	/// Candidate lists for forcing a move. AutoMatchingSystem clears all three and fills
	/// ableSquarelist1 with changeable plain items; ItemPick3 reads one ableSquarelist2 entry and
	/// appends neighbour candidates to ableSquarelist3.
	/// </summary>
	List<Square> ableSquarelist1 = new List<Square>();
	List<Square> ableSquarelist2 = new List<Square>();
	List<Square> ableSquarelist3 = new List<Square>();
	List<IdTempindex> templist = new List<IdTempindex>();
	List<Combine> m_combines = new List<Combine>();
	List<int> dropcol = new List<int>();
	List<Item> specialItemList = new List<Item>();
	bool pickDropSide = true;

	/// <summary>
	/// Instance must be set before LoadMap, because StartSetMaxRow2 reads the board through
	/// Instance.
	/// </summary>
	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Reports every cell whose type is not None to MyInfo, with the arguments given as (column,
	/// row). Rows are scanned in increasing order, so for each column the largest occupied row is
	/// reported last.
	/// </summary>
	void StartSetMaxRow2() {
		for(int i = 0; i < maxRow; ++ i) {
			for(int j = 0; j < maxCol; ++ j) {
				Square s = Instance.GetSquare(i, j);
				if(s.type != SquareType.None) {
					MyInfo.Instance.SetMaxRow2(j, i);
				}
			}
		}
	}

	/// <summary>
	/// Order matters: map must be stored before GenSquares reads it, and the squares must exist
	/// before StartSetMaxRow2 and GenItems look them up. GenItems runs as a coroutine, so LoadMap
	/// returns before the items have finished dropping.
	/// </summary>
	public void LoadMap(int[] pMap) {
		map = pMap;
		GenSquares();
		StartSetMaxRow2();
		StartCoroutine("GenItems");
	}

	/// <summary>
	/// Creates the maxRow by maxCol real squares, then a border. The border is column maxCol for
	/// rows 0 to maxRow (corner included) and row maxRow for columns 0 to maxCol-1. For a 9 by 9
	/// map that gives 81 real squares plus 10 + 9 = 19 border squares.
	/// </summary>
	void GenSquares() {
		for (int row = 0; row < maxRow; row ++) {
			for (int col = 0; col < maxCol; col ++) {
				
				GenSquare(row, col);
			}
		}
		for (int row = 0; row <= maxRow; row ++) {
			GenSquareBack(row, maxCol);
		}
		for (int col = 0; col < maxCol; col ++) {
			GenSquareBack(maxRow, col);
		}
	}

	/// <summary>
	/// Level layout with one square code per cell, in row-major order. Cell (row, col) is at row *
	/// maxCol + col, so with maxCol 9 the cell (2, 3) is at index 21.
	/// </summary>
	int[] map;
	public void GenSquare(int row, int col) {
		Square s = null;

		int squaredata = map[row * maxCol + col];
		// The raw code is cast straight to SquareType, so the array values must follow that enum's
		// numbering.
		SquareType type = (SquareType)squaredata;
		s = new Square (row, col, type);

		// Looks up the Panel object by name once per square, so that object must exist in the
		// scene before LoadMap.
		s.SetParent (GameObject.Find("Panel").transform);

		// The four neighbour codes below are the cells around this square's top-left corner: left1
		// is left, left2 is up-left, right1 is the cell itself and right2 is up. Codes 0 and 1
		// pass through unchanged. Any larger code becomes 0 if it is emptynormal or emptyplate,
		// and 1 otherwise.
		int left1 = 0;
		if (col > 0 && row < maxRow)
			left1 = map[row * maxCol + (col - 1)];
		if (left1 > 1) {
			if (left1 == (int)SquareType.emptynormal || left1 == (int)SquareType.emptyplate)
				left1 = 0;
			else
				left1 = 1;
		}

		int left2 = 0;
		if (col > 0 && row > 0)
			left2 = map [(row - 1) * maxCol + (col - 1)];
		if (left2 > 1) {
			if (left2 == (int)SquareType.emptynormal || left2 == (int)SquareType.emptyplate)
				left2 = 0;
			else
				left2 = 1;
		}

		int right1 = 0;
		// Inside GenSquare's loops, row and col are always in range, so right1 is this cell's own
		// code.
		if (col < maxCol && row < maxRow)
			right1 = map [row * maxCol + col];
		if (right1 > 1) {
			if (right1 == (int)SquareType.emptynormal || right1 == (int)SquareType.emptyplate)
				right1 = 0;
			else
				right1 = 1;
		}

		int right2 = 0;
		if (col < maxCol && row > 0)
			right2 = map [(row - 1) * maxCol + col];
		if (right2 > 1) {
			if (right2 == (int)SquareType.emptynormal || right2 == (int)SquareType.emptyplate)
				right2 = 0;
			else
				right2 = 1;
		}

		// Packs the four flags into a 4-bit mask: left = 1, self = 2, up-left = 4, up = 8. For
		// example, a solid self and left with both upper cells empty gives 1 | 2 = 3. A mask of 0
		// loads no background piece.
		int sum = left1 | (right1 << 1) | (left2 << 2) | (right2 << 3);
		if (sum != 0) {
			s.LoadObjectBack (sum);
		}

		squares.Add (s);

	}

	/// <summary>
	/// Uses the same corner-mask logic as GenSquare, but for the border cells. Cells outside the
	/// map get code 0, and empty codes become None. The bounds checks zero the out-of-map flags: on
	/// column maxCol only left (1) and up-left (4) can be set, and on row maxRow only up-left (4)
	/// and up (8).
	/// </summary>
	public void GenSquareBack(int row, int col) {
		Square s = null;
		int squaredata = 0;
		if (row < maxRow && col < maxCol)
			squaredata = map[row * maxCol + col];
		
		if (squaredata == (int)SquareType.emptynormal || squaredata == (int)SquareType.emptyplate)
			squaredata = (int)SquareType.None;

		SquareType type = (SquareType)squaredata;
		s = new Square (row, col, type);

		s.SetParent (GameObject.Find("Panel").transform);

		int left1 = 0;
		if (col > 0 && row < maxRow)
			left1 = map[row * maxCol + (col - 1)];
		if (left1 > 1) {
			if (left1 == (int)SquareType.emptynormal || left1 == (int)SquareType.emptyplate)
				left1 = 0;
			else
				left1 = 1;
		}

		int left2 = 0;
		if (col > 0 && row > 0)
			left2 = map [(row - 1) * maxCol + (col - 1)];
		if (left2 > 1) {
			if (left2 == (int)SquareType.emptynormal || left2 == (int)SquareType.emptyplate)
				left2 = 0;
			else
				left2 = 1;
		}

		int right1 = 0;
		if (col < maxCol && row < maxRow)
			right1 = map [row * maxCol + col];
		if (right1 > 1) {
			if (right1 == (int)SquareType.emptynormal || right1 == (int)SquareType.emptyplate)
				right1 = 0;
			else
				right1 = 1;
		}

		int right2 = 0;
		if (col < maxCol && row > 0)
			right2 = map [(row - 1) * maxCol + col];
		if (right2 > 1) {
			if (right2 == (int)SquareType.emptynormal || right2 == (int)SquareType.emptyplate)
				right2 = 0;
			else
				right2 = 1;
		}

		int sum = left1 | (right1 << 1) | (left2 << 2) | (right2 << 3);
		if (sum != 0) {
			s.LoadObjectBack (sum);
		}
	}

	/// <summary>
	/// Drops an item onto every square that accepts one, except the block_, emptyplateX2 and
	/// dropfinish types excluded below, and keeps input blocked until the end. For stages 0 to 5
	/// whose matching SaveTuto flag is still 0, the stage's Tuto1GenItem to Tuto6GenItem supplies
	/// the item; otherwise StartGenItem does.
	/// </summary>
	IEnumerator GenItems() {
		GamePlay.Instance.BlockInput(true);

		// Becomes true once any square used StartGenItem. Only then is the initial auto-match run.
		bool isnotTuto = false;
		for (int row = 0; row < maxRow; row ++) {
			for (int col = 0; col < maxCol; col ++) {
				Square s = GetSquare(row, col);
				if(s.CanMoveItemIn()
				   && s.type != SquareType.block_emptynormal && s.type != SquareType.block_emptyblock
				   && s.type != SquareType.emptyplateX2 && s.type != SquareType.emptynormal_dropfinish && s.type != SquareType.emptyplate_dropfinish) {
					Item item = null;

					int level = MyInfo.Instance.m_nStage;
					if (level == 0 && MyInfo.Instance.SaveTuto1 == 0) {
						item = Tuto1GenItem(s);						
						item.StartDropIn (s);

					}else if (level == 1 && MyInfo.Instance.SaveTuto2 == 0) {
						item = Tuto2GenItem(s);						
						item.StartDropIn (s);

					}else if (level == 2 && MyInfo.Instance.SaveTuto3 == 0) {
						item = Tuto3GenItem(s);						
						item.StartDropIn (s);

					}else if (level == 3 && MyInfo.Instance.SaveTuto4 == 0) {
						item = Tuto4GenItem(s);						
						item.StartDropIn (s);

					}else if (level == 4 && MyInfo.Instance.SaveTuto5 == 0) {
						item = Tuto5GenItem(s);						
						item.StartDropIn (s);

					}else if (level == 5 && MyInfo.Instance.SaveTuto6 == 0) {
						item = Tuto6GenItem(s);						
						item.StartDropIn (s);

					}else {
						item = StartGenItem (s);						
						item.StartDropIn (s);

						isnotTuto = true;
					}
										
				}
			}
		}

		m_IsCorss = false;
		//최초 자동 매칭
		if (isnotTuto)
			AutoMatchingSystem (true);

		//해당 드랍으로 최초 이벤트가 생길수도있기때문에 딜레이
		yield return new WaitForSeconds (1);

		// When the initial drop already forms a match, the hint list is emptied and isFindHint is
		// reset, so no hint from the pre-match board stays active.
		if (CheckCombine ()) {

			GamePlay.Instance.isnotOption = true; //셔플후 해당 라인 드릴,폭탄 생성되어지고 특수블럭이 나온것이 해당 현상일경우 셔플을 못함(맥스숫자가 떨어지는 현상 생김 -> 셔플을 해야되는데 셔플이 불가하게 막아둠)
			GamePlay.Instance.hintItems.Clear ();
			GamePlay.Instance.isFindHint = false;

		}
			
		// Input stays blocked through the 1-second wait and the match check above.
		GamePlay.Instance.BlockInput(false);
	}

	/// <summary>
	/// Public entry for the shuffle; the work runs as the OnReGenItems coroutine.
	/// </summary>
	public void ReGenItems() {
		StartCoroutine("OnReGenItems");
	}

	/// <summary>
	/// Shuffles in four passes: shrink changeable items over 1 second, wait 0.5 seconds, place each
	/// pending special from m_nSpecialItems on a random eligible square, then regenerate every
	/// other changeable item and scale it back up. Afterwards it may force a move through
	/// AutoMatchingSystem(false). When there is no match and no next move, it asks GamePlay for
	/// hint items.
	/// </summary>
	IEnumerator OnReGenItems() {
		GamePlay.Instance.BlockInput(true);
		for (int row = 0; row < maxRow; row ++) {
			for (int col = 0; col < maxCol; col ++) {
				Square s = GetSquare(row, col);
				if(s!=null && s.item!=null && null!=s.item.itemObject) {
					// Items flagged isNotChangeitem2 or noReGenItem, or with boomitem above 0,
					// keep their identity. The third pass repeats this test, so the items that
					// shrink here are the ones that get replaced.
					if(s.item.isNotChangeitem2()||s.item.noReGenItem||s.item.boomitem>0)
						continue;
					
					// Oranges are left alone while m_nMaxCnt is 5 or less. The later "< 6" test is
					// the same condition for integers.
					if (GamePlay.Instance.m_nMaxCnt <= 5)
						if (s.item.type == ItemType.orange)
							continue;
					
					iTween.RotateAdd(s.item.itemObject.gameObject, new Vector3(0, 0, 0), 1f);
					// Replacement starts after only 0.5 seconds, halfway through this 1-second
					// shrink.
					iTween.ScaleTo(s.item.itemObject.gameObject, Vector3.zero, 1f);
				}
			}
		}

		//셔플시 스페셜 블럭 대체
		yield return new WaitForSeconds (0.5f);

		List<Square> onsquare = new List<Square> ();
		List<Square> specialSquarelist = new List<Square> ();
		for (int row = 0; row < maxRow; row ++) {
			for (int col = 0; col < maxCol; col ++) {
				Square s = GetSquare (row, col);
				// Only squares whose item has boomitem exactly -1 can receive a special, while the
				// other passes skip only boomitem above 0.
				if (s != null && s.item != null && !s.item.isNotChangeitem2() && !s.item.noReGenItem && s.item.boomitem==-1) {
					
					if (GamePlay.Instance.m_nMaxCnt < 6)
						if (s.item.type == ItemType.orange)
							continue;

					onsquare.Add (s);
				}

			}
		}
		for (int i = 0; i < GamePlay.Instance.m_nSpecialItems.Count; i++) {
			// Random.Range with ints excludes the upper bound, so with 3 candidates the index is
			// 0, 1 or 2. Removing the pick keeps two specials off the same square.
			int ran = Random.Range(0, onsquare.Count);
			Square ransquare = onsquare [ran];
			onsquare.RemoveAt (ran);

			// Classification relies on the ItemType ordering. Values from hbline to voline set
			// m_nSpecial to 1; values from bcross to ocross set m_IsCorss, which stays true until
			// the loop ends.
			if (GamePlay.Instance.m_nSpecialItems [i] >= (int)ItemType.hbline && GamePlay.Instance.m_nSpecialItems [i] <= (int)ItemType.voline) {
				m_nSpecial = 1;
			} else if (GamePlay.Instance.m_nSpecialItems [i] >= (int)ItemType.bcross && GamePlay.Instance.m_nSpecialItems [i] <= (int)ItemType.ocross) {
				m_IsCorss = true;
			}
			
			Item item = new Item ((ItemType)GamePlay.Instance.m_nSpecialItems [i], -1);
			item.SetPosition (new Vector3 (ransquare.PositionX, ransquare.PositionY, ransquare.PositionZ));
			TweenScale ts = item.itemObject.gameObject.GetComponent<TweenScale> ();
			ts.enabled = false;
			item.Replace (ransquare.item);

			// Scales the square's item to full size over 1 second, reversing the shrink from the
			// first pass.
			iTween.ScaleTo(ransquare.item.itemObject.gameObject, new Vector3(1, 1, 1), 1f);
			specialSquarelist.Add (ransquare);
		}
		// Cleared so the same specials are not placed again on the next shuffle.
		GamePlay.Instance.m_nSpecialItems.Clear ();
		m_IsCorss = false;

		for (int row = 0; row < maxRow; row ++) {
			for (int col = 0; col < maxCol; col ++) {
				Square s = GetSquare(row, col);
				if (s.item != null) {
					
					if(s.item.isNotChangeitem2()||s.item.noReGenItem||s.item.boomitem>0)
						continue;

					if (GamePlay.Instance.m_nMaxCnt <= 5)
						if (s.item.type == ItemType.orange)
							continue;
					
					// Squares that just received a special are skipped, so the regeneration pass
					// does not overwrite it.
					if (specialSquarelist.Exists (value => value == s))
						continue;
					
					Item item = ReGenItem (s);
					TweenScale ts = item.itemObject.gameObject.GetComponent<TweenScale> ();
					ts.enabled = false;
					item.Replace (s.item);

					iTween.ScaleTo(s.item.itemObject.gameObject, new Vector3(1, 1, 1), 1f);
				}
			}
		}

		// With isStart false, this skips the tutorial early return and judges items by
		// IsSpecialImgType instead of IsSpecialItem.
		AutoMatchingSystem (false);
		GamePlay.Instance.enableOption = true;

		// The first FindNextMove result is discarded. When no match exists, the search is repeated
		// and hints are requested only if it still finds no move; when a match exists, the hint
		// state is reset instead.
		List<Item> itemList = FindNextMove ();

		if (!CheckCombine ()) {
			itemList = FindNextMove ();
			if (itemList.Count == 0) {
				GamePlay.Instance.FindHintItems ();
			}
		} else {
			GamePlay.Instance.hintItems.Clear ();
			GamePlay.Instance.isFindHint = false;
		}

		GamePlay.Instance.m_IsStartTime = true;

		GamePlay.Instance.BlockInput(false);
	}

	/// <summary>
	/// Forces a playable board. When FindNextMove finds nothing and GamePlay reports no special
	/// colour item, every square with a changeable, non-special item goes into ableSquarelist1, and
	/// ItemPick1 picks a Combine. Each item after the first is destroyed and replaced by a new item
	/// of the first item's type, set on the old item's stay square when it has one.
	/// </summary>
	private void AutoMatchingSystem(bool isStart) {
		ableSquarelist1.Clear ();
		ableSquarelist2.Clear ();
		ableSquarelist3.Clear ();

		//튜토리얼 구간 일때는 자동매칭시스템 타지 않음 
		if (isStart && MyInfo.Instance.m_nStage < 5)
			return;
		
		
		List<Item> itemList = FindNextMove ();
		
		if (itemList.Count == 0 && !GamePlay.Instance.IsSpecialColorItem()) {
			for (int row = 0; row < maxRow; row ++) {
				for (int col = 0; col < maxCol; col ++) {
					Square s = GetSquare(row, col);
					// The non-special test differs by caller. The shuffle checks the item's
					// defaultImage through IsSpecialImgType; the initial fill checks the square
					// through IsSpecialItem.
					if(!isStart) {
						if(s!=null && s.item!=null && s.item.itemObject!=null && !s.item.isNotChangeitem() && 
						   GamePlay.Instance.IsSpecialImgType(s.item.defaultImage)==0)
						{
							ableSquarelist1.Add(s);
						}
					}else {
						if(s!=null && s.item!=null && s.item.itemObject!=null && !s.item.isNotChangeitem() && !s.IsSpecialItem())
						{
							ableSquarelist1.Add(s);
						}
					}
				}
			}
			Combine combine = ItemPick1(isStart);			
			if (combine != null) {
				for (int i = 0; i < combine.items.Count; i ++) {
					if (i > 0) {
						// Index 0 is kept as the reference type; only items 1 and later are
						// recreated.
						Destroy(combine.items [i].itemObject.gameObject);
						Item cbitem = new Item (combine.items [0].type, -1);
						if (combine.items [i].staySquare != null)
							cbitem.SetStaySquare (combine.items [i].staySquare);
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads the ableSquarelist2 entry at index ran, whose position code (1 to 8) picks the
	/// pattern, and appends to ableSquarelist3 each neighbour that could complete it. A neighbour
	/// qualifies only when it and its partner square both exist and hold items, the glass checks
	/// named in its test pass, its item is changeable, and it passes the same isStart-dependent
	/// non-special test as AutoMatchingSystem. The list is not cleared here, so repeated calls
	/// accumulate until AutoMatchingSystem clears it. Here up means row - 1 and down means row + 1.
	/// </summary>
	void ItemPick3(int ran, Square tempableSquare1, bool isStart) {
		//이웃 사각형 가져오기 (기본으로 하나는 다하고, 많이 나오는 경우의수를 우위로)
		Square left = Map.Instance.GetSquare (ableSquarelist2 [ran].row, ableSquarelist2 [ran].col - 1);
		// Offsets reach up to two cells away. Every test below null-checks the squares it uses, so
		// patterns that reach past the board are simply skipped.
		Square right = Map.Instance.GetSquare (ableSquarelist2 [ran].row, ableSquarelist2 [ran].col + 1);
		Square upright = Map.Instance.GetSquare (ableSquarelist2 [ran].row - 1, ableSquarelist2 [ran].col + 1);
		Square downright = Map.Instance.GetSquare (ableSquarelist2 [ran].row + 1, ableSquarelist2 [ran].col + 1);
		Square upleft = Map.Instance.GetSquare (ableSquarelist2 [ran].row - 1, ableSquarelist2 [ran].col - 1);
		Square downleft = Map.Instance.GetSquare (ableSquarelist2 [ran].row + 1, ableSquarelist2 [ran].col - 1);
		Square down = Map.Instance.GetSquare (ableSquarelist2 [ran].row + 1, ableSquarelist2 [ran].col);
		Square up = Map.Instance.GetSquare (ableSquarelist2 [ran].row - 1, ableSquarelist2 [ran].col);
		Square down2 = Map.Instance.GetSquare (ableSquarelist2 [ran].row + 2, ableSquarelist2 [ran].col);
		Square up2 = Map.Instance.GetSquare (ableSquarelist2 [ran].row - 2, ableSquarelist2 [ran].col);
		Square left2 = Map.Instance.GetSquare (ableSquarelist2 [ran].row, ableSquarelist2 [ran].col - 2);
		Square right2 = Map.Instance.GetSquare (ableSquarelist2 [ran].row, ableSquarelist2 [ran].col + 2);
		
		//위로 이동 확인
		if (ableSquarelist2 [ran].position == 1) {
			//좌,우
			if (left != null && left.item != null && left.item.itemObject != null && right != null && right.item != null 
			    && !right.IsGlassType () && !tempableSquare1.IsGlassType () && !left.item.isNotChangeitem ()) {

				// isStart false means the shuffle path, where IsSpecialImgType on defaultImage
				// must be 0. isStart true means the initial fill, where the square must not hold a
				// special item. Every test below repeats this split.
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (left.item.defaultImage) == 0) {
						ableSquarelist3.Add (left);
					}
				} else {
					if (!left.IsSpecialItem ()) {
						ableSquarelist3.Add (left);
					}
				}
			}
			
			//중앙,상단
			if (down != null && down.item != null && down.item.itemObject != null && up != null && up.item != null
			    && !up.IsGlassType () && !tempableSquare1.IsGlassType () && !down.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (down.item.defaultImage) == 0) {
						ableSquarelist3.Add (down);
					}
				} else {
					if (!down.IsSpecialItem ()) {
						ableSquarelist3.Add (down);
					}
				}
			}
			
			//우,우하단
			if (downright != null && downright.item != null && downright.item.itemObject != null && right != null && right.item != null
			    && !right.IsGlassType () && !ableSquarelist2 [ran].IsGlassType () && !downright.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (downright.item.defaultImage) == 0) {
						ableSquarelist3.Add (downright);
					}
				} else {
					if (!downright.IsSpecialItem ()) {
						ableSquarelist3.Add (downright);
					}
				}
			}
			
			//좌, 좌상단
			if (upleft != null && upleft.item != null && upleft.item.itemObject != null && up != null && up.item != null
			    && !up.IsGlassType () && !ableSquarelist2 [ran].IsGlassType () && !upleft.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (upleft.item.defaultImage) == 0) {
						ableSquarelist3.Add (upleft);
					}
				} else {
					if (!upleft.IsSpecialItem ()) {
						ableSquarelist3.Add (upleft);
					}
				}
			}
		//아래로 이동 확인
		}else if (ableSquarelist2 [ran].position == 2) {
			// Position 2 candidates are downleft, downright and down2, each paired with down. Here
			// both squares of the pair are checked for glass, not tempableSquare1.
			if (downleft != null && downleft.item != null && downleft.item.itemObject != null && down != null && down.item != null
			    && !down.IsGlassType () && !downleft.IsGlassType () && !downleft.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (downleft.item.defaultImage) == 0) {
						ableSquarelist3.Add (downleft);
					}
				} else {
					if (!downleft.IsSpecialItem ()) {
						ableSquarelist3.Add (downleft);
					}
				}
			}
			
			if (downright != null && downright.item != null && downright.item.itemObject != null && down != null && down.item != null
			    && !down.IsGlassType () && !downright.IsGlassType () && !downright.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (downright.item.defaultImage) == 0) {
						ableSquarelist3.Add (downright);
					}
				} else {
					if (!downright.IsSpecialItem ()) {
						ableSquarelist3.Add (downright);
					}
				}
			}
			
			if (down2 != null && down2.item != null && down2.item.itemObject != null && down != null && down.item != null && 
			    !down.IsGlassType () && !down2.IsGlassType () && !down2.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (down2.item.defaultImage) == 0) {
						ableSquarelist3.Add (down2);
					}
				} else {
					if (!down2.IsSpecialItem ()) {
						ableSquarelist3.Add (down2);
					}
				}
			}
		//좌로 이동 확인
		}else if (ableSquarelist2 [ran].position == 3) {
			// Position 3 mirrors position 1 left to right: right with left, down with up, then
			// downleft with left and upright with up.
			if (right != null && right.item != null && right.item.itemObject != null && left != null && left.item != null 
			    && !left.IsGlassType () && !tempableSquare1.IsGlassType () && !right.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (right.item.defaultImage) == 0) {
						ableSquarelist3.Add (right);
					}
				} else {
					if (!right.IsSpecialItem ()) {
						ableSquarelist3.Add (right);
					}
				}
			}
			
			if (down != null && down.item != null && down.item.itemObject != null && up != null && up.item != null
			    && !up.IsGlassType () && !tempableSquare1.IsGlassType () && !down.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (down.item.defaultImage) == 0) {
						ableSquarelist3.Add (down);
					}
				} else {
					if (!down.IsSpecialItem ()) {
						ableSquarelist3.Add (down);
					}
				}
			}
			
			if (downleft != null && downleft.item != null && downleft.item.itemObject != null && left != null && left.item != null
			    && !left.IsGlassType () && !ableSquarelist2 [ran].IsGlassType () && !downleft.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (downleft.item.defaultImage) == 0) {
						ableSquarelist3.Add (downleft);
					}
				} else {
					if (!downleft.IsSpecialItem ()) {
						ableSquarelist3.Add (downleft);
					}
				}
			}
			
			if (upright != null && upright.item != null && upright.item.itemObject != null && up != null && up.item != null 
			    && !up.IsGlassType () && !ableSquarelist2 [ran].IsGlassType () && !upright.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (upright.item.defaultImage) == 0) {
						ableSquarelist3.Add (upright);
					}
				} else {
					if (!upright.IsSpecialItem ()) {
						ableSquarelist3.Add (upright);
					}
				}
			}
		//우로 이동 확인
		}else if (ableSquarelist2 [ran].position == 4) {
			// Position 4 candidates downleft, upleft and left2 all pair with left and check both
			// squares of the pair for glass.
			if (downleft != null && downleft.item != null && downleft.item.itemObject != null && left != null && left.item != null 
			    && !left.IsGlassType () && !downleft.IsGlassType () && !downleft.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (downleft.item.defaultImage) == 0) {
						ableSquarelist3.Add (downleft);
					}
				} else {
					if (!downleft.IsSpecialItem ()) {
						ableSquarelist3.Add (downleft);
					}
				}
			}
			
			if (upleft != null && upleft.item != null && upleft.item.itemObject != null && left != null && left.item != null
			    && !left.IsGlassType () && !upleft.IsGlassType () && !upleft.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (upleft.item.defaultImage) == 0) {
						ableSquarelist3.Add (upleft);
					}
				} else {
					if (!upleft.IsSpecialItem ()) {
						ableSquarelist3.Add (upleft);
					}
				}
			}
			
			if (left2 != null && left2.item != null && left2.item.itemObject != null && left != null && left.item != null
			    && !left.IsGlassType () && !left2.IsGlassType () && !left2.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (left2.item.defaultImage) == 0) {
						ableSquarelist3.Add (left2);
					}
				} else {
					if (!left2.IsSpecialItem ()) {
						ableSquarelist3.Add (left2);
					}
				}
			}
		//상단 이동 이벤트
		}else if (ableSquarelist2 [ran].position == 5) {
			// Position 5 is position 4 mirrored onto the right side: downright, upright and
			// right2, each paired with right.
			if (downright != null && downright.item != null && downright.item.itemObject != null && right != null && right.item != null 
			    && !right.IsGlassType () && !downright.IsGlassType () && !downright.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (downright.item.defaultImage) == 0) {
						ableSquarelist3.Add (downright);
					}
				} else {
					if (!downright.IsSpecialItem ()) {
						ableSquarelist3.Add (downright);
					}
				}
			}
			
			if (upright != null && upright.item != null && upright.item.itemObject != null && right != null && right.item != null
			    && !right.IsGlassType () && !upright.IsGlassType () && !upright.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (upright.item.defaultImage) == 0) {
						ableSquarelist3.Add (upright);
					}
				} else {
					if (!upright.IsSpecialItem ()) {
						ableSquarelist3.Add (upright);
					}
				}
			}
			
			if (right2 != null && right2.item != null && right2.item.itemObject != null && right != null && right.item != null 
			    && !right.IsGlassType () && !right2.IsGlassType () && !right2.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (right2.item.defaultImage) == 0) {
						ableSquarelist3.Add (right2);
					}
				} else {
					if (!right2.IsSpecialItem ()) {
						ableSquarelist3.Add (right2);
					}
				}
			}
		//하단 이동 이벤트
		}else if (ableSquarelist2 [ran].position == 6) {
			//좌우
			if (left != null && left.item != null && left.item.itemObject != null && right != null && right.item != null 
			    && !right.IsGlassType () && !tempableSquare1.IsGlassType () && !left.item.isNotChangeitem ()) {
				
				// Position 6 flips position 1 vertically: up replaces down as the middle
				// candidate, downleft replaces upleft and upright replaces downright.
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (left.item.defaultImage) == 0) {
						ableSquarelist3.Add (left);
					}
				} else {
					if (!left.IsSpecialItem ()) {
						ableSquarelist3.Add (left);
					}
				}
			}
			
			//중앙 상단
			if (up != null && up.item != null && up.item.itemObject != null && down != null && down.item != null
			    && !down.IsGlassType () && !tempableSquare1.IsGlassType () && !up.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (up.item.defaultImage) == 0) {
						ableSquarelist3.Add (up);
					}
				} else {
					if (!up.IsSpecialItem ()) {
						ableSquarelist3.Add (up);
					}
				}
			}
			
			//좌하단
			if (downleft != null && downleft.item != null && downleft.item.itemObject != null && down != null && down.item != null
			    && !down.IsGlassType () && !ableSquarelist2 [ran].IsGlassType () && !downleft.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (downleft.item.defaultImage) == 0) {
						ableSquarelist3.Add (downleft);
					}
				} else {
					if (!downleft.IsSpecialItem ()) {
						ableSquarelist3.Add (downleft);
					}
				}
			}
			
			//우, 우상단
			if (upright != null && upright.item != null && upright.item.itemObject != null && right != null && right.item != null 
			    && !right.IsGlassType () && !ableSquarelist2 [ran].IsGlassType () && !upright.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (upright.item.defaultImage) == 0) {
						ableSquarelist3.Add (upright);
					}
				} else {
					if (!upright.IsSpecialItem ()) {
						ableSquarelist3.Add (upright);
					}
				}
			}
		//좌하단 이동 이벤트
		}else if (ableSquarelist2 [ran].position == 7) {
			// Position 7 is position 2 flipped upward: upleft, upright and up2, each paired with
			// up.
			if (upleft != null && upleft.item != null && upleft.item.itemObject != null && up != null && up.item != null 
			    && !up.IsGlassType () && !upleft.IsGlassType () && !upleft.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (upleft.item.defaultImage) == 0) {
						ableSquarelist3.Add (upleft);
					}
				} else {
					if (!upleft.IsSpecialItem ()) {
						ableSquarelist3.Add (upleft);
					}
				}
			}
			
			if (upright != null && upright.item != null && upright.item.itemObject != null && up != null && up.item != null
			    && !up.IsGlassType () && !upright.IsGlassType () && !upright.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (upright.item.defaultImage) == 0) {
						ableSquarelist3.Add (upright);
					}
				} else {
					if (!upright.IsSpecialItem ()) {
						ableSquarelist3.Add (upright);
					}
				}
			}

			if (up2 != null && up2.item != null && up2.item.itemObject != null && up != null && up.item != null 
			    && !up.IsGlassType () && !up2.IsGlassType () && !up2.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (up2.item.defaultImage) == 0) {
						ableSquarelist3.Add (up2);
					}
				} else {
					if (!up2.IsSpecialItem ()) {
						ableSquarelist3.Add (up2);
					}
				}
			}
		//우하단 이동 이벤트
		}else if (ableSquarelist2 [ran].position == 8) {
			// Position 8 is position 6 mirrored: right with left, up with down, downright with
			// down and upleft with left.
			if (right != null && right.item != null && right.item.itemObject != null && left != null && left.item != null 
			    && !left.IsGlassType () && !tempableSquare1.IsGlassType () && !right.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (right.item.defaultImage) == 0) {
						ableSquarelist3.Add (right);
					}
				} else {
					if (!right.IsSpecialItem ()) {
						ableSquarelist3.Add (right);
					}
				}
			}
			
			if (up != null && up.item != null && up.item.itemObject != null && down != null && down.item != null 
			    && !down.IsGlassType () && !tempableSquare1.IsGlassType () && !up.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (up.item.defaultImage) == 0) {
						ableSquarelist3.Add (up);
					}
				} else {
					if (!up.IsSpecialItem ()) {
						ableSquarelist3.Add (up);
					}
				}
			}
			
			if (downright != null && downright.item != null && downright.item.itemObject != null && down != null && down.item != null 
			    && !down.IsGlassType () && !ableSquarelist2 [ran].IsGlassType () && !downright.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (downright.item.defaultImage) == 0) {
						ableSquarelist3.Add (downright);
					}
				} else {
					if (!downright.IsSpecialItem ()) {
						ableSquarelist3.Add (downright);
					}
				}
			}
			
			if (upleft != null && upleft.item != null && upleft.item.itemObject != null && left != null && left.item != null 
			    && !left.IsGlassType () && !ableSquarelist2 [ran].IsGlassType () && !upleft.item.isNotChangeitem ()) {
				
				if (!isStart) {
					if (GamePlay.Instance.IsSpecialImgType (upleft.item.defaultImage) == 0) {
						ableSquarelist3.Add (upleft);
					}
				} else {
					if (!upleft.IsSpecialItem ()) {
						ableSquarelist3.Add (upleft);
					}
				}
			}
		}
	}
}
