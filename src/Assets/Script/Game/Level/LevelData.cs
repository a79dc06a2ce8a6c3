// The level file of a stage: Resources/Levels/Stage{N}.txt for stage N (1, 2, ...), plain text, a line
// each, '#' starts a comment line:
//   mode Moves|TimeLimit      moves to play, or seconds to play
//   limit 20                  the moves or seconds (-1: no limit)
//   mission Score 1000        a mission by its MissionType name and its target; Score (always there, 0 if
//                             the stage asks no score), MBox_ (boxes to break), MBlock_ (plates to clear)
//   map                       then Map.maxRow lines of Map.maxCol SquareType numbers (0 none, 1 a square)
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GameMode
{
	Moves,
	TimeLimit
}

public static class LevelData
{
	public static GameMode mode = GameMode.Moves;
	public static int limitAmount;
	public static List<Mission> requestMissions = new List<Mission>();
	public static int[] map = new int[0];
	static bool s_HasScore;

	// 스테이지(0부터) 레벨 파일을 읽어 모드, 제한, 미션, 맵을 채운다
	public static void LoadDataFromLocal(int stage)
	{
		string path = string.Format("Levels/Stage{0}", stage + 1);
		TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("LevelData: no level file " + path);
			return;
		}

		mode = GameMode.Moves;
		limitAmount = 0;
		requestMissions = new List<Mission>();
		s_HasScore = false;
		MyInfo.Instance.m_nMissionScore = 0;
		MyInfo.Instance.m_nMissionBlockCnt_box = 0;
		MyInfo.Instance.m_nMissionBlockCnt_plate = 0;

		List<int> squares = new List<int>();
		bool inMap = false;
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (inMap)
			{
				foreach (string word in words)
					squares.Add(int.Parse(word));
			}
			else if (words[0] == "mode")
				mode = (GameMode)Enum.Parse(typeof(GameMode), words[1]);
			else if (words[0] == "limit")
				limitAmount = int.Parse(words[1]);
			else if (words[0] == "mission")
				AddMission(words[1], int.Parse(words[2]));
			else if (words[0] == "map")
				inMap = true;
		}
		if (!s_HasScore)
			AddMission("Score", 0);
		map = squares.ToArray();
	}

	// 미션 목표: 점수, 박스, 접시 목표는 MyInfo에도 둔다 (맵의 스테이지 팝업과 게임 화면이 읽는다)
	static void AddMission(string type, int amount)
	{
		requestMissions.Add(new Mission(amount, (MissionType)Enum.Parse(typeof(MissionType), type)));
		if (type == "Score")
		{
			s_HasScore = true;
			MyInfo.Instance.m_nMissionScore = amount;
		}
		else if (type == "MBox_")
			MyInfo.Instance.m_nMissionBlockCnt_box = amount;
		else if (type == "MBlock_")
			MyInfo.Instance.m_nMissionBlockCnt_plate = amount;
	}
}
