using UnityEngine;
using System.Collections;

// 칸 위에 놓인 아이템 하나: 종류, 그림, 게임 오브젝트(ItemObject)
public class Item
{
	// 조합으로 만들어지는 스페셜 (Combine.specialtype)
	public enum TYPE_SPECIAL
	{
		NONE_SPECIAL		= 0,
		SPECIAL_VERTICAL	= 1,	// 세로 4개 → 가로 라인 (Map.m_nSpecial 2)
		SPECIAL_HORIZONTAL	= 2,	// 가로 4개 → 세로 라인 (Map.m_nSpecial 1)
		SPECIAL_CROSS		= 3,	// L/T 모양 → 크로스
		SPECIAL_BOMB		= 4		// 5개 → 유니콘
	}

	const float DROP_TIME = 0.08f;	// 한 칸 떨어지는 시간
	const float SWAP_TIME = 0.2f;

	public ItemType type;
	public ItemObject itemObject;
	public Square staySquare;
	public string defaultImage;
	public int boomitem = -1;		// 다이너마이트 남은 턴 (-1 보통 아이템)
	public bool newItem = true;		// 이번 턴에 새로 나온 아이템 (다이너마이트가 줄지 않음)
	public bool noReGenItem;		// 맵에 놓인 스페셜은 섞지 않는다
	public bool isColorDie;			// 유니콘에 맞아 사라질 아이템

	// 6~23 의 라인/크로스 종류는 그 색의 아이템이 되고 그림으로 스페셜을 나타낸다
	public Item(ItemType itemType, int boom)
	{
		int nType = (int)itemType;
		// Lines come in pairs per colour from hbline: even offsets are horizontal, odd are
		// vertical. hbline+5 gives colour 2 and "Item3-Ver".
		if (ItemType.hbline <= itemType && itemType <= ItemType.voline)
		{
			type = (ItemType)((nType - (int)ItemType.hbline) / 2);
			defaultImage = string.Format("Item{0}-{1}", (int)type + 1, (nType - (int)ItemType.hbline) % 2 == 0 ? "Hor" : "Ver");
		}
		else if (ItemType.bcross <= itemType && itemType <= ItemType.ocross)
		{
			// bcross+3 gives colour 3 and "Item4-Cross".
			type = (ItemType)(nType - (int)ItemType.bcross);
			defaultImage = string.Format("Item{0}-Cross", (int)type + 1);
		}
		else
		{
			type = itemType;
			if (itemType <= ItemType.orange)
				defaultImage = string.Format("Item{0}", nType + 1);
			else if (itemType == ItemType.Special)
				defaultImage = "Light-Unicorn";
			else if (itemType == ItemType.block)
				defaultImage = "Box";
			else
				defaultImage = itemType.ToString();
		}
		// A count of 0 or below makes a plain item (-1).
		boomitem = boom > 0 ? boom : -1;

		GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Items/Item"));
		obj.name = defaultImage;
		// The object is parented under the object named "Panel", which must exist when the item is
		// made.
		GameObject panel = GameObject.Find("Panel");
		obj.transform.parent = panel.transform;
		obj.transform.localScale = new Vector3(1, 1, 1);

		itemObject = obj.GetComponent<ItemObject>();
		itemObject.itemScript = this;
		itemObject.IsInit = true;
		obj.transform.Find("Sprite (Snack)").GetComponent<UISprite>().spriteName = defaultImage;
		itemObject.boomcntlabel.text = boomitem > 0 ? boomitem.ToString() : string.Empty;

		// 누르면 선택, 떼면 선택 해제
		obj.AddComponent<BoxCollider>();
		UIEventTrigger trigger = obj.GetComponent<UIEventTrigger>();
		trigger.onPress.Add(new EventDelegate(itemObject, "OnPressItem"));
		trigger.onRelease.Add(new EventDelegate(itemObject, "OnReleaseItem"));
	}

	#region 위치

	public void SetPosition(Vector3 v)
	{
		itemObject.transform.localPosition = v;
	}

	public void SetStaySquare(Square square)
	{
		staySquare = square;
		square.item = this;
		SetPosition(SquarePosition(square));
	}

	static Vector3 SquarePosition(Square square)
	{
		return new Vector3(square.PositionX, square.PositionY, square.PositionZ);
	}

	// 칸으로 옮겨 가며 움직이는 모습
	void MoveTo(Square square, float duration)
	{
		staySquare = square;
		square.item = this;

		Vector3 to = SquarePosition(square);
		TweenPosition tween = itemObject.GetComponent<TweenPosition>();
		tween.from = itemObject.transform.localPosition;
		tween.to = to;
		tween.duration = duration;
		tween.ignoreTimeScale = false;
		tween.ResetToBeginning();
		tween.enabled = true;
	}

	float DropTime(Square square)
	{
		// Distance is measured in squares at 0.08 s each, never less than one square's time: 3
		// squares take 0.24 s, half a square takes 0.08 s.
		float distance = Vector3.Distance(itemObject.transform.localPosition, SquarePosition(square)) / Square.SIZE;
		return Mathf.Max(DROP_TIME, DROP_TIME * distance);
	}

	// 판이 처음 채워질 때 위에서 떨어져 들어온다
	public void StartDropIn(Square square)
	{
		// Starts maxRow squares above its square and falls that distance at the per-square rate.
		SetPosition(SquarePosition(square) + new Vector3(0, Square.SIZE * Map.maxRow, 0));
		MoveTo(square, DROP_TIME * Map.maxRow);
	}

	// 아래 빈칸으로 떨어진다
	public void DropIn(Square square)
	{
		MoveTo(square, DropTime(square));
	}

	// 새로 만들어져 떨어진다
	public void DropIn2(Square square)
	{
		MoveTo(square, DropTime(square));
	}

	// 옆 칸에서 비스듬히 떨어진다
	public void DropIn3(Square square)
	{
		MoveTo(square, DropTime(square));
	}

	// 섞기: 다른 아이템 자리에 들어간다
	public void Replace(Item item)
	{
		// The square is read before Destroy2, because Remove clears the other item's staySquare.
		Square square = item.staySquare;
		item.Destroy2();
		SetStaySquare(square);
		itemObject.transform.localScale = Vector3.zero;
	}

	#endregion

	#region 바꾸기

	// 손가락으로 민 방향의 아이템과 자리를 바꾼다 (유리 안의 아이템은 바꾸지 못한다)
	public void Swap(Vector2 direction)
	{
		// The selection is cleared on every try, even one that is refused.
		GamePlay.Instance.selectedItem = null;
		if (staySquare == null || type == ItemType.block || staySquare.IsGlassType())
			return;

		Square target = Map.Instance.GetSquare(staySquare.row + (int)direction.y, staySquare.col + (int)direction.x);
		if (target == null || !target.CanMoveItemOut() || target.IsGlassType() || target.item.type == ItemType.block)
			return;

		GamePlay.Instance.UnHint();
		GamePlay.Instance.isFindHint = false;
		// Input stays blocked until OnSwap reopens it or the combine that follows does.
		GamePlay.Instance.BlockInput(true);
		Map.Instance.StartCoroutine(OnSwap(target.item, true));
	}

	// 부스터 2: 고른 칸의 아이템과 조건 없이 자리를 바꾼다
	public void ItemSwap(int nRow, int nCol)
	{
		Square target = Map.Instance.GetSquare(nRow, nCol);
		if (staySquare == null || target == null || target.item == null || target.item == this)
			return;

		GamePlay.Instance.UnHint();
		GamePlay.Instance.BlockInput(true);
		Map.Instance.StartCoroutine(OnSwap(target.item, false));
	}

	void Exchange(Item other)
	{
		// Both squares are read first, because each MoveTo overwrites staySquare.
		Square mine = staySquare;
		Square theirs = other.staySquare;
		MoveTo(theirs, SWAP_TIME);
		other.MoveTo(mine, SWAP_TIME);
	}

	IEnumerator OnSwap(Item other, bool isMove)
	{
		Exchange(other);
		// Matches are checked only after the slide has had time to finish.
		yield return new WaitForSeconds(SWAP_TIME);

		// 판이 아직 터지는 중이라 바꾼 아이템이 없어졌다: 그 흐름이 입력을 다시 연다
		if (staySquare == null || other.staySquare == null)
			yield break;

		Map map = Map.Instance;
		GamePlay gamePlay = GamePlay.Instance;

		// 움직인 아이템이 선 칸과 상대가 선 칸: 새 스페셜은 이 자리에 생긴다
		map.m_nStayRaw = staySquare.row;
		map.m_nStayCol = staySquare.col;
		map.m_nTargetRaw = other.staySquare.row;
		map.m_nTargetCol = other.staySquare.col;

		// 이 턴에 초코가 깨지면 (Square.RemoveChoco) 번지지 않는다: 터지기 전에 세운다
		gamePlay.m_IsMakeChoco = isMove;
		// Special pairs go off even without a line. Only a finger move uses a turn; the booster
		// swap does not.
		if (SpecialSwap(other) || map.CheckCombine())
		{
			if (isMove)
				UseTurn();
			yield break;
		}
		// No combine happened, so chocolate spread is allowed again.
		gamePlay.m_IsMakeChoco = false;

		// A booster swap stays swapped even when nothing matches.
		if (isMove)
		{
			// 맞는 줄이 없으면 제자리로
			Exchange(other);
			yield return new WaitForSeconds(SWAP_TIME);
		}
		gamePlay.BlockInput(false);
	}

	// 한 턴을 쓴다: 이동 수가 줄고 장애물과 보스의 차례가 된다
	void UseTurn()
	{
		GamePlay gamePlay = GamePlay.Instance;
		// Time-limit mode counts no moves, and the move count never goes below 0.
		if (LevelData.mode != GameMode.TimeLimit && LevelData.limitAmount > 0)
			LevelData.limitAmount--;
		gamePlay.m_IsStartTime = true;
		gamePlay.m_IsMakeBossAttack = true;
		gamePlay.m_IsMakeBossMove = true;

		// 첫 스테이지의 가이드: 맞출 때마다 다음 가이드 (1-2, 1-3), 1-3 부터는 동그라미를 눌러 넘긴다
		MyInfo info = MyInfo.Instance;
		// m_nTutoCnt goes 0→1 and shows guide 2, then 1→2 and shows guide 3 with the last flag
		// set. After that no more guides are shown here.
		if (info.m_nStage == 0 && info.SaveTuto1 == 0 && info.m_nTutoCnt < 2)
		{
			info.m_nTutoCnt++;
			gamePlay.EndTutorialPopup();
			gamePlay.AddTutorialPopup(1, info.m_nTutoCnt + 1, info.m_nTutoCnt == 2);
		}
	}

	// 스페셜끼리, 유니콘과 바꾸면 조합이 터진다
	bool SpecialSwap(Item other)
	{
		GamePlay gamePlay = GamePlay.Instance;
		int nMine = gamePlay.IsSpecialImgType(defaultImage);
		int nOther = gamePlay.IsSpecialImgType(other.defaultImage);

		// From these uses, IsSpecialImgType gives 4 for a unicorn, 1 or 2 for a line, 3 for a
		// cross and 0 otherwise. Two unicorns take the first branch.
		if (nMine == 4 || nOther == 4)
		{
			Item unicorn = nMine == 4 ? this : other;
			Item target = nMine == 4 ? other : this;
			int nTarget = nMine == 4 ? nOther : nMine;
			if (nTarget == 4)
				gamePlay.DoubleColorSpecial(this, other);
			else if (nTarget == 1 || nTarget == 2)
				gamePlay.ColorLineSpecial(target, unicorn);
			else if (nTarget == 3)
				gamePlay.ColorAreaSpecial(target, unicorn);
			else if (!target.isNotChangeitem2())
				gamePlay.ColorSpecial(target, unicorn);
			else
				return false;
			return true;
		}

		// A plain item swapped with a line or a cross is left to the ordinary line check.
		if (nMine == 0 || nOther == 0)
			return false;

		if (nMine == 3 && nOther == 3)
		{
			gamePlay.DoubleAreaSpecial(itemObject);
		}
		else if (nMine == 3 || nOther == 3)
		{
			gamePlay.LineDoubleSpecial(itemObject);
		}
		else
		{
			// 라인 + 라인: 가로줄과 세로줄
			Map map = Map.Instance;
			int row = staySquare.row;
			int col = staySquare.col;
			// The larger of the two counts is used for both lines.
			int nCnt = Mathf.Max(gamePlay.GetLineASpecialCnt(row, col), gamePlay.GetLineBSpecialCnt(col, row));
			// While this is set, CheckRemoveCombine does not set off line items on its own.
			map.IsSwapLineBomb = true;
			gamePlay.HLineFx(row, col, (int)type, false, true, true);
			gamePlay.VLineFx(row, col, (int)type, false, true, true);
			gamePlay.LineASpecial(row, col, nCnt);
			gamePlay.LineBSpecial(col, row, nCnt);
			map.IsSwapLineBomb = false;
		}
		return true;
	}

	#endregion

	#region 없애기

	// 맞춰지거나 스페셜에 맞아 없어진다: 미션을 세고 아래의 접시를 깬다. 유리 안의 아이템은 유리만 깨지고 남는다
	public void Destroy(bool islink)
	{
		if (staySquare == null)
			return;

		// Glass takes the hit: the glass breaks, the item stays, and no mission is counted.
		if (staySquare.IsGlassType())
		{
			staySquare.RemoveBlock();
			return;
		}

		GamePlay gamePlay = GamePlay.Instance;
		if (type <= ItemType.orange)
		{
			// The mission number is (colour + 1) * 10: blue 10, orange 60.
			MyInfo.Instance.CheckMission(((int)type + 1) * 10);
			int nSpecial = gamePlay.IsSpecialImgType(defaultImage);
			if (nSpecial == 1 || nSpecial == 2)
				gamePlay.CheckSpecialMission(nSpecial - 1, (int)type);
			gamePlay.CheckUpdateBonusTurn((int)type + 1);
		}
		else if (type == ItemType.block)
		{
			MissionManager.Instance.AddScore(1, MissionType.MBox_);
		}

		// A plate under a destroyed item loses one layer per item.
		if (staySquare.IsPlatetype())
			staySquare.RemoveBlock();

		Remove();
	}

	// 조용히 없앤다 (조합에 쓰인 스페셜, 섞기)
	public void Destroy2()
	{
		Remove();
	}

	// 보스 공격으로 장애물이 된다
	public void AttackDestroy()
	{
		Remove();
	}

	// 초코가 아이템을 덮는다
	public void ChangeChoco()
	{
		type = ItemType.Item_Chocolate;
		// The square is unlinked only if it still points to this item, so an item that has already
		// moved does not clear its new occupant.
		if (staySquare != null && staySquare.item == this)
			staySquare.item = null;
		staySquare = null;
		itemObject.ChocoAni();
	}

	void Remove()
	{
		if (staySquare != null && staySquare.item == this)
			staySquare.item = null;
		staySquare = null;
		if (itemObject != null)
			Object.Destroy(itemObject.gameObject);
	}

	#endregion

	#region 보이기

	public void ShowScore(ItemObject obj, int nScore)
	{
		if (obj == null)
			return;

		GameObject score = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Fx/Score"));
		score.transform.parent = obj.transform.parent;
		score.transform.localPosition = obj.transform.localPosition;
		score.transform.localScale = new Vector3(1, 1, 1);
		score.GetComponentInChildren<UILabel>().text = nScore.ToString();
		// The score popup removes itself after one second.
		Object.Destroy(score, 1f);
	}

	public void Hint()
	{
		if (itemObject != null)
			itemObject.anim.Play("ItemHint");
	}

	public void UnHint()
	{
		if (itemObject != null)
			itemObject.anim.Play();
	}

	// 자동 매칭이 색을 바꿀 수 없는 아이템
	public bool isNotChangeitem()
	{
		return type > ItemType.orange || boomitem > 0;
	}

	// 색이 없어 맞춰지지 않는 아이템 (백신, 박스, 초코): 유니콘은 섞기에서 다른 스페셜처럼 자리를 옮긴다
	public bool isNotChangeitem2()
	{
		return type > ItemType.orange && type != ItemType.Special;
	}

	// 스페셜에 맞아도 없어지지 않는 아이템 (백신은 바닥으로 빠진다)
	public bool isNotChangeitem3()
	{
		return type == ItemType.VaccineBlue || type == ItemType.VaccineRed;
	}

	// 부스터로 고를 수 없는 아이템 (유리 안의 아이템도)
	public bool isNotChangeitem4()
	{
		return isNotChangeitem3() || type == ItemType.block || (staySquare != null && staySquare.IsGlassType());
	}

	#endregion
}
