/*
 * Keeps one ad controller alive across scene loads, sets up the ad SDK on Android and iOS, and
 * shows an interstitial either directly through showBanner or periodically through a counter
 * stepped by updateBanner.
 */
using UnityEngine;

public class AppLovinController : MonoBehaviour {

	public static int bannerCounterRoomLoad = 0;

	private const string BANNER_SERVER_PATH = "http://banners.example/news/checkBanner.php";

	private string urlImage;
	private string urlSite;

	private static bool mStarted = false;
	
	private static AppLovinController instance;

	public static AppLovinController getInstance(){return instance;}

	private void Awake()
	{
		// The static flag makes the first instance the singleton; any copy created later, for
		// example when its scene loads again, destroys itself.
		if(!mStarted)
		{
			mStarted = true;
			instance = this;
			
			Debug.Log("AppLovin Plugin: Initializing AppLovin");
			
			DontDestroyOnLoad(gameObject);
			
			Init();
			
		}
		else
		{
			// Had we been kept around before, destroy ourself since DontDestroyOnLoad() kept us around still
			Destroy(gameObject);
		}
	}
	
	private void Init()
	{
		// Ad calls run only on Android and iPhone players; elsewhere only the log lines run.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
			
			AppLovin.InitializeSdk ();
		}
		
	}

	public void updateBanner(){
		// Trace from 0: calls one to three only raise the counter to 3, the fourth shows the ad,
		// resets to 0 and then increments to 1, so after the first ad one follows every third
		// call.
		if (bannerCounterRoomLoad == 3)
		{   
			Debug.Log ("AppLovin Plugin: AppLovin - ShowInterstitial!");

			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
					AppLovin.ShowInterstitial ();
			}

			bannerCounterRoomLoad = 0; 
		}
		
		bannerCounterRoomLoad++;	
	}
	
	public void showBanner()
	{
			Debug.Log ("AppLovin Plugin: AppLovin - ShowInterstitial!");
			
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				AppLovin.ShowInterstitial ();
			}
	}
}
