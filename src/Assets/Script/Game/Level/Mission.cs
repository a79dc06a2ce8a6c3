using UnityEngine;

public enum MissionType
{
	COLLECT1	= 0,
	COLLECT2    = 1,
	COLLECT3    = 2,
	COLLECT4    = 3,
	COLLECT5    = 4,
	CAGE        = 5,
	STRONG_BOX  = 6,
	DIA_HARD    = 7,
	SPEC_HARD	= 8,
	VACCINE		= 9,
	/// <summary>
	/// Score has the same value as COLLECT1, so the two names cannot both appear as switch cases.
	/// </summary>
	Score		= COLLECT1,	// 점수 (IsWin 이 m_nMissionScore 와 비교)
	MBox_		= 10,	// 깬 박스 수
	MBlock_		= 11	// 지운 접시 수
}

public class Mission {
		
	public MissionType type;	
	public int amount; //목표 점수
		
	public Mission(int pAmount, MissionType missionType)
	{		
		amount = pAmount;	
		type = missionType;
	}
}
