/// <summary>
/// How a search ended; SearchController.ExitSearchWithSuccess and ExitSearchWithFail each set it.
/// </summary>
public enum RoomResultState
{
	Success,
	Fail
}
