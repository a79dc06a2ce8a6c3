using System.Collections.Generic;

// 스테이지별 미션 (종류, 개수), 나오는 펫 종류 수, 매칭이 생겨도 생성 허용 여부
public class StageIndexData
{
	public class Attribute
	{
		public int mission1Type;
		public int mission1Cnt;
		public int mission2Type;
		public int mission2Cnt;
		public int mission3Type;
		public int mission3Cnt;
		public int snackMaxCr;
		public int IsCanGen;
	}

	public List<Attribute> list = new List<Attribute>();
}
