/*
 * Asks the player for an email address and checks it against a pattern. When it matches, a
 * confirmation dialog's action grants 5 gold, marks the mail as given, saves, closes the window
 * and reports the address to a stats service. A dark backdrop is created as a child on Start and
 * is destroyed together with the window when the dismiss transition ends.
 */
using System.Text.RegularExpressions;
using System.Collections;
using UnityEngine;
using System;


public class MailWindow : MonoBehaviour
{
	public SpriteText textMail;
	public UIButton okButton;
	public UIButton bigCloceButton;
	public UIButton litleCloceButton;
	private GameObject UniversalDialogPrefab;

	private GameObject darkTexture;

	void Start()
	{
		createDarkTexture();
		
	}
	
	void OnEnable()
	{
		bigCloceButton.SetValueChangedDelegate(OnCloseButton);
		litleCloceButton.SetValueChangedDelegate(OnCloseButton);
		okButton.SetValueChangedDelegate(OnOkButton);
	}

	void OnCloseButton(IUIObject btn)
	{
		close();
	}

	void OnOkButton(IUIObject btn)
	{

		// Accepts a local part of word characters, hyphens and dots, then @, then dotted domain
		// labels or a bracketed three-number prefix, ending in 2 to 4 letters or 1 to 3 digits
		// with an optional closing bracket.
		string rulematch =  @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"; 

		Regex rule = new Regex(rulematch); 

		bool isRegMatch = false;
		// An empty field counts as invalid without running the pattern.
		if (string.IsNullOrEmpty(textMail.text))
		{
			isRegMatch = false;
		}
		else
		{
			isRegMatch = rule.IsMatch(textMail.text);
		}
		
        if (isRegMatch)
        {
            Debug.Log("Mail Korekten");
            // Runs only when the dialog's action is taken, so the reward and the report happen
            // then and not on the OK press itself.
            Action action = () =>
            {
               Game.getMonetaryManager().AddGold(5, false);
               GS.Player.SetPlayerMail(1);
               LocalSaver.save();
               close();
               StartCoroutine(SendMail(textMail.text));
            };
            Action cancel = null;

            Utility.ShowUniversalDialog(string.Empty, "Thank you for your trust! get 5 gold", Utility.CreateObject("Items/GOLD4"),action, cancel);

        }
		else
		{
			// When the match fails, the message replaces the typed address in the field.
			textMail.Text = Localizator.getText("IncorrectlyEmail");
			Debug.Log("Mail ne Korekten");
		}
	}

	/// <summary>
	/// Builds the report URL from the device id, the address and the platform. It returns an empty
	/// string when no player is loaded, and SendMail then skips the request.
	/// </summary>
	private string GetSendMail(string mail)
	{
		if(GS.Player != null)
		{
            string UIDKey = GS.UDID;
            int platform = FCBinding.GetDeviceType();
            string send = "http://stats.example/stats/save_info.php?cmd=save_email&user_id=" + UIDKey.ToString() + "&email=" + mail.ToString() + "&platform=" + platform.ToString();

			Debug.Log(send);
			return send;
		}
		
		return string.Empty;
	}

	IEnumerator SendMail(string mail)
	{
        
		string url = GetSendMail(mail);
		if (!string.IsNullOrEmpty(url))
		{
            WWW www = new WWW(url);
			yield return www;
			if (www.error != null)
			{
				print("Error: " + www.error);
			}
			else
			{
				print("Request completed: " + www.text);
			}
		}
	}

	void createDarkTexture()
	{
		GameObject darkTexResource = (GameObject)Resources.Load("DarkTexture", typeof(GameObject));
		GameObject darkTex = (GameObject)Instantiate(darkTexResource);
		darkTex.transform.parent = transform;
        // Placed 0.1 units along local z.
        darkTex.transform.localPosition = new Vector3(0, 0, (100f / 1000f));
		darkTexture = darkTex;
	}

    public void close()
    {
        // The backdrop is detached from the window before the transition starts; the transition's
        // end callback destroys it and then the window.
        if (darkTexture)
            darkTexture.transform.parent = null;
        GetComponent<UIPanel>().AddTempTransitionDelegate((p, t) =>
        {
            if (darkTexture)
                Destroy(darkTexture);
            Destroy(gameObject);
        });

        GetComponent<UIPanel>().StartTransition("Dismiss Forward");
    }
}
