// 아이템 종류: 0~5 기본 색, 6~17 가로/세로 라인 (색마다 가로, 세로), 18~23 크로스, 24 유니콘(컬러 스페셜)
// 이름은 30개 (skyBlue 포함): Map.GenItem/SpecialGenItem 은 이름 수에서 색이 아닌 이름 24개를 빼고 색을 고른다
public enum ItemType
{
	blue		= 0,
	green		= 1,
	purple		= 2,
	skyBlue		= purple,
	red			= 3,
	yellow		= 4,
	orange		= 5,

	hbline		= 6,
	vbline		= 7,
	hgline		= 8,
	vgline		= 9,
	hpline		= 10,
	vpline		= 11,
	hrline		= 12,
	vrline		= 13,
	hyline		= 14,
	vyline		= 15,
	holine		= 16,
	voline		= 17,

	bcross		= 18,
	gcross		= 19,
	pcross		= 20,
	rcross		= 21,
	ycross		= 22,
	ocross		= 23,

	Special		= 24,
	VaccineBlue	= 25,
	VaccineRed	= 26,
	block		= 27,
	Item_Chocolate = 28
}
