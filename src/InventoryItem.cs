/// <summary>
/// Holds one inventory entry: its object info, prefab id and count.
/// </summary>
public class InventoryItem
{
	public InventoryObjectInfo objectInfo;
	public string PrefabId;
	public int Count;
}
