/*
 * DataManager.Load fills one row per stage, matching each field to its column name.
 */
using System.Collections.Generic;

// 스테이지별 방패 1~3의 카운터
public class ShieldData
{
	public class Attribute
	{
		public int shield1;
		public int shield2;
		public int shield3;
	}

	public List<Attribute> data = new List<Attribute>();
}
