/// <summary>
/// The language of the texts, picked from the system language at start (MainRoomLoader).
/// </summary>
public enum GameLanguage
{
	English,
	Russian
}
