/*
 * Represents a consumable pickup. The inventory item is granted at start, by StartObject or
 * startObject, and saved before any animation plays, so collecting it only plays the visual. A
 * tap, CollectLoot or the waitTime timer shrinks it toward a HUD point, and clicked keeps it to
 * one animation. UpdateUser then destroys it once.
 */
using System.Collections;
using UnityEngine;

public class ConsumableObject : LootObject
{
	private bool clicked;

	private bool effectApplied;

	private InventoryObjectInfo currentObjectInfo;

	public float waitTime = 5f;

	public int numberSilver = 500;

	public override void CollectLoot()
	{
		if (!clicked && Utility.gm == GameMode.Common)
		{
			SoundController.Instance.PlayEffect1Sound();
			clicked = true;
			Vector3 silverViewPosition = Singleton<HUDv2>.GetSingleton().GetSilverViewPosition();
			silverViewPosition = new Vector3(silverViewPosition.x, silverViewPosition.y, base.transform.position.z);
			// Moves over 1.5 s, while Tap and the timer use 0.5 s.
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), silverViewPosition, 1.5f, UpdateUser);
		}
	}

	private void OnDisable()
	{
		UpdateUser();
	}

	public void Tap(Vector2 pos)
	{
		// Requires the tap to hit this object by name and the game to be in Common mode.
		if (!clicked && Utility.MCObjName(pos) == base.name && Utility.gm == GameMode.Common)
		{
			SoundController.Instance.PlayEffect1Sound();
			clicked = true;
			Vector3 silverViewPosition = Singleton<HUDv2>.GetSingleton().GetSilverViewPosition();
			silverViewPosition = new Vector3(silverViewPosition.x, silverViewPosition.y, base.transform.position.z);
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), silverViewPosition, 0.5f, UpdateUser);
		}
	}

	public void StartObject(InventoryObjectInfo objectInfo)
	{
		currentObjectInfo = objectInfo;
		this.SafeTapReceiver().tapAction = Tap;
		GS.Player.AddInventoryItem(currentObjectInfo.PrefabId);
		LocalSaver.save();
		StartCoroutine(WaitAndApply());
	}

	/// <summary>
	/// Adds count copies one by one. When count is 0 or negative it adds nothing but still saves
	/// and starts the timer.
	/// </summary>
	public void startObject(InventoryObjectInfo objectInfo, int count)
	{
		currentObjectInfo = objectInfo;
		this.SafeTapReceiver().tapAction = Tap;
		for (int i = 0; i < count; i++)
		{
			GS.Player.AddInventoryItem(currentObjectInfo.PrefabId);
		}
		LocalSaver.save();
		StartCoroutine(WaitAndApply());
	}

	private IEnumerator WaitAndApply()
	{
		yield return new WaitForSeconds(waitTime);
		if (!clicked)
		{
			// Timer destination (0, 500) at the object's own z.
			Vector3 destPosition = new Vector3(0f, 500f, base.transform.position.z);
			destPosition = new Vector3(destPosition.x, destPosition.y, base.transform.position.z);
			clicked = true;
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), destPosition, 0.5f, UpdateUser);
		}
	}

	public void UpdateUser()
	{
		// Guarded because both the animation callback and OnDisable call this method.
		if (!effectApplied)
		{
			effectApplied = true;
			Object.Destroy(base.gameObject);
		}
	}
}
