/*
 * Spins this object about its forward axis while it scales from a start size to an end size over a
 * set time. When the time is up, it sends OnZoomCompleted to the object's components.
 */
using UnityEngine;

public class ObjectZoomRotater : MonoBehaviour
{
    #region Implementation
    private bool mStarted = false;
        
    private Vector3 mStartScale = Vector3.zero;
    private Vector3 mEndScale = Vector3.zero;
    private float mAnimationTime = 0;
    private float mAnimationTimer = 0;
    private float mRotation = 0f;
    
    /// <summary>
    /// A call made while an animation is running is ignored. The start scale is applied at once.
    /// </summary>
    public void StartTransform( float rotation, Vector3 pStartScale, Vector3 pEndScale, float pAnimationTime )
    {
        if( !mStarted )
        {
            mStarted = true;
            mStartScale = pStartScale;
            mEndScale = pEndScale;
            mAnimationTime = pAnimationTime;
            mRotation = rotation;
            transform.localScale = pStartScale;
            mAnimationTimer = 0;
        }
    }
	
    // Update is called once per frame
    void Update () 
	{
        if( mStarted )
        {
            mAnimationTimer += Time.deltaTime;
			
			float t = mAnimationTimer / mAnimationTime;
			// This is degrees per second. For example, 360 over 2 seconds gives 180 per second, so
			// the object turns the full angle over the animation time.
			float twoPIforSec = mRotation / mAnimationTime;
			
			transform.Rotate( Vector3.forward, twoPIforSec * Time.deltaTime );
			// Local z is forced to -10 on every frame of the animation.
			transform.setLocalPosition( transform.localPosition.x, transform.localPosition.y, -10f );
			
			Vector3 currScale = Vector3.Lerp( mStartScale, mEndScale, t );
			transform.localScale = currScale;
			
			if( t >= 1f )
			{
				mStarted = false;
				// SendMessage does not fail when no component handles OnZoomCompleted.
				SendMessage( "OnZoomCompleted", SendMessageOptions.DontRequireReceiver );
			}
        }
    }
    #endregion
}
