/*
 * Dynamite tool button: a click spends one item and explodes up to numberObjectsToExplode active
 * search objects one after another. With none owned, it opens the tool store or the bank,
 * depending on the player's balance. The count label follows inventory changes through
 * OnToolsCountChanged. With no player loaded, a click explodes without spending anything.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class DynamiteToolObject : BaseToolObject
{
	public int numberObjectsToExplode = 5;
	
	// Use this for initialization
	void Start() 
	{	
		// Appending a GUID gives each instance a unique name.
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
        // The first current targets are taken; if there are fewer than the limit, all of them
        // are used.
        List<SearchObject> searchObjects = Singleton<SearchController>.GetSingleton(false).FindActiveSearchObjects();
		List<SearchObject> pListObjectsToExplode = new List<SearchObject>();

		for(int i=0; i < Math.Min(numberObjectsToExplode, searchObjects.Count); i++)
		{
			pListObjectsToExplode.Add(searchObjects[i]);
		}
		
		// Pinch zoom is turned off while the explosions run, and the coroutine turns it back on
		// after the last one.
		if(PinchController.Instance)
		{
			PinchController.Instance.DisablePinch();
		}
		
		StartCoroutine(cor_ExplodeSearchObjectsList(pListObjectsToExplode));
	}
		
	/// <summary>
	/// Each object explodes and is followed by a 0.4 s wait, including after the last; with 5
	/// targets, pinch is re-enabled after 2.0 s.
	/// </summary>
	private IEnumerator cor_ExplodeSearchObjectsList(List<SearchObject> pSearchObjectsList)
	{
		for(int i=0; i<pSearchObjectsList.Count; i++)
		{
			pSearchObjectsList[i].ExplodeObject();
			
			yield return new WaitForSeconds(0.4f);
		}
		
		if(PinchController.Instance)
		{
			PinchController.Instance.EnablePinch();
		}
	}
	
	
	void OnClick(IUIObject btn)
	{
		// Clicks are ignored during the tutorial or while any dialog is open.
		if(TutorialController.TutorialEnabled() || Utility.ExistActiveDialog || Utility.ExistModalDialog)
		{
			return;
		}
		
		if(GS.Player != null)
		{
			if(GS.Player.ContainsInventoryItem(toolId))
			{
				// The item is deducted before Execute runs.
				GS.Player.ModifyInventoryItemCount(toolId, -1);
				Execute();
				Singleton<GS>.GetSingleton().SendStatisticInfo("use_item_tool_"+toolId);
			}
			else
			{
				var currentObjectInfo = GS.resourceParser.GetObjectInfoForPrefabId(toolId);
				
				// Money1 is checked against silver and Money2 against gold. With enough, the store
				// panel opens only if no other window is up; otherwise the bank is shown unless it
				// is already visible. Any other money type does nothing.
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
	/// Updates the label only for this tool's id.
	/// </summary>
	private void OnToolsCountChanged(string pToolId, int pCount)
	{
		if(pToolId == toolId)
		{
			toolCountText.Text = pCount.ToString();
		}
	}	
}
