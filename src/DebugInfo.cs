/// <summary>
/// Holds a debug flag together with a group index value.
/// </summary>
public class DebugInfo
{
	public bool IsDebug { get; set; }	
	
	public int GroupIndex { get; set; }
}
