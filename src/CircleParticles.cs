using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A burst of particles flying outward from a circle around this object. Each particle lives for
/// its own random time; the object destroys itself when the last one dies.
/// </summary>
[AddComponentMenu("FC/Effects/CircleParticles")]
public class CircleParticles : MonoBehaviour
{
	class Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float lifeTime;
		public float age;
	}

	private List<Particle> mParticles = new List<Particle>();
	private bool mEmitted;

	/// <summary>
	/// Places count particles evenly on a circle of startRadius around this object, each moving
	/// straight out at a random speed up to maxSpeed (units per second) and living a random time up
	/// to maxLifeTime seconds. Color and size only set how the particles look. A second call adds
	/// another burst to the running one.
	/// </summary>
	public void Emit(Color color, float startRadius, int count, float maxSpeed, float maxLifeTime, float size)
	{
		mEmitted = true;
		for(int i = 0; i < count; i++)
		{
			float angle = 2f * Mathf.PI * i / count;
			Vector3 direction = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
			Particle p = new Particle();
			p.position = transform.position + direction * startRadius;
			p.velocity = direction * Random.Range(0f, maxSpeed);
			p.lifeTime = Random.Range(0f, maxLifeTime);
			p.age = 0f;
			mParticles.Add(p);
		}
	}

	void Update()
	{
		if(mEmitted)
		{
			for(int i = mParticles.Count - 1; i >= 0; i--)
			{
				Particle p = mParticles[i];
				p.age += Time.deltaTime;
				p.position += p.velocity * Time.deltaTime;
				if(p.age >= p.lifeTime)
				{
					mParticles.RemoveAt(i);
				}
			}
			if(mParticles.Count == 0)
			{
				mEmitted = false;
				Destroy(gameObject);
			}
		}
	}
}
