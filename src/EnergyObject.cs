/*
 * Represents an energy-bottle pickup. StartObject grants one bottle with a fixed id and saves at
 * once. After that, a tap, CollectLoot or the waitTime timer shrinks the object toward a point,
 * and the clicked flag keeps it to one animation. UpdateUser then destroys it, and effectApplied
 * keeps that to a single call.
 */
using System.Collections;
using UnityEngine;

public class EnergyObject : LootObject
{
	private bool effectApplied;

	private bool clicked;

	public float waitTime = 5f;

	public int numberSilver = 500;

	private IEnumerator WaitAndApply()
	{
		yield return new WaitForSeconds(waitTime);
		// Does nothing if a tap or CollectLoot already started the animation.
		if (!clicked)
		{
			// Flies to the fixed point (0, 500) rather than to a HUD element.
			Vector3 destPosition = new Vector3(0f, 500f, base.transform.position.z);
			destPosition = new Vector3(destPosition.x, destPosition.y, base.transform.position.z);
			clicked = true;
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), destPosition, 0.5f, UpdateUser);
		}
	}

	public void UpdateUser()
	{
		// Reached from the animation callback and from OnDisable, and the flag makes the second
		// call a no-op.
		if (!effectApplied)
		{
			effectApplied = true;
			Object.Destroy(base.gameObject);
		}
	}

	public void StartObject()
	{
		this.SafeTapReceiver().tapAction = Tap;
		// The reward is granted here, before the player interacts at all.
		GS.Player.AddEnergyBottle("C00001");
		LocalSaver.save();
		StartCoroutine(WaitAndApply());
	}

	public void Tap(Vector2 pos)
	{
		// Requires a hit on this object by name, in Common mode only.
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
		// Destruction still happens if the object is disabled mid-animation.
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
