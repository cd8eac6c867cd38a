/*
 * Avatar picker with six radio buttons, each setting avaId to a fixed code, and Start selects the
 * button for the player's current avatar. OK stores avaId on the player, writes the player data
 * through DbHandler and refreshes SocialPlayer; close keeps the old avatar. Both buttons shift the
 * shared dark texture by +10 on z and destroy the picker.
 */
using UnityEngine;

public class Avatars : MonoBehaviour {

	public UIRadioBtn ava1;
	public UIRadioBtn ava2;
	public UIRadioBtn ava3;
	public UIRadioBtn ava4;	
	public UIRadioBtn ava5;
    public UIRadioBtn ava6;
    
    public UIButton closeBtn;
    public UIButton okButton;

    /// <summary>
    /// The selected avatar code changes only through the radio callbacks registered in OnEnable.
    /// </summary>
    public string avaId = "AVA01";

    #region unity_methods

    void Start()
    {
        ActivateBtn();
    }

    void OnEnable()
    {

        ava1.SetValueChangedDelegate(tp => avaId = "AVA01");
        ava2.SetValueChangedDelegate(tp => avaId = "AVA02");
        ava3.SetValueChangedDelegate(tp => avaId = "AVA03"); 
        ava4.SetValueChangedDelegate(tp => avaId = "AVA04");
        ava5.SetValueChangedDelegate(tp => avaId = "AVA05");
        ava6.SetValueChangedDelegate(tp => avaId = "AVA06");

        closeBtn.SetValueChangedDelegate(btn =>{
            SocialWindowController.GetSingleton().DarkTextureMove(10f);
            SocialPlayer.GetSingleton().instpanel = false;
            // The avatar is refreshed on close too, so it redraws from the unchanged player data.
            SocialPlayer.GetSingleton().UpdateAvatar();
            Destroy(gameObject);
        });

        okButton.SetValueChangedDelegate(btn => {
            GS.Player.setAvatar(avaId);	
            DbHandler.GetSingleton().writePlayer(GS.Player.getPlayerData());
            SocialPlayer.GetSingleton().instpanel = false;
            SocialPlayer.GetSingleton().UpdateAvatar();
            // Undoes the -10 z shift applied when a social sub-window opens.
            SocialWindowController.GetSingleton().DarkTextureMove(10f);
            Destroy(gameObject);
        });
    }
    #endregion

	/// <summary>
	/// Any code outside AVA01 to AVA06, null included, falls back to the first button.
	/// </summary>
	public void ActivateBtn() {
		switch(GS.Player.getAvatar()) {
			case "AVA01":
				ava1.Value = true;
				break;
			case "AVA02":
				ava2.Value = true;
				break;
			case "AVA03":
				ava3.Value = true;
				break;
			case "AVA04":
				ava4.Value = true;
				break;
			case "AVA05":
				ava5.Value = true;
				break;
            case "AVA06":
                ava6.Value = true;
                break;
		    default:
				ava1.Value = true;
				break;
		}
	}
	
}
