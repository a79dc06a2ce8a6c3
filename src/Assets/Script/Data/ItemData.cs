using System.Collections.Generic;

// 스테이지별 아이템 슬롯 3개 (1~6: 아이템 번호, 0: 잠김)
public class ItemData
{
	public class Attribute
	{
		public int[] items;
	}

	public List<Attribute> data = new List<Attribute>();
}
