// Stand-in for the WeChat SDK bridge (ads, sharing and in-app billing): ads and sharing only log;
// a purchase is never paid, so the game's success handler is never called from here.
using UnityEngine;

public class WechatManager
{
	static WechatManager sInstance;

	public static WechatManager getInstance
	{
		get { return sInstance ?? (sInstance = new WechatManager()); }
	}

	public void ShowAds()
	{
		Debug.Log("ad: full-screen ad (stand-in, nothing shown)");
	}

	public void ShowBanner()
	{
		Debug.Log("ad: banner (stand-in, nothing shown)");
	}

	public void BuyGoods(int goodsId)
	{
		Debug.Log("billing: goods " + goodsId + " not paid (stand-in)");
	}

	// the share button shows: sharing is the stand-in that logs
	public bool isInstalledWechatApplication()
	{
		return true;
	}

	public void SendMessageToWechatTimeline(string imagePath)
	{
		Debug.Log("share: " + imagePath + " (stand-in, nothing sent)");
	}
}
