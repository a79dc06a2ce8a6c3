using UnityEngine;

// 월드맵의 테마 하나: 테마 오브젝트(배경, 지형)와 그 테마의 스테이지 버튼 묶음.
// StageMain.themelist 에 에어리어의 테마 5개가 순서대로 들어간다.
[System.Serializable]
public class ThemeObj
{
	/// <summary>
	/// Serializable, so a list of these shows in the inspector and is filled there.
	/// </summary>
	public GameObject themeObject;
	public GameObject themeStage;
}
