/// <summary>
/// Marks a view that is filled from a T (DealFrame from DealFrameInitData). Nothing calls a view
/// through this interface, so it names no members.
/// </summary>
public interface IDataView<T>
{
}
