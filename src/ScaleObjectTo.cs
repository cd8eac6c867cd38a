/*
 * Changes local x and y scale at a steady rate, from the current value to a target over a set
 * time, and leaves z as it is.
 */
using UnityEngine;

/// <summary>
/// Scales the object to.
/// </summary>
[AddComponentMenu("FC/Effects/ScaleObjectTo")]
public class ScaleObjectTo : MonoBehaviour 
{	
	public void Scale(Vector2 targetScale, float time)
	{
		if(!scaled)
		{
			this.time = time;
			Vector2 startScale = new Vector2(transform.localScale.x, transform.localScale.y);
			// The rate comes from the scale at the moment of the call. For example, 1 to 2 over
			// 0.5 seconds gives 2 per second.
			scaleSpeed = (targetScale - startScale) / time;
			timer = 0f;
			
			scaled = true;
		}
	}
	
	private bool scaled;
	private Vector2 scaleSpeed; 
	private float timer;
	private float time;
	
	void Update()
	{
		if(scaled)
		{
			transform.localScale += new Vector3(scaleSpeed.x * Time.deltaTime, scaleSpeed.y * Time.deltaTime, 0f);
			timer += Time.deltaTime;
			if(timer >= time)
				scaled = false;
		}
	}
}
