/*
 * Shows the entry dialog for a room whose data comes from the CriptEnter singleton. show fades the
 * panel in, and init fills the texts, reward items and icons and binds the buttons. The search
 * button is bound either to onSearch, which spends the required clock items and starts loading the
 * room scene, or to onBuyAndSearch, which first offers to buy clock items for gold or silver.
 * Closing without entering destroys the panel, while entering starts the scene load instead. The
 * field scrollPos is shared by the next and previous buttons and by Update, which nudges the
 * reward list back to its start once after show.
 */
using UnityEngine;
using System.Collections;
using Framework;
using System.Collections.Generic;

[RequireComponent(typeof(UIPanel))]
public class EnterCriptPanel : Singleton<EnterCriptPanel> {
	public SpriteText roomNameText;
	public SpriteText roomDescriptionText;
	
	public SpriteText playerRoomLevelText;
	public UIProgressBar playerRoomProgressBar;
	public SpriteText rewardRoomExpCountText;
	public SpriteText rewardRoomSilverCountText;
	public UIScrollList rewardRoomItemsList;
	
	public UIButton closeButtonSmall;
	public UIButton closeButtonLarge;
	
	public SpriteText reqDialogText;
	public SpriteText reqYouHaveOrNotText;
	public SpriteText reqCountText;
	
	public UIButton searchButton;
	
	public Vector3 localPositionOfRoomIcon;
	
	public Vector3 localPositionOfClockIcon;
	
	public SpriteText roomModeText;
	public Collider ClockCollider;

	public UIButton nextButton;
	public UIButton prevButton;

	/// <summary>
	/// Scroll position of the reward list as a fraction from 0 (start) to 1 (end), changed in steps
	/// of 0.2 and clamped.
	/// </summary>
	private float scrollPos = 0.0f;
	
	public void show(string RoomiId)
	{
		// Re-arms the one-time scroll reset done in Update.
		flag = false;
		Utility.SetActiveDialogWithoutDark();
		UIPanel panel = GetComponent<UIPanel>();
		// The dark overlay is created from the callback registered on the panel transition, not
		// directly here.
		panel.AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t) {
			createDarkTexture();
		});
		panel.StartTransition("Bring In Forward");
		init(RoomiId);
	}
	
	void close(bool ploadRoom)
	{
		Utility.DisableActiveDialogWithoutDark();
		UIPanel panel = GetComponent<UIPanel>();
		if(darkTexture)
		{
			// Unparenting keeps the overlay from moving with the panel while it is dismissed; the
			// callback below destroys it.
			darkTexture.transform.parent = null;
		}
		// Only the false path destroys this panel here; the true path starts the room load
		// instead.
		panel.AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t) {
			destroyDarkTexture();
			if(ploadRoom)
			{
				loadRoom();
			}
			else
			{
				Destroy(gameObject);
			}
		});
		panel.StartTransition("Dismiss Forward");
	}
	
	private GameObject darkTexture;
	void createDarkTexture()
	{
		GameObject prefab = PrefabsHolder.getDarkTexturePrefab();
		if(prefab)
		{
			darkTexture = (GameObject)Instantiate(prefab);
			darkTexture.transform.parent = transform;
			darkTexture.transform.localPosition = new Vector3(0, 0, 0.2f);
		}
	}
	
	void destroyDarkTexture()
	{
		if(darkTexture) Destroy(darkTexture);
	}
	
	void init(string RoomiId)
	{
		// All room texts, progress and rewards come from the room info held by the CriptEnter
		// singleton.
		EnterWindowInfo roomInfo = Singleton<CriptEnter>.GetSingleton().getRoomInfo();
		roomNameText.Text = roomInfo.XmlDescription.getNameLoc();
		roomDescriptionText.Text = roomInfo.XmlDescription.getDescriptionLoc();
		
		playerRoomLevelText.Text = roomInfo.getRoomLevelLoc();
		playerRoomProgressBar.Value = roomInfo.PlayerRoomProgress;
		rewardRoomExpCountText.Text = roomInfo.ResultExpValue.ToString();
		rewardRoomSilverCountText.Text = roomInfo.ResultMoneyValue.ToString();
		
		if(roomInfo.YouCanFindObjects != null)
		{
			foreach(InventoryObjectInfo info in roomInfo.YouCanFindObjects)
			{
				// Each findable object is looked up as a prefab by its PrefabId; objects with no
				// matching prefab are skipped.
				GameObject prefab = Resources.Load("CollectionItems/EntryWindowItems/" + info.PrefabId, typeof(GameObject)) as GameObject;
				if(prefab)
				{
					IUIListObject item = rewardRoomItemsList.CreateItem(prefab);
					item.Data = info;
					// Non-HD screens get 64-unit items, HD screens 128.
					if(!DeviceManager.isScreenHD())
					{
						((UIListItem)item).SetSize(64.0f, 64.0f);
					}
					else
					{
						((UIListItem)item).SetSize(128.0f, 128.0f);
					}
					
					// Items are laid out again after each one is added.
					rewardRoomItemsList.PositionItems();
				}
			}
			
			// After filling, the list is scrolled back to its start.
			rewardRoomItemsList.ScrollListTo(0.0f);
			rewardRoomItemsList.RepositionItems();

			// The paging buttons are only wired when the list holds at least one item; each press
			// moves scrollPos by 0.2 and clamps it. Starting from 0, five next presses give 0.2,
			// 0.4, 0.6, about 0.8 and about 1.0, the last clamped to exactly 1; further presses
			// stay at 1.
			if(rewardRoomItemsList && rewardRoomItemsList.Count > 0) 
			{

				nextButton.SetValueChangedDelegate( delegate(IUIObject nb) {

					scrollPos += 0.2f;
				if(scrollPos > 1.0f)
				{
					scrollPos = 1.0f;
				}

					rewardRoomItemsList.ScrollListTo(scrollPos);
					rewardRoomItemsList.RepositionItems();
				});

				prevButton.SetValueChangedDelegate( delegate(IUIObject pv) {

					scrollPos -= 0.2f;
					if(scrollPos < 0.0f)
					{
						scrollPos = 0.0f;
					}
					
					rewardRoomItemsList.ScrollListTo(scrollPos);
					rewardRoomItemsList.RepositionItems();

				});

			}

		}

		string text = Localizator.getText("cript_room_req_text");
		// The %count% placeholder is filled with the number of clocks needed to enter.
		text = TextUtils.replaceVars(text, "%count%", Singleton<CriptEnter>.GetSingleton().getEnterClockCount().ToString());
		reqDialogText.Text = text;
		
		// Shows owned over required; owning 3 with 5 required reads 3/5.
		reqCountText.Text = PlayerStuffAPI.getItemCount(Singleton<CriptEnter>.GetSingleton().getClockStuffId()).ToString() + "/" + Singleton<CriptEnter>.GetSingleton().getEnterClockCount().ToString();
		
		// Owning at least the required count binds plain search; otherwise the button becomes
		// buy-and-search. With 3 owned and 5 required, the second branch is taken.
		if(PlayerStuffAPI.getItemCount(Singleton<CriptEnter>.GetSingleton().getClockStuffId()) >= Singleton<CriptEnter>.GetSingleton().getEnterClockCount())
		{
			reqYouHaveOrNotText.Text = Localizator.getText("cript_req_you_have");
			
			searchButton.SetValueChangedDelegate(onSearch);
			searchButton.Text = Localizator.getText("cript_search_btn_text");
		}
		else
		{
			reqYouHaveOrNotText.Text = Localizator.getText("cript_req_you_dont_have");

			searchButton.SetValueChangedDelegate(onBuyAndSearch);
			searchButton.Text = Localizator.getText("cript_buy_and_search_btn_text");
		}
		
		// Both icons are parented to this panel at the inspector-set local positions.
		createRoomIcon();
		createClockIcon();
		
		closeButtonLarge.SetValueChangedDelegate(onClose);
		closeButtonSmall.SetValueChangedDelegate(onClose);
		roomModeText.Text = TextUtils.getTimeModeStringLoc(Singleton<CriptEnter>.GetSingleton().getRoomInfo().RoomTimeMode);
		// Taps on the panel go to onTouch, which checks for the clock collider.
		this.SetTapAction(onTouch);
		
	}

	/// <summary>
	/// False until Update has done its single scroll reset after show.
	/// </summary>
	bool flag;

	/// <summary>
	/// Does one step back on the first update after show; since scrollPos is clamped at 0, a fresh
	/// panel just scrolls to the start again and repositions items.
	/// </summary>
	void Update(){

		if(!flag){
			scrollPos -= 0.2f;
			if(scrollPos < 0.0f)
			{
				scrollPos = 0.0f;
			}
			
			rewardRoomItemsList.ScrollListTo(scrollPos);
			rewardRoomItemsList.RepositionItems();

			flag = true;
		}

	}

	
	void onClose(IUIObject btn)
	{
		close(false);
	}
	
	void onSearch(IUIObject btn)
	{
		// Room info is stored in GS and monsters are released before anything is spent or loaded.
		setState();
		
		int count = Singleton<CriptEnter>.GetSingleton().getEnterClockCount();
		// The entry cost is removed as a negative add, then saved.
		PlayerStuffAPI.addItem(Singleton<CriptEnter>.GetSingleton().getClockStuffId(), -count);
		LocalSaver.save();
		
		// Starts the dismiss transition whose callback loads the room scene; the statistic below
		// is sent right after, before that load happens.
		close(true);
		
		Singleton<GS>.GetSingleton().SendStatisticInfo("search_room_r9");
	}
	
	/// <summary>
	/// Offers a fixed bundle of clock items sized by getBuyClockCount rather than by the shortfall;
	/// on confirm it pays, adds the bundle, saves and goes straight to onSearch, which then spends
	/// the entry count.
	/// </summary>
	void onBuyAndSearch(IUIObject btn)
	{
		StuffData dataObj = GS.resourceParser.getStuffData(Singleton<CriptEnter>.GetSingleton().getClockStuffId());
		GameObject stuffItem = (GameObject)Instantiate(dataObj.getIconPrefab());
		// The dialog icon is always 128 units, whatever the screen.
		stuffItem.GetComponent<SpriteBase>().SetSize(128.0f,128.0f);
		
		int count = Singleton<CriptEnter>.GetSingleton().getEnterClockCount();
		
		// need to buy
		int buyCount = Singleton<CriptEnter>.GetSingleton().getBuyClockCount();
		// The product for this id and count decides both the price and whether it is paid in gold
		// or silver.
		StuffProduct product = GS.resourceParser.getStuffProfuctForIdAndCount(dataObj.getId(),buyCount);
		int totalPrice = product.getPrice();
		
		Utility.ShowUniversalDialog(string.Empty, 
			                            getRequestText(buyCount,dataObj.getName(),totalPrice),
			                            stuffItem,
			                            delegate () 
		{
			// If funds are short the bank opens and nothing is bought; a product that is neither
			// gold nor silver does nothing on confirm.
			if(product.isGold())
			{
				if(Game.getMonetaryManager().TotalGold >= totalPrice)
				{
					Game.getMonetaryManager().RemoveGold(totalPrice);
					PlayerStuffAPI.addItem(dataObj.getId(),buyCount);
					
					LocalSaver.save();
					
					onSearch(null);
				}
				else
				{
					Singleton<BankController>.GetSingleton().ShowBank();
				}
			}
			else if(product.isSilver())
			{
				if(Game.getMonetaryManager().TotalSilver >= totalPrice)
				{
					Game.getMonetaryManager().RemoveSilver(totalPrice);
					PlayerStuffAPI.addItem(dataObj.getId(),buyCount);
					
					LocalSaver.save();
					
					onSearch(null);
				}
				else
				{
					Singleton<BankController>.GetSingleton().ShowBank();
				}
			}
		},
		delegate () {
			
		});
	}
	
	void loadRoom()
	{
		loadRoomOnDevice("Cript","CriptHD");
	}
	
	void loadRoomOnDevice(string iphoneLevel,string ipadLevel)
	{
		if(!DeviceManager.isScreenHD())
		{
			// The coroutine runs on the GUIController singleton, so its life is tied to that
			// object rather than to this panel.
			Singleton<GUIController>.GetSingleton().StartCoroutine(loadLevelCor(iphoneLevel));
		}
		else
		{
			Singleton<GUIController>.GetSingleton().StartCoroutine(loadLevelCor(ipadLevel));
		}
	}
	
	/// <summary>
	/// Shows the wait texture, waits two seconds, then loads the named scene.
	/// </summary>
	IEnumerator loadLevelCor(string level)
	{
		Utility.CreateWaitTexture();
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel(level);
	}

	void setState()
	{
		// Monsters are released only when a generator exists.
		if(MonsterGenerator.Instance)
		{
			MonsterGenerator.Instance.ReleaseMonsters();
		}

		GS.currentEnterWindowInfo = Singleton<CriptEnter>.GetSingleton().getRoomInfo();
		// Marks the stored room info as not a match-3 entry.
		GS.currentEnterWindowInfo.IsMatch3 = false;
	}
	
	string getRequestText(int count,string itemName,int price)
	{
		// A count of exactly 1 selects the single-item text; any other count, including 0, uses
		// the count text, and both get the same three placeholders.
		Dictionary<string,string> dict = new Dictionary<string,string>();
		dict.Add("%count%",count.ToString());
		dict.Add("%item%",itemName);
		dict.Add("%price%",price.ToString());

		if(count == 1) // single need grammar 'a' lalalala 'a'nvil
		{
			string text = Localizator.getText("cript_buy_single_request");
			return TextUtils.replaceVars(text,dict);
		}
		
		string text2 = Localizator.getText("cript_buy_count_request");
		return TextUtils.replaceVars(text2,dict);
	}


	/// <summary>
	/// Editor-only markers with radius 3, red at the room icon position and green at the clock icon
	/// position, converted to world space.
	/// </summary>
	void OnDrawGizmos ()
	{
		
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.TransformPoint(localPositionOfRoomIcon),3.0f);
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(transform.TransformPoint(localPositionOfClockIcon),3.0f);
	}

	void createRoomIcon()
	{
		// Angle stays 0, so the icon gets no rotation.
		float angle = 0.0f;
		GameObject iconPrefab = null;

		// Ids r1 to r9 pick an icon; any other id creates none and the block below is skipped.
		switch(Singleton<CriptEnter>.GetSingleton().roomId) 
		{

		case "r1": 
		{
			iconPrefab = Utility.CreateObject("RoomIcons/R1Icon_HD");
		}
			break;

		case "r2": 
		{
			iconPrefab = Utility.CreateObject("RoomIcons/R2Icon_HD");
			
		}
			break;

		case "r3": 
		{
			iconPrefab = Utility.CreateObject("RoomIcons/R3Icon_HD");

		}
			break;

		case "r4": 
		{
			iconPrefab = Utility.CreateObject("RoomIcons/R4Icon_HD");
			
		}
			break;

		case "r5": 
		{
			iconPrefab = Utility.CreateObject("RoomIcons/R5Icon_HD");

		}
			break;

		case "r6": 
		{
			
			iconPrefab = Utility.CreateObject("RoomIcons/R6Icon_HD");
		}
			break;
			
		case "r7": 
		{
			iconPrefab = Utility.CreateObject("RoomIcons/R7Icon_HD");

		}
			break;
			
		case "r8": 
		{
			
			iconPrefab = Utility.CreateObject("RoomIcons/R8Icon_HD");
		}
			break;
			
		case "r9": 
		{
			
			iconPrefab = Utility.CreateObject("RoomIcons/R9Icon_HD");
		}

			break;
		}
		
		
		if(iconPrefab)
		{
			iconPrefab.transform.parent = transform;
			iconPrefab.transform.localScale = Vector3.one;
			iconPrefab.transform.localPosition = localPositionOfRoomIcon;
			iconPrefab.transform.localRotation = Quaternion.AngleAxis(angle,Vector3.forward);
		}
	}

	void createClockIcon()
	{
		// The clock icon is created from the clock item's icon prefab and sized by screen class
		// like the reward items.
		StuffData data = GS.resourceParser.getStuffData(Singleton<CriptEnter>.GetSingleton().getClockStuffId());
		GameObject prefab = data.getIconPrefab();
		GameObject icon = Utility.CreateObject(prefab);
		icon.transform.parent = transform;
		icon.transform.localScale = Vector3.one;
		icon.transform.localPosition = localPositionOfClockIcon;
		
		if(!DeviceManager.isScreenHD())
		{
			icon.GetComponent<SpriteBase>().SetSize(64.0f,64.0f);
		}
		else
		{
			icon.GetComponent<SpriteBase>().SetSize(128.0f,128.0f);
		}
	}
	
	void onTouch(Vector2 position) {
		// Only taps whose hit object name matches the clock collider's name respond, and only
		// while no modal dialog is open; the message box callback clears the modal flag again.
		if( Utility.MCObjName(position) == ClockCollider.name ) 
		{			
			{
				if (!Utility.ExistModalDialog) {
					Utility.SetModalDialog ();

					//show dialog
					Singleton<CoroutineController>.GetSingleton().showMsgBox(new Vector3(0, 0, -40.0f), 
						Localizator.getText ("static_where_find_clock"), delegate() {	
						//hide dialog	
						Utility.DisableModalDialog ();
					}, 1.0f / 1000.0f);
				}	
			}	
		}
	}

}
