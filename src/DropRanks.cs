/// <summary>
/// The rank of items a room drops. Common is 1, the rank a room not yet owned previews (LockRoom
/// uses the number) and a Beginner room drops (see RoomLevel).
/// </summary>
public enum DropRanks
{
	Common = 1
}
