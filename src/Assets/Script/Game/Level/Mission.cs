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
	VACCINE		= 9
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
