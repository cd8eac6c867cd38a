/*
 * Shows the player's name and avatar in the social window and opens the name window when the name
 * is tapped. InitPlayer loads both and attaches Click to the name and to the avatar. instpanel
 * stops a second name window from opening until SetNameWindow clears it after a name is accepted.
 */
using UnityEngine;

public class SocialPlayer : Singleton<SocialPlayer>
{
    public GameObject nametext;
    public GameObject AvatarIcon;
	[HideInInspector]
	public bool instpanel = false;

    public void InitPlayer()
    {
        UpdateAvatar();

        nametext.GetComponent<TapReceiver>().tapAction = Click;
		AvatarIcon.GetComponent<TapReceiver>().tapAction = Click;
    }

    private bool ConditionsForText(Vector2 pos)
    {
        return Utility.gm == GameMode.Common && Utility.MCObjName(pos) == nametext.name && GS.Player != null;
    }

	private bool ConditionsForAvatar(Vector2 pos)
	{
		return Utility.gm == GameMode.Common && Utility.MCObjName(pos) == AvatarIcon.name && GS.Player != null;
	}

    void Click(Vector2 pos)
    {
        // Only a tap that hits the name text passes this check, so avatar taps do not open the
        // window.
        if (ConditionsForText(pos)&& instpanel == false)
        {
			GameObject resource = (GameObject)Resources.Load("Social/EnterNameWindow", typeof(GameObject));

            GameObject obj = (GameObject)Instantiate(resource, new Vector3(0f,0f,-55f), Quaternion.identity);
            if (!DeviceManager.isScreenHD())
            {
                obj.transform.localScale = Vector3.one * 0.5f;
            }
            else
            {
                obj.transform.localScale = Vector3.one; 
            } 
			
			// Moves the dark texture by -10; SetNameWindow moves it back by 10 when it closes.
			SocialWindowController.GetSingleton().DarkTextureMove(-10f);
			instpanel = true;
        }
    }

    public void UpdateAvatar()
    {
        nametext.GetComponent<SpriteText>().Text =  GS.Player.getName();

        // The texture is loaded from the avatar folder by the player's avatar name and set on a
        // new material that is built on each call.
        Texture2D IconTexture = (Texture2D)Resources.Load("Social/avatars/" + GS.Player.getAvatar(), typeof(Texture2D));
        Material material = new Material(Shader.Find("Sprite/Vertex Colored, Fast"));
        AvatarIcon.GetComponent<SpriteBase>().SetMaterial(material);
        AvatarIcon.GetComponent<SpriteBase>().SetTexture(IconTexture);
    }
}
