using System.Collections.Generic;
using UnityEngine;

// 테마 오브젝트에 붙어, 스테이지를 깨면 바뀌는 지형 오브젝트 자리들(Position-{스테이지}Group, Position-{스테이지}Group_B)을 갖고 있다.
public class PositionObjList : MonoBehaviour
{
	/// <summary>
	/// Public, so Unity serializes the list and shows it in the inspector.
	/// </summary>
	public List<GameObject> positionobjlist = new List<GameObject>();
}
