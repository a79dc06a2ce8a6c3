// Stand-in for the cloud save service: it is never available; a load reports its failure through the
// callback the game gave it.
using System;
using UnityEngine;

public class CloudSaveMgr
{
	static CloudSaveMgr sInstance;

	public static CloudSaveMgr Instance
	{
		get { return sInstance ?? (sInstance = new CloudSaveMgr()); }
	}

	public Action loadingSuccessCallback;
	public Action loadingFailedCallback;

	public void Save()
	{
		Debug.Log("cloud save: not available, nothing saved");
	}

	public void Load()
	{
		Debug.Log("cloud save: not available, nothing loaded");
		loadingFailedCallback?.Invoke();
	}
}
