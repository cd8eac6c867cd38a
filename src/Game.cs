/*
 * Static shortcuts to GS.Player and that player's monetary manager.
 */
using Framework;

public class Game
{
	public Game ()
	{
	}

	public static PlayerMonetaryManager getMonetaryManager()
	{
		return GS.Player.getMonetaryManager();
	}


	public static UserInfo getPlayer()
	{
		return GS.Player;
	}
}
