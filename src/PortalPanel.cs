/*
 * Drives the portal-opening panel, a scene singleton holding one StuffView per required item.
 * show() animates the panel in, adds a dark backdrop once that finishes and calls
 * updatePortalPanelView, which enables Open Portal only when every view holds its item and
 * otherwise offers Buy All. onBuyAll prices the missing items and buys them in one gold purchase
 * after confirmation; onOpenPortal consumes the items, grants the ruby reward, completes quests,
 * unlocks a room and saves. close() animates out, then destroys the backdrop and the panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Framework;

[AddComponentMenu("FC/Portal/Portal Panel")]
public class PortalPanel : Singleton< PortalPanel >
{
	public StuffView[] stuffViews;
    public UIButton openPortalButton;
    public UIButton closeButton;
    public UIButton buyAllButton;

    private GameObject darkTexture;

	/// <summary>
	/// True when every view reports isValidStuff, meaning a count above zero; it stops at the first
	/// failing view, and an empty stuffViews array yields true.
	/// </summary>
	bool isValidStuffs()
	{
		bool result = true;
		foreach( var stuffView in stuffViews )
		{
			if( !stuffView.isValidStuff() )
			{
				result = false;
				break;
			}
		}
		
		return result;
	}
	
	public void show()
	{
		Utility.SetActiveDialogWithoutDark();
        // The backdrop is created in the transition callback, so it appears only after the
        // bring-in animation ends.
        GetComponent<UIPanel>().AddTempTransitionDelegate(
        delegate( UIPanelBase p, EZTransition t ) 
        {
            createDarkTexture();
		}
		);
        GetComponent<UIPanel>().StartTransition(  "Bring In Forward" );

		updatePortalPanelView();
		
		closeButton.SetValueChangedDelegate( onClose );
	}
	
	public void updatePortalPanelView()
	{
		// This runs again after each purchase, so each branch sets the button's visibility, label
		// alpha and enabled state itself: full alpha and enabled when valid, half alpha and
		// disabled otherwise.
		if( isValidStuffs() )
		{
			buyAllButton.gameObject.SetActiveRecursively( false );
            openPortalButton.controlIsEnabled = true;
            Color c = openPortalButton.spriteText.Color;
            openPortalButton.spriteText.SetColor( new Color( c.r, c.g, c.b, 1.0f ) );
			openPortalButton.SetValueChangedDelegate( onOpenPortal );
		}
		else
		{
			buyAllButton.gameObject.SetActiveRecursively( true );
			buyAllButton.SetValueChangedDelegate( onBuyAll );
            
            Color c = openPortalButton.spriteText.Color;
            openPortalButton.spriteText.SetColor( new Color( c.r, c.g, c.b, 0.5f ) );

            openPortalButton.controlIsEnabled = false;
		}
	}
	
	void createDarkTexture()
	{
        GameObject darkTexPrefab = PrefabsHolder.getDarkTexturePrefab();

        GameObject darkTexObj = (GameObject)Instantiate(darkTexPrefab);
        darkTexObj.transform.parent = transform;
        // Parented to the panel at local z 0.1, so it moves with the panel until close detaches
        // it.
        darkTexObj.transform.localPosition = new Vector3(0, 0, 0.1f );

        darkTexture = darkTexObj;
	}

	public void close()
	{
		// Detached first so the backdrop keeps its place while the panel plays its dismiss
		// animation; it is destroyed when that animation ends.
		if( darkTexture )
		{
			darkTexture.transform.parent = null;
		}
		Utility.DisableActiveDialogWithoutDark();
        GetComponent<UIPanel>().AddTempTransitionDelegate(
        delegate( UIPanelBase p, EZTransition t ) 
        {
			if( darkTexture )
			{
                Destroy(darkTexture);
			}
			Destroy( gameObject );
		}
		);
        GetComponent<UIPanel>().StartTransition(  "Dismiss Forward" );
	}

	void onOpenPortal( IUIObject btn )
	{
		Singleton<MapPortal>.GetSingleton().setPortalState( MapPortal.PortalState.opened );
		
		// Takes one of each item, matching isValidStuffs, which only asks for a count above zero.
		foreach( var stuffView in stuffViews )
		{
			PlayerStuffAPI.addItem( stuffView.stuffId, -1 );
		}
		
		PlayerStuffAPI.addItem( Singleton<PortalRoomController>.GetSingleton().getRubyStuffId (), Singleton<PortalRoomController>.GetSingleton().getEnterRubyCount() );
		
		PlayerQuestAPI.setOpenPortalQuestsToComplete();

        GameState.setLastUnlockedRoomId("r8");
        PlayerQuestAPI.setOpenRoomQuestsToComplete();
		
		LocalSaver.save();
		
		Singleton<CoroutineController>.GetSingleton().showOpenPortalCongrDialog( new Vector3( 0.0f, 0.0f, -40.0f ), 0.5f );
		
		close();

        Singleton<GS>.GetSingleton().SendStatisticInfo("unlock_room_r8");
	}

    void onBuyAll( IUIObject btn )
    {

        // Icons are loaded from Resources at Items/<stuffId> for display in the confirmation
        // dialog.
        List<StuffView> notValidStuffs = getNotValidStuffViewsList();

        List<GameObject> icons = new List<GameObject>();

        foreach (StuffView notValidStuff in notValidStuffs)
        {
            GameObject icon = (GameObject)Resources.Load("Items/" + notValidStuff.stuffId, typeof(GameObject));
            icons.Add(icon);
        }

        int totalPrice = getTotalStuffPrice(notValidStuffs);


        string allStuffsMsg = TextUtils.replaceVars(Localizator.getText("static_buy_all_stuffs"), "%count%", totalPrice.ToString());
        
        // On confirmation the gold is checked again; with enough gold, each missing count is
        // added, the game is saved, and the panel and every view are refreshed. Otherwise the bank
        // opens. Cancel has no handler.
        Action onYesDelegate = delegate
        {
            if (Game.getMonetaryManager().TotalGold >= totalPrice)
            {
                int[] spend = Game.getMonetaryManager().RemoveGold(totalPrice);
                if (StatisticController.Instance)
                {
                    StatisticController.Instance.PurchaseRequest("Not_available_stuffs", 0, totalPrice, spend);
                }
                foreach (StuffView notValidStuff in notValidStuffs)
                {
                    PlayerStuffAPI.addItem(notValidStuff.stuffId, notValidStuff.getNotAvailableStuffsCount());
                }

                LocalSaver.save();
                updatePortalPanelView();

                foreach (StuffView stuffView in stuffViews)
                {
                    stuffView.updateView();
                }

            }
            else
            {
                Singleton<BankController>.GetSingleton().ShowBank();
            }
        };

        ActionDialog.show(new Vector3(0, 0, -40), allStuffsMsg, icons, onYesDelegate, null);
    }

    List<StuffView>  getNotValidStuffViewsList()
    {
        List<StuffView> notValidStuffViews = new List<StuffView>();

        foreach( StuffView stuffView in stuffViews )
	    {
		    if( !stuffView.isValidStuff() )
		    {
			    notValidStuffViews.Add( stuffView );
		    }
	    }

        return notValidStuffViews;
    }

    int  getTotalStuffPrice( List<StuffView> notValidStuffs )
    {
        int totalPrice = 0;
        foreach( StuffView notValidStuff in notValidStuffs )
        {
            // Adds, for each view, the price of its product for the full needed count times the
            // missing count; for example, a price of 4 with 3 needed and 0 held adds 12.
            totalPrice += notValidStuff.getStuffProduct().getPrice() * notValidStuff.getNotAvailableStuffsCount();
        }
        return totalPrice;
    }
	
	void onClose( IUIObject btn )
	{
		close();
	}
}
