/*
 * Handles a tool button that pauses the search room timer for numberSeconds. Start makes the
 * object's name unique, hooks the button click and the inventory-count handler, and shows the
 * current count. OnClick spends one tool and calls Execute when stock exists, sends the player to
 * the tool panel or bank when it does not, and ignores presses during the tutorial or while a
 * dialog is open.
 */
using UnityEngine;

public class MarmotToolObject : BaseToolObject
{
    public int numberSeconds = 10;	// seconds to pause

    private void Start()
    {
		name += System.Guid.NewGuid().ToString();
        
		gameObject.GetComponent<UIButton>().SetValueChangedDelegate(OnClick);
		gameObject.GetComponent<PlayerToolsItemsCountChangedHandler>().RegisterAction(OnToolsCountChanged);
		if(GS.Player != null){
			toolCountText.Text = GS.Player.GetItemsCount(toolId).ToString();			
		}
	}

	public override void Execute()
    {
		// Nothing happens when no SearchRoomTimer singleton is available.
		if(Singleton<SearchRoomTimer>.GetSingleton(false))
		{
			Singleton<SearchRoomTimer>.GetSingleton(false).SetPause(numberSeconds);
		}
    }
	
	public override void OnTouch (Vector2 pos)
	{
    }
	
	void OnClick(IUIObject btn)
    {
		// No tutorial stage is handled here, so every press during the tutorial is ignored.
		if(!TutorialController.TutorialEnabled())
        {
			if(!Utility.ExistActiveDialog && !Utility.ExistModalDialog)
			{
				if(GS.Player != null)
				{
					if(GS.Player.ContainsInventoryItem(toolId))
					{
						GS.Player.ModifyInventoryItemCount(toolId, -1);
						this.Execute();
						Singleton<GS>.GetSingleton().SendStatisticInfo("use_item_tool_" + toolId);
					}
					else 
					{
						// Money1 is compared with silver and Money2 with gold. Enough of either
						// opens the tool search panel when no window is active; otherwise the bank
						// is shown unless it is already visible.
						InventoryObjectInfo objptr = GS.resourceParser.GetObjectInfoForPrefabId(toolId);
				        switch(objptr.GetMoneyType())
						{
						case InventoryObjectInfo.ConsumableMoneyType.Money1:
							if(Game.getMonetaryManager().TotalSilver >= objptr.GetPrice())
							{
								if(!Utility.ExistActiveDialog && !Utility.ExistModalDialog && StoreInventoryController.Instance.IsNoActiveWindow()) {
									StoreInventoryController.Instance.ShowToolSearchPanel();
								}
							}
							else
							{
								if(!Singleton<BankController>.GetSingleton(false).IsVisible)
									Singleton<BankController>.GetSingleton(false).ShowBank();
							}
							break;
						case InventoryObjectInfo.ConsumableMoneyType.Money2:
							if(Game.getMonetaryManager().TotalGold >= objptr.GetPrice())
							{
								if(!Utility.ExistActiveDialog && !Utility.ExistModalDialog && StoreInventoryController.Instance.IsNoActiveWindow()) {
									StoreInventoryController.Instance.ShowToolSearchPanel();
								}
							}
							else
							{
								if(!Singleton<BankController>.GetSingleton(false).IsVisible)
									Singleton<BankController>.GetSingleton(false).ShowBank();
							}
							break;
						};
					}
				}
				else
				{
					// Without a player, the pause applies without spending a tool.
					this.Execute();
				}
			}
		}
    }
	
	void OnToolsCountChanged(string pToolId, int pCount)
	{
		// Only count changes for this tool's id update the label.
		if(pToolId == toolId)
		{
			toolCountText.Text = pCount.ToString();	
		}
	}
}
