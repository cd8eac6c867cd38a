using UnityEngine;

/// <summary>
/// Level controller that only passes Start on to LevelController.
/// </summary>
[AddComponentMenu("FC/Other/R7Controller")]
public class R7Controller : LevelController
{
	// Use this for initialization
	void Start()
	{
		// Calls base Start so the shared level setup still runs.
		base.Start();
	}
	
	// Update is called once per frame
	void Update() {}
}
