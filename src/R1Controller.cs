/*
 * Level controller that runs the base start-up and logs a message when TimerCompleted is called.
 */
using UnityEngine;

[AddComponentMenu("FC/Other/R1Controller")]
public class R1Controller : LevelController
{
	// Use this for initialization
	void Start ()
	{
		base.Start();
	}
	
	public void TimerCompleted()
	{
		print("timer completed on level controller called");
	}
}
