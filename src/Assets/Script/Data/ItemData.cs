using System.Collections.Generic;

// 스테이지별 아이템 슬롯 3개 (1~6: 아이템 번호, 0: 잠김)
public class ItemData
{
	public class Attribute
	{
		public int[] items;
	}

	public List<Attribute> data = new List<Attribute>();

	// 펫 (아이템의 색): GamePlay 가 아이템 종류와 견준다
	public static class Type
	{
		public const ItemType BrownBear = ItemType.blue;
		public const ItemType MonoCube = ItemType.green;
		public const ItemType GreenFrog = ItemType.purple;
		public const ItemType PurpleCow = ItemType.red;
		public const ItemType TriRabbit = ItemType.yellow;
		public const ItemType PitKitty = ItemType.orange;
	}
}
