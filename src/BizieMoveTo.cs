using System;
using UnityEngine;

/// <summary>
/// Moves the object to a point along a curve (a quadratic Bezier) over a given time, then runs the
/// completion action.
/// </summary>
[AddComponentMenu("FC/Effects/BizieMoveTo")]
public class BizieMoveTo : MonoBehaviour
{
	/// <summary>
	/// The curve starts at the current position. Its control point sits curveHeight units to the
	/// left of the middle of the straight way (to the right when mirror is set), so the path bows
	/// out by half that height. The move waits delay seconds before it starts. A call made while
	/// moving replaces the running move, and the replaced action is not run.
	/// </summary>
	public void Move(Vector3 endPosition, float time, float curveHeight, Action actionWhenCompleted, bool mirror, float delay)
	{
		mStartPosition = transform.position;
		mEndPosition = endPosition;
		mTime = time;
		mDelay = delay;
		mTimer = 0f;
		mAction = actionWhenCompleted;

		// The perpendicular of the way in the xy plane; z only goes straight from start to end.
		Vector3 way = mEndPosition - mStartPosition;
		Vector3 normal = new Vector3(-way.y, way.x, 0f).normalized;
		if(mirror)
			normal = -normal;
		mControlPoint = (mStartPosition + mEndPosition) * 0.5f + normal * curveHeight;

		mMoving = true;
	}

	private bool mMoving;
	private Vector3 mStartPosition;
	private Vector3 mEndPosition;
	private Vector3 mControlPoint;
	private float mTime;
	private float mDelay;
	private float mTimer;
	private Action mAction;

	void Update()
	{
		if(mMoving)
		{
			mTimer += Time.deltaTime;
			if(mTimer < mDelay)
				return;

			// A time of zero or less ends the move on its first frame.
			float t = mTime > 0f ? Mathf.Clamp01((mTimer - mDelay) / mTime) : 1f;
			float u = 1f - t;
			transform.position = mStartPosition * (u * u) + mControlPoint * (2f * u * t) + mEndPosition * (t * t);

			if(t >= 1f)
			{
				// Cleared before the action runs, so the action may start a new move.
				mMoving = false;
				Action action = mAction;
				mAction = null;
				if(action != null)
					action();
			}
		}
	}
}
