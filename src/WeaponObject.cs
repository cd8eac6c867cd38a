/*
 * Picked-up weapon loot: StartObject grants the inventory item and saves right away. Afterwards,
 * the object only plays a shrinking fly-away and destroys itself, triggered by a tap or
 * CollectLoot in common game mode, or by timeout after waitTime seconds. clicked limits it to one
 * fly-away and effectApplied to one Destroy, OnDisable included.
 */
using UnityEngine;
using System.Collections;

public class WeaponObject : LootObject
{
	bool clicked = false;
	bool effectApplied = false;

	InventoryObjectInfo currentObjectInfo;

	public float waitTime = 5;
	public int numberSilver = 500;

	public override void CollectLoot()
	{
		if(!clicked && Utility.gm == GameMode.Common)
		{
			SoundController.Instance.PlayEffect1Sound();	
			clicked = true;
			// The silver HUD position is used with this object's z, so the move stays in its
			// plane.
			Vector3 destPosition = Singleton<HUDv2>.GetSingleton(false).GetSilverViewPosition();
			destPosition = new Vector3(destPosition.x,destPosition.y,transform.position.z);
			AnimationController.Instance.ScaleAndMoveTo(transform,new Vector3(0.05f,0.05f,1),destPosition,1.5f,UpdateUser);	
		}
	}

	void OnDisable()
	{
		UpdateUser();
	}

	public void Tap(Vector2 pos)
	{
		// The tap must hit an object whose name equals this one's.
		if(!clicked && Utility.MCObjName(pos) == name && Utility.gm == GameMode.Common)
		{
			SoundController.Instance.PlayEffect1Sound();
			clicked = true;
			Vector3 destPosition = Singleton<HUDv2>.GetSingleton(false).GetSilverViewPosition();
			destPosition = new Vector3(destPosition.x,destPosition.y,transform.position.z);
			AnimationController.Instance.ScaleAndMoveTo(transform,new Vector3(0.05f,0.05f,1),destPosition,0.5f,UpdateUser);	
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
	public void startObject(InventoryObjectInfo objectInfo, int count)
	{
		currentObjectInfo = objectInfo;
		this.SafeTapReceiver().tapAction = Tap;
		// Adds count items, then saves once; with count 0, nothing is added.
		for(int i=0;i< count; i++)
		{
			GS.Player.AddInventoryItem(currentObjectInfo.PrefabId);
		}
		LocalSaver.save();
		StartCoroutine(WaitAndApply());
	}

	IEnumerator WaitAndApply()
	{
		// Skipped if a tap or collect already started the fly-away.
		yield return new WaitForSeconds(waitTime);
		if(!clicked)
		{
			Vector3 destPosition = new Vector3(0,500,transform.position.z);
			destPosition = new Vector3(destPosition.x,destPosition.y,transform.position.z);
			clicked = true;
			AnimationController.Instance.ScaleAndMoveTo(transform,new Vector3(0.05f,0.05f,1),destPosition,0.5f,UpdateUser);		
		}
	}

	public void UpdateUser()
	{	
		if(!effectApplied)
		{
			effectApplied = true;
			Destroy(gameObject);
		}
	}


}
