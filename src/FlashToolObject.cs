/*
 * Flash tool button for night rooms: a click spends one item and has the search room timer run its
 * projector effect for flashTimeSeconds. With none owned, it opens the tool store or the bank,
 * depending on the balance. Outside night mode, or with no player, a click goes straight to
 * Execute, which prints a message and returns when the room is not in night mode. The count label
 * follows inventory changes.
 */
using System;
using UnityEngine;

public class FlashToolObject : BaseToolObject
{
	public float flashTimeSeconds = 10.0f;
	
	// Use this for initialization
	void Start() 
	{	
		name += Guid.NewGuid().ToString();
		
		GetComponent<UIButton>().SetValueChangedDelegate(OnClick);
		
		GetComponent<PlayerToolsItemsCountChangedHandler>().RegisterAction(OnToolsCountChanged);
		
		if(GS.Player != null)
		{		
			toolCountText.Text = GS.Player.GetItemsCount(toolId).ToString();
		}
	}
	
	public override void Execute()
	{		
		// Execute refuses to run without room info, outside NightText mode, or while bonus B00003
		// is active.
		if (GS.currentEnterWindowInfo == null) 
		{
			print("need night mode in rooms");
			return;
		}
		
		if(GS.currentEnterWindowInfo.RoomTimeMode != RoomModeState.NightText || PlayerBonusAPI.hasActiveBonus ("B00003"))
		{
			print("need night mode in rooms");
			return;
		}
		
		// The effect is applied only if the timer singleton is found.
		if(Singleton<SearchRoomTimer>.GetSingleton(false))
		{
			Singleton<SearchRoomTimer>.GetSingleton(false).SetProjectorEffect(flashTimeSeconds);	
		}
	}
	
	void OnClick(IUIObject btn)
	{
		// Missing room info blocks the click, since the checks below read its RoomTimeMode.
		if(TutorialController.TutorialEnabled() || Utility.ExistActiveDialog || Utility.ExistModalDialog || GS.currentEnterWindowInfo == null)
		{
			return;
		}
		
		// it is used only in night mode
		
		if(GS.Player != null && GS.currentEnterWindowInfo.RoomTimeMode == RoomModeState.NightText)
		{
			if(GS.Player.ContainsInventoryItem(toolId))
			{
				// While bonus B00003 is active Execute does nothing, so no item is spent.
				if(PlayerBonusAPI.hasActiveBonus("B00003"))
				{
					return;
				}
				GS.Player.ModifyInventoryItemCount(toolId, -1);
				Execute();
				Singleton<GS>.GetSingleton().SendStatisticInfo("use_item_tool_"+toolId);
			}
			else
			{
				var currentObjectInfo = GS.resourceParser.GetObjectInfoForPrefabId(toolId);
				
				// Money1 pays in silver and Money2 in gold; a shortfall opens the bank unless it
				// is visible, and any other type does nothing.
				switch(currentObjectInfo.GetMoneyType())
				{
					case InventoryObjectInfo.ConsumableMoneyType.Money1:
					{
						if(Game.getMonetaryManager().TotalSilver >= currentObjectInfo.GetPrice())
						{
							if(!Utility.ExistActiveDialog && !Utility.ExistModalDialog && StoreInventoryController.Instance.IsNoActiveWindow())
							{
								StoreInventoryController.Instance.ShowToolSearchPanel();
							}
						}
						else
						{
							if(!Singleton<BankController>.GetSingleton(false).IsVisible) Singleton<BankController>.GetSingleton(false).ShowBank();
						}
						
						break;
					}
					
					case InventoryObjectInfo.ConsumableMoneyType.Money2:
					{
						if(Game.getMonetaryManager().TotalGold >= currentObjectInfo.GetPrice())
						{
							if(!Utility.ExistActiveDialog && !Utility.ExistModalDialog && StoreInventoryController.Instance.IsNoActiveWindow())
							{
								StoreInventoryController.Instance.ShowToolSearchPanel();
							}
						}
						else
						{
							if(!Singleton<BankController>.GetSingleton(false).IsVisible) Singleton<BankController>.GetSingleton(false).ShowBank();
						}
						
						break;
					}
				}
			}
		}
		else
		{
			Execute();
		}
	}
		
	public override void OnTouch(Vector2 pos){}
		
	/// <summary>
	/// Updates the label only when the change is for this toolId.
	/// </summary>
	private void OnToolsCountChanged(string pToolId, int pCount)
	{
		if(pToolId == toolId)
		{
			toolCountText.Text = pCount.ToString();
		}
	}	
	
}
