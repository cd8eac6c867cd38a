/*
 * Shows one friend slot (name, level, avatar) and asks the panel to send the gift to that friend
 * on tap. Setup clears the previous avatar and rebinds the tap; Reset destroys the avatar, blanks
 * the texts and unbinds the tap. OnDisable calls Reset, so a hidden slot keeps no avatar or
 * handler.
 */
using UnityEngine;
using Framework;

public class FriendView : MonoBehaviour 
{
	public SpriteText friendName;
	public SpriteText friendLevel;
	[HideInInspector]
	public SpriteBase friendImage;
	
	private FriendData friendData;
	private bool tapped = false;
	
	Vector3 localPosOfFriend = new Vector3(0, 25f, 0.1f);
	
	public void Setup(FriendData friendData)
	{
		Reset();
		tapped = false;
		
		this.friendData = friendData;
		
		friendName.Text = friendData.getName();
		friendLevel.Text = friendData.getLevel().ToString();
		
		friendImage = friendData.getAvatarSprite(GS.resourceParser.GiftAvatarWidth, GS.resourceParser.GiftAvatarHeight);
		
		friendImage.transform.parent = transform;
		friendImage.transform.localPosition = localPosOfFriend;
		
		GetComponent<TapReceiver>().tapAction = Tap;
	}
	
	public void Reset()
	{
		if(friendImage)
		{
			Destroy(friendImage.gameObject);
		}
		
		if(friendName)
		{
			friendName.Text = string.Empty;
		}
		
		if(friendLevel)
		{
			friendLevel.Text = string.Empty;
		}
		
		friendData = null;
		
		GetComponent<TapReceiver>().tapAction = null;
	}
	
	void OnDisable()
	{
		Reset();
	}
	
	private void Tap(Vector2 pos)
	{
		// The tap must hit this slot with no warning dialog open; tapped limits each Setup to one
		// gift request.
		if (Utility.MCObjName(pos) == name && !FriendsPanel.Instance.existWarningDialog && !tapped)
		{
			tapped = true;
			FriendsPanel.Instance.SendGiftTo(friendData.getDbId());
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.TransformPoint(localPosOfFriend), 3f);
	}
}
