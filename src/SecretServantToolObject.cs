/*
 * Handles a tapped tool that ends the current search with success. Start makes the name unique and
 * registers OnTouch as the tap action, and OnTouch acts only when the main camera hit under the
 * tap carries this object's name. With stock it spends one tool and calls Execute; without stock
 * it opens the store or the bank depending on price and currency.
 */
using System;
using UnityEngine;

public class SecretServantToolObject : BaseToolObject
{
	private void Start()
    {
		// The GUID suffix gives each copy a distinct name, which the name comparison in OnTouch
		// uses to tell copies apart.
		name += System.Guid.NewGuid().ToString();

        this.SetTapAction(OnTouch);
    }

	public override void Execute()
    {
		if(Singleton<SearchController>.GetSingleton(false))
		{
			Singleton<SearchController>.GetSingleton(false).ExitSearchWithSuccess();
		}
    }
	
	public override void OnTouch(Vector2 pos)
	{
		// A tap that hits anything else is ignored.
		if(U.MainCameraHitName(pos) == name)
		{
			if(!Utility.ExistActiveDialog && !Utility.ExistModalDialog)
			{
				if(GS.Player != null)
				{
					if(GS.Player.ContainsInventoryItem(toolId))
					{
						// Unlike the other tools, no usage statistic is sent after spending here.
						GS.Player.ModifyInventoryItemCount(toolId, -1);
						this.Execute();
					}
					else 
					{
						InventoryObjectInfo objptr = GS.resourceParser.GetObjectInfoForPrefabId(toolId);
				        switch(objptr.GetMoneyType())
						{
						case InventoryObjectInfo.ConsumableMoneyType.Money1:
							if(Game.getMonetaryManager().TotalSilver >= objptr.GetPrice())
							{
								if(!Utility.ExistActiveDialog && !Utility.ExistModalDialog && StoreInventoryController.Instance.IsNoActiveWindow()) {
									// This tool opens the general store rather than the tool
									// search panel.
									StoreInventoryController.Instance.ShowStore();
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
									StoreInventoryController.Instance.ShowStore();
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
					this.Execute();
				}
			}
		}
	}
}
