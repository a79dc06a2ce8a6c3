// 줄마다 마지막으로 만든 아이템 종류 (같은 종류가 세 번 이어서 나오지 않게)
public class IdTempindex
{
	public int col;
	public ItemType itemtype;
}
