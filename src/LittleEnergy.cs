using UnityEngine;

/// <summary>
/// The low-energy button HUDv2 shows while energy is below 35% of the maximum. A press opens the
/// inventory when the player has a consumable to restore energy with, otherwise the store's energy
/// tab, as the room entry window does when energy is short.
/// </summary>
public class LittleEnergy : MonoBehaviour
{
	void Start()
	{
		GetComponent<UIButton>().SetValueChangedDelegate(OnClick);
	}

	/// <summary>
	/// Ignored during the tutorial, outside the castle map and while any dialog is open.
	/// </summary>
	void OnClick(IUIObject btn)
	{
		if(TutorialController.TutorialEnabled() || Utility.gm != GameMode.Common)
			return;
		if(Utility.ExistActiveDialog || Utility.ExistModalDialog || Utility.ToolsDialogVisible)
			return;
		if(GS.Player == null || !StoreInventoryController.Instance)
			return;

		// The store and inventory clear the active dialog when they close.
		Utility.SetActiveDialog();
		if(GS.Player.UserContainsConsumableItem())
			StoreInventoryController.Instance.ShowInventory();
		else
			StoreInventoryController.Instance.ShowStoreWithTab(StoreTabType.EnergyTab);
	}

	/// <summary>
	/// Removes the button once energy is above 35% again; HUDv2 makes a new one when it drops.
	/// </summary>
	public void DelLittleEnergyButton()
	{
		Destroy(gameObject);
	}
}
