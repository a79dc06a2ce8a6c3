// Stand-in for Game Center / Google Play Games: the player is never signed in, so the login and logout
// callbacks are never raised and the leaderboard and achievements only log.
using System;
using UnityEngine;

public class GamecenterMgr
{
	static GamecenterMgr sInstance;

	public static GamecenterMgr Instance
	{
		get { return sInstance ?? (sInstance = new GamecenterMgr()); }
	}

	public Action loginCallback;
	public Action logoutCallback;

	public void Login()
	{
		Debug.Log("game center: sign-in not available (stand-in), not signed in");
	}

	public void LogOut()
	{
		Debug.Log("game center: not signed in");
	}

	public void ShowLeaderboard()
	{
		Debug.Log("game center: not signed in, no leaderboard");
	}

	public void ShowAchievement()
	{
		Debug.Log("game center: not signed in, no achievements");
	}

	public void ReportAchievement(string achievementId, double progress)
	{
		Debug.Log("game center: not signed in, achievement " + achievementId + " not reported");
	}
}
