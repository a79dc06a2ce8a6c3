// IsSpecialImgType 의 결과: 0 보통, 1 가로, 2 세로, 3 크로스, 4 유니콘
public static class SpecialType
{
	public const int none = 0;
}
