/*
 * Shows the entry dialog for the room described by the PortalRoomController singleton, with the
 * same flow as EnterCriptPanel but with ruby items as the entry cost. show fades the panel in and
 * calls init, which fills the texts and reward list, binds search to onSearch or onBuyAndSearch by
 * how many rubies the player owns, and creates the room and ruby icons. onSearch spends the
 * rubies, stores the room info in GS and closes the panel with a load of the SorceressRoom or
 * SorceressRoomHD scene, picked by screen class. The reward list has no paging buttons or delayed
 * scroll reset.
 */
using UnityEngine;
using System.Collections;
using Framework;
using System.Collections.Generic;

[AddComponentMenu("FC/Rooms/Enter Portal Room Panel")]
[RequireComponent(typeof(UIPanel))]
public class EnterPortalRoomPanel : Singleton<EnterPortalRoomPanel>
{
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

	public Vector3 localPositionOfRubyIcon;

	public SpriteText roomModeText;
	public Collider rubyCollider;

	public void show(string RoomiId){
		Utility.SetActiveDialogWithoutDark();
		UIPanel panel = GetComponent<UIPanel>();
		// The overlay is created from the transition callback rather than here.
		panel.AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t) {
			createDarkTexture();
		});
		panel.StartTransition("Bring In Forward");
		init (RoomiId);
	}

	void close(bool ploadRoom){
		Utility.DisableActiveDialogWithoutDark();
		UIPanel panel = GetComponent<UIPanel>();
		if(darkTexture) {
			// Detached so it does not follow the panel during dismissal; the callback destroys it.
			darkTexture.transform.parent = null;
		}
		// On the false path the panel destroys itself here; on the true path it starts the room
		// load instead.
		panel.AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t) {
			destroyDarkTexture();
			if(ploadRoom){
				loadRoom();
			} else {
				Destroy(gameObject);
			}
		});
		panel.StartTransition("Dismiss Forward");
	}
	
	private GameObject darkTexture;

	void createDarkTexture(){
		GameObject prefab = PrefabsHolder.getDarkTexturePrefab();
		if(prefab) {
			darkTexture = (GameObject)Instantiate(prefab);
			darkTexture.transform.parent = transform;
			darkTexture.transform.localPosition = new Vector3(0, 0, 0.2f);
		}
	}

	void destroyDarkTexture(){
		if(darkTexture) Destroy(darkTexture);
	}

	void init(string RoomiId){
		// PortalRoomController builds a fresh EnterWindowInfo on every call but reuses its cached
		// drop list.
		EnterWindowInfo roomInfo = Singleton<PortalRoomController>.GetSingleton().getRoomInfo();
		roomNameText.Text = roomInfo.XmlDescription.getNameLoc();
		roomDescriptionText.Text = roomInfo.XmlDescription.getDescriptionLoc();

		playerRoomLevelText.Text = roomInfo.getRoomLevelLoc();
		playerRoomProgressBar.Value = roomInfo.PlayerRoomProgress;
		rewardRoomExpCountText.Text = roomInfo.ResultExpValue.ToString();
		rewardRoomSilverCountText.Text = roomInfo.ResultMoneyValue.ToString();

		if(roomInfo.YouCanFindObjects != null){
				
			foreach(InventoryObjectInfo info in roomInfo.YouCanFindObjects){
				// Prefabs are looked up by PrefabId; missing ones are skipped.
				GameObject prefab = Resources.Load("CollectionItems/EntryWindowItems/" + info.PrefabId, typeof(GameObject)) as GameObject;
				if(prefab){
					IUIListObject item = rewardRoomItemsList.CreateItem(prefab);
					// Items are sized 128 units on every screen, unlike EnterCriptPanel.
					item.Data = info;
					((UIListItem)item).SetSize(128.0f,128.0f);
					rewardRoomItemsList.PositionItems();
				}
			}

			// Scrolls back to the start once all items are placed.
			rewardRoomItemsList.ScrollListTo(0.0f);
			rewardRoomItemsList.RepositionItems();
		}

		string text = Localizator.getText("portal_room_req_text");
		// %count% becomes the ruby entry cost, 10 with the controller's values.
		text = TextUtils.replaceVars(text, "%count%", Singleton<PortalRoomController>.GetSingleton().getEnterRubyCount().ToString());
		reqDialogText.Text = text;
		// Owned over required, for example 4/10 when the player holds 4 rubies.
		reqCountText.Text = PlayerStuffAPI.getItemCount(Singleton<PortalRoomController>.GetSingleton().getRubyStuffId()).ToString() + "/" + Singleton<PortalRoomController>.GetSingleton().getEnterRubyCount().ToString();


		// With 4 rubies against a cost of 10 the buy-and-search branch is bound; 10 or more binds
		// plain search.
		if(PlayerStuffAPI.getItemCount(Singleton<PortalRoomController>.GetSingleton().getRubyStuffId()) >= Singleton<PortalRoomController>.GetSingleton().getEnterRubyCount()){

			reqYouHaveOrNotText.Text = Localizator.getText("portal_req_you_have");
			
			searchButton.SetValueChangedDelegate(onSearch);
			searchButton.Text = Localizator.getText("portal_search_btn_text");
		}
		else{

			reqYouHaveOrNotText.Text = Localizator.getText("portal_req_you_dont_have");

			searchButton.SetValueChangedDelegate(onBuyAndSearch);
			searchButton.Text = Localizator.getText("portal_buy_and_search_btn_text");
		}

		createRoomIcon();
		createRubyIcon();

		closeButtonLarge.SetValueChangedDelegate(onClose);
		closeButtonSmall.SetValueChangedDelegate(onClose);

		roomModeText.Text = TextUtils.getTimeModeStringLoc(Singleton<PortalRoomController>.GetSingleton().getRoomInfo().RoomTimeMode);
		// Taps are routed to onTouch for the ruby hint.
		this.SetTapAction(onTouch);

	}

	void onClose(IUIObject btn){
		close(false);
	}

	void onSearch(IUIObject btn){
		// State is stored in GS before anything is spent or loaded.
		setState();

		int count = Singleton<PortalRoomController>.GetSingleton().getEnterRubyCount();
		// The entry cost is removed as a negative add, then saved.
		PlayerStuffAPI.addItem(Singleton<PortalRoomController>.GetSingleton().getRubyStuffId(), -count);
		LocalSaver.save();

		close(true);

		// Sent after close starts, so before the scene actually loads.
		Singleton<GS>.GetSingleton().SendStatisticInfo("search_room_r8");
	}

	/// <summary>
	/// Offers a fixed bundle of getBuyRubyCount rubies whatever the shortfall. With the
	/// controller's values, confirming buys 50 and onSearch then spends 10, leaving the player 40
	/// more than before.
	/// </summary>
	void onBuyAndSearch(IUIObject btn){
		StuffData dataObj = GS.resourceParser.getStuffData(Singleton<PortalRoomController>.GetSingleton().getRubyStuffId());
		GameObject stuffItem = (GameObject)Instantiate(dataObj.getIconPrefab());
		stuffItem.GetComponent<SpriteBase>().SetSize(128.0f,128.0f);

		int count = Singleton<PortalRoomController>.GetSingleton().getEnterRubyCount();

		int buyCount = Singleton<PortalRoomController>.GetSingleton().getBuyRubyCount();
		// The product lookup by id and bundle size sets the price and the currency.
		StuffProduct product = GS.resourceParser.getStuffProfuctForIdAndCount(dataObj.getId(), buyCount);
		int totalPrice = product.getPrice();

		Utility.ShowUniversalDialog(string.Empty, getRequestText(buyCount, dataObj.getName(), totalPrice),
		                            stuffItem,
		                            delegate () {
			// Short of funds, the bank opens and nothing changes; other currencies fall through
			// with no effect.
			if(product.isGold()){
				if(Game.getMonetaryManager().TotalGold >= totalPrice){
					Game.getMonetaryManager().RemoveGold(totalPrice);
					PlayerStuffAPI.addItem(dataObj.getId(),buyCount);
					
					LocalSaver.save();
					
					onSearch(null);
				}
				else{
					Singleton<BankController>.GetSingleton().ShowBank();
				}
			}
			else if(product.isSilver()){
				if(Game.getMonetaryManager().TotalSilver >= totalPrice){
					Game.getMonetaryManager().RemoveSilver(totalPrice);
					PlayerStuffAPI.addItem(dataObj.getId(),buyCount);
					
					LocalSaver.save();
					
					onSearch(null);
				}
				else{
					Singleton<BankController>.GetSingleton().ShowBank();
				}
			}
		},
		delegate () {
			
		});
	}

	void loadRoom(){
		// The scene name is chosen by screen class in loadRoomOnDevice.
		loadRoomOnDevice("SorceressRoom", "SorceressRoomHD");
	}

	void loadRoomOnDevice(string iphoneLevel, string ipadLevel){

		if(!DeviceManager.isScreenHD()){
			// The coroutine is hosted by GUIController, independent of this panel's lifetime.
			Singleton<GUIController>.GetSingleton().StartCoroutine(loadLevelCor(iphoneLevel));
		}
		else{
			Singleton<GUIController>.GetSingleton().StartCoroutine(loadLevelCor(ipadLevel));
		}
	}

	/// <summary>
	/// Wait texture first, then a two-second pause, then the scene load.
	/// </summary>
	IEnumerator loadLevelCor(string level){
		Utility.CreateWaitTexture();
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel(level);
	}

	void setState(){
		if(MonsterGenerator.Instance){
			MonsterGenerator.Instance.ReleaseMonsters();
		}
		// The stored room info is flagged as not match-3.
		GS.currentEnterWindowInfo = Singleton<PortalRoomController>.GetSingleton().getRoomInfo();
		GS.currentEnterWindowInfo.IsMatch3 = false;
	}

	string getRequestText(int count,string itemName,int price)
	{
		// A count of exactly 1 selects the single-item text; any other count uses the count text
		// with the same placeholders.
		Dictionary<string,string> dict = new Dictionary<string,string>();
		dict.Add("%count%",count.ToString());
		dict.Add("%item%",itemName);
		dict.Add("%price%",price.ToString());
		
		if(count == 1) // single need grammar 'a' lalalala 'a'nvil
		{
			string text = Localizator.getText("portal_buy_single_request");
			return TextUtils.replaceVars(text,dict);
		}
		
		string text2 = Localizator.getText("portal_buy_count_request");
		return TextUtils.replaceVars(text2,dict);
	}

	/// <summary>
	/// Editor markers at the room (red) and ruby (green) icon positions.
	/// </summary>
	void OnDrawGizmos (){
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.TransformPoint(localPositionOfRoomIcon),3.0f);
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(transform.TransformPoint(localPositionOfRubyIcon),3.0f);
	}

	void createRoomIcon()
	{
		float angle = 0.0f;
		GameObject iconPrefab = null;

		// Only r1 to r8 have icons here; other ids create nothing.
		switch(Singleton<PortalRoomController>.GetSingleton().roomId) {
		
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
		}
		
		
		if(iconPrefab)
		{
			iconPrefab.transform.parent = transform;
			iconPrefab.transform.localScale = Vector3.one;
			iconPrefab.transform.localPosition = localPositionOfRoomIcon;
			iconPrefab.transform.localRotation = Quaternion.AngleAxis(angle,Vector3.forward);
		}
	}
	
	void createRubyIcon()
	{
		// The ruby icon comes from the ruby item's icon prefab, 64 or 128 units by screen class.
		StuffData data = GS.resourceParser.getStuffData(Singleton<PortalRoomController>.GetSingleton().getRubyStuffId());
		GameObject prefab = data.getIconPrefab();
		GameObject icon = Utility.CreateObject(prefab);
		icon.transform.parent = transform;
		icon.transform.localScale = Vector3.one;
		icon.transform.localPosition = localPositionOfRubyIcon;
		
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
		// Responds only to taps on the ruby collider while no modal dialog is open; closing the
		// message box clears the modal flag.
		if( Utility.MCObjName(position) == rubyCollider.name ) 
		{			
			{
				if (!Utility.ExistModalDialog) {
					Utility.SetModalDialog ();
					
					//show dialog
					Singleton<CoroutineController>.GetSingleton().showMsgBox(new Vector3(0, 0, -40.0f), 
					                                                         Localizator.getText ("static_where_find_ruby"), delegate() {	
						//hide dialog	
						Utility.DisableModalDialog ();
					}, 1.0f / 1000.0f);
				}	
			}	
		}
	}
}
