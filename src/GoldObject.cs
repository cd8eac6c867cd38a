/*
 * Represents a gold pickup. StartObject adds goldCount gold through the monetary manager and saves
 * immediately. After that, a tap, CollectLoot or the waitTime timer shrinks the object away.
 * clicked ensures a single animation. UpdateUser destroys it once.
 */
using System.Collections;
using UnityEngine;

public class GoldObject : LootObject
{
	private bool effectApplied;

	private bool clicked;

	public float waitTime = 5f;

	public int numberSilver = 500;

	/// <summary>
	/// Kept from StartObject, and the shown code does not read it again.
	/// </summary>
	private int goldCount = 1;

	private IEnumerator WaitAndApply()
	{
		yield return new WaitForSeconds(waitTime);
		if (!clicked)
		{
			// The timer flies to the fixed point (0, 500) over 1.5 s, unlike the 0.5 s flight to
			// the silver view used by Tap and CollectLoot.
			Vector3 destPosition = new Vector3(0f, 500f, base.transform.position.z);
			destPosition = new Vector3(destPosition.x, destPosition.y, base.transform.position.z);
			clicked = true;
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), destPosition, 1.5f, UpdateUser);
		}
	}

	public void UpdateUser()
	{
		// Guarded because the animation callback and OnDisable both call this method.
		if (!effectApplied)
		{
			effectApplied = true;
			Object.Destroy(base.gameObject);
		}
	}

	public void StartObject(int goldCount)
	{
		this.goldCount = goldCount;
		this.SafeTapReceiver().tapAction = Tap;
		// Gold is credited here, so it counts even if the object is disabled before it is
		// collected.
		Game.getMonetaryManager().AddGold(goldCount, false);
		LocalSaver.save();
		StartCoroutine(WaitAndApply());
	}

	public void Tap(Vector2 pos)
	{
		// The tap must hit this object by name, and only in Common mode.
		if (!clicked && Utility.MCObjName(pos) == base.name && Utility.gm == GameMode.Common)
		{
			SoundController.Instance.PlayEffect1Sound();
			clicked = true;
			Vector3 silverViewPosition = Singleton<HUDv2>.GetSingleton().GetSilverViewPosition();
			silverViewPosition = new Vector3(silverViewPosition.x, silverViewPosition.y, base.transform.position.z);
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), silverViewPosition, 0.5f, UpdateUser);
		}
	}

	private void OnDisable()
	{
		// Destroys the object if it is disabled before the animation finishes.
		UpdateUser();
	}

	public override void CollectLoot()
	{
		if (!clicked && Utility.gm == GameMode.Common)
		{
			SoundController.Instance.PlayEffect1Sound();
			clicked = true;
			Vector3 silverViewPosition = Singleton<HUDv2>.GetSingleton().GetSilverViewPosition();
			silverViewPosition = new Vector3(silverViewPosition.x, silverViewPosition.y, base.transform.position.z);
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), silverViewPosition, 0.5f, UpdateUser);
		}
	}
}
