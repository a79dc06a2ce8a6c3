/*
 * One row per stage, filled by DataManager.Load: each field takes the CSV column of exactly its
 * name, and a stage skipped in the file gets an all-zero row.
 */
using System.Collections.Generic;

// 스테이지별 빅보스 생명과 생명 구간별(full, half, qua) 공격 1~3의 턴과 종류
public class BigBossData
{
	public class Attribute
	{
		/// <summary>
		/// A field renamed away from its column is never set: Load logs an error and the value
		/// stays 0.
		/// </summary>
		public int bigBossLife;
		public int bigBossAtttack1Turn_full;
		public int bigBossAtttack2Turn_full;
		public int bigBossAtttack3Turn_full;
		public int bigBossAtttack1Type_full;
		public int bigBossAtttack2Type_full;
		public int bigBossAtttack3Type_full;
		public int bigBossAtttack1Turn_half;
		public int bigBossAtttack2Turn_half;
		public int bigBossAtttack3Turn_half;
		public int bigBossAtttack1Type_half;
		public int bigBossAtttack2Type_half;
		public int bigBossAtttack3Type_half;
		public int bigBossAtttack1Turn_qua;
		public int bigBossAtttack2Turn_qua;
		public int bigBossAtttack3Turn_qua;
		public int bigBossAtttack1Type_qua;
		public int bigBossAtttack2Type_qua;
		public int bigBossAtttack3Type_qua;
	}

	public List<Attribute> data = new List<Attribute>();
}
