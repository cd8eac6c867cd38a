/*
 * Keeps one time machine controller alive across scene loads; later copies destroy themselves in
 * Start.
 */
using UnityEngine;

public class TimeMachineController : Singleton<TimeMachineController>
{
	public TimeMachineMod timeMachineModState = TimeMachineMod.None;
	
	private static bool _started=false;
	
	void Start(){
		if (!_started) {
			_started = true;
				DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}
}
