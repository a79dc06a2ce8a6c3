using System.Collections.Generic;

// 스테이지별 별 점수 (1, 2, 3개)와 점수 게이지 최대값
public class GradeData
{
	public class Attribute
	{
		public int Grade1;
		public int Grade2;
		public int Grade3;
		public int MaxGrade;
	}

	public List<Attribute> data = new List<Attribute>();
}
