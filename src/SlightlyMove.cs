/*
 * Adds a ten-second clip that drifts the object from where it is now to a random nearby point, and
 * plays it at once.
 */
using UnityEngine;

public class SlightlyMove : MonoBehaviour
{
	#region Methods
	public void move( )
	{
        if(!this.animation)
        {
	        gameObject.AddComponent<Animation>();
        }

		// X moves left by a random amount from 0 to 100 over 10 seconds.
		AnimationCurve xc = AnimationCurve.Linear( 0f, transform.localPosition.x, 10f, transform.localPosition.x - UnityEngine.Random.value * 100 );
        
		// Y moves by (value * 2 - 1) * 100, which is in the range -100 to 100. For example, a
		// value of 0.25 gives -50.
		AnimationCurve yc = AnimationCurve.Linear( 0f, transform.localPosition.y, 10f, transform.localPosition.y + ( (UnityEngine.Random.value * 2 - 1) * 100 ) );
        
		AnimationCurve zc = AnimationCurve.Linear( 0f, transform.localPosition.z, 10f, transform.localPosition.z );
		
        
		// The scale curves hold the scale at 1 for the whole clip.
		AnimationCurve xs = AnimationCurve.Linear( 0, 1.0f, 10, 1.0f );
        
		AnimationCurve ys = AnimationCurve.Linear( 0, 1.0f, 10, 1.0f );
        
		AnimationCurve zs = AnimationCurve.Linear( 0, 1.0f, 10, 1.0f );
		
        AnimationClip clip = new AnimationClip();
        clip.SetCurve( "", typeof( Transform ), "localPosition.x", xc );
        clip.SetCurve( "", typeof( Transform ), "localPosition.y", yc );
        clip.SetCurve( "", typeof( Transform ), "localPosition.z", zc );
		clip.SetCurve( "", typeof( Transform ), "localScale.x", xs );
		clip.SetCurve( "", typeof( Transform ), "localScale.y", ys );
		clip.SetCurve( "", typeof( Transform ), "localScale.z", zs );
		
        // This adds the clip under the SlightlyMove name and plays it.
        animation.AddClip( clip, "SlightlyMove" );
        animation.Play( "SlightlyMove" );
		
	}
	#endregion
	
	
}
