/*
 * Holds one chest's shop entry: an id, localization keys for name and description, an icon
 * resource path, a currency and a price. The getters localize text on each call and load the icon
 * prefab on first request.
 */
using UnityEngine;

namespace Framework {
	public class ChestData {
		private string chestId;
		private string name;
		private string iconPath;
		private string description;
		private string money_type;
		private ProductMoneyType moneyType;
		private int price;

		private GameObject iconPrefab;

		public ChestData(string id, string Name, string sIconPath, string Description, ProductMoneyType MoneyType, int Price) {
			chestId = id;
			name = Name;
			iconPath = sIconPath;
			description = Description;
			moneyType = MoneyType;
			price = Price;
		}

		public string getChestId() {
			return chestId;
		}

		public string getName() {
			return Localizator.getText(name);
		}

		public GameObject getIconPrefab() {
			// The loaded prefab is cached in iconPrefab. If Resources.Load finds nothing, the
			// field stays null and the next call tries again.
			if (!iconPrefab) {
				iconPrefab = Resources.Load(iconPath, typeof(GameObject)) as GameObject;
			}
			return iconPrefab;
		}

		public string getDescription() {
			return Localizator.getText(description);
		}

		public int getPrice() {
			return price;
		}

		public string getIconPath() {
			return iconPath;
		}

		public ProductMoneyType getMoneyType() {
			return moneyType;
		}

		public bool isGold() {
			return moneyType == ProductMoneyType.gold;
		}

		public bool isSilver() {
			return moneyType == ProductMoneyType.silver;
		}
	}
}
