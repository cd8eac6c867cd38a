/*
 * Pages the player's friends six at a time into FriendView slots so a chosen inventory item can be
 * sent to one of them. Setup stores the item, wires the next, previous and close buttons and loads
 * the current page. A FriendView tap reaches SendGiftTo through the cached Instance, which spends
 * one of the item and closes the panel. While existWarningDialog is set, paging, closing and
 * friend taps are blocked.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;


public class FriendsPanel : MonoBehaviour 
{
	public const int NUMBER_ITEMS_ON_PAGE = 6;/*this array contains components links for friends.*/
	public FriendView[] friendsViews;
	public UIButton nextButton, prevButton;
	
	public bool existWarningDialog = false;
	
	public FriendGiftCollectionItemView friendGiftCollectionView;
	public UIButton closeButton;
	
	private InventoryObjectInfo objectInfo;
	
	private int currentPage = 0;
	private bool closeButtonClicked = false;
	
	private static FriendsPanel _inst = null;
	
	
	public void SendGiftTo(string receiver)
	{
		if (Singleton<DbHandler>.GetSingleton())
		{			
			// Removes one of the gifted item from the inventory, refreshes the collections panel
			// and saves locally before closing.
			GS.Player.ModifyInventoryItemCount(objectInfo.PrefabId, -1);
			ChargersUtils.InstanceOf<CollectionsPanel>().LoadCurrent();
			LocalSaver.save();
			
			CloseButtons(null);
		}
	}
	
	public void Setup(InventoryObjectInfo objectInfo)
	{
		this.objectInfo = objectInfo;
		
		nextButton.SetValueChangedDelegate(delegate(IUIObject o) 
			{
				NextButton();
			}
		);
        
		prevButton.SetValueChangedDelegate(delegate(IUIObject o) 
			{
				PrevButton();
			}
		);

		if(friendGiftCollectionView)
		{
			friendGiftCollectionView.Setup(objectInfo);
		}
		
		if(closeButton)
		{
			closeButton.SetValueChangedDelegate(CloseButtons);
		}
		
		LoadPage(currentPage);
	}
	
	public int NumberPages
	{ 
		get 
		{
			{
				// Ceiling of the friend count over six: 13 friends give 13 / 6 + 1 = 3 pages, 12
				// give exactly 2, and none give 0.
				if (PlayerFriendsAPI.getFriendsCount() == 0)
					return 0;
				
				if (PlayerFriendsAPI.getFriendsCount() % NUMBER_ITEMS_ON_PAGE == 0)
				{ 
					return PlayerFriendsAPI.getFriendsCount() / NUMBER_ITEMS_ON_PAGE;
				}
				else
				{
					return PlayerFriendsAPI.getFriendsCount() / NUMBER_ITEMS_ON_PAGE + 1;
				}
			}
		}
	}
	
	/// <summary>
	/// Loads the page.
	/// </summary>
	/// <param name='page'>
	/// Page.
	/// </param>
	public void LoadPage (int page)
	{
		ResetViews();

		List<FriendData> wFriends = PlayerFriendsAPI.getFriends();
		
		if(wFriends.Count == 0)
		{
			return;
		}

		// Page p fills slots from index p * 6 up to the list end; with 13 friends, page 2 sets up
		// only friend 12 in slot 0 and the other slots stay reset. friendsViews needs at least six
		// entries.
		for(int i = page * NUMBER_ITEMS_ON_PAGE; i < Mathf.Min((page + 1) * NUMBER_ITEMS_ON_PAGE, wFriends.Count); i++)
		{
			friendsViews[i - page * NUMBER_ITEMS_ON_PAGE].Setup(wFriends[i]);
		}
		
	}
	
	/// <summary>
	/// Resets the views.
	/// </summary>
	public void ResetViews()
	{
		for(int i = 0; i < friendsViews.Length; i++)
		{
			friendsViews[i].Reset();
		}
	}
	
	/// <summary>
	/// Gets the singleton of this class instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static FriendsPanel Instance
	{
		get
		{
			// Unity's null test also treats a destroyed panel as missing, so a new one is looked
			// up once the old one is gone.
			if (!_inst)
			
				_inst = GS.FindObj<FriendsPanel>();
	
			return _inst;
		}
	}
	
	private void NextButton()
	{
		if(existWarningDialog) return;
		if(NumberPages <= 0) return;
		
		currentPage ++;
		
		
		// Stepping past the last page wraps to the first; PrevButton wraps the other way.
		if(currentPage >= NumberPages)
		{
			currentPage = 0;
		}
		
		LoadPage(currentPage);

	}
	
	private void PrevButton()
	{
		if(existWarningDialog) return;
		if(NumberPages <= 0) return;
		
		currentPage --;
		
		if(currentPage < 0)
		{
			currentPage = NumberPages - 1;
		}
		
		LoadPage(currentPage);
	}
	
	private void CloseButtons(IUIObject btn)
	{
		if(existWarningDialog) return;
		// closeButtonClicked makes closing one-shot, since SendGiftTo also calls this method.
		if(closeButtonClicked) return;
		
		closeButtonClicked = true;

		Utility.DisableModalDialog();
		
		UIPanel thePanel = (UIPanel)GetComponent<UIPanel>();
        thePanel.AddTempTransitionDelegate(
            delegate(UIPanelBase p, EZTransition t) 
                {
                    Destroy(gameObject);
                }
            );
        thePanel.StartTransition("Dismiss Forward");
	}

}
