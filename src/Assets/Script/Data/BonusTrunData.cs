using System.Collections.Generic;

// 스테이지별 보너스 턴 게이지 최대 매칭 수 (-1: 보너스 턴 없음)
public class BonusTrunData
{
	public class Attribute
	{
		public int NMaxCnt;
	}

	public List<Attribute> data = new List<Attribute>();
}
