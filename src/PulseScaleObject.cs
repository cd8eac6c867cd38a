/*
 * Makes the object pulse its scale between two sizes for a given number of seconds, then stops the
 * animation and runs the optional callback.
 */
using UnityEngine;
using System.Collections;

public class PulseScaleObject : MonoBehaviour 
{
	public void StartPulse(Vector3 start, Vector3 end, float time, System.Action actionWhenStopped)
	{
		StartCoroutine(startPulse(start, end, time, actionWhenStopped));
	}
	
	private IEnumerator startPulse(Vector3 startScale, Vector3 endScale, float time, System.Action actionWhenStopped)
	{
		Animation anim = this.SafeAnimation();
		// An earlier Pulse clip is removed first, so each call replaces it rather than adding a
		// second clip with the same name.
		AnimationClip oldClip = anim.GetClip("Pulse");
		if(oldClip)
			anim.RemoveClip(oldClip);
		
		// Each axis eases from the start to the end value over 1 second. PingPong wrap then swings
		// the scale back and forth, one way per second.
		AnimationCurve xc = AnimationCurve.EaseInOut(0f,
			startScale.x, 1f, endScale.x);
				
		AnimationCurve yc = AnimationCurve.EaseInOut(0f, 
			startScale.y, 1f, endScale.y);
				
		AnimationCurve zc = AnimationCurve.EaseInOut(0f,
			startScale.z, 1f, endScale.z);
				
		AnimationClip newClip = new AnimationClip();
		newClip.SetCurve(string.Empty, typeof(Transform), "localScale.x", xc);
		newClip.SetCurve(string.Empty, typeof(Transform), "localScale.y", yc);
		newClip.SetCurve(string.Empty, typeof(Transform), "localScale.z", zc);
		
		newClip.wrapMode = WrapMode.PingPong;
		
		anim.wrapMode = WrapMode.PingPong;
		anim.AddClip(newClip, "Pulse");
		anim.Play("Pulse");

		// The pulse runs for time seconds no matter where the ping-pong is at that moment.
		yield return new WaitForSeconds(time);
		
		anim.Stop();
		
		if(actionWhenStopped != null)
			actionWhenStopped();
	}
}
