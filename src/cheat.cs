/*
 * Draws debug buttons along the bottom of the screen with the immediate-mode GUI, each acting when
 * pressed.
 */
using System.Collections;
using UnityEngine;

public class cheat : MonoBehaviour {

    public string url = "http://203.0.113.10/save_mc.php?cmd=tutorial_step&params=1&user_id=";
    /// <summary>
    /// Requests url with the saved player id appended and logs the response text as an error.
    /// </summary>
    IEnumerator Start1()
    {
        string userid = LocalSaver.GetPlayerId();
        WWW www = new WWW (url + userid);
        yield return www;
        Debug.LogError (www.text.ToString ());
    }
	
	
	void OnGUI () 
    {
        if (GUI.Button(new Rect(100, Screen.height - 40, 100, 40), "GS"))
        {
            // Grants 500 gold and 20000 silver and sets the player to level 30.
            GS.Player.getMonetaryManager().AddGold(500, true);
            GS.Player.getMonetaryManager().AddSilver(20000, true, false);
            GS.Player.SetLevel(30);
        }

        if (GUI.Button(new Rect(Screen.width - 250, Screen.height - 40, 100, 40), "R"))
        {
            // Clears every saved PlayerPrefs key, then quits.
            PlayerPrefs.DeleteAll();
            Application.Quit();
        }

        if (GUI.Button(new Rect(Screen.width - 400, Screen.height - 40, 100, 40), "Show Rulet"))
        {
            // Only sets the PLAYER_ACTION_BANK flag to 1.
            PlayerPrefs.SetInt("PLAYER_ACTION_BANK", 1);
        }

        if (GUI.Button(new Rect(Screen.width - 150, Screen.height - 100, 100, 40), "print"))
        {
        }
    }
}
