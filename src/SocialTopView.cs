/*
 * Displays one slot of the friend ranking. Setup writes a friend's level and name and places an
 * avatar sprite as a child at imagePosition, doubled in scale on HD screens. ResetView destroys
 * the avatar and clears the texts and the stored friend. UpdateImage rebuilds the avatar only for
 * the friend currently shown.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using Framework;

public class SocialTopView : MonoBehaviour
{
    [HideInInspector]
    public GameObject imageView;
    public SpriteText levelText;
    public SpriteText nameText;
    private FriendData currentFriendData;
    public Vector3 imagePosition = new Vector3(0, 0, -0.4f);

    /// <summary>
    /// Does not remove an earlier avatar; SocialTopPanel calls ResetView on every slot before
    /// Setup.
    /// </summary>
    public void Setup(FriendData friendData)
    {
        currentFriendData = friendData;
        levelText.Text = friendData.getLevel().ToString();
        nameText.Text = friendData.getName();
        imageView = friendData.getAvatarSprite(GS.resourceParser.SocialAvatarWidth, GS.resourceParser.SocialAvatarHeight).gameObject;
        imageView.transform.parent = transform;
        if (!DeviceManager.isScreenHD())
            imageView.transform.localScale = Vector3.one;
        else
            imageView.transform.localScale = Vector3.one * 2;
        imageView.transform.localPosition = imagePosition;
    }
	
    public void ResetView()
    {
        if (imageView)
            UnityEngine.Object.Destroy(imageView);
        if (levelText)
            levelText.Text = string.Empty;
        if (nameText)
            nameText.Text = string.Empty;
        currentFriendData = null;

    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.TransformPoint(imagePosition), 3);
    }

    public void UpdateImage(string id)
    {
        // The given id is trimmed before comparing. The rebuilt avatar uses AvatarSizeVar's size
        // rather than the social avatar size that Setup uses.
        if (currentFriendData != null && currentFriendData.getFbId() == id.Trim())
        {
            if (imageView)
                UnityEngine.Object.Destroy(imageView);
            imageView = currentFriendData.getAvatarSprite(GS.resourceParser.AvatarSizeVar.Widht, GS.resourceParser.AvatarSizeVar.Height).gameObject;
            imageView.transform.parent = transform;
            if (!DeviceManager.isScreenHD())
                imageView.transform.localScale = Vector3.one;
            else
                imageView.transform.localScale = Vector3.one * 2;
            imageView.transform.localPosition = imagePosition;
        }
    }
}
