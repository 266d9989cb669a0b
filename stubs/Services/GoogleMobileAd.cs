// Stand-in for the mobile ad service's plugin (GoogleMobileAd): no ads are fetched; it keeps whether
// an interstitial was loaded and prints when one is shown.
using UnityEngine;

public static class GoogleMobileAd
{
	static bool inited;
	static bool interstitialLoaded;

	public static bool IsInited {
		get { return inited; }
	}

	public static void Init()
	{
		inited = true;
	}

	public static void LoadInterstitialAd()
	{
		interstitialLoaded = inited;
		Debug.Log(inited ? "Ad service: interstitial ad loaded" : "Ad service: not initialised, no ad loaded");
	}

	/// <summary>
	/// Shows only an ad that was loaded, once.
	/// </summary>
	public static void ShowInterstitialAd()
	{
		Debug.Log(interstitialLoaded ? "Ad service: interstitial ad shown" : "Ad service: no interstitial ad loaded");
		interstitialLoaded = false;
	}

	internal static void Reset()
	{
		inited = interstitialLoaded = false;
	}
}
