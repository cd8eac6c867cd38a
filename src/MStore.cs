/*
 * Drives the store window the same way as the inventory window. OnEnable binds the close and
 * switch-to-inventory buttons, DesabledTab hides every tab but bonuses during the tutorial, and
 * ActivateTab selects one tab. The store cannot be closed at all while the tutorial runs, and
 * switching to the inventory is allowed only at the CLICK_ON_INVENTORY stage.
 */
using UnityEngine;

public class MStore : Singleton<MStore>
{
	public UIButton closeButton;
	public UIButton switchToInventory;

	public UIPanelTab energyTab;
	public UIPanelTab bonusesTab;
	public UIPanelTab toolsTab;
	public UIPanelTab weaponsTab;
	public UIPanelTab stuffTab;
	public UIPanelTab chestTab;

	private bool initialized = false;

	public void OnEnable()
	{
		closeButton.SetValueChangedDelegate(delegate (IUIObject b)
		{
			if (!TutorialController.TutorialEnabled())
			{
				SoundController.Instance.PlayButtonSound1();
				StoreInventoryController.Instance.HidePanel(null);
			}
		});

		switchToInventory.SetValueChangedDelegate(delegate (IUIObject b)
		{
			if(!TutorialController.TutorialEnabled() || Singleton<TutorialController>.GetSingleton(true).GetStage() == TutorialStages.CLICK_ON_INVENTORY)
			{
				// The inventory opens only in GameMode.Common, but the tutorial stage below still
				// advances to USE_ON_GLOVE in other modes.
				if(Utility.gm == GameMode.Common)
				{
					StoreInventoryController.Instance.ShowInventory();
				}
				
				if(Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.CLICK_ON_INVENTORY)
				{
					Singleton<TutorialController>.GetSingleton().SetStage(TutorialStages.USE_ON_GLOVE);
				}
			}
		});
	}

	public void Fix()
	{
		// Sets initialized on the first call; later calls change nothing.
		if (!initialized)
		{
			initialized = true;
		}
	}

	public void DesabledTab()
	{
		if (TutorialController.TutorialEnabled())
		{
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

	public void ActivateTab( StoreTabType pStoreTabType )
	{
		DesabledTab();
		
		switch( pStoreTabType )
		{
			case StoreTabType.EnergyTab:
				energyTab.Value = true;
				break;
			
			case StoreTabType.BonusesTab:
				bonusesTab.Value = true;
				break;
			
			case StoreTabType.ToolsTab:
				toolsTab.Value = true;
				break;
				
			case StoreTabType.WeaponsTab:
				weaponsTab.Value = true;
				break;
				
			case StoreTabType.StuffTab:
				stuffTab.Value = true;
				break;

			case StoreTabType.ChestTab:
				chestTab.Value = true;
				break;

			// An unlisted type picks bonusesTab during the tutorial, since the other five tabs are
			// hidden, and energyTab otherwise.
			default:
				if ( TutorialController.TutorialEnabled() )
					bonusesTab.Value = true;
				else
					energyTab.Value = true;

				break;
		}
	}
}
