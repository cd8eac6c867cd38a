/*
 * Gift window that lists the player's friends as recipients for one inventory item. Setup stores
 * the item, wires both buttons to close, sets up the optional collection view, adds a dark
 * backdrop, and starts InitReceivers. InitReceivers loads each friend by id, one after another,
 * and adds a FriendReceiver row for each player it gets. Closing detaches the backdrop, clears the
 * modal flag and destroys the window after its dismiss transition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SendItemWindow : MonoBehaviour
{
	public UIButton closeButton;
	public UIButton okButton;
	public UIScrollList receiverScroll;
	
	private InventoryObjectInfo objectInfo;
	
    public FriendGiftCollectionItemView friendGiftCollectionView;
    
	private GameObject darkTexture;
	
	public void Setup(InventoryObjectInfo objectInf)
	{
	    objectInfo = objectInf;
		
		closeButton.SetValueChangedDelegate( CloseButtons );
		okButton.SetValueChangedDelegate( CloseButtons );
		
		if(friendGiftCollectionView)
		{
			friendGiftCollectionView.Setup(objectInfo);
		}
		
		CreateDarkTexture();
        StartCoroutine(InitReceivers());
	}
	
	public IEnumerator InitReceivers()
	{
		Debug.Log("Receiver count = " + GS.Player.FriendsList.Count);
		foreach(string receiver in GS.Player.FriendsList){
			Debug.Log("friend = " + receiver);
			// Each lookup finishes before the handler's getPlayer is read, so rows appear in
			// friend-list order. A null result adds no row.
			yield return StartCoroutine( Singleton< DbHandler >.GetSingleton().getPlayerOnSmallIdCor(receiver));
			AddReceiverToList( Singleton< DbHandler >.GetSingleton().getPlayer);
		}
	}
	
	public void AddReceiverToList(PlayerData friendData)
	{
		if(friendData != null){
			GameObject obj =(GameObject)Resources.Load("Social/FriendRecever");
			GameObject receiver = (GameObject)Object.Instantiate(obj);
			
			receiver.name = friendData.getSmallId();
			
			receiver.GetComponent<FriendReceiver>().Init(friendData, objectInfo);
				
			// Rows are shown at half scale on non-HD screens.
			if(!DeviceManager.isScreenHD()){
				receiver.transform.localScale = Vector3.one * 0.5f;
			} else {
				receiver.transform.localScale = Vector3.one;
			}
				
			receiverScroll.AddItem( receiver );
		}
	}
	
	private void CreateDarkTexture()
	{
		GameObject darkTex = (GameObject)Resources.Load("DarkTexture",
		                               typeof(GameObject));
		GameObject darkTexObject = (GameObject)Instantiate(darkTex);
		darkTexObject.transform.parent = transform;
		darkTexObject.transform.localPosition = new Vector3(0.0f,0.0f,0.1f);
		
		darkTexture = darkTexObject;
	}
	
	private void CloseButtons(IUIObject btn)
	{
		if(darkTexture){
			// Unparenting keeps the backdrop from moving with the dismiss transition.
			darkTexture.transform.parent = null;
		}
		
		Utility.DisableModalDialog();
		
		UIPanel thisPanel = GetComponent<UIPanel>();
        thisPanel.AddTempTransitionDelegate(
		                                    (UIPanelBase p, EZTransition t) =>
		                                    {
		                                    	
												if(darkTexture)
												{
													Destroy(darkTexture);
												}
												
												Destroy(gameObject);
		                                    });
        thisPanel.StartTransition("Dismiss Forward");
	}
}
