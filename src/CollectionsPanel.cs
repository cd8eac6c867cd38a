using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The collections book, one page at a time. Each row shows one collection of the page (its
/// pagepos in XMLCollections): its four items, the two chargers it needs with their stores, how
/// many times it was charged, and a charge button. Charging spends one of each item and the
/// chargers, and gives the collection's effect.
/// </summary>
[AddComponentMenu("MysteryManor/Collections Panel")]
public class CollectionsPanel : MonoBehaviour
{
	public const int NUMBER_ITEMS_IN_COLLECTION = 4;

	/// <summary>
	/// NUMBER_ITEMS_IN_COLLECTION views per row, row after row, in collectionpos order.
	/// </summary>
	public CollectableObject[] itemViews = new CollectableObject[0];
	/// <summary>
	/// One per row; their number is the number of rows on a page.
	/// </summary>
	public UIButton[] chargeButtons = new UIButton[0];
	public ChargersObjectA[] chargersAViews = new ChargersObjectA[0];
	public ChargersObjectB[] chargersBViews = new ChargersObjectB[0];
	public SpriteText[] collectionNames = new SpriteText[0];
	public SpriteText[] chargedCountTexts = new SpriteText[0];
	/// <summary>
	/// Open the collection's reward window (CollectionInfoWindow).
	/// </summary>
	public UIButton[] infoButtons = new UIButton[0];
	public UIButton nextButton, prevButton, closeButton;
	public GameObject collectionInfoWindowPrefab;

	/// <summary>
	/// The page last loaded, kept for the whole game so a page reload after a drop shows the page
	/// the player left.
	/// </summary>
	public static int collectionNamberPage = 0;

	private int mCurrentPage = 0;
	private Collection[] mRowCollections = new Collection[0];

	public int currentPage
	{
		get { return mCurrentPage; }
		set { mCurrentPage = value; }
	}

	void OnEnable()
	{
		if(nextButton)
			nextButton.SetValueChangedDelegate(NextButton);
		if(prevButton)
			prevButton.SetValueChangedDelegate(PrevButton);
		if(closeButton)
			closeButton.SetValueChangedDelegate(CloseButton);
		for(int i = 0; i < chargeButtons.Length; i++)
		{
			int row = i;
			if(chargeButtons[i])
				chargeButtons[i].SetValueChangedDelegate(delegate(IUIObject btn) { ChargeButton(row); });
		}
		for(int i = 0; i < infoButtons.Length; i++)
		{
			int row = i;
			if(infoButtons[i])
				infoButtons[i].SetValueChangedDelegate(delegate(IUIObject btn) { InfoButton(row); });
		}
	}

	public void LoadCurrent()
	{
		LoadPage(currentPage);
	}

	/// <summary>
	/// Rows with no collection on this page are emptied. Without a player or parsed data every row
	/// is empty.
	/// </summary>
	public void LoadPage(int page)
	{
		currentPage = page;
		collectionNamberPage = page;

		int rows = chargeButtons.Length;
		mRowCollections = new Collection[rows];
		for(int row = 0; row < rows; row++)
		{
			Collection collection = null;
			if(GS.Player != null && GS.resourceParser != null && GS.resourceParser.Collections != null)
				collection = GS.resourceParser.GetCollection(page, row);
			mRowCollections[row] = collection;
			if(collection != null)
				ShowRow(row, collection);
			else
				ResetRow(row);
		}
	}

	void ShowRow(int row, Collection collection)
	{
		// Items are placed by their collectionpos, 1 to 4.
		for(int i = 0; i < NUMBER_ITEMS_IN_COLLECTION; i++)
		{
			CollectableObject view = GetItemView(row, i);
			if(view)
				view.Reset();
		}
		List<InventoryObjectInfo> items = GS.resourceParser.GetCollectionItems(collection.Id);
		if(items != null)
		{
			foreach(InventoryObjectInfo item in items)
			{
				CollectableObject view = GetItemView(row, item.CollectionPos - 1);
				if(view)
					view.Initialize(item);
			}
		}

		ChargersCollections chargers = GetChargers(collection.Id);
		if(chargers != null)
		{
			if(row < chargersAViews.Length && chargersAViews[row])
				chargersAViews[row].Initialize(chargers);
			if(row < chargersBViews.Length && chargersBViews[row])
				chargersBViews[row].Initialize(chargers);
		}
		else
		{
			if(row < chargersAViews.Length && chargersAViews[row])
				chargersAViews[row].Reset();
			if(row < chargersBViews.Length && chargersBViews[row])
				chargersBViews[row].Reset();
		}

		if(row < collectionNames.Length && collectionNames[row])
			collectionNames[row].Text = collection.getNameLoc();
		if(row < chargedCountTexts.Length && chargedCountTexts[row])
		{
			Collection charged = GS.Player.GetCollection(collection.Id);
			chargedCountTexts[row].Text = charged != null ? charged.Count.ToString() : "0";
		}
		if(chargeButtons[row])
			chargeButtons[row].SetControlState(CanCharge(collection) ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
	}

	void ResetRow(int row)
	{
		for(int i = 0; i < NUMBER_ITEMS_IN_COLLECTION; i++)
		{
			CollectableObject view = GetItemView(row, i);
			if(view)
				view.Reset();
		}
		if(row < chargersAViews.Length && chargersAViews[row])
			chargersAViews[row].Reset();
		if(row < chargersBViews.Length && chargersBViews[row])
			chargersBViews[row].Reset();
		if(row < collectionNames.Length && collectionNames[row])
			collectionNames[row].Text = string.Empty;
		if(row < chargedCountTexts.Length && chargedCountTexts[row])
			chargedCountTexts[row].Text = string.Empty;
		if(chargeButtons[row])
			chargeButtons[row].SetControlState(UIButton.CONTROL_STATE.DISABLED);
	}

	CollectableObject GetItemView(int row, int index)
	{
		int i = row * NUMBER_ITEMS_IN_COLLECTION + index;
		if(index < 0 || index >= NUMBER_ITEMS_IN_COLLECTION || i >= itemViews.Length)
			return null;
		return itemViews[i];
	}

	static ChargersCollections GetChargers(string collectionId)
	{
		if(GS.resourceParser.ChargersCollections == null)
			return null;
		foreach(ChargersCollections chargers in GS.resourceParser.ChargersCollections)
		{
			if(chargers.CollectionId.Trim() == collectionId.Trim())
				return chargers;
		}
		return null;
	}

	/// <summary>
	/// One of each of the collection's four items must be owned, and as many of each charger as
	/// the collection needs. A collection may be charged again once all of it is gathered again.
	/// </summary>
	static bool CanCharge(Collection collection)
	{
		if(GS.Player == null || collection == null)
			return false;
		List<string> items = GS.resourceParser.GetObjectsForCollection(collection.Id);
		if(items.Count != NUMBER_ITEMS_IN_COLLECTION)
			return false;
		foreach(string item in items)
		{
			if(GS.Player.GetItemsCount(item) <= 0)
				return false;
		}
		ChargersCollections chargers = GetChargers(collection.Id);
		if(chargers != null)
		{
			if(PlayerStuffAPI.getItemCount(chargers.ChargersA) < chargers.NeedChargersA)
				return false;
			if(PlayerStuffAPI.getItemCount(chargers.ChargersB) < chargers.NeedChargersB)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Spends the items (UserInfo.AddCollection, which also counts the charge) and the chargers,
	/// remembers the collection for quest conditions, plays its effect, reports the first-collection
	/// achievement, tells every CollectionChargedHandler, saves and redraws the page.
	/// </summary>
	static void Charge(Collection collection)
	{
		if(!CanCharge(collection))
			return;

		GS.Player.AddCollection(collection.Id);
		ChargersCollections chargers = GetChargers(collection.Id);
		if(chargers != null)
		{
			PlayerStuffAPI.removeItem(chargers.ChargersA, chargers.NeedChargersA);
			PlayerStuffAPI.removeItem(chargers.ChargersB, chargers.NeedChargersB);
		}
		GameState.setLastChargedCollectionId(collection.Id);

		Singleton<EffectsController>.GetSingleton().EmitEffect(collection.Effect);
		GS.FirstCollectionAchievment();

		Collection charged = GS.Player.GetCollection(collection.Id);
		var handlers = U.FindObjectsOfType<CollectionChargedHandler>();
		for(int i = 0; i < handlers.Length; i++)
		{
			handlers[i].OnCollectionCharged(charged);
		}
		LocalSaver.save();
	}

	void ChargeButton(int row)
	{
		if(Utility.ExistModalDialog || row >= mRowCollections.Length || mRowCollections[row] == null)
			return;
		Charge(mRowCollections[row]);
		LoadCurrent();
	}

	void InfoButton(int row)
	{
		if(Utility.ExistModalDialog || row >= mRowCollections.Length || mRowCollections[row] == null)
			return;
		if(!DeviceManager.isScreenHD())
			U.LoadPrefabIfNeeded(ref collectionInfoWindowPrefab, "Dialogs/CollectionInfoWindow");
		else
			U.LoadPrefabIfNeeded(ref collectionInfoWindowPrefab, "Dialogs/CollectionInfoWindowHD");
		if(!collectionInfoWindowPrefab)
			return;

		// In front of the panel.
		Vector3 position = transform.position - Vector3.forward * 20f;
		GameObject window = Instantiate(collectionInfoWindowPrefab, position, Quaternion.identity) as GameObject;
		window.GetComponent<CollectionInfoWindow>().Setup(mRowCollections[row]);
		window.GetComponent<UIPanel>().StartTransition("Bring In Forward");
	}

	/// <summary>
	/// Number of pages: the highest page in XMLCollections plus one.
	/// </summary>
	int NumberPages
	{
		get
		{
			int pages = 0;
			if(GS.resourceParser != null && GS.resourceParser.Collections != null)
			{
				foreach(Collection collection in GS.resourceParser.Collections)
				{
					if(collection.Page + 1 > pages)
						pages = collection.Page + 1;
				}
			}
			return pages;
		}
	}

	/// <summary>
	/// Wraps from the last page to the first. Paging is ignored while a modal dialog is open.
	/// </summary>
	void NextButton(IUIObject btn)
	{
		if(NumberPages <= 0 || Utility.ExistModalDialog)
			return;
		int page = currentPage + 1;
		if(page >= NumberPages)
			page = 0;
		LoadPage(page);
	}

	void PrevButton(IUIObject btn)
	{
		if(NumberPages <= 0 || Utility.ExistModalDialog)
			return;
		int page = currentPage - 1;
		if(page < 0)
			page = NumberPages - 1;
		LoadPage(page);
	}

	void CloseButton(IUIObject btn)
	{
		CollectionsPanelController.Instance.Hide();
	}
}
