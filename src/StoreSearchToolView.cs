/*
 * One store slot for a tool: it shows the tool's name, an icon and a silver or gold price button,
 * shows a description hint on tap, and runs a confirm-then-buy flow. SetupView always resets
 * first, destroying the previous icon and button and unbinding handlers, then builds new ones from
 * the given InventoryObjectInfo. OnBuy checks the matching currency. On confirm it adds the item,
 * removes the price, reports the purchase and saves; on a shortfall it offers to close the store
 * panel and open the bank.
 */
using UnityEngine;
using Framework;

public class StoreSearchToolView : MonoBehaviour 
{
	private InventoryObjectInfo mObjectInfo;
	
	// Хранение префаба объекта кнопки.
	private GameObject mSilverButtonPrefab;
	private GameObject mGoldButtonPrefab;
	
	public SpriteText toolName;
	private UIButton buyButton;
	private GameObject toolView;
	
	private Vector3 mLocalViewPosition = new Vector3(0, 0, -0.2f);
	private Vector3 mLocalBuyButtonPosition = new Vector3(0, -130f, -0.2f);
	
	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void ResetView()
	{
		toolName.Text = string.Empty;
		
		if(toolView)
		{
			Destroy(toolView);
			toolView = null;
		}
		
		if(buyButton)
		{
			buyButton.SetValueChangedDelegate(null);
			Destroy(buyButton.gameObject);
			buyButton = null;
		}
		
		mObjectInfo = null;
		
		// Unbinding the tap leaves an empty slot inert until SetupView binds OnTouch again.
		GetComponent<TapReceiver>().SetTapAction(null);
	}
		
	/// <summary>
	/// Setups the view.
	/// </summary>
	/// <param name='pObjectInfo'>
	/// P object info.
	/// </param>
	public void SetupView(InventoryObjectInfo pObjectInfo)
	{
		ResetView();
		
		// The button prefabs are loaded once per view and reused by later SetupView calls.
		if (mSilverButtonPrefab == null)
			mSilverButtonPrefab = Resources.Load("Buttons/UniversalSliverStoreButton", typeof(GameObject)) as GameObject;
		
		if (mGoldButtonPrefab == null)
			mGoldButtonPrefab = Resources.Load("Buttons/UniversalGoldStoreButton", typeof(GameObject)) as GameObject;
		
		// The scale is written onto the loaded prefab before instantiation, so buttons spawned
		// from it are half size on non-HD screens and full size on HD.
		if (!DeviceManager.isScreenHD())
		{
			mSilverButtonPrefab.transform.localScale = Vector3.one * 0.5f;
			mGoldButtonPrefab.transform.localScale = Vector3.one * 0.5f;
		}
		else
		{
			mSilverButtonPrefab.transform.localScale = Vector3.one;
			mGoldButtonPrefab.transform.localScale = Vector3.one;
		}
		
		mObjectInfo = pObjectInfo;
		
		toolName.Text = mObjectInfo.getNameLoc();
		
		buyButton = CreateBuyButton();
		toolView = CreateToolView();
		
		buyButton.SetValueChangedDelegate(OnBuy);
		this.GetComponent<TapReceiver>().SetTapAction(OnTouch);
	}
	
	UIButton CreateBuyButton()
	{
		// Money1 items get the silver button; every other money type falls through to the gold
		// button.
		if (mObjectInfo.GetMoneyType() == InventoryObjectInfo.ConsumableMoneyType.Money1)
		{
			GameObject wButtonObject = Instantiate(mSilverButtonPrefab) as GameObject;
			wButtonObject.transform.parent = transform;
			wButtonObject.transform.localPosition = mLocalBuyButtonPosition;
			wButtonObject.GetComponent<UIButton>().Text = mObjectInfo.GetPrice().ToString();
			
			return wButtonObject.GetComponent<UIButton>();
		}
		
		GameObject wGoldButtonObject = Instantiate(mGoldButtonPrefab) as GameObject;
		wGoldButtonObject.transform.parent = transform;
		wGoldButtonObject.transform.localPosition = mLocalBuyButtonPosition;
		wGoldButtonObject.GetComponent<UIButton>().Text = mObjectInfo.GetPrice().ToString();
		
		return wGoldButtonObject.GetComponent<UIButton>();
	}
	
	GameObject CreateToolView()
	{
		if (mObjectInfo == null)
			return null;
		
		GameObject wPrefabObject = Instantiate(mObjectInfo.GetGamePrefab()) as GameObject;
		wPrefabObject.transform.parent = transform;
		wPrefabObject.transform.localPosition = mLocalViewPosition;
		// Icons are forced to 64 by 64 whatever the prefab's own sprite size.
		wPrefabObject.transform.GetComponent<SpriteBase>().SetSize(64,64);
		
		return wPrefabObject;
	}
	
	void OnTouch(Vector2 position)
	{
		if (U.MainCameraHitName(position) == name && mObjectInfo != null && !Utility.ExistModalDialog)
		{
			float xPos = transform.position.x;
			// The hint sits above the slot, half the slot height plus 89 above its centre, at z
			// -50; for a slot 100 high at y 0 that is (100 + 178) * 0.5 = 139.
			float yPos = transform.position.y + (GetComponent<SpriteBase>().height + 178) * 0.5f;
			float zPos = -50;
			
			Vector3 hintPosition = new Vector3(xPos, yPos, zPos);
			
			string descriptionString = mObjectInfo.getToolDescriptionLoc();
			
			HintWindow.Show(mObjectInfo.getNameLoc(), descriptionString, hintPosition);
		}
	}
	
	private void OnBuy(IUIObject btn)
	{
		if (mObjectInfo != null && !Utility.ExistModalDialog)
		{
			// The purchase sound plays on every accepted press, before funds are checked.
			if(SoundController.Instance)
				SoundController.Instance.BuyItem();
			
			if(mObjectInfo.GetMoneyType() == InventoryObjectInfo.ConsumableMoneyType.Money1)
			{
				if(Game.getMonetaryManager().TotalSilver >= mObjectInfo.GetPrice())
				{
					// This instance is handed to the confirmation dialog as its picture.
					GameObject wGO = Instantiate(mObjectInfo.GetGamePrefab()) as GameObject;
					
					Utility.ShowUniversalDialog(
						string.Empty,
						Localizator.getText("BuyAgree"),			
						wGO,
						delegate 
							{
								// The item is added before the currency is removed; the statistics
								// call gets the price in the silver slot, 0 for gold, and the
								// balance returned by RemoveSilver.
								GS.Player.AddInventoryItem(mObjectInfo.PrefabId);
								int[] newCash = Game.getMonetaryManager().RemoveSilver(mObjectInfo.GetPrice());
								
								if(SoundController.Instance)
									SoundController.Instance.PlayButtonSound1();
								
								if(StatisticController.Instance)
									StatisticController.Instance.PurchaseRequest(mObjectInfo.PrefabId, mObjectInfo.GetPrice(), 0, newCash);
								
								LocalSaver.save();
							},
						delegate 
							{
								
							}
					);
				}
				else
				{
					if(SoundController.Instance)
						SoundController.Instance.PlayButtonSound1();

					Utility.ShowUniversalDialog(
						string.Empty,
						Localizator.getText("NotEnoughGoldText"),
						Utility.CreateObject("Items/SILVER_SPRITE"),
						delegate 
							{ 
								// The store closes first and the bank is shown from the close
								// callback, so the bank opens only after the panel is gone.
								if (Singleton<StoreSearchToolPanel>.GetSingleton(false))
									Singleton<StoreSearchToolPanel>.GetSingleton(false).CloseWithAction(
									delegate 
										{
											Singleton<BankController>.GetSingleton(false).ShowBank();
										}
								);						
							},
						null
						);
				}
			}
			else if(mObjectInfo.GetMoneyType() == InventoryObjectInfo.ConsumableMoneyType.Money2)
			{
				if(Game.getMonetaryManager().TotalGold >= mObjectInfo.GetPrice())
				{
					
					GameObject wGO = GameObject.Instantiate(mObjectInfo.GetGamePrefab()) as GameObject;
					
					Utility.ShowUniversalDialog(
						"",
						Localizator.getText("BuyAgree"),			
						wGO,
						delegate 
						{
							GS.Player.AddInventoryItem(mObjectInfo.PrefabId);
							int[] newCash = Game.getMonetaryManager().RemoveGold(mObjectInfo.GetPrice());

							if(SoundController.Instance)
								SoundController.Instance.PlayButtonSound1();

							if(StatisticController.Instance)
								StatisticController.Instance.PurchaseRequest(mObjectInfo.PrefabId, 0, mObjectInfo.GetPrice(), newCash);
							
							LocalSaver.save();
						},
						delegate 
						{
							
						}
						);
				}
				else
				{
					if(SoundController.Instance)
						SoundController.Instance.PlayButtonSound1();

					Utility.ShowUniversalDialog(
						string.Empty,
						Localizator.getText("NotEnoughGoldText"),
						Utility.CreateObject("Items/GOLD4"),
						delegate 
						{
							Singleton<StoreSearchToolPanel>.GetSingleton(false).CloseWithAction(
							delegate 
								{
									Singleton<BankController>.GetSingleton(false).ShowBank();
								}
							);
						},
						null
					);
				}
			}
		}
	}
}
