/*
 * Shows the player's short id and wires three share buttons, when the object is enabled, to
 * handlers that build a message around that id. The handlers either post it through the social
 * controller or open a URL.
 */
using UnityEngine;

public class SendCode : MonoBehaviour {
	public SpriteText myCode;
	public UIButton FacebookBtn;
	public UIButton Twitter;
	public UIButton Mail;
	public GameObject sendWindow;
	/// <summary>
	/// Each handler that uses this rewrites it before use, so nothing carries over between clicks.
	/// </summary>
	string SendText;

	public void InitSendCode(){
		myCode.Text = LocalSaver.GetPlayerSmallId ();
	}

	void OnEnable () {
		FacebookBtn.SetValueChangedDelegate (new EZValueChangedDelegate (SendFacebook));
		Twitter.SetValueChangedDelegate (new EZValueChangedDelegate (SendTwitter));
		Mail.SetValueChangedDelegate (new EZValueChangedDelegate (SendMail));
	}

	void completionHandler(string error, object result){
		if(error != null){
			Debug.LogError(error);
		}
	}

	void SendFacebook(IUIObject btn){
		SendText = "Enter my code " + LocalSaver.GetPlayerSmallId() + " in Mystery Castle and become my friend! http://mysterycastle.example";
		SoomlaSocialController.getInstance ().SoomlaPostMessage(SendText);
	}

	void SendTwitter(IUIObject btn){
		Application.OpenURL("https://twitter.com/#!/komargames");
	}

	void SendMail(IUIObject btn){
		// The mailto subject and body are percent-encoded by hand, so the id is appended without
		// escaping.
		SendText = "mailto:?subject=Check%20this%20game&body=Enter%20my%20code%20" + LocalSaver.GetPlayerSmallId().ToString() + "%20in%20Mystery%20Castle%20and%20become%20my%20friend!%20%20http%3A%2F%2Fmysterycastle.example";
		Debug.Log(SendText);
		Application.OpenURL (SendText);
	}
}
