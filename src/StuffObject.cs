using System.Collections;
using UnityEngine;
using Framework;



/**
 * Class for objects which can be collected on clicking.
 */
public class StuffObject : LootObject
{
	/** Has this object been collected. */
	bool clicked = false;
	/** Has the effect on player's account been applied. */
	private bool effectApplied = false;
	
	/** How long it will exist in the courtyard. */
	public float waitTime = 5.0f;
	/** How much silver will player receive on finding this object. */
	public int numberSilver = 500;
	
	private StuffData currentObjectInfo;

    /// <summary>
    /// Only the first collection counts and only in common game mode; the loot shrinks toward the
    /// silver counter over 1.5 seconds and is destroyed on arrival.
    /// </summary>
    public override void CollectLoot()
    {
        if (!clicked && Utility.gm == GameMode.Common)
        {
            SoundController.Instance.PlayEffect1Sound();
            clicked = true;
            var scrPos = Singleton<HUDv2>.GetSingleton(false).GetSilverViewPosition();
            var worldp = new Vector3(scrPos.x, scrPos.y, transform.position.z);
            AnimationController.Instance.ScaleAndMoveTo(transform, new Vector3(0.05f, 0.05f, 1), worldp, 1.5f, UpdateUser);
        }
    }

	/** Finish the process of finding this object on object's destruction. */
	void OnDisable()
	{
		// Ensures the object still completes when it is disabled before its animation ends.
		UpdateUser();
	}
	
	/** React throughout mouse clicks on an object. */
	public void Tap(Vector2 pos)
	{
		// The tap path uses a faster 0.5 second flight than loot collection.
		if(!clicked && Utility.MCObjName(pos) == name && Utility.gm == GameMode.Common)
		{
            SoundController.Instance.PlayEffect1Sound();
			clicked = true;
            var scrPos = Singleton<HUDv2>.GetSingleton(false).GetSilverViewPosition();
            var worldp = new Vector3(scrPos.x, scrPos.y, transform.position.z);
            AnimationController.Instance.ScaleAndMoveTo(transform, new Vector3(0.05f, 0.05f, 1), worldp, 0.5f, UpdateUser);
		}
	}
	
	/** Handle clicking on this object by player. */
	public void StartObject(StuffData objectInfo)
	{
		currentObjectInfo = objectInfo;

		this.SafeTapReceiver().tapAction = Tap;

        // The item is granted immediately on start, so collecting it afterwards is only visual.
        PlayerStuffAPI.addItem(currentObjectInfo.getId(), 1);

        ChargersUtils.InstanceOf<CollectionsPanel>().LoadPage(CollectionsPanel.collectionNamberPage);
        LocalSaver.save();
		// Wait for specified time and apply stuff effect.
		StartCoroutine(WaitAndApply());
	}
	
	/** Handle clicking on this object by player. */
	public void startObject(StuffData objectInfo, int count)
	{
		currentObjectInfo = objectInfo;
		
		this.SafeTapReceiver().tapAction = Tap;

		// Adds one unit per loop pass; a count of zero or less grants nothing.
		for (int i = 0; i < count; i++)
		{
			PlayerStuffAPI.addItem(currentObjectInfo.getId(), 1);
		}
		LocalSaver.save();
		// Wait for specified time and apply stuff effect.
		StartCoroutine(WaitAndApply());
	}
	
	/** Wait for specified time and apply object's effect on the player's account. */
	IEnumerator WaitAndApply()
	{
		// If not collected within waitTime it flies off toward a fixed point on its own.
		yield return new WaitForSeconds(waitTime);
		
		if(!clicked)
		{
			clicked = true;
            var worldp = new Vector3(0, 500, transform.position.z);
            worldp = new Vector3(worldp.x, worldp.y, transform.position.z);
            AnimationController.Instance.ScaleAndMoveTo(transform, new Vector3(0.05f, 0.05f, 1), worldp, 0.5f, UpdateUser);
		}
	}
	
	/** Update user info about this object's stuff. */
	public void UpdateUser()
	{
		// Guards against double destruction, since both the animation callback and OnDisable call
		// this.
		if(!effectApplied)
		{
			effectApplied = true;
			Destroy(gameObject);
		}
	}
}
