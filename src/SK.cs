/*
 * Keeps a single instance across scene loads and draws an on-screen button that adds 300 gold and
 * 1000 silver per press.
 */
using UnityEngine;

public class SK : MonoBehaviour
{
	
	private static bool _started = false;
	
	void Start() {
	    if (!_started) {
            _started = true;
            DontDestroyOnLoad(gameObject);
        } else {
            Destroy(gameObject);
        }
	}
	
	void OnGUI(){
		if (GUI.Button(new Rect(10, 90, 150, 30), "add gold")) {
			Game.getMonetaryManager().AddGold(300, false);
			Game.getMonetaryManager().AddSilver(1000, false, false);
		}
	}
}
