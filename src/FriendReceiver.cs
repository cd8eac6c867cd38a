/*
 * One row in a gift recipient list. Init stores the friend and the item, shows the avatar, name
 * and level, and wires the row button. Pressing it while the player still holds the item asks for
 * confirmation. Confirming runs SendGift, which posts the gift to the server and removes one item
 * only after the request succeeds. serverFlag blocks a second send while one is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendReceiver : MonoBehaviour
{
	public SpriteBase avatarIcon;
	public SpriteText receiverName;
	public SpriteText receiverLevel;
	
	public UIButton receiverItem;
	
	private PlayerData receiverData;
	
	private InventoryObjectInfo objectInfo;
	
	/// <summary>
	/// Set while a gift request is in flight. It is cleared on success or when the failure window
	/// is dismissed.
	/// </summary>
	private bool serverFlag = false;
	
	public void Init(PlayerData friend, InventoryObjectInfo objectInf)
	{
		receiverData = friend;
		objectInfo = objectInf;
		
		CreateAvatarTex( receiverData.getAvatar() );
		receiverName.Text = receiverData.getName();
	    receiverLevel.Text = receiverData.getLevel().ToString();
		
		receiverItem.SetValueChangedDelegate( ChoiceWindow );
	}
	
	/// <summary>
	/// Does nothing if the item is no longer in the inventory. Cancel re-sets the modal dialog
	/// flag.
	/// </summary>
	private void ChoiceWindow(IUIObject btn)
	{
        if (GS.Player.ContainsInventoryItem(objectInfo.PrefabId))
        {
            GameObject itemPref = Instantiate(objectInfo.GetGamePrefab()) as GameObject;

            string txt = Localizator.getText("Choice_receiver_text");
            txt = TextUtils.replaceVars(txt, "%name%", receiverData.getName());
            Utility.ShowUniversalDialog(string.Empty, txt, itemPref,
                () =>
                {
                    StartCoroutine(SendGift());
                    // The save runs right after the coroutine starts, before the request finishes.
                    LocalSaver.save();
                },
                () =>
                {
                    Utility.SetModalDialog();
                }
            );
     	}
	}
	
	public void CreateAvatarTex(string textureId)
	{
		// The avatar texture is loaded by id, and a new material is made on each call.
		Texture2D tex = Resources.Load("Social/avatars/"+textureId, typeof(Texture2D)) as Texture2D;
		Material mat = new Material( Shader.Find("Sprite/Vertex Colored, Fast") );
		
		avatarIcon.SetMaterial( mat );
		avatarIcon.SetTexture( tex );
	}
	
	private IEnumerator SendGift()
	{
	    if (!serverFlag)
		{
			Utility.CreateWaitTexture();
			
			serverFlag = true;
		
			// Waits one second after showing the wait texture before building the request.
			yield return new WaitForSeconds(1.0f);
			
			WWWForm form = new WWWForm();
        	form.AddField("action", "set_gift");
        	form.AddField("small_id", receiverData.getSmallId());
        	form.AddField("item", objectInfo.getPrefabId());

        	WWW www = new WWW(UrlPath.get_db_handler_path(), form);
        	yield return www;

            // On error, the wait texture and serverFlag stay as they are until the failure
            // window's button is pressed.
            if (www.error == null)
            {
            	GS.Player.ModifyInventoryItemCount(objectInfo.getPrefabId().Trim(), -1);
                LocalSaver.save();
              	
              	Utility.DestroyWaitTexture();
              	serverFlag = false;
            } else {
            	showFailWindow();
            }
		}
	}
	
	private void showFailWindow()
	{
	    GameObject textInfoWindowPrefab = PrefabsHolder.GetTextInfoWindowPrefab();
        GameObject textWindow = (GameObject) Instantiate(textInfoWindowPrefab, new Vector3(0.0f, 0.0f, -420.0f), Quaternion.identity);

        textWindow.GetComponent<TextInfoWindow>().initWithText(Localizator.getText("static_need_connection"),
                                                               () =>
                                                                   {
                                                                   		Utility.DestroyWaitTexture();
														      			serverFlag = false;
                                                                   });
        textWindow.GetComponent<TextInfoWindow>().setButtonText("Ok");
	}
}
