using UnityEngine;

/// <summary>
/// Level controller that only passes Start on to LevelController.
/// </summary>
[AddComponentMenu("FC/Other/R3Controller")]
public class R3Controller : LevelController
{
	// Use this for initialization
	void Start ()
	{
		// Calls base Start so the shared level setup still runs.
		base.Start();
	}
}
