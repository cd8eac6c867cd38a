/// <summary>
/// The kind of an InventoryObjectInfo, set by ResourceParser from the file the item comes from.
/// Items dropped by rooms are CollectionsItem.
/// </summary>
public enum InventoryObjectType
{
	CollectionsItem,
	Bonuses,
	ConsumableItems,
	Tools,
	QuestItem,
	Monster,
	Weapon
}
