using UnityEngine;
using System.Collections;

/// <summary>
/// The magnifier's light: flies from the tool button to a search object, then makes that object
/// pulse so the player sees where it is. The effect destroys itself after arriving.
/// </summary>
[AddComponentMenu("FC/Effects/MagnifierParticlesEffect")]
public class MagnifierParticlesEffect : MonoBehaviour
{
	/// <summary>
	/// Seconds the flight takes.
	/// </summary>
	public float flyTime = 1.0f;
	/// <summary>
	/// How far the flight path bows out from the straight way.
	/// </summary>
	public float curveHeight = 100f;
	/// <summary>
	/// Seconds the found object pulses.
	/// </summary>
	public float pulseTime = 3.0f;

	private GameObject mTarget;
	private bool mEnablePinch;

	/// <summary>
	/// MagnifierToolObject turns pinch off before it starts the effect; with enablePinch set, pinch
	/// is turned back on when the light arrives. A target destroyed during the flight (for example
	/// collected meanwhile) is not pulsed.
	/// </summary>
	public void StartMoving(Vector3 startPosition, Vector3 endPosition, GameObject target, bool enablePinch)
	{
		mTarget = target;
		mEnablePinch = enablePinch;
		transform.position = startPosition;

		BizieMoveTo mover = GetComponent<BizieMoveTo>();
		if(!mover)
		{
			mover = gameObject.AddComponent<BizieMoveTo>();
		}
		mover.Move(endPosition, flyTime, curveHeight, OnArrived, false, 0f);
	}

	void OnArrived()
	{
		if(mEnablePinch && PinchController.Instance)
		{
			PinchController.Instance.EnablePinch();
		}

		if(mTarget)
		{
			// The pulse ends back at the object's own scale.
			Vector3 scale = mTarget.transform.localScale;
			Transform target = mTarget.transform;
			PulseScaleObject pulse = mTarget.GetComponent<PulseScaleObject>();
			if(!pulse)
			{
				pulse = mTarget.AddComponent<PulseScaleObject>();
			}
			pulse.StartPulse(scale, scale * 1.3f, pulseTime, delegate {
				if(target)
					target.localScale = scale;
			});
		}

		StartCoroutine(destroying());
	}

	IEnumerator destroying()
	{
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
}
