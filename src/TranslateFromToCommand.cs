/*
 * Moves the object's local position from a start point to an end point over a set time, using an
 * eased clip.
 */
using UnityEngine;

[AddComponentMenu("FC2/Translate from to command")]
public class TranslateFromToCommand : MonoBehaviour
{
	#region Methods
	public void Translate( Vector3 pStart, Vector3 pEnd, float pTime )
	{
        // An Animation component is added first if there is none, so the clip calls below have a
        // component to work on.
        if( !animation )
        {
	        gameObject.AddComponent<Animation>();
        }
		
		// Имя анимации для передвижения от точки к точке - translate_from_to
		AnimationClip oldClip = animation.GetClip( "translate_from_to" );
		// Removing the earlier clip lets a new call replace a move that is still running.
		if( oldClip )
		{
			animation.RemoveClip( oldClip );
		}				
		
		// Each axis eases in and out from start to end over pTime seconds.
		AnimationCurve xc = AnimationCurve.EaseInOut( 0f, pStart.x, pTime, pEnd.x );
		AnimationCurve yc = AnimationCurve.EaseInOut( 0f, pStart.y, pTime, pEnd.y );
		AnimationCurve zc = AnimationCurve.EaseInOut( 0f, pStart.z, pTime, pEnd.z );
				
		AnimationClip clip = new AnimationClip();
		clip.SetCurve( "", typeof( Transform ), "localPosition.x", xc );
		clip.SetCurve( "", typeof( Transform ), "localPosition.y", yc );
		clip.SetCurve( "", typeof( Transform ), "localPosition.z", zc );		
		
		animation.AddClip( clip, "translate_from_to" );
		// The clip plays at once, starting from pStart rather than from the current position.
		animation.Play( "translate_from_to" );
	}
	#endregion
}
