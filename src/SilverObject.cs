/*
 * Represents a silver pickup configured in the inspector. When the component is enabled, it adds
 * numberSilver silver, saves, and starts the waitTime timer. A tap, CollectLoot or the timer
 * shrinks the object into the HUD's silver view. clicked keeps this to a single animation, and
 * UpdateUser destroys the object once.
 */
using System.Collections;
using UnityEngine;

public class SilverObject : LootObject
{
	private bool effectApplied;

	private bool clicked;

	public float waitTime = 5f;

	/// <summary>
	/// Must be set before the object is enabled, since OnEnable reads it immediately.
	/// </summary>
	public int numberSilver = 500;

	private IEnumerator WaitAndApply()
	{
		yield return new WaitForSeconds(waitTime);
		if (!clicked)
		{
			// The timer path also targets the silver view, over 1.5 s.
			Vector3 destPosition = Singleton<HUDv2>.GetSingleton().GetSilverViewPosition();
			destPosition = new Vector3(destPosition.x, destPosition.y, base.transform.position.z);
			clicked = true;
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), destPosition, 1.5f, UpdateUser);
		}
	}

	public void UpdateUser()
	{
		if (!effectApplied)
		{
			effectApplied = true;
			Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Runs on every enable. A disable destroys the object through OnDisable, so it is normally
	/// reached once.
	/// </summary>
	private void OnEnable()
	{
		this.SafeTapReceiver().tapAction = Tap;
		// Silver is credited before any animation plays.
		Game.getMonetaryManager().AddSilver(numberSilver, false, true);
		LocalSaver.save();
		StartCoroutine(WaitAndApply());
	}

	public void Tap(Vector2 pos)
	{
		// Requires a name match on the tapped object and Common mode.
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
		// Disabling the object triggers its destruction through the guarded UpdateUser.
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
