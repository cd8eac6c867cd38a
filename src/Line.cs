using UnityEngine;

/// <summary>
/// A path of points that a monster walks (MoveAlongLine), one segment at a time, starting again
/// from the first point after the last. Points are in the coordinates of the map the monster
/// walks on. Each next point is moved by a small random offset, so monsters on copies of the same
/// line do not walk exactly the same way.
/// </summary>
[AddComponentMenu("MysteryManor/Line")]
public class Line : MonoBehaviour
{
	public Vector3[] points;
	/// <summary>
	/// The largest random offset, in units, given to a next point.
	/// </summary>
	public float randomOffset = 20f;

	private int mIndex = 0;
	private bool mPointsSet = false;
	private Vector3 mCurrentPoint;
	private Vector3 mNextPoint;

	/// <summary>
	/// The first segment runs from points[0] to points[1] unmodified. A line of fewer than two
	/// points keeps the monster where it is.
	/// </summary>
	void SetPointsIfNeeded()
	{
		if(!mPointsSet)
		{
			mPointsSet = true;
			mIndex = 0;
			mCurrentPoint = GetPoint(0);
			mNextPoint = GetPoint(1);
		}
	}

	Vector3 GetPoint(int index)
	{
		if(points == null || points.Length == 0)
			return Vector3.zero;
		return points[index % points.Length];
	}

	public Vector3 GetCurrentPoint()
	{
		SetPointsIfNeeded();
		return mCurrentPoint;
	}

	public Vector3 GetNextPoint()
	{
		SetPointsIfNeeded();
		return mNextPoint;
	}

	/// <summary>
	/// The way from the current point to the next one; its length is the segment's length.
	/// </summary>
	public Vector3 GetCurrentDirection()
	{
		SetPointsIfNeeded();
		return mNextPoint - mCurrentPoint;
	}

	/// <summary>
	/// Angle of the current segment in the xy plane, in radians from the x axis.
	/// </summary>
	public float GetAngle()
	{
		Vector3 direction = GetCurrentDirection();
		return Mathf.Atan2(direction.y, direction.x);
	}

	/// <summary>
	/// Steps to the next segment: the point reached becomes the current one, so the walk goes on
	/// from where the monster is, and the new next point is the following point of the line.
	/// </summary>
	public void IncrementIndex()
	{
		SetPointsIfNeeded();
		mIndex = points != null && points.Length > 0 ? (mIndex + 1) % points.Length : 0;
		mCurrentPoint = mNextPoint;
		mNextPoint = GetPoint(mIndex + 1);
	}

	/// <summary>
	/// Moves the next point by a random offset of up to randomOffset in x and y.
	/// </summary>
	public void ModifyNextPoint()
	{
		SetPointsIfNeeded();
		Vector2 offset = Random.insideUnitCircle * randomOffset;
		mNextPoint = new Vector3(mNextPoint.x + offset.x, mNextPoint.y + offset.y, mNextPoint.z);
	}
}
