/// <summary>
/// Url path.
/// </summary>
public class UrlPath
{
	public static string get_mc_utils_path()
	{
		return "http://game-server.example/games/mc_utils.php";
	}

	public static string get_update_push_notes_path()
	{
		return "http://game-server.example/games/update_push_notes.php";
	}

	public static string get_review_path()
	{
		return "http://game-server.example/games/review.php";
	}

	/// <summary>
	/// Every DbHandler request posts its form to the address returned here, so changing this one
	/// value moves all player, gift and wish-list traffic.
	/// </summary>
	public static string get_db_handler_path()
	{
		return "http://game-server.example/games/test_db/DbHandler.php";
	}

}
