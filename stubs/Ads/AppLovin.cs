// Stands in for the interstitial ad SDK (class AppLovin): it shows nothing and gives nothing.
public static class AppLovin
{
	public static void SetSdkKey(string key)
	{
	}

	public static void InitializeSdk()
	{
	}

	/// <summary>
	/// No ad is shown.
	/// </summary>
	public static void ShowInterstitial()
	{
	}
}
