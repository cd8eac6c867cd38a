using UnityEngine;
using System.Collections;

/// <summary>
/// The light that flies from a found search object to its entry in the search list. When it
/// arrives, it notifies every FlyParticlesCompletedHandler with the object's info, which is how
/// SearchList learns to strike the entry out, and then destroys itself.
/// </summary>
[AddComponentMenu("FC/Effects/LightContour")]
public class LightContour : MonoBehaviour
{
	/// <summary>
	/// Seconds the flight takes.
	/// </summary>
	public float flyTime = 0.7f;
	/// <summary>
	/// How far the flight path bows out from the straight way.
	/// </summary>
	public float curveHeight = 100f;

	private bool mStarted = false;
	private SearchObjectInfo mSearchObjectInfo;

	/// <summary>
	/// Flies from pFrom to pTo, both at this object's own depth (SearchObject places it at z -51,
	/// in front of the room). A second call while flying is ignored, so one found object is
	/// reported once. pTo is Vector3.zero when the list has no entry for the object; the handlers
	/// are still notified on arrival.
	/// </summary>
	public void StartParticles(Vector3 pFrom, Vector3 pTo, SearchObjectInfo pSearchObjectInfo)
	{
		if(!mStarted)
		{
			mStarted = true;
			mSearchObjectInfo = pSearchObjectInfo;

			float z = transform.position.z;
			transform.position = new Vector3(pFrom.x, pFrom.y, z);

			BizieMoveTo mover = GetComponent<BizieMoveTo>();
			if(!mover)
			{
				mover = gameObject.AddComponent<BizieMoveTo>();
			}
			mover.Move(new Vector3(pTo.x, pTo.y, z), flyTime, curveHeight, OnFlyCompleted, false, 0f);
		}
	}

	void OnFlyCompleted()
	{
		var handlers = U.FindObjectsOfType<FlyParticlesCompletedHandler>();
		for(int i = 0; i < handlers.Length; i++)
		{
			handlers[i].OnFlyParticlesCompleted(mSearchObjectInfo);
		}
		StartCoroutine(destroying());
	}

	IEnumerator destroying()
	{
		// The light stays on the entry for a moment before it goes.
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
	}
}
