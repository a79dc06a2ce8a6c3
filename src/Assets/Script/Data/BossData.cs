using System.Collections.Generic;

// 스테이지별 보스 1~3의 생명, 공격 턴, 이동 턴, 이동 방식
public class BossData
{
	public class Attribute
	{
		public int Boss1Life;
		public int Boss1AttactTurn;
		public int Boss1MoveTurn;
		public int Boss1MoveType;
		public int Boss2Life;
		public int Boss2AttactTurn;
		public int Boss2MoveTurn;
		public int Boss2MoveType;
		public int Boss3Life;
		public int Boss3AttactTurn;
		public int Boss3MoveTurn;
		public int Boss3MoveType;
	}

	public List<Attribute> data = new List<Attribute>();
}
