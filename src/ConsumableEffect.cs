/// <summary>
/// What a consumable item does, read by name from the Effect element of text/Consumable.
/// </summary>
public enum ConsumableEffect
{
	FullEnergyRestoration
}
