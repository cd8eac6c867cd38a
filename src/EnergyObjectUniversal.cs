/*
 * Represents an energy pickup with a caller-chosen amount. Setup adds the energy and saves at
 * once. The object then waits for a tap, a CollectLoot call, or for waitTime to pass. Each of
 * these flies it to the HUD's experience view, but clicked lets only the first one run. UpdateUser
 * destroys it once. Unlike most pickups here, collection also works in Battle mode.
 */
using System.Collections;
using UnityEngine;

public class EnergyObjectUniversal : LootObject
{
	private bool effectApplied;

	private bool clicked;

	private float waitTime = 5f;

	private int numberEnergy = 500;

	/// <summary>
	/// Call once after spawning. waitTime is stored before the coroutine starts because
	/// WaitAndApply reads it after its first yield.
	/// </summary>
	public void Setup(int numberEnergy, float waitTime)
	{
		this.numberEnergy = numberEnergy;
		this.waitTime = waitTime;
		this.SafeTapReceiver().tapAction = Tap;
		GS.Player.AddEnergy(numberEnergy);
		LocalSaver.save();
		StartCoroutine(WaitAndApply());
	}

	private IEnumerator WaitAndApply()
	{
		yield return new WaitForSeconds(waitTime);
		if (!clicked)
		{
			// The sound is skipped when no SoundController instance exists.
			if (SoundController.Instance)
			{
				SoundController.Instance.TakeEnergy();
			}
			// Energy flies to the experience view position, the same target used by Tap and
			// CollectLoot.
			Vector3 destPosition = Singleton<HUDv2>.GetSingleton().GetExpViewPosition();
			destPosition = new Vector3(destPosition.x, destPosition.y, base.transform.position.z);
			clicked = true;
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), destPosition, 0.5f, UpdateUser);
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

	public void Tap(Vector2 pos)
	{
		if (!clicked && Utility.MCObjName(pos) == base.name)
		{
			// Both Common and Battle modes accept the tap.
			if (Utility.gm == GameMode.Common || Utility.gm == GameMode.Battle)
			{
				if (SoundController.Instance)
				{
					SoundController.Instance.TakeEnergy();
				}
				clicked = true;
				Vector3 expViewPosition = Singleton<HUDv2>.GetSingleton().GetExpViewPosition();
				expViewPosition = new Vector3(expViewPosition.x, expViewPosition.y, base.transform.position.z);
				AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), expViewPosition, 0.5f, UpdateUser);
			}
		}
	}

	/// <summary>
	/// Ensures the object is destroyed once even if disabled before the animation calls back.
	/// </summary>
	private void OnDisable()
	{
		UpdateUser();
	}

	public override void CollectLoot()
	{
		// Unlike Tap and the timer path, plays no sound.
		if (!clicked && (Utility.gm == GameMode.Common || Utility.gm == GameMode.Battle))
		{
			clicked = true;
			Vector3 expViewPosition = Singleton<HUDv2>.GetSingleton().GetExpViewPosition();
			expViewPosition = new Vector3(expViewPosition.x, expViewPosition.y, base.transform.position.z);
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), expViewPosition, 0.5f, UpdateUser);
		}
	}
}
