/*
 * Represents a silver pickup whose amount and delay come from the caller. Setup adds numberSilver
 * silver, logs it, saves, and starts the timer. A tap, CollectLoot or the timer each play the
 * money sound and fly the object into the HUD's silver view. The first of these sets clicked and
 * blocks the rest. UpdateUser, called from the animation or OnDisable, destroys the object once.
 * Collection works in both Common and Battle modes.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("MysteryManor/SilverObjectUniversal")]
public class SilverObjectUniversal : LootObject
{
	private bool effectApplied;

	private bool clicked;

	private float waitTime = 5f;

	private int numberSilver = 500;

	/// <summary>
	/// waitTime is assigned before StartCoroutine because the coroutine reads it after yielding.
	/// </summary>
	public void Setup(int numberSilver, float waitTime)
	{
		this.numberSilver = numberSilver;
		this.waitTime = waitTime;
		this.SafeTapReceiver().tapAction = Tap;
		Game.getMonetaryManager().AddSilver(numberSilver, false, true);
		LocalSaver.save();
		// Writes the amount to the Unity console.
		print("Added silver to user " + numberSilver);
		StartCoroutine(WaitAndApply());
	}

	private IEnumerator WaitAndApply()
	{
		yield return new WaitForSeconds(waitTime);
		if (!clicked)
		{
			// The money sound plays only when a SoundController instance exists.
			if (SoundController.Instance)
			{
				SoundController.Instance.TakeMoney();
			}
			Vector3 destPosition = Singleton<HUDv2>.GetSingleton().GetSilverViewPosition();
			destPosition = new Vector3(destPosition.x, destPosition.y, base.transform.position.z);
			clicked = true;
			// Uses a slower 1.5 s flight than the 0.5 s taken by Tap and CollectLoot.
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), destPosition, 1.5f, UpdateUser);
		}
	}

	public void UpdateUser()
	{
		// A second caller finds effectApplied true and returns.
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
			// Taps count in Battle mode as well as Common.
			if (Utility.gm == GameMode.Common || Utility.gm == GameMode.Battle)
			{
				if (SoundController.Instance)
				{
					SoundController.Instance.TakeMoney();
				}
				clicked = true;
				Vector3 silverViewPosition = Singleton<HUDv2>.GetSingleton().GetSilverViewPosition();
				silverViewPosition = new Vector3(silverViewPosition.x, silverViewPosition.y, base.transform.position.z);
				AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), silverViewPosition, 0.5f, UpdateUser);
			}
		}
	}

	private void OnDisable()
	{
		// Guarantees destruction if the object is disabled before the animation callback runs.
		UpdateUser();
	}

	public override void CollectLoot()
	{
		if (!clicked && (Utility.gm == GameMode.Common || Utility.gm == GameMode.Battle))
		{
			if (SoundController.Instance)
			{
				SoundController.Instance.TakeMoney();
			}
			clicked = true;
			Vector3 silverViewPosition = Singleton<HUDv2>.GetSingleton().GetSilverViewPosition();
			silverViewPosition = new Vector3(silverViewPosition.x, silverViewPosition.y, base.transform.position.z);
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), silverViewPosition, 0.5f, UpdateUser);
		}
	}
}
