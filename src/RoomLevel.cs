/// <summary>
/// A room's level, raised one step each time the room's experience reaches 100 (Rewards
/// increaseRoomLevel). Declared in progression order and numbered from 1: an item drops when its
/// Rank is at or below (int)level (GamePlay.getDropObjectsForRoom), and a room not yet owned shows
/// the rank 1 items (LockRoom, DropRanks.Common), the ones a Beginner room gives. Saved and read by
/// name (LocalSaver, GameSettings, quest conditions).
/// </summary>
public enum RoomLevel
{
	Beginner = 1,
	Advanced,
	Detective,
	Explorer,
	Hunter
}
