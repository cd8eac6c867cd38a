using UnityEngine;

/// <summary>
/// Rotates the specified object on circle's trajectory.
/// </summary>
[AddComponentMenu("FC/Effects/RotateByCircle")]
public class RotateByCircle : MonoBehaviour 
{
	
	/// <summary>
	/// Moves the object around center, starting at angle 0. Each full turn grows the radius by
	/// deltaRadius, and it stops after rotationTime seconds.
	/// </summary>
	public void Rotate(Vector3 center, float radius, float deltaRadius, float rotationSpeed, float rotationTime, System.Action actionWhenCompleted = null)
	{
		// A call made while it is rotating is ignored. currentAngle and currentTimer are
		// reset, so each run starts at angle 0 with a fresh timer.
		if(!rotated)
		{
			currentAngle = 0f;
			currentTimer = 0f;
			this.actionWhenCompleted = actionWhenCompleted;
			this.center = center;
			this.radius = radius;
			this.deltaRadius = deltaRadius;
			this.rotationSpeed = rotationSpeed;
			this.rotationTime = rotationTime;
			rotated = true;
		}
	}
	
	void Update()
	{
		if(rotated)
		{
			// rotationSpeed is in radians per second.
			float timer = rotationSpeed * Time.deltaTime;
			currentTimer += Time.deltaTime;
			currentAngle += timer;
			
			transform.localPosition = center + radius * new Vector3(Mathf.Cos(currentAngle), Mathf.Sin(currentAngle), 0f);
			if(currentAngle >= 2 * Mathf.PI)
			{
				currentAngle -= 2 * Mathf.PI;
				radius += deltaRadius; 
			}
			
			if(currentTimer >= rotationTime)
			{
				rotated = false;
				
				if(actionWhenCompleted != null)
					actionWhenCompleted();
			}
		}
	}
	
	private float currentAngle;
	private float currentTimer;
	
	private Vector3 center;
	private float radius;
	private float deltaRadius;
	private float rotationSpeed;
	private float rotationTime;
	
	private System.Action actionWhenCompleted;
	
	private bool rotated;
}
