/// <summary>
/// How a search ended. Success is first, so it is the default: SearchController.ExitSearchWithSuccess
/// leaves resultState unset and only ExitSearchWithFail sets Fail.
/// </summary>
public enum RoomResultState
{
	Success,
	Fail
}
