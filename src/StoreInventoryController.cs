/*
 * Switches between an inventory panel and a store panel. Each panel is either active and shown, or
 * deactivated and parked at invisiblePosition. The Show methods hide the other panel at once,
 * animate their own panel in, and record activeWindow and visible. HideAll reads activeWindow to
 * dismiss the right panel and then resets both flags. The two buttons open the panels through
 * OnStoreButton and OnInventoryButton, which refuse while a panel is visible or another dialog is
 * open. HidePanel is the entry point for closing everything and then running a callback.
 */
using UnityEngine;

public class StoreInventoryController : MonoBehaviour
{	
	public UIButton storeButton;
	public UIButton inventoryButton;	
	public GameObject inventory;
	public GameObject store;		
	public bool IsVisible {get { return visible; }}
	
	public enum ActiveWindow { Inventory, Store, None }	
	
	
	/// <summary>
	/// Drives HideAll: Inventory or Store gets an animated dismiss, while None hides both panels at
	/// once.
	/// </summary>
	private ActiveWindow activeWindow = ActiveWindow.None;
	private bool visible;
	
	private Vector3 visiblePosition   = new Vector3(44f,   -26f,  -25);
	private Vector3 invisiblePosition = new Vector3(5000f, 5000f, 100);
	
	private static StoreInventoryController _inst;
	
	private GameObject mToolSearchPanelPrefab = null;
	
	/// <summary>
	/// The buttons are rewired each time this component is enabled.
	/// </summary>
	private void OnEnable() {
		storeButton.SetValueChangedDelegate(OnStoreButton);
		inventoryButton.SetValueChangedDelegate(OnInventoryButton);		
	}
	
	public void ShowInventory() {
		// The store is deactivated before the inventory is activated, so only one panel is active
		// at a time.
		store.transform.position 	= invisiblePosition;
		store.SetActiveRecursively(false);
		inventory.SetActiveRecursively(true);
		
		// Registered before StartTransition so it is attached to this Bring In Forward. It
		// activates every tab once, then leaves the Bonuses tab selected during the tutorial and
		// the Energy tab otherwise.
		inventory.GetComponent<UIPanel>().AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t){
			inventory.GetComponent<MInventory>().ActivateTab(InventoryTabType.EnergyTab);
			inventory.GetComponent<MInventory>().ActivateTab(InventoryTabType.BonusesTab);
			inventory.GetComponent<MInventory>().ActivateTab(InventoryTabType.ToolsTab);
			inventory.GetComponent<MInventory>().ActivateTab(InventoryTabType.WeaponsTab);
			inventory.GetComponent<MInventory>().ActivateTab(InventoryTabType.StuffTab);
			inventory.GetComponent<MInventory>().ActivateTab(InventoryTabType.ChestTab);
			inventory.GetComponent<MInventory>().ActivateTab(InventoryTabType.EnergyTab);
			
			if(TutorialController.TutorialEnabled())
				inventory.GetComponent<MInventory>().ActivateTab(InventoryTabType.BonusesTab);
			else 
				inventory.GetComponent<MInventory>().ActivateTab(InventoryTabType.EnergyTab);
		});
		
		inventory.GetComponent<UIPanel>().StartTransition("Bring In Forward");
		
		visible = true;
		activeWindow = ActiveWindow.Inventory;
		// Unlike the store, the inventory is not passed to U.AddToStack; instead it gets an
		// OnVisible broadcast that no child is required to handle.
		inventory.BroadcastMessage("OnVisible", SendMessageOptions.DontRequireReceiver);
	}
	
	public void ShowStore() {
		inventory.transform.position 	= invisiblePosition;
		inventory.SetActiveRecursively(false);
		store.gameObject.SetActiveRecursively(true);
			
		store.GetComponent<UIPanel>().AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t){
			store.GetComponent<MStore>().ActivateTab(StoreTabType.EnergyTab);
			store.GetComponent<MStore>().ActivateTab(StoreTabType.BonusesTab);
			store.GetComponent<MStore>().ActivateTab(StoreTabType.ToolsTab);
			store.GetComponent<MStore>().ActivateTab(StoreTabType.WeaponsTab);
			store.GetComponent<MStore>().ActivateTab(StoreTabType.StuffTab);
			store.GetComponent<MStore>().ActivateTab(StoreTabType.ChestTab);
			
			
			if(TutorialController.TutorialEnabled())
				store.GetComponent<MStore>().ActivateTab(StoreTabType.BonusesTab);
			else 
				store.GetComponent<MStore>().ActivateTab(StoreTabType.EnergyTab);
		});
		store.GetComponent<UIPanel>().StartTransition("Bring In Forward");
		
		visible = true;
		activeWindow = ActiveWindow.Store;
		// Only in Game mode is the store passed to U.AddToStack; HideAll makes the matching
		// U.RemoveFromStack call under the same condition.
		if(Utility.gm == Utility.GameMode.Game)
			U.AddToStack(store.gameObject);
	}
	
	/// <summary>
	/// Works the same as ShowStore, but the tab finally selected is the one passed in, whatever the
	/// tutorial state.
	/// </summary>
	public void ShowStoreWithTab(StoreTabType pStoreTabType) {
		inventory.transform.position 	= invisiblePosition;
		inventory.SetActiveRecursively(false);
		store.SetActiveRecursively(true);
			
		store.GetComponent<UIPanel>().AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t){
			store.GetComponent<MStore>().ActivateTab(StoreTabType.EnergyTab);
			store.GetComponent<MStore>().ActivateTab(StoreTabType.BonusesTab);
			store.GetComponent<MStore>().ActivateTab(StoreTabType.ToolsTab);
			store.GetComponent<MStore>().ActivateTab(StoreTabType.WeaponsTab);
			store.GetComponent<MStore>().ActivateTab(StoreTabType.StuffTab);
			store.GetComponent<MStore>().ActivateTab(StoreTabType.ChestTab);
			store.GetComponent<MStore>().ActivateTab(pStoreTabType);
		});
		store.GetComponent<UIPanel>().StartTransition("Bring In Forward");
		
		visible = true;
		activeWindow = ActiveWindow.Store;
		if(Utility.gm == Utility.GameMode.Game)
			U.AddToStack(store.gameObject);
	}
	
	public void ShowToolSearchPanel() {
		// Does nothing unless U.WindowStackIsEmpty is true.
		if(!U.WindowStackIsEmpty) return;
		mToolSearchPanelPrefab = PrefabsHolder.GetStoreSearchToolPanelPrefab();
		// Instantiated at the same far x and y used for parked panels, then added with
		// U.AddToStack before its transition starts and SetupPanel runs.
		GameObject go = Instantiate(mToolSearchPanelPrefab, new Vector3(5000.0f, 5000.0f, -25.0f), Quaternion.identity) as GameObject;
		U.AddToStack(go);
		go.GetComponent<UIPanel>().StartTransition("Bring In Forward");
		go.GetComponent<StoreSearchToolPanel>().SetupPanel();
	}
	
	public void HideAll()
	{
		// Inventory case: the store is hidden at once, while the inventory is moved off,
		// deactivated and unused assets unloaded inside its Dismiss Forward transition delegate.
		if(activeWindow == ActiveWindow.Inventory)
		{
			store.transform.position 	= invisiblePosition;
			store.SetActiveRecursively(false);
			
			inventory.GetComponent<UIPanel>().AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t){
				inventory.transform.position 	= invisiblePosition;
				inventory.SetActiveRecursively(false);
				Resources.UnloadUnusedAssets();
			});
			inventory.GetComponent<UIPanel>().StartTransition("Dismiss Forward");
		}
		
		else if(activeWindow == ActiveWindow.Store)
		{
			inventory.transform.position 	= invisiblePosition;
			inventory.SetActiveRecursively(false);
			
			store.GetComponent<UIPanel>().AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t){
				store.transform.position 	= invisiblePosition;
				store.SetActiveRecursively(false);
				Resources.UnloadUnusedAssets();
			});
			store.GetComponent<UIPanel>().StartTransition("Dismiss Forward");
			
			// Balances the U.AddToStack call made by ShowStore or ShowStoreWithTab in Game mode.
			if(Utility.gm == Utility.GameMode.Game)
				U.RemoveFromStack();
		}
		else
		{
			// With no window recorded, both panels are hidden immediately without a transition,
			// and U.RemoveFromStack is called once if U.WindowStackIsEmpty is false.
			if(!U.WindowStackIsEmpty)
				U.RemoveFromStack();
			inventory.transform.position 	= invisiblePosition;
			inventory.SetActiveRecursively(false);
			
			store.transform.position 	= invisiblePosition;
			store.SetActiveRecursively(false);
			
		}
		
		visible = false;
		activeWindow = ActiveWindow.None;
	}
	
	private void OnStoreButton(IUIObject btn) {
		// Ignored while a panel is visible or any active, modal or tools dialog exists, so a
		// second click cannot reopen the store.
		if(visible) return;
		if (Utility.ExistActiveDialog || Utility.ExistModalDialog || Utility.ToolsDialogVisible) return;
		
		// Marks an active dialog before showing; HidePanel later clears it with
		// DisableActiveDialog.
		Utility.SetActiveDialog();		
		store.GetComponent<MStore>().Fix();
		ShowStore();
		// In the tutorial, opening the store clears the arrows and moves to the CLICK_ON_GLOVE
		// stage.
		if(TutorialController.TutorialEnabled())
		{
			Singleton<TutorialController>.GetSingleton(false).DestroyAllArrows();
			Singleton<TutorialController>.GetSingleton(false).SetStage(TutorialStages.CLICK_ON_GLOVE);
		}
	}
	
	private void OnInventoryButton(IUIObject btn) {
		if(visible) return;
		// On top of the store button's checks, the inventory cannot be opened in Game mode.
		if (Utility.ExistActiveDialog || Utility.ExistModalDialog || Utility.ToolsDialogVisible || Utility.gm == Utility.GameMode.Game) return;
		Utility.SetActiveDialog();		
		store.GetComponent<MStore>().Fix();
		ShowInventory();
	}
	
	public void HidePanel(System.Action action)
	{
		// Returns without hiding anything or running the callback while a modal or tools dialog is
		// shown.
		if(Utility.ExistModalDialog || Utility.ToolsDialogVisible) return;
		
		// If mainWindowHD(Clone) exists, the active dialog is cleared only when its y is above 0.
		// Otherwise mainWindow(Clone) is checked the same way, and when neither exists the dialog
		// is always cleared.
		if(GameObject.Find("mainWindowHD(Clone)") != null)
		{
			if(GameObject.Find("mainWindowHD(Clone)").transform.position.y > 0)
			{
				Utility.DisableActiveDialog();
			}
		}
		else
		if(GameObject.Find("mainWindow(Clone)") != null)
		{
			if(GameObject.Find("mainWindow(Clone)").transform.position.y > 0)
			{
				Utility.DisableActiveDialog();
			}
		}
		else Utility.DisableActiveDialog();
		HideAll();
		// The callback runs right after HideAll returns.
		if(action != null)
			action();
	}
	
	/// <returns>
	/// The active window.
	/// </returns>
	public ActiveWindow GetActiveWindow()
	{
		return activeWindow;
	}
	
	public void SetNoActiveWindow()
	{
		// Resets only the recorded window; visibility and panel positions stay as they are.
		activeWindow = ActiveWindow.None;
	}
	public bool IsNoActiveWindow()
	{
		return activeWindow == ActiveWindow.None;
	}

	public static StoreInventoryController Instance
	{
		get
		{
			// !_inst is true both for null and for a destroyed controller, so in either case the
			// controller is looked up again through GS.FindObj and cached.
			if(!_inst)
				_inst = GS.FindObj<StoreInventoryController>();
			return _inst;
		}
	}
}
