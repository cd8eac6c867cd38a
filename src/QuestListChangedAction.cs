/// <summary>
/// What changed in the player's quest list, sent with the list to every QuestListChangedHandler.
/// </summary>
public enum QuestListChangedAction
{
	Added,
	MarkAsCompletedButNotTaken,
	MarkedTaken,
	Removed
}
