/*
 * Invite panel whose buttons get their handlers in OnEnable. Mail opens a prefilled mailto link,
 * Twitter opens a profile page, and both Facebook and close hide the SocialController. The
 * achievements button shows the platform achievements UI, authenticating the local user first if
 * needed. Buttons left unassigned are skipped.
 */
using UnityEngine;

public class InvitePanel : MonoBehaviour
{
	public UIButton facebookBtn;
	public UIButton twitterBtn;
	public UIButton mailBtn;
	public UIButton closeButton;
	public UIButton achievmentsButton;
    #region prop
    #region Consts
    private const string POST_MSG = "Check out the game I'm playing right now! Join me, so we could play together! http://invite.example/game";
    #endregion
    #endregion

    #region unity_methods
    private void OnEnable(){
        // Unity's bool test on objects, so unassigned or destroyed buttons are skipped.
        if (mailBtn){
            mailBtn.SetValueChangedDelegate (SendMailBtn);
        }
        if (facebookBtn){
            facebookBtn.SetValueChangedDelegate (FacebookBtn);
        }
        if (twitterBtn){
            twitterBtn.SetValueChangedDelegate (TwitterBtn);
        }

		if(closeButton) {
			closeButton.SetValueChangedDelegate((IUIObject cb) => {
				((SocialController)Singleton<SocialController>.GetSingleton()).Hide();
			});
		}
		
		if(achievmentsButton) {
			achievmentsButton.SetValueChangedDelegate((IUIObject ab) => {
                if(Social.localUser.authenticated){
			        Social.ShowAchievementsUI();
                }else{
                    // If authentication fails, nothing is shown and nothing else happens.
                    Social.localUser.Authenticate((bool status) => {
                        if(status)
                        {
                            //user is authenticated
                            Social.ShowAchievementsUI();
                        }
                    });
                }
			});
		}
    }
    #endregion
    #region utils_methods
    public static bool INITIALIZED_FROM_INVITE_PANEL = false;
    
    private void SendMailBtn (IUIObject obj){
        // The subject and body are percent-encoded, and the recipient is left empty for the user
        // to fill in.
        Application.OpenURL ("mailto:?subject=Check%20this%20game&body=Check%20out%20the%20game%20I'm%20playing%20right%20now!%20Join%20me%2C%20so%20we%20could%20play%20together!http://invite.example/game");
    }
    
    private void FacebookBtn (IUIObject obj){
        ((SocialController)Singleton<SocialController>.GetSingleton()).Hide();
    }
    
    private void TwitterBtn (IUIObject obj){
        Application.OpenURL ("https://twitter.com/#!/examplestudio");
    }
    #endregion
}
