/*
 * Starts a one-shot coroutine that makes sure an Animation component exists, drops any previous
 * clip named FadedTranslatedObject, and builds linear x, y and z curves from start to end over
 * time.
 */
using System.Collections;
using UnityEngine;


[AddComponentMenu("FC/Other/FadedTranslatedObject")]

[RequireComponent(typeof(Renderer))]
public class FadedTranslatedObject : MonoBehaviour
{
	bool playing = false;
	
	public void startAnimation(Vector3 startPosition, Vector3 endPosition, float time)
	{
		// Only the first call starts the coroutine, because playing stays true afterwards.
		if(playing) return;
			
		playing = true;
		
		StartCoroutine(c_animation(startPosition, endPosition, time));
	}
	
	IEnumerator c_animation(Vector3 start, Vector3 end, float time)
	{
		if(!animation)
		{
			this.gameObject.AddComponent<Animation>();
		}
		
		AnimationClip old_clip = (AnimationClip)animation.GetClip("FadedTranslatedObject");
		if(old_clip)
		{
			animation.RemoveClip(old_clip);
		}
		
		AnimationCurve xc = AnimationCurve.Linear(0.0f, start.x, time, end.x);
		AnimationCurve yc = AnimationCurve.Linear(0.0f, start.y, time, end.y);
		AnimationCurve zc = AnimationCurve.Linear(0.0f, start.z, time, end.z);		
		yield break;
	}
}
