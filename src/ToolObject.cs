/*
 * Picked-up tool loot: StartObject adds the item to the player's inventory and saves at once. The
 * object then flies away and destroys itself when tapped or collected in common game mode, or
 * after waitTime seconds if untouched. The clicked flag allows one fly-away, and effectApplied
 * makes UpdateUser destroy it once, including from OnDisable.
 */
using UnityEngine;
using System.Collections;

public class ToolObject : LootObject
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
			Vector3 destPosition = Singleton<HUDv2>.GetSingleton(false).GetSilverViewPosition();
			// The target keeps this object's own z, so it moves only in x and y.
			destPosition = new Vector3(destPosition.x,destPosition.y,transform.position.z);
			// Collecting animates over 1.5 s, while a tap uses 0.5 s.
			AnimationController.Instance.ScaleAndMoveTo(transform,new Vector3(0.05f,0.05f,1),destPosition,1.5f,UpdateUser);	
		}
	}
	
	void OnDisable()
	{
		UpdateUser();
	}
	
	public void Tap(Vector2 pos)
	{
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
		// A count of 0 or less adds nothing, but the save and timer still run.
		for(int i=0;i< count; i++)
		{
			GS.Player.AddInventoryItem(currentObjectInfo.PrefabId);
		}
		LocalSaver.save();
		StartCoroutine(WaitAndApply());
	}
	
	IEnumerator WaitAndApply()
	{
		yield return new WaitForSeconds(waitTime);
		if(!clicked)
		{
			// With the default waitTime of 5, an untapped object heads to (0, 500) after 5 s.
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
