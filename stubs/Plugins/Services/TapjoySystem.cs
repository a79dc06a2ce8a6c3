// Stand-in for the Tapjoy analytics service: the events only log.
using UnityEngine;

/// <summary>
/// Made on first use of Instance; every call only logs.
/// </summary>
public class TapjoySystem
{
	static TapjoySystem sInstance;

	public static TapjoySystem Instance
	{
		get { return sInstance ?? (sInstance = new TapjoySystem()); }
	}

	public void TrackEvent(string name)
	{
		Debug.Log("tapjoy: event " + name);
	}

	public void TrackPurchase(string productId, string currencyCode, double price, string campaignId)
	{
		Debug.Log("tapjoy: purchase " + productId + " " + price + " " + currencyCode);
	}

	public void UserLog()
	{
		Debug.Log("tapjoy: user log");
	}
}
