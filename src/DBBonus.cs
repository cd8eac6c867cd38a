/*
 * Holds one bonus: its id, remaining seconds, prefab and the InventoryObjectInfo whose PrefabId
 * equals bonusId. LoadGamePrefab loads Items/bonusId from Resources only while no prefab is set.
 * ResetBonus looks up objectInfo only if it is missing, then converts its BonusTime with
 * Utility.MinToSecs.
 */
using UnityEngine;

public class DBBonus
{
	public string bonusId;
	public int remainder;
	
	public GameObject activeBonusPrefab;
	public GameObject activeBonusInstance;
	public InventoryObjectInfo objectInfo;
	
	public DBBonus(){}
	
	
	public void LoadGamePrefab()
	{
		if(!activeBonusPrefab)
		{
			GameObject gameObjectItem = Resources.Load("Items/" +bonusId,
														typeof(GameObject)) as GameObject;
			activeBonusPrefab = gameObjectItem;
		}
	}
	
	public void InitObjectInfo()
	{
		if(GS.resourceParser.BonusesItems != null)
		{
			for( int i = 0; 
				i < GS.resourceParser.BonusesItems.Count; 
				i++ )
			{
				// There is no break here, so with duplicate PrefabIds the last match wins, while
				// ResetBonus keeps the first.
				if( GS.resourceParser.BonusesItems[i].PrefabId == bonusId)
				{
					objectInfo = GS.resourceParser.BonusesItems[i];
				}
			}
		}
	}
	
	public void ResetBonus()
	{
		if( objectInfo == null)
		{
			foreach(InventoryObjectInfo oi in GS.resourceParser.BonusesItems)
			{
				if(oi.PrefabId == bonusId)
				{
					objectInfo = oi;
					break;
				}
			}
		}
		
		remainder = Utility.MinToSecs(objectInfo.BonusTime);
	}
	
}
