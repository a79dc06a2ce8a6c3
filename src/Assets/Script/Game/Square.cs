/*
 * Models one board cell, whose screen position is its column and row times 70 pixels, offset by
 * Map's start coordinates. The constructor builds the obstacle and background prefabs that match
 * the cell's type, and SetParent later re-attaches and places them. Rule predicates read only the
 * type (and item) to decide whether items may sit in, enter, leave or fall through the cell.
 * Neighbour queries go through Map.Instance.GetSquare. RemoveBlock applies one hit, which moves
 * the type to a weaker one and, when the obstacle is gone, restores the type remembered in
 * isplate, isvaccine or itemstart.
 */
using UnityEngine;
using System.Collections.Generic;

// 보드의 한 칸: 위치와 종류, 놓인 아이템, 칸 위의 장애물 오브젝트(blockObjects)
public class Square
{
	public const int SIZE = 70;	// 칸 크기

	public int row;
	public int col;
	public SquareType type;
	public Item item;
	/// <summary>
	/// Holds obstacle and plate objects. Plate bricks are told apart from other obstacles only by
	/// object name (see IsPlateObject).
	/// </summary>
	public List<GameObject> blockObjects = new List<GameObject>();

	// 장애물로 덮일 때 원래 칸을 기억한다 (RemoveBlock 에서 되돌림)
	public int isplate;		// 1 접시, 2 두겹 접시, 3/4 백신 시작 접시, 5/6 백신 끝 접시
	public int isvaccine;	// 1 백신 시작, 2 백신 끝, 3 박스 생성, 4/5 폭탄 생성
	public int itemstart;	// 1 4색 생성, 2 3색 생성

	/// <summary>
	/// Taken from GamePlay.Instance.shieldid after incrementing it, so each loaded shield gets the
	/// next number.
	/// </summary>
	public int shieldid;
	/// <summary>
	/// Hits left before the shield breaks. It is never below 1 when loaded.
	/// </summary>
	public int shieldCounter;
	public bool ishitflower;	// 이번 턴에 맞은 꽃은 자라지 않는다
	public int m_nCheckCnt;	// 꽃이 자란 단계 (3 이면 핌)
	/// <summary>
	/// Written onto the neighbour squares themselves, so it describes the cell's place relative to
	/// the most recent GetNeighbors5 caller only.
	/// </summary>
	public int position;	// GetNeighbors5 에서 가운데 칸에 대한 위치 (1~8)

	/// <summary>
	/// Drop markers and floor tiles. RemoveBlock never touches them, and only RemoveAllObjects
	/// destroys them.
	/// </summary>
	List<GameObject> m_BackObjects = new List<GameObject>();
	/// <summary>
	/// Null until SetParent. Until then, placed objects keep no parent.
	/// </summary>
	Transform m_Parent;

	/// <summary>
	/// LoadObject runs here, before any parent is set. Shield squares read GamePlay.Instance at
	/// this point, so it must already exist.
	/// </summary>
	public Square(int row, int col, SquareType type)
	{
		this.row = row;
		this.col = col;
		this.type = type;

		LoadObject();
	}

	public float PositionX
	{
		get { return Map.MAP_START_X + col * SIZE; }
	}

	public float PositionY
	{
		// Y grows with the row, so a higher row is drawn higher on screen. GetNeighbors5 relies on
		// this when it treats row + 1 as the top row.
		get { return Map.MAP_START_Y + row * SIZE; }
	}

	public float PositionZ
	{
		get { return 0f; }
	}

	public int isshieldblock
	{
		get { return (type == SquareType.block_shield1 || type == SquareType.block_shield2 || type == SquareType.block_shield3) ? 1 : 0; }
	}

	#region 오브젝트

	// 칸 종류에 맞는 장애물 오브젝트
	void LoadObject()
	{
		// Types not listed here and not glass get no object at all. Chocolate over a plate gets a
		// brick under the chocolate, and block2_chocoplate gets two chocolate layers.
		switch (type)
		{
			case SquareType.plate:
			case SquareType.block_emptyblock:
			case SquareType.plate_dropstart:
			case SquareType.plate_dropfinish:
			case SquareType.emptyplate_dropfinish:
			case SquareType.item_blockplate:
				AddBlock("brick");
				break;
			case SquareType.plateX2:
			case SquareType.emptyplateX2:
			case SquareType.plateX2_dropstart:
			case SquareType.plateX2_dropfinish:
			case SquareType.emptyplateX2_dropfinish:
			case SquareType.item_blockplate2:
				AddBlock("brick2");
				break;
			case SquareType.block_stone:
				AddBlock("brick_ninja");
				break;
			case SquareType.block_glass:
				AddBlock("Obstacle-Bottle");
				break;
			case SquareType.block_choco:
			case SquareType.blockchoco_dropstart:
			case SquareType.blockchoco_dropfinish:
				AddBlock("brick_Choco2");
				break;
			case SquareType.block2_chocoplate:
				AddBlock("brick_Choco2");
				AddBlock("brick_Choco2");
				break;
			case SquareType.block_chocoplate:
			case SquareType.block_chocoplate_plate:
				AddBlock("brick");
				AddBlock("brick_Choco2");
				break;
			case SquareType.block_Bomb5:
				// AddBlock has already placed the object and set the bomb count by type, so
				// renaming afterwards changes nothing else.
				AddBlock("bomb5").name = "Block_Bomb5";
				break;
			case SquareType.block_Bomb7:
				AddBlock("bomb7").name = "Block_Bomb7";
				break;
			case SquareType.block_Bomb10:
				AddBlock("bomb10").name = "Block_Bomb10";
				break;
			case SquareType.block_RanBlock:
				AddBlock("RanBlock").name = "Block_RanBlock";
				break;
			case SquareType.block_shield1:
			case SquareType.block_shield2:
			case SquareType.block_shield3:
				LoadShield();
				break;
			case SquareType.block_flowerA:
				AddBlock("FlowerA").AddComponent<Flower>();
				break;
			case SquareType.block_flowerH:
				AddBlock("FlowerH").AddComponent<Flower>();
				break;
			case SquareType.block_boss:
				LoadBoss();
				break;
			case SquareType.block_BigBoss1:
				LoadBigBoss();
				break;
			case SquareType.block_bossattack1:
				AddBlock("brick_BossAttack");
				break;
			case SquareType.boomitem_start:
			case SquareType.boomitem_start2:
			case SquareType.boomitem_start456:
				AddBlock("BoomStart");
				break;
			case SquareType.drop_start:
			case SquareType.vaccineblue_dropstart:
			case SquareType.vaccinered_dropstart:
				// AddBack keeps these markers out of blockObjects, so hitting the square never
				// removes them.
				AddBack("DropStart");
				break;
			case SquareType.drop_finish:
			case SquareType.emptynormal_dropfinish:
				AddBack("DropFinish");
				break;
			default:
				if (IsGlassType())
					AddBlock("Glass");
				break;
		}
	}

	GameObject AddBlock(string name)
	{
		// Unity names an instance after its prefab plus "(Clone)", for example "brick(Clone)".
		// IsPlateObject depends on this name.
		GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Squares/" + name));
		AddObject(obj);
		return obj;
	}

	void AddBack(string name)
	{
		GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Squares/" + name));
		m_BackObjects.Add(obj);
		PlaceObject(obj);
	}

	void LoadShield()
	{
		GamePlay.Instance.shieldid++;
		shieldid = GamePlay.Instance.shieldid;
		if (type == SquareType.block_shield1)
			shieldCounter = GamePlay.Instance.m_shieldcounter1;
		else if (type == SquareType.block_shield2)
			shieldCounter = GamePlay.Instance.m_shieldcounter2;
		else
			shieldCounter = GamePlay.Instance.m_shieldcounter3;
		// A zero or negative configured counter becomes 1, so such a shield breaks on its first
		// hit.
		if (shieldCounter <= 0)
			shieldCounter = 1;

		string name = type == SquareType.block_shield1 ? "Boss_shield1" : type == SquareType.block_shield2 ? "Boss_shield2" : "Boss_shield3";
		GameObject obj = AddBlock(name);
		// Named "row-col", for example "4-2", so the shield object can be found by its cell.
		obj.name = row.ToString() + "-" + col.ToString();
		obj.GetComponent<ShieldClass>().shieldnum.text = shieldCounter.ToString();
	}

	// 보스는 놓인 차례대로 Boss1, Boss2, Boss3
	void LoadBoss()
	{
		// Counts block_boss squares already in Map.squares. This square is still being built and
		// is not in the list yet, so the first boss becomes "Boss1" and the third "Boss3". Without
		// a Map instance, every boss is "Boss1".
		int nBoss = 1;
		if (Map.Instance != null)
			nBoss += Map.Instance.squares.FindAll(value => value.type == SquareType.block_boss).Count;

		GameObject obj = AddBlock("Boss");
		obj.name = "Boss" + nBoss;
		AddLifeLabels(obj);
	}

	// 큰 보스는 2x2 칸: 첫 칸에만 오브젝트가 있다
	void LoadBigBoss()
	{
		// A 2x2 boss uses several block_BigBoss1 squares, but only the first one built, when none
		// is in the list yet, gets the prefab.
		if (Map.Instance != null && Map.Instance.squares.Exists(value => value.type == SquareType.block_BigBoss1))
			return;

		// The prefab name comes from the stage loader for the current stage, with a name pattern
		// and a fallback name passed in.
		string name = Loader.StageResourcesLoader.Instance.GetBigBossResourceName(MyInfo.Instance.m_nStage, "BigBoss-{0}{1}", "BigBoss-1A");
		GameObject obj = AddBlock(name);
		obj.name = "BigBoss";
		AddLifeLabels(obj);
	}

	// 보스의 애니와 생명 막대 (ZombieHP), 피해 숫자 (Damage-0~2)
	static void AddLifeLabels(GameObject boss)
	{
		boss.GetComponent<BossAni>();
		// Each label is a new child object of the boss with an empty UILabel.
		foreach (string name in new string[] { "ZombieHP", "Damage-0", "Damage-1", "Damage-2" })
		{
			GameObject obj = new GameObject(name);
			obj.AddComponent<UILabel>();
			obj.transform.parent = boss.transform;
		}
	}

	// 폭탄 장애물의 남은 턴
	void InitBomb(GameObject obj)
	{
		// Runs for every object added through AddObject and returns at once on non-bomb squares.
		// The count is written only when the prefab's label is empty, so a preset text is kept:
		// Bomb5 starts at 10, Bomb7 at 16 and Bomb10 at 20.
		int nCount = 0;
		if (type == SquareType.block_Bomb5)
			nCount = 10;
		else if (type == SquareType.block_Bomb7)
			nCount = 16;
		else if (type == SquareType.block_Bomb10)
			nCount = 20;
		else
			return;

		UILabel label = obj.GetComponentInChildren<UILabel>();
		if (string.IsNullOrEmpty(label.text))
			label.text = nCount.ToString();
	}

	void PlaceObject(GameObject obj)
	{
		if (m_Parent != null)
			obj.transform.parent = m_Parent;
		obj.transform.localPosition = new Vector3(PositionX, PositionY, PositionZ);
		obj.transform.localScale = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// Objects created before a parent existed are re-attached and placed again here, because
	/// localPosition only means board coordinates once the parent is set.
	/// </summary>
	public void SetParent(Transform parent)
	{
		m_Parent = parent;
		for (int i = 0; i < blockObjects.Count; i++)
			PlaceObject(blockObjects[i]);
		for (int i = 0; i < m_BackObjects.Count; i++)
			PlaceObject(m_BackObjects[i]);
	}

	// 칸 모서리의 바닥 타일: sum 은 모서리를 둘러싼 네 칸이 있는지 (1 왼쪽, 2 이 칸, 4 왼쪽 아래, 8 아래)
	public void LoadObjectBack(int sum)
	{
		GameObject tile = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Squares/NewTile"));
		tile.name = "NewTile_" + sum;
		tile.GetComponent<UISprite>().spriteName = "Tile-" + sum;
		if (m_Parent != null)
			tile.transform.parent = m_Parent;
		// SIZE / 2 is 35 in integer math, so the tile sits at the cell's lower-left corner. For
		// example, sum 10 (this cell plus the one below) gives "NewTile_10" with sprite "Tile-10",
		// the name RemoveTile later matches.
		tile.transform.localPosition = new Vector3(PositionX - SIZE / 2, PositionY - SIZE / 2, PositionZ);
		tile.transform.localScale = new Vector3(1, 1, 1);
		m_BackObjects.Add(tile);
	}

	public void AddObject(GameObject obj)
	{
		blockObjects.Add(obj);
		PlaceObject(obj);
		InitBomb(obj);
	}

	public void RemoveAllObjects()
	{
		for (int i = 0; i < blockObjects.Count; i++)
			Object.Destroy(blockObjects[i]);
		for (int i = 0; i < m_BackObjects.Count; i++)
			Object.Destroy(m_BackObjects[i]);
		blockObjects.Clear();
		m_BackObjects.Clear();

		if (item != null)
		{
			// The item is destroyed and unlinked, so a later call finds nothing to remove.
			item.Destroy2();
			item = null;
		}
	}

	// 보스가 다른 칸으로 옮겨 간다
	public void ChangeRemoveBoss()
	{
		// Removes every block object, plates included, but leaves the type unchanged.
		RemoveBlockObjects(false);
	}

	// 접시 오브젝트를 남기고 (keepPlate) 장애물 오브젝트를 없앤다
	void RemoveBlockObjects(bool keepPlate)
	{
		// Walks backwards so RemoveAt does not shift an unvisited element into the current index.
		for (int i = blockObjects.Count - 1; i >= 0; i--)
		{
			if (keepPlate && IsPlateObject(blockObjects[i]))
				continue;
			Object.Destroy(blockObjects[i]);
			blockObjects.RemoveAt(i);
		}
	}

	static bool IsPlateObject(GameObject obj)
	{
		// Matches "brick(Clone)" and "brick2(Clone)", but not "brick_Choco2(Clone)",
		// "brick_ninja(Clone)" or "brick_BossAttack(Clone)", because of the '(' right after the
		// name.
		return obj.name.StartsWith("brick(") || obj.name.StartsWith("brick2(");
	}

	#endregion

	#region 규칙

	// 아이템이 놓이고 움직이는 칸
	bool IsItemSquare()
	{
		switch (type)
		{
			case SquareType.normal:
			case SquareType.plate:
			case SquareType.plateX2:
			case SquareType.block_emptynormal:
			case SquareType.block_emptyblock:
			case SquareType.emptyplateX2:
			case SquareType.drop_start:
			case SquareType.drop_finish:
			case SquareType.emptynormal_dropfinish:
			case SquareType.plate_dropstart:
			case SquareType.plateX2_dropstart:
			case SquareType.plate_dropfinish:
			case SquareType.plateX2_dropfinish:
			case SquareType.emptyplate_dropfinish:
			case SquareType.emptyplateX2_dropfinish:
			case SquareType.vaccineblue_normal:
			case SquareType.vaccinered_normal:
			case SquareType.vaccineblue_dropstart:
			case SquareType.vaccinered_dropstart:
			case SquareType.item4typestart:
			case SquareType.item3typestart:
			case SquareType.blockitem_start:
			case SquareType.blockitem_start2:
			case SquareType.boomitem_start:
			case SquareType.boomitem_start2:
			case SquareType.boomitem_start456:
			case SquareType.pig_item:
			case SquareType.item_block:
			case SquareType.item_blockplate:
			case SquareType.item_blockplate2:
				return true;
		}
		// Any type in the item_blue..item_boomran range also counts. Glass types do not; callers
		// add IsGlassType themselves.
		return IsSpecialItem();
	}

	// 아이템 없이 칸을 막는 장애물
	bool IsBlockType()
	{
		// Relies on SquareType's declaration order: every value declared from block_stone to
		// block_bossattack1 counts, except glass.
		return SquareType.block_stone <= type && type <= SquareType.block_bossattack1 && type != SquareType.block_glass;
	}

	// 유리 안의 아이템은 바꾸지도, 떨어지지도 않는다 (맞춰지면 유리만 깨진다)
	public bool IsGlassType()
	{
		// Like the item range, the glass check depends on item_blue_glass..item_boomran_glass
		// being declared together.
		return type == SquareType.block_glass || (SquareType.item_blue_glass <= type && type <= SquareType.item_boomran_glass);
	}

	// 처음부터 놓인 아이템 칸
	public bool IsSpecialItem()
	{
		return SquareType.item_blue <= type && type <= SquareType.item_boomran;
	}

	public bool IsPlatetype()
	{
		switch (type)
		{
			case SquareType.plate:
			case SquareType.plateX2:
			case SquareType.block_emptyblock:
			case SquareType.emptyplateX2:
			case SquareType.plate_dropstart:
			case SquareType.plateX2_dropstart:
			case SquareType.plate_dropfinish:
			case SquareType.plateX2_dropfinish:
			case SquareType.emptyplate_dropfinish:
			case SquareType.emptyplateX2_dropfinish:
			case SquareType.item_blockplate:
			case SquareType.item_blockplate2:
			case SquareType.block_chocoplate_plate:
				return true;
		}
		return false;
	}

	public bool IsItem3type()
	{
		return type == SquareType.item3typestart;
	}

	// 아이템이 들어오고 나갈 수 있는 칸 (아이템이 있든 없든)
	public bool NewCanMoveItemOut()
	{
		// Unlike CanMoveItemOut, this ignores whether an item is present.
		return IsItemSquare();
	}

	// 줄에 낄 수 있는 아이템이 있다 (유리 안의 아이템도: 바꾸거나 떨어지지는 못하지만 옆에서 맞춰 준다)
	public bool CanMoveItemOut()
	{
		return item != null && (IsItemSquare() || IsGlassType());
	}

	// 비어 있어서 아이템이 들어올 수 있다 (유리 칸은 처음에 한 번 채워진다)
	public bool CanMoveItemIn()
	{
		return item == null && (IsItemSquare() || IsGlassType());
	}

	// 떨어지는 아이템이 지나갈 수 있다 (empty1 은 Map 이 따로 막는다)
	public bool CanMoveItemThrough()
	{
		return IsItemSquare() || type == SquareType.empty1 || type == SquareType.empty3;
	}

	// 아이템이 떨어지지 못하게 막는 칸 (empty3 은 막지만 위에서 채우는 아이템은 지나간다)
	public bool CanDropItemOut()
	{
		return IsBlockType() || IsGlassType() || type == SquareType.empty || type == SquareType.empty2 || type == SquareType.empty3;
	}

	#endregion

	#region 이웃

	// 둘레 8 칸
	public List<Square> GetNeighbors3()
	{
		// Range 1 covers the 3x3 block minus the cell itself. Missing squares are skipped, so a
		// corner cell gets 3.
		return GetNeighbors(1);
	}

	// 둘레 24 칸 (5x5)
	public List<Square> GetNeighbors4()
	{
		return GetNeighbors(2);
	}

	// 둘레 8 칸, 각 칸의 position: 위 줄 1 2 3, 옆 4 5, 아래 줄 6 7 8
	public List<Square> GetNeighbors5()
	{
		List<Square> list = new List<Square>();
		int nPosition = 0;
		// dr starts at +1, so the higher row on screen is numbered first. The counter advances
		// even for missing cells, so numbers keep their place. At the left edge, positions 1, 4
		// and 6 are missing and the list holds 2, 3, 5, 7 and 8.
		for (int dr = 1; dr >= -1; dr--)
		{
			for (int dc = -1; dc <= 1; dc++)
			{
				if (dr == 0 && dc == 0)
					continue;
				nPosition++;
				Square square = Map.Instance.GetSquare(row + dr, col + dc);
				if (square != null)
				{
					square.position = nPosition;
					list.Add(square);
				}
			}
		}
		return list;
	}

	List<Square> GetNeighbors(int range)
	{
		List<Square> list = new List<Square>();
		// Walks from the lowest row to the highest, and from left to right within each row,
		// skipping the centre and missing squares.
		for (int dr = -range; dr <= range; dr++)
		{
			for (int dc = -range; dc <= range; dc++)
			{
				if (dr == 0 && dc == 0)
					continue;
				Square square = Map.Instance.GetSquare(row + dr, col + dc);
				if (square != null)
					list.Add(square);
			}
		}
		return list;
	}

	#endregion

	#region 장애물 깨기

	// 이 칸을 한 번 친다: 장애물, 접시, 유리가 깨지고 보스는 사라진다
	public void RemoveBlock()
	{
		// Plain obstacles keep plate bricks and restore the remembered type. Bosses remove every
		// object. Chocolate loses one layer per hit, a double plate drops to a single one, and a
		// glass item becomes its plain item. Types not handled here are left unchanged.
		switch (type)
		{
			case SquareType.block_boss:
			case SquareType.block_BigBoss1:
				RemoveBlockObjects(false);
				type = RestoreType(SquareType.normal);
				break;

			case SquareType.block_shield1:
			case SquareType.block_shield2:
			case SquareType.block_shield3:
				HitShield();
				break;

			case SquareType.block_flowerA:
			case SquareType.block_flowerH:
				HitFlower();
				break;

			case SquareType.block_choco:
				RemoveChoco(RestoreType(SquareType.normal));
				break;
			case SquareType.block2_chocoplate:
				RemoveChoco(SquareType.block_choco);
				break;
			case SquareType.block_chocoplate:
			case SquareType.block_chocoplate_plate:
				RemoveChoco(SquareType.plate);
				break;
			case SquareType.blockchoco_dropstart:
				RemoveChoco(SquareType.drop_start);
				break;
			case SquareType.blockchoco_dropfinish:
				RemoveChoco(SquareType.drop_finish);
				break;

			case SquareType.block_RanBlock:
				// Only the breakable box adds MBox_ mission score when broken.
				MissionManager.Instance.AddScore(1, MissionType.MBox_);
				RemoveBlockObjects(true);
				type = RestoreType(SquareType.normal);
				break;

			case SquareType.block_stone:
			case SquareType.block_glass:
			case SquareType.block_Bomb5:
			case SquareType.block_Bomb7:
			case SquareType.block_Bomb10:
			case SquareType.block_bossattack1:
				RemoveBlockObjects(true);
				type = RestoreType(SquareType.normal);
				break;

			case SquareType.plate:
			case SquareType.block_emptyblock:
			case SquareType.item_blockplate:
				ClearPlate(SquareType.normal);
				break;
			case SquareType.plate_dropstart:
				ClearPlate(SquareType.drop_start);
				break;
			case SquareType.plate_dropfinish:
				ClearPlate(SquareType.drop_finish);
				break;
			case SquareType.emptyplate_dropfinish:
				ClearPlate(SquareType.emptynormal_dropfinish);
				break;
			case SquareType.plateX2:
			case SquareType.emptyplateX2:
			case SquareType.item_blockplate2:
				HalvePlate(SquareType.plate);
				break;
			case SquareType.plateX2_dropstart:
				HalvePlate(SquareType.plate_dropstart);
				break;
			case SquareType.plateX2_dropfinish:
				HalvePlate(SquareType.plate_dropfinish);
				break;
			case SquareType.emptyplateX2_dropfinish:
				HalvePlate(SquareType.emptyplate_dropfinish);
				break;

			default:
				if (IsGlassType())
				{
					RemoveBlockObjects(true);
					// Subtracts the distance between the two ranges, so each glass item type maps
					// to the plain item at the same offset. Both ranges must list their members in
					// the same order.
					type = type - (SquareType.item_blue_glass - SquareType.item_blue);
				}
				break;
		}
	}

	// 덮이기 전의 칸 (기억이 없으면 baseType)
	SquareType RestoreType(SquareType baseType)
	{
		// For example, a stone hit with isplate 2 turns into plateX2 rather than normal. All three
		// memories are cleared, so a later hit restores nothing.
		SquareType result = baseType;
		if (isplate == 1)
			result = SquareType.plate;
		else if (isplate == 2)
			result = SquareType.plateX2;
		else if (isplate == 3)
			result = SquareType.plate_dropstart;
		else if (isplate == 4)
			result = SquareType.plateX2_dropstart;
		else if (isplate == 5)
			result = SquareType.plate_dropfinish;
		else if (isplate == 6)
			result = SquareType.plateX2_dropfinish;
		else if (isvaccine == 1)
			result = SquareType.drop_start;
		else if (isvaccine == 2)
			result = SquareType.drop_finish;
		else if (isvaccine == 3)
			result = SquareType.blockitem_start;
		else if (isvaccine == 4)
			result = SquareType.boomitem_start;
		else if (isvaccine == 5)
			result = SquareType.boomitem_start456;
		else if (itemstart == 1)
			result = SquareType.item4typestart;
		else if (itemstart == 2)
			result = SquareType.item3typestart;

		isplate = 0;
		isvaccine = 0;
		itemstart = 0;
		return result;
	}

	void RemoveChoco(SquareType nextType)
	{
		GamePlay.Instance.m_IsMakeChoco = false;	// 이번 턴에 초코를 깼으면 번지지 않는다

		// The break stops after the last non-plate object is removed, so block2_chocoplate loses
		// one of its two chocolate layers per hit. Destroy is delayed 0.3 s so the disappear
		// animation can play, while the list drops the object at once.
		for (int i = blockObjects.Count - 1; i >= 0; i--)
		{
			if (IsPlateObject(blockObjects[i]))
				continue;
			blockObjects[i].GetComponent<ChocoAni>().PlayDisappear();
			Object.Destroy(blockObjects[i], 0.3f);
			blockObjects.RemoveAt(i);
			break;
		}
		type = nextType;
	}

	void HitShield()
	{
		shieldCounter--;
		// Expects the shield to be the last block object, as LoadShield adds it. The label is
		// updated before the break check, so it shows 0 on the final hit.
		GameObject obj = blockObjects[blockObjects.Count - 1];
		ShieldClass shield = obj.GetComponent<ShieldClass>();
		shield.shieldnum.text = shieldCounter.ToString();
		shield.PlayAttackAni();
		// With a counter of 3, the first two hits only update the label. The third reports mission
		// 400, 401 or 402 by shield level and frees the square.
		if (shieldCounter > 0)
			return;

		if (type == SquareType.block_shield1)
			MyInfo.Instance.CheckMission(400);
		else if (type == SquareType.block_shield2)
			MyInfo.Instance.CheckMission(401);
		else
			MyInfo.Instance.CheckMission(402);

		RemoveBlockObjects(true);
		type = RestoreType(SquareType.normal);
	}

	// 핀 꽃이 맞으면 보스를 공격하거나 (A) 보스를 치료한다 (H)
	void HitFlower()
	{
		// The flower reacts only when ishitflower is set and it has reached stage 3. Its growth
		// then starts again from 0 and the square keeps its flower type.
		if (!ishitflower || m_nCheckCnt < 3)
			return;

		m_nCheckCnt = 0;
		if (type == SquareType.block_flowerA)
			GamePlay.Instance.BossAttackFlower(this);
		else
			GamePlay.Instance.BossHealFlower(this);
	}

	/// <summary>
	/// Removes every plate brick and counts one MBlock_ mission point. Chocolate or other obstacle
	/// objects stay.
	/// </summary>
	void ClearPlate(SquareType nextType)
	{
		for (int i = blockObjects.Count - 1; i >= 0; i--)
		{
			if (!IsPlateObject(blockObjects[i]))
				continue;
			Object.Destroy(blockObjects[i]);
			blockObjects.RemoveAt(i);
		}
		type = nextType;
		MissionManager.Instance.AddScore(1, MissionType.MBlock_);
	}

	/// <summary>
	/// Swaps the double brick for a single "brick" without scoring. For example, plateX2 becomes
	/// plate, and the next hit goes through ClearPlate to normal and scores.
	/// </summary>
	void HalvePlate(SquareType nextType)
	{
		for (int i = blockObjects.Count - 1; i >= 0; i--)
		{
			if (!IsPlateObject(blockObjects[i]))
				continue;
			Object.Destroy(blockObjects[i]);
			blockObjects.RemoveAt(i);
		}
		AddBlock("brick");
		type = nextType;
	}

	#endregion
}
