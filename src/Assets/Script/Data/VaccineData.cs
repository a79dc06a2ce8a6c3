using System.Collections.Generic;

// 스테이지별 백신 수, 블록/폭탄 아이템 확률, 폭탄 카운트, 꽃의 공격과 회복
public class VaccineData
{
	public class Attribute
	{
		public int VaccineCnt1;
		public int VaccineCnt2;
		public int BlockItemRate;
		public int BoomItemRate;
		public int BoomItemCnt;
		public int FlowerAttack;
		public int FlowerHeal;
	}

	public List<Attribute> data = new List<Attribute>();
}
