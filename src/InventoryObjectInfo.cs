/*
 * Holds the data for one inventory object as plain settable properties, private localization keys
 * and lazily loaded prefabs. Getters ending in Loc pass the stored key through Localizator, while
 * the setters store the key itself. Each prefab getter loads from Resources on first use, by a
 * path built from PrefabId (or InventoryId for collection items), and caches the result; a null
 * result is tried again on the next call. The price helpers pick a currency and an amount from
 * Price1 and Price2.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object= UnityEngine.Object;

public class InventoryObjectInfo
{
	/// <summary>
	/// Currency kinds; GetMoneyType below returns only Money1 or Money2.
	/// </summary>
	public enum ConsumableMoneyType
	{
		Money1,
		Money2,
		Gift
	}
	
	public string PrefabId { get; set; }
	public string RoomId { get; set; }
	public int npcRewardMoney = 0;
	public int npcRewardExp = 0;
	public float weapProb = 0f;
	public float Probability { get; set; }
	public int Rank { get; set; }
	public RoomModeState RoomMode { get; set; }
	public InventoryObjectType ObjectType { get; set; }
	public string InventoryId{ get; set; }
	public BonusType TypeOfBonus { get; set; }
	public int BonusTime { get; set; }
	public int Price1 { get; set; }
	public int Price2 { get; set; }
	public int BonusValue { get; set; }
	public string CollectionId { get; set; }
	public int CollectionPos { get; set; }
	public int ConsumableCount { get; set; }
	public int ConsumableValue { get; set; }
	public ConsumableEffect ConsumableEffect { get; set; }
	public ToolsEffect ToolsEffect { get; set; }

	private GameObject prefab; // prefab of inventory item
	private GameObject entryListItemPrefab; // prefab of list item in entry window
	private GameObject gameBonusPrefab; // prefab of bonus for game
	private GameObject gamePrefab; // prefab of small object for game
	private GameObject toolsPrefab; // prefab of tools for game

	private GameObject toolsIphonePrefab;

	private string mName = string.Empty;
	private string mBonusDescription = string.Empty;
	private string mConsumableDescription = string.Empty;
	private string mToolsDescription = string.Empty;
	public string npcKillWeaponId = string.Empty;
	public List<NPCRewardData> npcRewardList = new List<NPCRewardData>();

	public string getNameLoc()
	{
		return Localizator.getText(mName);
	}

	/// <summary>
	/// Returns the raw localization key, unlike getNameLoc.
	/// </summary>
	public string getNameId()
	{
		return mName;
	}

	public string getPrefabId()
	{
		return PrefabId;
	}

	public void setNameLoc(string pName)
	{
		mName = pName;
	}

	public string npcSpeech = string.Empty;
	public string getNPCSpeechLoc()
	{
		return Localizator.getText(npcSpeech);
	}

	public string getConsumableDescriptionLoc()
	{
		return Localizator.getText(mConsumableDescription);
	}

	public void setConsumableDescriptionLoc(string desc)
	{
		mConsumableDescription = desc;
	}

	public string getToolDescriptionLoc()
	{
		return Localizator.getText(mToolsDescription);
	}

	public void setToolDescriptionLoc(string desc)
	{
		mToolsDescription = desc;
	}

	string m_weapDescription = string.Empty;
	public string getWeaponDescriptionLoc()
	{
		return Localizator.getText(m_weapDescription);
	}
	
	public void setWeaponDescriptionLoc(string desc)
	{
		m_weapDescription = desc;
	}

	public string getBonusDescriptionLoc()
	{
		return Localizator.getText(mBonusDescription);
	}

	public void setBonusDescriptionLoc(string desc)
	{
		mBonusDescription = desc;
	}

	public int getItemPower()
	{
		return ConsumableValue;
	}

	public void LoadPrefab()
	{
		// Unity's overloaded bool test treats a destroyed reference like null, so either case
		// triggers a load.
		if (!prefab)
		{
			// Only these three types have a folder here; any other type leaves prefab null, and
			// GetPrefab then returns null. Collection items load by trimmed InventoryId, the other
			// two by trimmed PrefabId.
			switch (ObjectType)
			{
				case InventoryObjectType.CollectionsItem:
					prefab = Resources.Load("CollectionItems/" + InventoryId.Trim(), typeof(GameObject)) as GameObject;
					break;
				case InventoryObjectType.Bonuses:
					prefab = Resources.Load("Bonuses/" + PrefabId.Trim(), typeof(GameObject)) as GameObject;
					break;
				case InventoryObjectType.ConsumableItems:
					prefab = Resources.Load("Consumable/" + PrefabId.Trim(), typeof(GameObject)) as GameObject;
					break;
			}
		}
	}

	public GameObject GetPrefab()
	{
		if (!prefab)
		{
			LoadPrefab();
		}

		return prefab;
	}
	
	public GameObject GetInventoryPrefab()
	{
		return GetPrefab();
	}
	
	public GameObject GetListItemPrefab()
	{
		if (!entryListItemPrefab)
		{
			switch (ObjectType)
			{
				case InventoryObjectType.CollectionsItem:
					// Uses PrefabId untrimmed, unlike LoadPrefab; every type other than
					// CollectionsItem gets null.
					entryListItemPrefab = Resources.Load("CollectionItems/EntryWindowItems/" + PrefabId, typeof(GameObject)) as GameObject;
					break;
				default:
					break;
			}
		}

		return entryListItemPrefab;
	}
	
	public GameObject GetBonusGamePrefab()
	{
		if (!gameBonusPrefab)
		{
			// Same path as GetGamePrefab, but cached in its own field.
			gameBonusPrefab = (GameObject)Resources.Load("Items/" + PrefabId, typeof(GameObject));
		}

		return gameBonusPrefab;
	}
	
	public GameObject GetGamePrefab()
	{
		if (!gamePrefab)
		{
			gamePrefab = (GameObject)Resources.Load("Items/" + PrefabId, typeof(GameObject));
		}
		
		return gamePrefab;
	}
	
	public override string ToString()
	{
		return string.Format("[InventoryObjectInfo: PrefabId={0}, Name={1}, RoomId={2}, Probability={3}, Rank={4}, RoomMode={5}, ObjectType={6}]", 
		                     PrefabId, getNameLoc(), RoomId, Probability, Rank, RoomMode, ObjectType );
	}

	public string GetConsumableItemsString()
	{
		string info = string.Format("Id: {0}, Name: {1}, Count: {2}, Effect: {3}, Description: {4}, Money1: {5}, Money2: {6}",
		                            PrefabId, getNameLoc(), ConsumableCount, ConsumableEffect, getConsumableDescriptionLoc(), Price1, Price2);	
		
		return info;
	}
	
	public ConsumableMoneyType GetMoneyType()
	{
		// Exactly one nonzero price picks that currency; when both are zero or both are nonzero it
		// falls back to Money1.
		if((Price1 != 0)&&(Price2 == 0))
		{
			return ConsumableMoneyType.Money1;
		}
		else if ((Price1 == 0) && (Price2 != 0))
		{
			return ConsumableMoneyType.Money2;
		}
		else
		{
			return ConsumableMoneyType.Money1;
		}
	}
	
	public int GetPrice()
	{
		// Example: Price1 50 and Price2 0 give 50; Price1 0 and Price2 30 give 30; both set or
		// both zero give 0.
		if((Price1 != 0)&&(Price2 == 0))
		{
			return Price1;
		}
		else if ((Price1 == 0) && (Price2 != 0))
		{
			return Price2;
		}
		else
		{
			return 0;
		}
	}

	public GameObject GetToolsPrefab()
	{
		if (!toolsPrefab)
		{
			toolsPrefab = (GameObject)Resources.Load("Tools/" + PrefabId, typeof(GameObject));
		}
		
		return toolsPrefab;
	}

	public GameObject GetToolsIphonePrefab()
	{
		if (!toolsIphonePrefab)
		{
			// Looks in the iphone subfolder of Tools and is cached apart from GetToolsPrefab.
			toolsIphonePrefab = (GameObject)Resources.Load("Tools/iphone/" + PrefabId, typeof(GameObject));
		}
		
		return toolsIphonePrefab;
	}

}
