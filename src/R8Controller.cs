/*
 * Start hides the base Start with new and only calls it.
 */
using UnityEngine;

public class R8Controller : LevelController
{
	new void Start()
	{
		base.Start();
	}
}
