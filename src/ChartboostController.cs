using UnityEngine;

/// <summary>
/// The Chartboost half of CommerceController's interstitials. The SDK is not in this build, so an
/// interstitial is never shown. getInstance returns null until the component is added.
/// </summary>
public class ChartboostController : MonoBehaviour {

	private static ChartboostController instance;

	public static ChartboostController getInstance(){return instance;}

	private void Awake()
	{
		instance = this;
	}

	public void showBanner()
	{
		Debug.Log ("Chartboost: no interstitial to show");
	}
}
