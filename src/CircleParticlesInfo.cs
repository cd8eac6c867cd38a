using UnityEngine;

/// <summary>
/// How one burst of CircleParticles looks, set in the inspector on MovingParticlesInfo and passed
/// to CircleParticles.Emit by MovingParticles.
/// </summary>
[System.Serializable]
public class CircleParticlesInfo
{
	public Color ParticlesColor;
	public float StartRadius;
	public int Count;
	public float MaxSpeed;
	public float MaxLifeTime;
	public float ParticlesSize;
}
