/*
 * Turns this object about its local forward axis by a given angle over a given time.
 */
using UnityEngine;

[AddComponentMenu("FC/Effects/RotateObjectBy")]
public class RotateObjectBy : MonoBehaviour 
{	
	public void Rotate(float angle, float time)
	{
		if(!rotationStarted)
		{
			this.time = time;
			// Degrees are turned into radians per second. For example, 90 degrees over 0.5 seconds
			// gives pi radians per second.
			rotationSpeed = angle / time * Mathf.Deg2Rad;
			timer = 0f;
			
			rotationStarted = true;
		}
	}
	
	private bool rotationStarted;
	private float rotationSpeed;
	private float timer;
	private float time;
	
	void Update()
	{
		if(rotationStarted)
		{
			transform.RotateAroundLocal(Vector3.forward, rotationSpeed * Time.deltaTime);
			timer += Time.deltaTime;
			if(timer >= time)
				rotationStarted = false;
		}
	}
}
