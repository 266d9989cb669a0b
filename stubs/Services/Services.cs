// Part of the service stand-ins: puts them back to a fresh start when the engine stand-in resets.
internal static class Services
{
	internal static void Reset()
	{
		GoogleMobileAd.Reset();
		GooglePlayConnection.Reset();
		GooglePlayManager.Reset();
		WP8InAppPurchasesManager.Reset();
	}
}
