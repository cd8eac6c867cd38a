/*
 * Level-up window that shows the reached level and the gold reward. Its buttons open the energy
 * scene, post a level message through the social controller, or close the window. CloseWindow may
 * call FCBinding.RateApp at levels 3, 6 and 10. From level 3 on it shows one follow-up dialog
 * chosen by the stored mail state, then destroys the window.
 */
using UnityEngine;

public class LevelUpWindow : MonoBehaviour 
{
	public SpriteText congratulationText;
	public SpriteText numberAddedGoldText;
	public UIButton btnPlusEnergy;
	public UIButton btnClose;
	public UIButton btnTellFriends;

	// Use this for initialization
	public void OnEnable() 
	{
		btnPlusEnergy.SetValueChangedDelegate((btn) =>
		{
			// Loads the HD or the non-HD variant of the energy scene, depending on screen type.
			if (!DeviceManager.isScreenHD())
			{
				Application.LoadLevel("EnergyWood");
			}
			else if (DeviceManager.isScreenHD())
			{
				Application.LoadLevel("EnergyWoodHD");
			}
		});

		btnClose.SetValueChangedDelegate((btn) =>
		{
			CloseWindow();
		});

		btnTellFriends.SetValueChangedDelegate((btn2) =>
		{
			string message = Localizator.getText("static_i_got_level") + " " + GS.Player.GetLevel().ToString() + " " + Localizator.getText("static_in_mystery_castle") + "http://link.example/game";
			SoomlaSocialController.getInstance().SoomlaPostMessage(message);

			CloseWindow();
		});

		// Both texts are optional and skipped when unassigned.
		if (congratulationText != null)
		{
			congratulationText.Text = string.Format(Localizator.getText("static_you_have_reached_level") + " {0}!",
				GS.Player.GetLevel());
		}

		if (numberAddedGoldText != null) 
		{
			// The gold amount is read from GS.resourceParser, not from the player.
			numberAddedGoldText.Text = GS.resourceParser.NumberGoldForLevel.ToString();
		}
	}

	public void CloseWindow()
	{
		if(GS.Player.GetLevel() == 3)
			FCBinding.RateApp();
		if(GS.Player.GetLevel() == 6)
			FCBinding.RateApp();
		if(GS.Player.GetLevel() == 10)
			FCBinding.RateApp();
		
		// Mail state 1 shows the rate dialog, whose confirm sets state 2. State 0 shows the mail
		// dialog, whose confirm sets state 1. Both checks run before either callback can fire, so
		// one close shows at most one dialog.
		if (GS.Player.GetLevel() >= 3 && GS.Player.GetPlayerMail() == 1)
		{
			GameObject prefab_email = (GameObject)Resources.Load("Main/Email", typeof(GameObject));
			GameObject obj_email = Instantiate(prefab_email) as GameObject;
			Utility.ShowUniversalDialog(string.Empty, Localizator.getText("RateGame"), obj_email, 
			() => 
			{
				Application.OpenURL("https://itunes.apple.com/app/idYOUR_APP_ID");
				GS.Player.SetPlayerMail(2);
			},
			() =>
			{
			}
			);
		}
		if (GS.Player.GetLevel() >= 3 && GS.Player.GetPlayerMail() == 0)
		{
			GameObject prefab_email = (GameObject)Resources.Load("Main/Email", typeof(GameObject));
			GameObject obj_email = Instantiate(prefab_email) as GameObject;
			Utility.ShowUniversalDialog(string.Empty, Localizator.getText("PleaseEnterMail"), obj_email, 
			() => 
			{
				print (" to mail");
				LocalSaver.save();// save at time name in mail
				string to = "subscribe@studio.example";
				string subjectRus = "I%20want%20to%20subscribe";
				string body = "Send%20me%20news,%20game%20announcements%20and%20promotions%20from%20Melnonia%20Games!%20";
				string attachment = "%22Resources%5Cr1.png%22";
				// Builds a mailto URL from the recipient, subject, body with GS.UDID appended, and
				// attachment fields. The save runs both before and after the mail state changes.
				Application.OpenURL ("mailto:" + to + "?subject=" + subjectRus + "&body=" + body + "%0A--%7B" + GS.UDID + "%7D%0A" + "&attachment=" +  attachment);
				GS.Player.SetPlayerMail(1);
				LocalSaver.save();
			},
			() =>
			{
			}
			);
		}
		// The window is destroyed right after the dialog is requested. The dialog callbacks touch
		// only GS.Player and static calls.
		Destroy (gameObject);
	}
}
