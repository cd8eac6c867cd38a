/*
 * Draws an on-screen cheat menu with Unity's immediate-mode GUI and keeps only the first instance
 * alive across scene loads. OnGUI runs on every GUI event. A bottom-right button sets opened, and
 * while it is set a column of buttons grants experience or currency, clears PlayerPrefs or closes
 * the menu again.
 */
using UnityEngine;

public class Commands2 : Singleton<Commands2>
{
    private bool opened;
	public GUISkin skin;
	private string outText = "Commands: ";
	private Vector2 scrollPosition = Vector2.zero;
	
	/// <summary>
	/// This flag is static, so every copy shares it. The first Start to run claims it, and any
	/// later copy, such as one placed again in a reloaded scene, destroys itself.
	/// </summary>
	static bool started = false;
	
	void Start()
	{
		if (!started)
		{
			started = true;
		  	DontDestroyOnLoad (gameObject);
		}
		else {
			Destroy (gameObject);
			return;
		}
		
	}
	
	void OnGUI()
    {
	    // The open button is drawn only while the menu is closed, as a 150x30 rectangle in the
	    // bottom-right corner.
	    if (!opened && GUI.Button (new Rect (Screen.width - 150,  Screen.height - 30, 150, 30), "Open cheats"))
        {
            opened = true;
        }

        if (opened)
        {
            // GUI.Button is true on the click, and the && short-circuit means the player check
            // runs only then, so with no player the click does nothing.
            if (GUI.Button (new Rect (10,  10, 150, 30), "Add 50 EXP") && GS.Player != null)
            {
                GS.Player.AddExp (50, false);
            }

            if (GUI.Button (new Rect (10,  50, 150, 30), "Add 1000 silver") && GS.Player != null)
            {
                Game.getMonetaryManager().AddSilver(1000, false, false);
                // After the silver is added, the player's data is written through DbHandler.
                Singleton<DbHandler>.GetSingleton().writePlayer(GS.Player.getPlayerData());
            }

            if (GUI.Button (new Rect (10,  90, 150, 30), "Add 50 gold") && GS.Player != null)
            {
                Game.getMonetaryManager().AddGold(50, false);
                Singleton<DbHandler>.GetSingleton().writePlayer(GS.Player.getPlayerData());
            }

            // This clears every PlayerPrefs key and is not gated on a player existing.
            if (GUI.Button (new Rect (10,  130, 150, 30), "Delete player"))
            {
                PlayerPrefs.DeleteAll();
            }

            if (GUI.Button (new Rect (10,  170, 150, 30), "Close cheats"))
            {
                opened = false;
            }
        }
    }
	
	public void addLine(string line)
	{
		// Appends with the platform newline, so "Commands: " plus the line "x" becomes "Commands:
		// ", a line break, then "x".
		outText += System.Environment.NewLine + line;
	}
	
	public void setText(string text)
	{
		outText = text;
	}
}
