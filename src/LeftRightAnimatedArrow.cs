/*
 * Swings the object left and right around its position at call time using a generated looping
 * Animation clip.
 */
using UnityEngine;

public class LeftRightAnimatedArrow : MonoBehaviour
{
	public float offsetLeft = 50;
	public float offsetRight = 50;
	public float period = 2.0f;
	
	public void StartMoving()
	{
		// Removing the earlier clip lets repeated calls restart from the current spot.
		Animation animation = this.SafeAnimation();
		AnimationClip oldClip = animation.GetClip("UpDown");
		if (oldClip)
		{
			animation.RemoveClip(oldClip);
		}

		// Half a period covers one sweep and PingPong returns it: x=100, offsets 50, period 2 runs
		// 50 to 150 in 1 second.
		var curveX = AnimationCurve.EaseInOut(0.0f, transform.position.x - offsetLeft, period * 0.5f, transform.position.x + offsetRight);
		var curveY = AnimationCurve.EaseInOut(0.0f, transform.position.y, period * 0.5f, transform.position.y);
		var curveZ = AnimationCurve.EaseInOut(0.0f, transform.position.z, period * 0.5f, transform.position.z);

		var clip = new AnimationClip();
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);
		clip.wrapMode = WrapMode.PingPong;
		animation.AddClip(clip, "UpDown");		
		animation.wrapMode = WrapMode.PingPong;
		animation.Play("UpDown");		
	}
}
