/// <summary>
/// Holds an item id and a prob value; InventoryObjectInfo keeps a list of these.
/// </summary>
public class NPCRewardData
{
	public string itemId;
	public float prob;
}
