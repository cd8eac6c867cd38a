/*
 * Lets the player edit their name, prefilled from the player data on Start, and applies it when
 * the close button is pressed.
 */
using UnityEngine;

public class SetNameWindow : MonoBehaviour
{
	
	public UIButton closeBtn;
	public UITextField NameText;

    void Start()
    {
        NameText.Text = GS.Player.getName();
    }

	void OnEnable()
	{
        closeBtn.SetValueChangedDelegate(OnCloseButton);
	}

	void OnCloseButton(IUIObject btn)
	{

		// A fixed text in the field enables the ConsoleGui on the object named Console; the name
		// check below still runs.
		if (NameText.Text == "consolecode1")
		{
			GameObject.Find("Console").GetComponent<ConsoleGui>().enabled = true;
		}

        // Accepts 1 to 13 characters. An empty field or 14 or more characters puts a hint in the
        // field and keeps the window open. On success, instpanel is cleared so that SocialPlayer
        // can open the window again.
        if (0 < NameText.Text.Length && NameText.Text.Length < 14)
		{
			GS.Player.setName(NameText.Text);
			SocialPlayer.GetSingleton().instpanel = false;
			SocialPlayer.GetSingleton().UpdateAvatar();
			SocialWindowController.GetSingleton().DarkTextureMove(10f);
			Destroy(gameObject);
		}
        else
        {
            NameText.Text = Localizator.getText("enter_code_13_characters");
        }
	}
}
