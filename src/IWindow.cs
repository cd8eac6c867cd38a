/// <summary>
/// Marks a window (SaleWindow). Nothing calls a window through this interface, so it names no
/// members.
/// </summary>
public interface IWindow
{
}
