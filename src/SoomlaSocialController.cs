/*
 * Persistent wrapper around Soomla Profile for Facebook. Awake keeps the first instance for
 * getInstance and destroys duplicates, and Init starts the profile service only on Android phones
 * and tablets, destroying the object elsewhere. Login, logout and status posts go to the Facebook
 * provider with a badge reward. isSoomlaSession records whether login was requested, while
 * isSoomlaLoggedIn asks the library.
 */
using UnityEngine;
using Soomla;
using Soomla.Profile;

 
public class SoomlaSocialController : MonoBehaviour {

    private Provider facebookProvider = Provider.FACEBOOK;
    private Provider twitterProvider = Provider.TWITTER;
    /// <summary>
    /// Reward passed to the login and status update calls.
    /// </summary>
    private Reward exampleReward = new BadgeReward("example_reward", "Example Social Reward");

    #region instance_and_init

    private static SoomlaSocialController instance;

    /// <summary>
    /// Static, so an instance created by a later scene load is destroyed in Awake.
    /// </summary>
    private static bool mStarted = false;

    /// <summary>
    /// Returns null until Awake has run on a first instance.
    /// </summary>
    public static SoomlaSocialController getInstance() {
        return instance;
    }

    void Awake() {
        if (!mStarted)
        {
            mStarted = true;
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            Init();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Init() {
        bool platformOk = DeviceManager.getCurrentPlatform() == "ANDROID_PHONE" ||
                            DeviceManager.getCurrentPlatform() == "ANDROID_TABLET";
        if(platformOk){
            SoomlaProfile.Initialize();
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        }else{
            Destroy(gameObject);
        }
    }
    #endregion

    /// <summary>
    /// Each call adds another set of handlers. They log profile events, and a finished login
    /// requests the Facebook contacts list.
    /// </summary>
    public void onActiveEvent() {
        Soomla.Profile.ProfileEvents.OnSoomlaProfileInitialized +=  delegate () {
            SoomlaUtils.LogDebug("ExampleWindow", "SoomlaProfile Initialized !");
        };
                
        Soomla.Profile.ProfileEvents.OnUserRatingEvent += delegate () {
            SoomlaUtils.LogDebug("ExampleWindow", "User opened rating page");	
        };
                
        Soomla.Profile.ProfileEvents.OnLoginFinished += delegate (UserProfile UserProfile, string payload) {
            SoomlaUtils.LogDebug("ExampleWindow", "login finished for: " + UserProfile.toJSONObject().print(false));
            SoomlaProfile.GetContacts(facebookProvider, string.Empty);
        };
        
        Soomla.Profile.ProfileEvents.OnGetContactsFinished += delegate (Provider provider, System.Collections.Generic.List<UserProfile> profiles, string payload) {
            SoomlaUtils.LogDebug("ExampleWindow", "get contacts for: " + profiles.Count.ToString());
            foreach (Soomla.Profile.UserProfile profile in profiles) {
                SoomlaUtils.LogDebug("ExampleWindow", "Contact: " + profile.toJSONObject().print(false));
            }
        };
    }

    private void onNoactiveEvent() {

    }

    public void SoomlaLogin() {
        SoomlaProfile.Login( facebookProvider, null, exampleReward );
        // The flag is set as soon as login is requested, before the library reports any result.
        isSoomlaSession = true;
    }

    public void SoomlaLogout() {
        SoomlaProfile.Logout(facebookProvider);
        isSoomlaSession = false;
    }
        
    public void SoomlaPostMessage(string currentMessage) {
            // After requesting login, the second check decides the outcome: if the library does
            // not yet report a login, the message is not posted.
            if (!isSoomlaLoggedIn()) {
			    SoomlaLogin();
			}
            if(isSoomlaLoggedIn()){
			    SoomlaProfile.UpdateStatus(facebookProvider, currentMessage, null, exampleReward);
			}
    }

	public void SoomlaPostImage() {
	}

    public bool isSoomlaLoggedIn() {
        return SoomlaProfile.IsLoggedIn (facebookProvider);
    }

    private bool isInit = false;
    public bool isSoomlaSession = false;
}
