/*
 * Small window whose text is set through Inst; both of its buttons move the social window's dark
 * texture by 10 and destroy this window.
 */
using UnityEngine;

public class SendWindow : MonoBehaviour {
    public SpriteText sendText;
    public UIButton SendButton;
    public UIButton litleCloceButton;
    private GameObject darkTexture;
    public void Inst(string sText)
    {
        sendText.Text = sText;
    }
	void OnEnable()
    {
		
        litleCloceButton.SetValueChangedDelegate((btn) =>
        {
			// Moving by 10 reverses the -10 move that SocialPlayer makes when it opens a popup.
			SocialWindowController.GetSingleton().DarkTextureMove(10f);
			Destroy(this.gameObject);

        });
		SendButton.SetValueChangedDelegate(OnOkButton);
    }

	void OnOkButton(IUIObject btn)
	{

		SocialWindowController.GetSingleton().DarkTextureMove(10f);
		Destroy(this.gameObject);
        Debug.Log("FacebookHandler: PostMessageOrLogin(sendText.Text)");

	}
}
