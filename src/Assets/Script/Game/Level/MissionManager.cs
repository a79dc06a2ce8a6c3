/*
 * Keeps one progress counter per mission type for the current level and decides the win. InitScore
 * must run first to build the zeroed counters, AddScore adds to them, and IsWin compares them with
 * the requested missions.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager {
	
	// 미션 번호 중 떨어뜨리는 백신 (파랑 300, 빨강 301)
	public enum InGameTargetType
	{
		itemToDrop3 = 300,
		itemToDrop4 = 301
	}

	public static MissionManager Instance;
    
	//모든 mission list
	public List<Mission> missionScores = new List<Mission>();
			
	public MissionManager()
	{
		Instance = this;		
	}
	
	// mission list에서 missionScost 만 0으로 하고 다른 건 안건드림
	public void InitScore(List<Mission> missions)
	{
		missionScores.Clear();
		for (int i=0;i <missions.Count; i++) {			
			Mission newMission = new Mission(0,missions[i].type);			
			missionScores.Add(newMission);
		}
	}
	
	/// <summary>
	/// Adds only to the first counter of that type, so a type listed twice in InitScore gets one
	/// live counter. An unknown type is ignored.
	/// </summary>
	public void AddScore(int amount,MissionType missionType)
	{
		Mission mission = missionScores.Find (delegate(Mission obj) {			
			return obj.type == missionType;

		});
	
		if(null != mission)
		{
			mission.amount += amount;	
		}
	}
	
	public Mission GetMission(MissionType missionType)
	{
		return missionScores.Find (delegate(Mission obj) {
			return obj.type == missionType;
		});
	}
	
	/// <summary>
	/// Only COLLECT1 entries (Score has the same value) are compared with m_nMissionScore. Other
	/// types never fail the check, and an empty request list counts as a win.
	/// </summary>
	public bool IsWin()
	{
		foreach(Mission mission in LevelData.requestMissions)
        {
            int nowAmount = GetMission(mission.type).amount;
            int missionScore = MyInfo.Instance.m_nMissionScore;

            if (mission.type == MissionType.COLLECT1)
            {
                if(nowAmount < missionScore)
                    return false;
            }
		}
		
		return true;
	}
}
