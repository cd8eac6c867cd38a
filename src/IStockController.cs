/// <summary>
/// Marks a promotion controller (BankStockController). Nothing calls one through this interface,
/// so it names no members.
/// </summary>
public interface IStockController
{
}
