/*
 * Represents a quest-completion marker. Setup marks the quest completed right away and hooks taps.
 * A tap or CollectLoot then moves the object to a fixed local point over 0.6 s and destroys it.
 * clicked makes sure only one move starts.
 */
using System.Collections;
using static Framework.PlayerQuests;
using UnityEngine;

[AddComponentMenu("MysteryManor/Quest Object")]
public class QuestObject : LootObject
{
	private bool clicked;

	/// <summary>
	/// The target's z is taken from the local position, unlike other pickups, which use the world
	/// z.
	/// </summary>
	private Vector2 destAnimationPosition = new Vector2(-600f, -400f);

	private float waitTime = 5f;

	public void Setup(PlayerQuestInfo q)
	{
		this.SafeTapReceiver().tapAction = Tap;
		// The quest completes here, before any tap.
		PlayerQuestAPI.setQuestCompleted(q.getId());
	}

	private void Tap(Vector2 pos)
	{
		// Only a hit on this object by name in Common mode triggers the move.
		if (!clicked && Utility.MCObjName(pos) == base.name && Utility.gm == GameMode.Common)
		{
			clicked = true;
			// The target scale is Vector3.one, so the object is resized to unit scale rather than
			// shrunk, and it is destroyed when the move ends.
			AnimationController.Instance.ScaleAndMoveTo(base.transform, Vector3.one, new Vector3(destAnimationPosition.x, destAnimationPosition.y, base.transform.localPosition.z), 0.6f, delegate
			{
				Object.Destroy(base.gameObject);
			});
		}
	}

	private IEnumerator WaitAndMove()
	{
		// Waits a hard-coded 5 s instead of reading waitTime.
		yield return new WaitForSeconds(5f);
		if (!clicked)
		{
			clicked = true;
			AnimationController.Instance.ScaleAndMoveTo(base.transform, Vector3.one, new Vector3(destAnimationPosition.x, destAnimationPosition.y, base.transform.localPosition.z), 0.6f, delegate
			{
				Object.Destroy(base.gameObject);
			});
		}
	}

	public override void CollectLoot()
	{
		if (!clicked && Utility.gm == GameMode.Common)
		{
			// Set first so that a later tap cannot start a second move.
			clicked = true;
			AnimationController.Instance.ScaleAndMoveTo(base.transform, Vector3.one, new Vector3(destAnimationPosition.x, destAnimationPosition.y, base.transform.localPosition.z), 0.6f, delegate
			{
				Object.Destroy(base.gameObject);
			});
		}
	}
}
