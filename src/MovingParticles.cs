/*
 * Moves this object in a straight line from the first point to the fifth over a set time. Along
 * the way it spawns a circle particle burst and raises an indexed event at each of the five
 * points. Setup must be called first, because Update does nothing until started is set. After the
 * last burst the object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class MovingParticles : MonoBehaviour
{
	public CircleParticles circleParticlesPrefab;
	float minDistance = 10f;

	bool zeroPointEmitted;
	bool firstPointEmitted;
	bool secondPointEmitted;
	bool thirdPointEmitted;
	bool fourPointEmitted;
	
	bool started;
	
	float timer;

	Vector3 distanceVec;
	Vector3 startPos, endPos;
	Vector3 p2,p3,p4;
	float moveTime;
	
	CircleParticlesInfo circleInfo;
	
	
	/// <summary>
	/// The five points in the info are not serialized, so code must fill them before this call.
	/// Only the circle info and the moving time come from the inspector.
	/// </summary>
	public void Setup(MovingParticlesInfo particlesInfo)
	{
		Setup(particlesInfo.point1, particlesInfo.point2, particlesInfo.point3, particlesInfo.point4, particlesInfo.point5, particlesInfo.movingTime, particlesInfo.circleParticlesInfo);
	}
	
	public void Setup(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Vector3 p5, float time, CircleParticlesInfo circlesInfo)
	{
		// This clears all the emitted flags, so a second Setup replays every burst and event.
		started = true;
		circleInfo = circlesInfo;
		
		transform.position = p1;
		distanceVec = p5 - p1;
		startPos = p1;
		endPos = p5;
		this.p2 = p2;
		this.p3 = p3;
		this.p4 = p4;
		moveTime = time;
		timer = 0;
		
		firstPointEmitted = secondPointEmitted = thirdPointEmitted = fourPointEmitted = false;
		zeroPointEmitted = false;
	}
	
	/// <summary>
	/// Every IndexedEventHandler that is found gets the index. Events 0 to 4 match the five points
	/// in order.
	/// </summary>
	void sendIndexedEvent(int ind)
	{
		IndexedEventHandler[] handlers = U.FindObjectsOfType<IndexedEventHandler>();
		for(int i = 0; i < handlers.Length; i++)
		{
			handlers[i].OnIndexedEventOccur(ind);
		}
	}
	
	void Update()
	{
		if(started)
		{
			timer += Time.deltaTime;
		
			// These checks run before the position update below, so they use the previous frame's
			// position. Because the object starts at startPos, event 0 fires on the first Update.
			if(transform.position.x >= startPos.x && !zeroPointEmitted)
			{
				zeroPointEmitted = true;
				
				CircleParticles particles = Instantiate(circleParticlesPrefab, startPos, Quaternion.identity) as CircleParticles;
				particles.Emit(circleInfo.ParticlesColor, circleInfo.StartRadius, circleInfo.Count, circleInfo.MaxSpeed, circleInfo.MaxLifeTime, circleInfo.ParticlesSize);
				sendIndexedEvent(0);
			}			
			
			// Points p2 to p4 are compared by x only. They fire in order only when their x values
			// rise from start to end. A point whose x is at or below the current x fires at once.
			if(transform.position.x >= p2.x && !firstPointEmitted)
			{
				firstPointEmitted = true;
				CircleParticles particles = Instantiate(circleParticlesPrefab, p2, Quaternion.identity) as CircleParticles;
				particles.Emit(circleInfo.ParticlesColor, circleInfo.StartRadius, circleInfo.Count, circleInfo.MaxSpeed, circleInfo.MaxLifeTime, circleInfo.ParticlesSize);
				sendIndexedEvent(1);
			}
			
			if(transform.position.x >= p3.x && !secondPointEmitted)
			{
				secondPointEmitted = true;
				
				CircleParticles particles = Instantiate(circleParticlesPrefab, p3, Quaternion.identity) as CircleParticles;
				particles.Emit(circleInfo.ParticlesColor, circleInfo.StartRadius, circleInfo.Count, circleInfo.MaxSpeed, circleInfo.MaxLifeTime, circleInfo.ParticlesSize);
				sendIndexedEvent(2);
			}
			
			if(transform.position.x >= p4.x && !thirdPointEmitted)
			{
				thirdPointEmitted = true;
				
				CircleParticles particles = Instantiate(circleParticlesPrefab, p4, Quaternion.identity) as CircleParticles;
				particles.Emit(circleInfo.ParticlesColor, circleInfo.StartRadius, circleInfo.Count, circleInfo.MaxSpeed, circleInfo.MaxLifeTime, circleInfo.ParticlesSize);
				sendIndexedEvent(3);
			}
			
			// The end point is tested by distance rather than x. Lerp clamps t to 1, so the object
			// comes to rest on endPos, and this fires at the latest one frame after it arrives.
			if(Vector3.Distance(transform.position, endPos) < minDistance && !fourPointEmitted)
			{
				fourPointEmitted = true;
				CircleParticles particles = Instantiate(circleParticlesPrefab, endPos, Quaternion.identity) as CircleParticles;
				particles.Emit(circleInfo.ParticlesColor, circleInfo.StartRadius, circleInfo.Count, circleInfo.MaxSpeed, circleInfo.MaxLifeTime, circleInfo.ParticlesSize);	
				// Clearing started stops all further movement and checks. The coroutine then
				// destroys the object 2.5 seconds later.
				started = false;
				sendIndexedEvent(4);
				StartCoroutine(DestroyCor());
			}
				
			// Position follows elapsed time, not speed. For example, with moveTime 2, after 1
			// second t is 0.5 and the object is halfway.
			transform.position = Vector3.Lerp(startPos, endPos, timer/moveTime);
		}
	}
	
	IEnumerator DestroyCor()
	{
		yield return new WaitForSeconds(2.5f);
		
		Destroy(gameObject);
	}
}

[System.Serializable]
public class MovingParticlesInfo
{
	[System.NonSerialized]
	public Vector3 point1;
	[System.NonSerialized]
	public Vector3 point2;
	[System.NonSerialized]
	public Vector3 point3;
	[System.NonSerialized]
	public Vector3 point4;
	[System.NonSerialized]
	public Vector3 point5;
	
	public CircleParticlesInfo circleParticlesInfo;
	public float movingTime = 1f;
}
