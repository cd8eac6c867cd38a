using UnityEngine;

/// <summary>
/// Drives the NativeX offerwall for CommerceController and the bank. The ad stand-in shows nothing
/// and earns nothing, so the bank set through setNativeXMonetization is never given gold.
/// getInstance returns null until the component is added.
/// </summary>
public class NativeXController : MonoBehaviour {

	private static NativeXController instance;

	public static NativeXController getInstance(){return instance;}

	/// <summary>
	/// Receives earned gold (addMoneyNativeX); nothing is earned here.
	/// </summary>
	private INativeXMonetization monetization;

	private void Awake()
	{
		instance = this;
	}

	public void Init()
	{
		Debug.Log ("NativeX: Init");
	}

	/// <summary>
	/// A null placement means the default one.
	/// </summary>
	public void fetchAd(NativeXAdPlacement placement)
	{
		Debug.Log ("NativeX: fetch " + placement);
	}

	public void ShowBanner(NativeXAdPlacement placement)
	{
		Debug.Log ("NativeX: no ad to show for " + placement);
	}

	public void setNativeXMonetization(INativeXMonetization bank)
	{
		monetization = bank;
	}
}
