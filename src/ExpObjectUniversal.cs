/*
 * Represents an experience pickup. Setup adds numberExp experience and saves at once, so the later
 * animation only shows the gain. A tap, CollectLoot, or the waitTime timer each play the take-exp
 * sound and shrink the object into the HUD's experience view. clicked lets only the first of these
 * run. UpdateUser, called by the animation or OnDisable, destroys the object once.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("MysteryManor/Exp Object Universal")]
public class ExpObjectUniversal : LootObject
{
	private bool effectApplied;

	private bool clicked;

	private float waitTime = 5f;

	private int numberExp = 500;

	/// <summary>
	/// waitTime must be set before StartCoroutine, because the coroutine reads it when it resumes.
	/// </summary>
	public void Setup(int numberExp, float waitTime)
	{
		this.numberExp = numberExp;
		this.waitTime = waitTime;
		this.SafeTapReceiver().tapAction = Tap;
		// The experience is granted here, at setup time, not on collection.
		GS.Player.AddExp(numberExp, true);
		LocalSaver.save();
		StartCoroutine(WaitAndApply());
	}

	private IEnumerator WaitAndApply()
	{
		yield return new WaitForSeconds(waitTime);
		// The timer only acts if nothing has collected the object yet.
		if (!clicked)
		{
			if (SoundController.Instance)
			{
				SoundController.Instance.TakeExp();
			}
			Vector3 destPosition = Singleton<HUDv2>.GetSingleton().GetExpViewPosition();
			destPosition = new Vector3(destPosition.x, destPosition.y, base.transform.position.z);
			clicked = true;
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), destPosition, 0.5f, UpdateUser);
		}
	}

	public void UpdateUser()
	{
		// The second caller, either the animation callback or OnDisable, finds the flag set and
		// does nothing.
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
			// Accepts taps in Common and Battle modes.
			if (Utility.gm == GameMode.Common || Utility.gm == GameMode.Battle)
			{
				if (SoundController.Instance)
				{
					SoundController.Instance.TakeExp();
				}
				clicked = true;
				Vector3 expViewPosition = Singleton<HUDv2>.GetSingleton().GetExpViewPosition();
				expViewPosition = new Vector3(expViewPosition.x, expViewPosition.y, base.transform.position.z);
				AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), expViewPosition, 0.5f, UpdateUser);
			}
		}
	}

	private void OnDisable()
	{
		UpdateUser();
	}

	public override void CollectLoot()
	{
		if (!clicked && (Utility.gm == GameMode.Common || Utility.gm == GameMode.Battle))
		{
			// Sound plays only if a SoundController instance exists.
			if (SoundController.Instance)
			{
				SoundController.Instance.TakeExp();
			}
			clicked = true;
			Vector3 expViewPosition = Singleton<HUDv2>.GetSingleton().GetExpViewPosition();
			expViewPosition = new Vector3(expViewPosition.x, expViewPosition.y, base.transform.position.z);
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), expViewPosition, 0.5f, UpdateUser);
		}
	}
}
