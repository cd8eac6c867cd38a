/*
 * Each time the icon is enabled it rebuilds a scale clip, then plays that clip every five seconds
 * for as long as the coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class ScaledSignForQuestIcon : MonoBehaviour 
{
	private void OnEnable()
	{
		AddAnimation();
		StartCoroutine(scaledProcess());
	}
	
	private void AddAnimation()
	{
		Animation anim = this.SafeAnimation();
		// The old clip is removed so that enabling again does not add a second clip with the same
		// name.
		AnimationClip oldAnimation = anim.GetClip("ScaledPingPong");
		if(oldAnimation)
			anim.RemoveClip(oldAnimation);
		
		// X and y grow from 0.5 to 1.2 and back to 0.5 in 0.6 seconds. Z stays at 1.
		var scaleFramesX = new Keyframe[]
		{
			new Keyframe(0f, 0.5f),
			new Keyframe(0.3f, 1.2f),
			new Keyframe(0.6f, 0.5f),
		};
		
		var scaleFramesY = new Keyframe[]
		{
			new Keyframe(0f, 0.5f),
			new Keyframe(0.3f, 1.2f),
			new Keyframe(0.6f, 0.5f),
		};

		var scaleFramesZ = new Keyframe[]
		{
			new Keyframe(0f, 1f),
			new Keyframe(0.3f, 1f),
			new Keyframe(0.6f, 1f),
		};
		
		var curveX = new AnimationCurve(scaleFramesX);
		var curveY = new AnimationCurve(scaleFramesY);
		var curveZ = new AnimationCurve(scaleFramesZ);
		
		var newClip = new AnimationClip();
		newClip.SetCurve(string.Empty, typeof(Transform), "localScale.x", curveX);
		newClip.SetCurve(string.Empty, typeof(Transform), "localScale.y", curveY);
		newClip.SetCurve(string.Empty, typeof(Transform), "localScale.z", curveZ);
		
		anim.AddClip(newClip, "ScaledPingPong");
	}
	
	private IEnumerator scaledProcess()
	{
		while(true)
		{	
			// The wait comes before the play, so the first pulse starts 5 seconds after enable.
			yield return new WaitForSeconds(5f);
			animation.Play("ScaledPingPong");
		}
	}
}
