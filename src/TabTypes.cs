/// <summary>
/// The tabs of the inventory (MInventory.ActivateTab).
/// </summary>
public enum InventoryTabType
{
	EnergyTab,
	BonusesTab,
	ToolsTab,
	WeaponsTab,
	StuffTab,
	ChestTab
}

/// <summary>
/// The tabs of the store (MStore.ActivateTab).
/// </summary>
public enum StoreTabType
{
	EnergyTab,
	BonusesTab,
	ToolsTab,
	WeaponsTab,
	StuffTab,
	ChestTab
}

/// <summary>
/// The tabs of the bank (MBank.ActivateTab).
/// </summary>
public enum BankTabType
{
	GoldTab,
	SilverTab
}
