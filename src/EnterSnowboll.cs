/*
 * Runs the entry dialog for a room that costs snowballs to enter. show() starts the panel's
 * bring-in transition and has init fill the labels, reward list, scroll arrows, cost text and
 * icons from the SnowballEnter singleton. The search button is wired either straight to onSearch
 * or to onBuyAndSearch, which buys the balls first and then calls onSearch. onSearch spends the
 * balls, saves and closes with a level load. close() detaches the dark backdrop and, once the
 * dismiss transition ends, either loads the level or destroys the dialog. scrollPos is shared by
 * the next/prev callbacks and Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIPanel))]
public class EnterSnowboll : MonoBehaviour 
{
    #region Variables

    //Label
    public SpriteText roomNameText;
    public SpriteText roomDescriptionText;
    public SpriteText playerRoomLevelText;

    //ProgersBar
    public UIProgressBar playerRoomProgressBar;

    //Label
    public SpriteText rewardRoomExpCountText;
    public SpriteText rewardRoomSilverCountText;
 
    //ItemList
    public UIScrollList rewardRoomItemsList;

    //Desctption
    public UIScrollList descriptionScroll;

    //Button
    public UIButton closeButtonSmall;
    public UIButton closeButtonLarge;

    //Label
    public SpriteText reqDialogText;
    public SpriteText reqYouHaveOrNotText;
    public SpriteText reqCountText;
 
    //Button
    public UIButton searchButton;

    public Vector3 localPositionOfRoomIcon;
    public Vector3 localPositionOfClockIcon;

    //mode
    public SpriteText roomModeText; 

    public Collider ClockCollider;


    public UIButton nextButton;

    public UIButton prevButton;
	
	public UIButton	upButton;
	public UIButton	downButton;

    /// <summary>
    /// Scroll position of the reward list, from 0 to 1. Next and prev move it in steps of 0.2 and
    /// clamp it, so five presses take it from 0 to 1.
    /// </summary>
    private float scrollPos = 0.0f;

    /// <summary>
    /// Scroll position of the description list, kept the same way as scrollPos but driven by the up
    /// and down buttons.
    /// </summary>
    private float descriptionScrollPos = 0.0f;

    /// <summary>
    /// Backdrop instance, created only after the bring-in transition finishes and parented to this
    /// dialog.
    /// </summary>
    private GameObject darkTexture = null;
    /// <summary>
    /// Stays false until the first Update after show, which re-applies the reward list scroll once.
    /// </summary>
    private bool flag = false;

    #endregion
    
    #region Public Methods

    /// <summary>
    /// Marks a dialog active without the shared dark overlay. This dialog's own backdrop is added
    /// only when the bring-in transition completes, while init runs right away and fills the
    /// widgets during the animation.
    /// </summary>
    public void show( string RoomiId)
    {
        flag = false;

        Utility.SetActiveDialogWithoutDark();

        UIPanel panel = GetComponent<UIPanel>();
        // A temporary delegate runs once, when this transition ends.
        panel.AddTempTransitionDelegate(
            delegate(UIPanelBase p, EZTransition t)
            {
                createDarkTexture();
            });
        panel.StartTransition("Bring In Forward");

        init(RoomiId);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// When ploadRoom is true, the level load starts after the dismiss transition. Only the false
    /// branch destroys this object here.
    /// </summary>
    private void close(bool ploadRoom)
    {
        Utility.DisableActiveDialogWithoutDark();
        
        UIPanel panel = GetComponent<UIPanel>();

        // Unparenting keeps the backdrop in place while the panel animates out. It is destroyed
        // when the transition ends.
        if (darkTexture)
            darkTexture.transform.parent = null;

        panel.AddTempTransitionDelegate(
        delegate(UIPanelBase p, EZTransition t)
        {
            destroyDarkTexture();

            if (ploadRoom)
                loadRoom();
            else
            {
                Destroy(gameObject);
            }
        });
        panel.StartTransition("Dismiss Forward");
    }
    private void createDarkTexture()
    {
        // If the prefab holder returns nothing, no backdrop is made and darkTexture stays null.
        GameObject darkTextureGo = PrefabsHolder.getDarkTexturePrefab();

        if (darkTextureGo)
        {
            darkTexture = (GameObject)Instantiate(darkTextureGo);
            darkTexture.transform.parent = transform;
            // A local z of 0.2 sets the backdrop's depth relative to the panel's widgets.
            darkTexture.transform.localPosition = new Vector3(0.0f, 0.0f, 0.2f);
        }
    }
    private void destroyDarkTexture()
    {
        if (darkTexture)
            Destroy(darkTexture);
    }
    private void init(string RoomiId)
    {
        // All room data is read from the SnowballEnter singleton. The string argument is not used
        // here.
        EnterWindowInfo roomInfo = Singleton<SnowballEnter>.GetSingleton().getRoomInfo();

        roomNameText.Text = roomInfo.XmlDescription.getNameLoc();
        roomDescriptionText.Text = roomInfo.XmlDescription.getDescriptionLoc();
        playerRoomLevelText.Text = roomInfo.getRoomLevelLoc();
        playerRoomProgressBar.Value = roomInfo.PlayerRoomProgress;
        rewardRoomExpCountText.Text = roomInfo.ResultExpValue.ToString();
        rewardRoomSilverCountText.Text = roomInfo.ResultMoneyValue.ToString();

        // The reward items and all four arrow buttons get set up only when the room has a
        // findable-object list. With null, none of them are wired here.
        if (roomInfo.YouCanFindObjects != null)
        {

            foreach (InventoryObjectInfo item in roomInfo.YouCanFindObjects)
            {
                // Each item's prefab is loaded by its PrefabId. Items whose prefab cannot be found
                // are skipped without notice.
                GameObject itemPref =
                    (GameObject) Resources.Load("CollectionItems/EntryWindowItems/" + item.PrefabId, typeof (GameObject));
                if (itemPref)
                {
                    IUIListObject createdItem = rewardRoomItemsList.CreateItem(itemPref);
                    createdItem.Data = item;
                    createdItem.SetSize(128.0f, 128.0f);
                    rewardRoomItemsList.PositionItems();
                }
            }
            // Returns the list to its start after all items are added.
            rewardRoomItemsList.ScrollListTo(0.0f);
            rewardRoomItemsList.RepositionItems();

            // The next and prev arrows are wired only if at least one item was created.
            if (rewardRoomItemsList && rewardRoomItemsList.Count > 0)
            {
                nextButton.SetValueChangedDelegate(
                    (IUIObject nb) =>
                    {
                        // For example, from 0.8 one press gives 1.0; a further press gives 1.2,
                        // which is clamped back to 1.
                        scrollPos += 0.2f;
                        if (scrollPos > 1f)
                        {
                            scrollPos = 1f;
                        }

                        rewardRoomItemsList.ScrollListTo(scrollPos);
                        rewardRoomItemsList.RepositionItems();
                    });

                prevButton.SetValueChangedDelegate(
                    (IUIObject pv) =>
                    {
                        scrollPos -= 0.2f;
                        if (scrollPos < 0f)
                        {
                            scrollPos = 0f;
                        }

                        rewardRoomItemsList.ScrollListTo(scrollPos);
                        rewardRoomItemsList.RepositionItems();
                    });
            }
            // The description arrows depend only on descriptionScroll being assigned, but they
            // still sit inside the findable-object null check.
            if (descriptionScroll)
            {
                upButton.SetValueChangedDelegate(
                    (IUIObject ub) =>
                    {
                        // Up moves toward 0, the top of the description. Down moves toward 1.
                        descriptionScrollPos -= 0.2f;
                        if (descriptionScrollPos < 0f)
                        {
                            descriptionScrollPos = 0f;
                        }

                        descriptionScroll.ScrollListTo(descriptionScrollPos);
                        descriptionScroll.RepositionItems();
                    });

                downButton.SetValueChangedDelegate(
                    (IUIObject db) =>
                    {
                        descriptionScrollPos += 0.2f;
                        if (descriptionScrollPos > 1f)
                        {
                            descriptionScrollPos = 1f;
                        }

                        descriptionScroll.ScrollListTo(descriptionScrollPos);
                        descriptionScroll.RepositionItems();
                    });
            }
        }

		
		// The localized requirement sentence gets %count% replaced with the number of balls needed
		// to enter.
		string text = Localizator.getText("NY_room_req_text");
		text = TextUtils.replaceVars(text, "%count%", Singleton<SnowballEnter>.GetSingleton().getEnterBallCount().ToString());
		reqDialogText.Text = text;
        // Shows held/needed, for example "3/5".
        reqCountText.Text = PlayerStuffAPI.getItemCount(Singleton<SnowballEnter>.GetSingleton().getBallStuffId()) + "/" +   Singleton<SnowballEnter>.GetSingleton().getEnterBallCount();
		
		// For example, holding 3 of 5 takes the buy-and-search path; holding exactly 5 or more
		// allows a direct search.
		if( PlayerStuffAPI.getItemCount(Singleton<SnowballEnter>.GetSingleton().getBallStuffId()) >=  Singleton<SnowballEnter>.GetSingleton().getEnterBallCount() )
		{
			reqYouHaveOrNotText.Text = Localizator.getText("NY_req_you_have");
			
			searchButton.SetValueChangedDelegate(onSearch);
			searchButton.Text = Localizator.getText("NY_search_btn_text");
		} else {
		
			reqYouHaveOrNotText.Text = Localizator.getText("NY_req_you_dont_have");
			
			searchButton.SetValueChangedDelegate(onBuyAndSearch);
			searchButton.Text = Localizator.getText("NY_buy_and_search_btn_text");
		}

        createRoomIcon();
        createClockIcon();

        closeButtonLarge.SetValueChangedDelegate(onClose);
        closeButtonSmall.SetValueChangedDelegate(onClose);
        
       roomModeText.Text = TextUtils.getTimeModeStringLoc(Singleton<SnowballEnter>.GetSingleton().getRoomInfo().RoomTimeMode);
        
       // The tap handler only reacts to touches on the clock collider.
       this.SetTapAction(onTouch);
    }

    /// <summary>
    /// On the first frame after show, steps scrollPos back by 0.2 (clamped at 0), re-applies the
    /// scroll, and sets flag so later frames do nothing.
    /// </summary>
    void Update()
 	{
 		if(!flag) 
        {
            scrollPos -= 0.2f;
            if (scrollPos < 0f)
            {
                scrollPos = 0f;
            }

            rewardRoomItemsList.ScrollListTo(scrollPos);
            rewardRoomItemsList.RepositionItems();
            flag = true;

        }
 	}
    private void onClose(IUIObject btn)
    {
        close(false);
    }

	/// <summary>
	/// setState records the room before anything is spent. Then the entry count is removed by
	/// adding a negative amount, progress is saved, and close(true) schedules the level load. The
	/// statistic is sent in the same call, since close only starts the transition.
	/// </summary>
	private void onSearch( IUIObject btn )
	{
        setState();
		
		int enterBallCount = Singleton<SnowballEnter>.GetSingleton().getEnterBallCount();
		
		PlayerStuffAPI.addItem( Singleton<SnowballEnter>.GetSingleton().getBallStuffId(), -enterBallCount );
		LocalSaver.save();
	
        close(true);
		
		Singleton<GS>.GetSingleton().SendStatisticInfo("search_room_r19");
	}
	
	/// <summary>
	/// Shows a confirmation with the ball icon and the price of getBuyBallCount balls. On confirm,
	/// the product's currency is charged, the bought balls are added and saved, and onSearch then
	/// deducts the entry cost. For example, holding 2 with a buy count of 5 and an entry cost of 3
	/// leaves 4. Cancel does nothing.
	/// </summary>
	private void onBuyAndSearch( IUIObject btn )
	{
        Framework.StuffData data = GS.resourceParser.getStuffData(Singleton<SnowballEnter>.GetSingleton().getBallStuffId());
        GameObject itemPref = Instantiate(data.getIconPrefab()) as GameObject;

        itemPref.GetComponent<SpriteBase>().SetSize(128.0f, 128.0f);
		
		int enterBallCount = Singleton<SnowballEnter>.GetSingleton().getEnterBallCount();
		int buyCount = Singleton<SnowballEnter>.GetSingleton().getBuyBallCount();
		
		Framework.StuffProduct product = GS.resourceParser.getStuffProfuctForIdAndCount( data.getId(), buyCount );
		int totalPrice = product.getPrice();

		Utility.ShowUniversalDialog( string.Empty, getRequestText(buyCount, data.getName(), totalPrice), itemPref,
                () =>
                {
					// If funds are short, the bank opens and nothing is bought. A product that is
					// neither gold nor silver makes confirm do nothing.
					if( product.isGold() ){
                    	if (Game.getMonetaryManager().TotalGold >= totalPrice)
                    	{
							
                        	Game.getMonetaryManager().RemoveGold(totalPrice);
                        	
                        	PlayerStuffAPI.addItem( data.getId(), buyCount );
                        	LocalSaver.save();
						
                        	// onSearch does not use its button argument, so null is passed.
                        	onSearch(null);
                    	}
                    	else
                    	{
							Singleton<BankController>.GetSingleton().ShowBank();
                    	}
					} else {
						if( product.isSilver() ){
							if (Game.getMonetaryManager().TotalSilver >= totalPrice)
		                    {
		
		                        Game.getMonetaryManager().RemoveSilver(totalPrice);
		                        
		                        PlayerStuffAPI.addItem( data.getId(), buyCount );
		                        LocalSaver.save();
		
		                        onSearch(null);
		                    }
		                    else
		                    {
								Singleton<BankController>.GetSingleton().ShowBank();
		                    }
						}
					}

                },
                () =>
                {
                    
                }
            );
	}
	
#region Room Loader
	
	private void loadRoom()
	{
		// The scene name is picked by screen type.
		loadRoomOnDevice("NorthPole", "NorthPoleHD");
	}
	
    private void loadRoomOnDevice(string iphoneLevel, string ipadLevel)
    {
        if (!DeviceManager.isScreenHD())
        {
			// The coroutine runs on the GUIController singleton, so the load does not depend on
			// this dialog staying alive.
			Singleton<GUIController>.GetSingleton().StartCoroutine(loadLevelCor(iphoneLevel));
        }
        else
		{
			Singleton<GUIController>.GetSingleton().StartCoroutine(loadLevelCor(ipadLevel));
		}        
    }
	
    /// <summary>
    /// Shows the wait texture, waits 2 seconds, then loads the scene.
    /// </summary>
    private IEnumerator loadLevelCor(string level)
    {
        Utility.CreateWaitTexture();
        yield return new WaitForSeconds(2.0f);

        Application.LoadLevel(level);
    }
    /// <summary>
    /// Releases the current monsters if a generator exists. It then stores the room info globally
    /// with IsMatch3 set to false, for use after the scene load.
    /// </summary>
    private void setState()
    {
        if (MonsterGenerator.Instance)
        {
            MonsterGenerator.Instance.ReleaseMonsters();
        }

        GS.currentEnterWindowInfo = Singleton<SnowballEnter>.GetSingleton().getRoomInfo();
        GS.currentEnterWindowInfo.IsMatch3 = false;
    }
	
	/// <summary>
	/// A count of exactly 1 uses the single-item template; any other count uses the count template.
	/// Both get %count%, %item% and %price% filled in.
	/// </summary>
	private string getRequestText(int count, string itemName, int price)
	{
		Dictionary<string, string> dicts = new Dictionary<string, string>();
		dicts.Add("%count%", count.ToString());
		dicts.Add("%item%", itemName);
		dicts.Add("%price%", price.ToString());
		
		if(count == 1){
			string txt = Localizator.getText("cript_buy_single_request");
        	return TextUtils.replaceVars(txt, dicts);
		}
		
		string txt_count = Localizator.getText("cript_buy_count_request");
        return TextUtils.replaceVars(txt_count, dicts);
	}

#endregion
    /// <summary>
    /// Editor-only markers: red at the room icon's position and green at the clock icon's position.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.TransformPoint(localPositionOfRoomIcon), 3);

        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.TransformPoint(localPositionOfClockIcon), 3);
    }

    /// <summary>
    /// Any room id not listed leaves iconPrefab null, and no icon is placed. zRotation is 0, so the
    /// rotation is always identity.
    /// </summary>
    private void createRoomIcon()
    {
        float zRotation = 0;

        GameObject iconPrefab = null;
        
		switch (Singleton<SnowballEnter>.GetSingleton().roomId)
		{
			case "r1":
                iconPrefab = Utility.CreateObject("RoomIcons/R1Icon_HD");
                break;
			case "r2":
                iconPrefab = Utility.CreateObject("RoomIcons/R2Icon_HD");
                break;
			case "r3":
                iconPrefab = Utility.CreateObject("RoomIcons/R3Icon_HD");
                break;
			case "r4":
                iconPrefab = Utility.CreateObject("RoomIcons/R4Icon_HD");
                break;
			case "r5":
                iconPrefab = Utility.CreateObject("RoomIcons/R5Icon_HD");
                break;
			case "r6":
                iconPrefab = Utility.CreateObject("RoomIcons/R6Icon_HD");
                break;
			case "r7":
                iconPrefab = Utility.CreateObject("RoomIcons/R7Icon_HD");
                break;
			case "r8":
                iconPrefab = Utility.CreateObject("RoomIcons/R8Icon_HD");
                break;
			case "r9":
                iconPrefab = Utility.CreateObject("RoomIcons/R9Icon_HD");
                break;
			case "r19":
                iconPrefab = Utility.CreateObject("RoomIcons/R19Icon_HD");
                break;

        }

        if (iconPrefab)
        {
            iconPrefab.transform.parent = gameObject.transform;
            iconPrefab.transform.localScale = Vector3.one;
            iconPrefab.transform.localPosition = localPositionOfRoomIcon;
            iconPrefab.transform.localRotation = Quaternion.AngleAxis(zRotation, Vector3.forward);
        }
    }


    /// <summary>
    /// Places the ball item's icon at localPositionOfClockIcon, sized 128 by 128 like the reward
    /// items.
    /// </summary>
    private void createClockIcon()
    {
        Framework.StuffData data = GS.resourceParser.getStuffData(Singleton<SnowballEnter>.GetSingleton().getBallStuffId());
        GameObject iconPrefab = data.getIconPrefab();

        GameObject itemPref = Utility.CreateObject(iconPrefab); 

        itemPref.transform.parent = gameObject.transform;
        itemPref.transform.localScale = Vector3.one;
        itemPref.transform.localPosition = localPositionOfClockIcon;
        itemPref.GetComponent<SpriteBase>().SetSize(128.0f, 128.0f);
    }

    /// <summary>
    /// Reacts only when the tapped object's name matches ClockCollider and no modal is open. The
    /// modal flag is set before the message box opens and cleared in its callback.
    /// </summary>
    private void onTouch(Vector2 position)
    {
        if (Utility.MCObjName(position) == ClockCollider.name && !Utility.ExistModalDialog)
        {
            Utility.SetModalDialog();
            Singleton<CoroutineController>.GetSingleton().showMsgBox(new Vector3(0.0f, 0.0f, -40.0f),
				Localizator.getText("static_where_find_clock"),
                delegate ()
                {
                    Utility.DisableModalDialog();
                },
                0.001f
            );
        }
    }

    #endregion
}
