// Stands in for the offerwall ad SDK (NativeXCore, NativeXAdPlacement, NativeXHandler): it shows
// nothing and gives nothing; no currency is ever redeemed.
using UnityEngine;

/// <summary>
/// A named place in the game where an ad may be shown.
/// </summary>
public class NativeXAdPlacement
{
	private static readonly NativeXAdPlacement mMainMenu = new NativeXAdPlacement("Main Menu Screen");

	public static NativeXAdPlacement MAINMENU
	{
		get { return mMainMenu; }
	}

	private string mName;

	private NativeXAdPlacement(string name)
	{
		mName = name;
	}

	public override string ToString()
	{
		return mName;
	}
}

public static class NativeXCore
{
	/// <summary>
	/// No currency is earned here, so nothing is redeemed and no reward is called back.
	/// </summary>
	public static void redeemCurrency()
	{
	}
}

/// <summary>
/// The component through which the SDK would send its callbacks to the game. It gets none here.
/// </summary>
public class NativeXHandler : MonoBehaviour
{
}
