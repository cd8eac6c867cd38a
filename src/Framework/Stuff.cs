/*
 * Holds stuff item data. StuffProduct is a priced offer of some count of a stuff id in gold or
 * silver. StuffData is a stuff definition whose name and description are localization keys and
 * whose icon prefab is loaded lazily. PlayerStuffItem pairs a player's count with the StuffData
 * that GS.resourceParser returns for its id at construction.
 */
using UnityEngine;

namespace Framework
{
	public class StuffProduct
	{
		private string stuffId;
		private int count;
		private int price;
		private ProductMoneyType moneyType;

		public StuffProduct (string id, int count, int price, ProductMoneyType moneyType)
		{
			this.stuffId = id;
			this.count = count;
			this.price = price;
			this.moneyType = moneyType;
		}

		public string getStuffId()
		{
			return stuffId;
		}

		public int getCount()
		{
			return count;
		}

		public int getPrice()
		{
			return price;
		}

		public ProductMoneyType getMoneyType()
		{
			return moneyType;
		}

		public bool isGold()
		{
			return moneyType == ProductMoneyType.gold;
		}

		public bool isSilver()
		{
			return moneyType == ProductMoneyType.silver;
		}
	}

	public class StuffData
	{
		private string id;
		private string name;
		private string description;
		private int dropProb;
		private string iconPath;
		private GameObject iconPrefab;

		public StuffData(string sid, string sName, string sIconPath, string description, int drop_prob)
		{
			id = sid;
			name = sName;
			iconPath = sIconPath;
			this.description = description;
			dropProb = drop_prob;
		}

		public string getId()
		{
			return id;
		}

		public int getDropProb()
		{
			return dropProb;
		}

		public string getName()
		{
			return Localizator.getText(name);
		}

		public string getIconPath()
		{
			return iconPath;
		}

		public GameObject getIconPrefab()
		{
			// Resources.Load runs on first use, and again on each later call for as long as it has
			// returned null.
			if(!iconPrefab)
			{
				iconPrefab = (GameObject) Resources.Load(iconPath, typeof(GameObject));
			}
			return iconPrefab;
		}

		public string getDescription()
		{
			return Localizator.getText(description);
		}

		public float getDropProbability()
		{
			// dropProb is a whole percent, so 25 gives 0.25.
			return dropProb/100.0f;
		}
	}

	public class PlayerStuffItem
	{
		private int count;
		private StuffData data;
		
		public PlayerStuffItem(string id, int count)
		{
			data = GS.resourceParser.getStuffData(id);
			this.count = count;
		}

		public StuffData getData()
		{
			return data;
		}

		public void addCount(int val)
		{
			this.count += val;
		}

		public void removeCount(int val)
		{
			this.count -= val;
		}

		/// <summary>
		/// Reads through data, so it needs getStuffData to have found the id at construction.
		/// </summary>
		public string getId()
		{
			return data.getId();
		}

		public int getCount()
		{
			return count;
		}


	}
}
