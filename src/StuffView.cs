/*
 * Shows one item needed to open the portal: its icon, its name, a held/needed count, and a buy
 * button when the player holds none. Start builds the icon instance and the view; updateView
 * refreshes the same parts on the existing icon, so it needs Start to have run first. onBuyItem
 * buys a single item for gold or silver after confirmation, then refreshes this view and the
 * portal panel if one exists. The remaining methods give PortalPanel the missing counts and bulk
 * products, with crypt counterparts.
 */
using UnityEngine;
using Framework;

[AddComponentMenu("FC/Portal/Portal View")]
public class StuffView : MonoBehaviour 
{
	public string stuffId;
	
	public UIButton buyStuffButton;
	public SpriteText stuffCountText;
	public SpriteText stuffNameText;
	
	GameObject stuffInstance = null;
	
	/// <summary>
	/// Any held count above zero counts as valid, even one below the needed count shown in the
	/// count text.
	/// </summary>
	public bool isValidStuff()
	{
		return PlayerStuffAPI.getItemCount( stuffId ) > 0;
	}
	

	// Use this for initialization
	void Start () 
	{
		// Holding the item hides the buy button and draws the icon opaque; holding none shows the
		// button with the single-item price and a faded icon.
		if( PlayerStuffAPI.getItemCount( stuffId ) > 0 )
		{
            buyStuffButton.gameObject.SetActiveRecursively(false);
			createStuffView( true );
		}
		else
		{
            buyStuffButton.gameObject.SetActiveRecursively(true);
			buyStuffButton.SetValueChangedDelegate( onBuyItem );
			StuffProduct stuffProduct = GS.resourceParser.getStuffProduct( stuffId, 1 );
			buyStuffButton.Text = stuffProduct.getPrice().ToString();

			createStuffView( false );
        }
		
        setCountText();
		stuffNameText.Text = GS.resourceParser.getStuffData( stuffId ).getName();
	}
	
	public void updateView()
	{
        if (PlayerStuffAPI.getItemCount(stuffId) > 0)
        {
            buyStuffButton.gameObject.SetActiveRecursively(false);
            updateStuffView(true);
        }
        else
        {
            buyStuffButton.gameObject.SetActiveRecursively(true);
            buyStuffButton.SetValueChangedDelegate(onBuyItem);
            StuffProduct stuffProduct = GS.resourceParser.getStuffProduct(stuffId, 1);
            buyStuffButton.Text = stuffProduct.getPrice().ToString();

            updateStuffView(false);
        }

        setCountText();
        stuffNameText.Text = GS.resourceParser.getStuffData(stuffId).getName();
	}
	
	void setCountText()
	{
		int count = PlayerStuffAPI.getItemCount( stuffId );
		int necessaryCount = GamePlay.getNeededStuffCountToOpenPortal( stuffId );
		
		string colorTag = string.Empty;
		string blackColor = "[#000000]";
		
		// The count is red while below the requirement, then the separator and needed count return
		// to black; for example, 1 held of 3 gives [#FF0000]1[#000000]/3.
		if( count < necessaryCount )
		{
			colorTag = "[#FF0000]";
		}
		else
		{
			colorTag = blackColor;
		}
		
		string text = colorTag + count.ToString() + blackColor + "/" + necessaryCount.ToString();
		stuffCountText.Text = text;
	}
	
	/// <summary>
	/// Tints the icon's _Color grey, with alpha 1 when held and 0.6 when not; stuffInstance must
	/// already exist.
	/// </summary>
	void updateStuffView( bool has )
	{
        if (has)
        {
            stuffInstance.renderer.material.SetColor("_Color", new Color(0.59f, 0.59f, 0.59f, 1.0f));
        }
        else
        {
            stuffInstance.renderer.material.SetColor("_Color", new Color(0.59f, 0.59f, 0.59f, 0.6f));
        }
	}
	
	void createStuffView( bool has )
	{
        StuffData stuffData = GS.resourceParser.getStuffData(stuffId);
	
		GameObject icon = stuffData.getIconPrefab();
		// The instance is parented to this view at local z -0.2 and kept as stuffInstance so that
		// updateView can retint it later.
		stuffInstance = (GameObject) Instantiate( icon );
		stuffInstance.transform.parent = transform;
		stuffInstance.transform.localPosition = new Vector3( 0.0f, 0.0f, -0.2f );
		stuffInstance.transform.localScale = Vector3.one;

        updateStuffView( has );
        stuffInstance.GetComponent<SpriteBase>().setMaxSize( 170.0f );
    }
	
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere( transform.position, 3.0f );
	}
	
	void onBuyItem( IUIObject btn )
	{
		StuffData stuffData = GS.resourceParser.getStuffData( stuffId );
	
		GameObject icon = stuffData.getIconPrefab();
		GameObject iconInstance = Utility.CreateObject( icon );
        iconInstance.GetComponent<SpriteBase>().setMaxSize(170);
		
		Utility.ShowUniversalDialog( 
			string.Empty,
			Localizator.getText( "BuyAgree" ), 
			iconInstance, 
			delegate
			{
				// The product is looked up on confirmation, and its money type picks the gold or
				// silver path; any other type does nothing. Each path checks the balance, adds one
				// item, removes the price, reports the purchase, refreshes and saves; a short
				// balance opens the bank instead.
				StuffProduct stuffProduct = GS.resourceParser.getStuffProfuctForIdAndCount( stuffData.getId(), 1 );

				if( stuffProduct.getMoneyType() == ProductMoneyType.gold )
				{
					if( Game.getMonetaryManager().TotalGold >= stuffProduct.getPrice() )
					{
						PlayerStuffAPI.addItem( stuffData.getId(), 1);
						int[] spend = Game.getMonetaryManager().RemoveGold( stuffProduct.getPrice() );
                        if (StatisticController.Instance)
                        {
                            StatisticController.Instance.PurchaseRequest(stuffData.getId(), 0, stuffProduct.getPrice(), spend);
                        }
						updateView();
						// The store's stuff page has no portal panel behind it.
						if (Singleton<PortalPanel>.GetSingleton()) Singleton<PortalPanel>.GetSingleton().updatePortalPanelView();
						LocalSaver.save();
					}
					else
					{
						Singleton<BankController>.GetSingleton().ShowBank();
					}
				}
				else if( stuffProduct.getMoneyType() == ProductMoneyType.silver )
				{
					if( Game.getMonetaryManager().TotalSilver >= stuffProduct.getPrice() )
					{
						PlayerStuffAPI.addItem( stuffData.getId(), 1);
						int[] spend = Game.getMonetaryManager().RemoveSilver( stuffProduct.getPrice() );
                        if (StatisticController.Instance)
                        {
                            // Silver purchases report the price in the second argument and 0 for
                            // gold, the reverse of the gold branch.
                            StatisticController.Instance.PurchaseRequest(stuffData.getId(), stuffProduct.getPrice(), 0, spend);
                        }
						updateView();
						// The store's stuff page has no portal panel behind it.
						if (Singleton<PortalPanel>.GetSingleton()) Singleton<PortalPanel>.GetSingleton().updatePortalPanelView();
						LocalSaver.save();
					}
					else
					{
						Singleton<BankController>.GetSingleton().ShowBank();
					}
				}
			},
			delegate
			{
			}
		);
	}


    /// <summary>
    /// Needed minus held; this is negative when the player holds more than needed, for example 2
    /// needed and 3 held gives -1.
    /// </summary>
    public int getNotAvailableStuffsCount()
    {
	    return GamePlay.getNeededStuffCountToOpenPortal( stuffId ) - PlayerStuffAPI.getItemCount( stuffId ); 
    }

    /// <summary>
    /// Product for the full needed count, whose price PortalPanel multiplies by the missing count.
    /// </summary>
    public StuffProduct getStuffProduct()
    {
        return GS.resourceParser.getStuffProduct( stuffId, GamePlay.getNeededStuffCountToOpenPortal( stuffId ) );
    }

    /// <summary>
    /// Same as getNotAvailableStuffsCount, but measured against the crypt requirement.
    /// </summary>
    public int getNotAvailableStuffsCountCript()
    {
        return GamePlay.getNeededStuffCountToOpenCript(stuffId) - PlayerStuffAPI.getItemCount(stuffId);
    }

    public StuffProduct getStuffProductCript()
    {
        return GS.resourceParser.getStuffProduct(stuffId, GamePlay.getNeededStuffCountToOpenCript(stuffId));
    }
}
