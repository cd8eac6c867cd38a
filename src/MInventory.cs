/*
 * Drives the inventory window. OnEnable binds the close and switch-to-store buttons, and
 * ActivateTab selects one of six tabs after DesabledTab sets tab visibility from the tutorial
 * state. While the tutorial runs, the window can be closed only at the CLOSE_INVENTORY stage and
 * cannot switch to the store.
 */
using UnityEngine;

public class MInventory : Singleton<MInventory>
{
	public UIButton closeButton;
	public UIButton switchToStore;

	public UIPanelTab energyTab;
	public UIPanelTab bonusesTab;
	public UIPanelTab toolsTab;
	public UIPanelTab weaponsTab;
	public UIPanelTab stuffTab;
	public UIPanelTab chestTab;

	public void OnEnable()
	{
		closeButton.SetValueChangedDelegate(delegate (IUIObject b)
		{
			// Closing works outside the tutorial, or inside it only at the CLOSE_INVENTORY stage.
			if (!TutorialController.TutorialEnabled() || Singleton<TutorialController>.GetSingleton(true).GetStage() == TutorialStages.CLOSE_INVENTORY)
			{
				StoreInventoryController.Instance.HidePanel(null);
				
				// At that stage, closing moves the tutorial on to SHOW_TUTORIAL8_WINDOW and
				// deactivates the store button.
				if(Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.CLOSE_INVENTORY)
				{
					Singleton<TutorialController>.GetSingleton().SetStage(TutorialStages.SHOW_TUTORIAL8_WINDOW);
					Singleton<GUIController>.GetSingleton(true).storeButton.gameObject.SetActiveRecursively(false);
				}
			}
		});
		
		switchToStore.SetValueChangedDelegate(delegate (IUIObject b)
		{
			if(!TutorialController.TutorialEnabled())
			{
				StoreInventoryController.Instance.ShowStore();
			}
		});
	}

	public void DesabledTab()
	{
		if (TutorialController.TutorialEnabled())
		{
			// Hides five tabs during the tutorial; bonusesTab is not touched here, so it stays
			// visible.
			toolsTab.GetComponent<UIPanelTab>().Hide(true);
			energyTab.GetComponent<UIPanelTab>().Hide(true);
			stuffTab.GetComponent<UIPanelTab>().Hide(true);
			weaponsTab.GetComponent<UIPanelTab>().Hide(true);
			chestTab.GetComponent<UIPanelTab>().Hide(true);
		}
		else
		{
			toolsTab.GetComponent<UIPanelTab>().Hide(false);
			energyTab.GetComponent<UIPanelTab>().Hide(false);
			stuffTab.GetComponent<UIPanelTab>().Hide(false);
			weaponsTab.GetComponent<UIPanelTab>().Hide(false);
			chestTab.GetComponent<UIPanelTab>().Hide(false);
		}
	}

	public void ActivateTab( InventoryTabType pTabType )
	{
		DesabledTab();
		
		switch( pTabType )
		{
			case InventoryTabType.EnergyTab:
				energyTab.Value = true;
				break;
			
			case InventoryTabType.BonusesTab:
				bonusesTab.Value = true;
				break;
			
			case InventoryTabType.ToolsTab:
				toolsTab.Value = true;
				break;
				
			case InventoryTabType.WeaponsTab:
				weaponsTab.Value = true;
				break;
				
			case InventoryTabType.StuffTab:
				stuffTab.Value = true;
				break;

			case InventoryTabType.ChestTab:
				chestTab.Value = true;
				break;

			// An unlisted type picks bonusesTab during the tutorial, the one tab left visible, and
			// energyTab otherwise. Listed types are selected whether or not their tab is hidden.
			default:
				if ( TutorialController.TutorialEnabled() )
					bonusesTab.Value = true;
				else
					energyTab.Value = true;

				break;
		}
		
	}
}
