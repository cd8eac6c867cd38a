/*
 * Lays out one bank product row: a coin icon for the money type, the amount, the price, and a buy
 * button that forwards to the product's buyItem. Every setup first calls ResetView.
 * UpdateForStockView then asks BankStockController which stock is live and adds a red frame for a
 * double-money stock or an offer badge, matched through offer_id, for a bonus stock.
 */
using UnityEngine;

public class BankViewv2 : MonoBehaviour
{
    public SpriteText forText;
    public SpriteText countText;
    public SpriteText priceText;

    private GameObject coinIcon;
    public UIButton buyButton;
    
    private InventoryObjectInfo.ConsumableMoneyType mMoneyType;
    private IStoreItem mBankProduct;
    public string offer_id;
    private int mCount;
    private float mPrice;

    private bool mIsStockProduct;
    
    //Red Stock Frame
    private GameObject mStockFrameInstance;
    /// <summary>
    /// CreateCoinsIcon overwrites this before placing the icon, so the -100 y only reaches the
    /// gizmo before the first setup.
    /// </summary>
    private Vector3 localPositionOfCoinView = new Vector3(-440, -100, -0.6f);
    
    /// <summary>
    /// Rightward shifts applied when an offer badge is shown: 80 for the coin icon, 30 for the
    /// count text and 15 for the for text.
    /// </summary>
    private float coinRightOffset = 80f;
    private float forTextOffset = 15f;
    private float countRightOffset = 30f;

    /// <summary>
    /// Text positions from before any shift; later resets restore them, so offer shifts do not add
    /// up across setups.
    /// </summary>
    private bool mTextPositionsSaved;
    private Vector3 mCountTextPosition;
    private Vector3 mForTextPosition;
    
    /// <summary>
    /// On HD screens, OnDrawGizmos replaces both of these with HD values.
    /// </summary>
    private Vector3 LOCAL_POSITION_OF_STOCK_FOR_TEXT = new Vector3(-23, -113, -0.2f);
    private Vector3 LOCAL_POSITION_OF_STOCK_RED_FRAME = new Vector3(-346, -106, 0);

    

    public Vector3 localOfferViewPosition = new Vector3(-78.0f, 4.5f, -0.2f);

    private void OnDrawGizmos() {

        if (DeviceManager.isScreenHD()) {
            LOCAL_POSITION_OF_STOCK_FOR_TEXT = new Vector3(23, 0, -0.2f);
            LOCAL_POSITION_OF_STOCK_RED_FRAME = new Vector3(-376, -106, 0);
        } 
        
        Gizmos.color = Color.red;
        Vector3 pos = transform.TransformPoint(localPositionOfCoinView );
        Gizmos.DrawSphere(pos, 5);

        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(localOfferViewPosition , 8);

        Gizmos.color = Color.blue;
        Vector3 stockFrame = transform.TransformPoint(LOCAL_POSITION_OF_STOCK_RED_FRAME);
        Gizmos.DrawSphere(stockFrame, 5);
    }

    private static bool mFirstTransaction = true;
    
    /// <summary>
    /// Clears the count, the icon, the stock frame and the buy handler. The price text is not restored
    /// here; the count and "for" text positions go back to those seen at the first reset.
    /// </summary>
    private void ResetView()
    {
        countText.Text = string.Empty;
        if (!mTextPositionsSaved)
        {
            mCountTextPosition = countText.transform.localPosition;
            mForTextPosition = forText.transform.localPosition;
            mTextPositionsSaved = true;
        }
        else
        {
            countText.transform.localPosition = mCountTextPosition;
            forText.transform.localPosition = mForTextPosition;
        }
        if (coinIcon)
        {
            Destroy(coinIcon);
            coinIcon = null;
        }
        
        if (mStockFrameInstance)
        {
            Destroy(mStockFrameInstance);
            mStockFrameInstance = null;
        }
        buyButton.SetValueChangedDelegate(null);

    }

    /// <summary>
    /// Never writes priceText and always passes false as the stock flag, so this path can add an
    /// offer badge but not the red frame. A null product leaves the row reset, with no buy handler.
    /// </summary>
    public void SetupView(IStoreItem pBankProduct)
    {
        ResetView();

        mBankProduct = pBankProduct;
        if (mBankProduct != null)
        {
            mCount = mBankProduct.getCount();
            mPrice = mBankProduct.getPrice();
            mMoneyType = mBankProduct.getProductType();
            
            CreateCoinsIcon();
            buyButton.SetValueChangedDelegate(OnBuyButton);
            
            countText.Text = mCount.ToString();
            
            mIsStockProduct = false;
            UpdateForStockView(mIsStockProduct);

            Debug.Log( "Setup " + pBankProduct.getProductName());
        }
    }

    /// <summary>
    /// Unlike the public overload, writes the price (4.5 shows as "$4.50") and can request the red
    /// frame.
    /// </summary>
    private void SetupView(int pCount, float pPrice, InventoryObjectInfo.ConsumableMoneyType pMoneyType, bool pIsStockProduct)
    {
        ResetView();

        mCount = pCount;
        mPrice = pPrice;
        mMoneyType = pMoneyType;
        
        CreateCoinsIcon();
        buyButton.SetValueChangedDelegate(OnBuyButton);
        
        countText.Text = mCount.ToString();
        priceText.Text = string.Format("${0:F2}", mPrice);

        mIsStockProduct = pIsStockProduct;
        UpdateForStockView(mIsStockProduct);
    }
    
    /// <summary>
    /// The red frame needs the stock flag, a valid action and the DoubleMoney type; it is doubled
    /// in scale on HD screens and moves the for text. The offer badge is checked independently of
    /// the flag.
    /// </summary>
    private void UpdateForStockView(bool isStock)
    {
        
        if (isStock && BankStockController.GetSingleton(false).IsActionValid() && BankStockController.GetSingleton().GetActiveStockType() == BankStockController.StockType.DoubleMoney) {
            Vector3 localPositionRedFrame = LOCAL_POSITION_OF_STOCK_RED_FRAME;
            GameObject redStockFramePrefabRes = Resources.Load("StockProductFrame", typeof(GameObject)) as GameObject;
            mStockFrameInstance = Instantiate(redStockFramePrefabRes) as GameObject;
            mStockFrameInstance.transform.parent = transform;
            mStockFrameInstance.transform.localPosition = localPositionRedFrame;
            if (DeviceManager.isScreenHD()) {
                mStockFrameInstance.transform.localScale = Vector3.one*2;
            }
            forText.transform.localPosition = LOCAL_POSITION_OF_STOCK_FOR_TEXT;
        } 
        
        BankStockController controller = BankStockController.GetSingleton();
        if (controller.IsActionValid() && controller.GetActiveStockType() == BankStockController.StockType.Bonus) {
            // Rows with no offer_id, or with an id that matches no offer in the bonus stock, stay
            // plain.
            if (!string.IsNullOrEmpty(offer_id)) {
                Offer offer = controller.getOffer(offer_id);
                if (offer != null) {
                    GameObject original = PrefabsHolder.GetOfferPrefab(offer.getOfferId());
                    GameObject ins = Instantiate(original) as GameObject;
                    ins.transform.parent = transform;
                    if (DeviceManager.isScreenHD()) {
                        ins.transform.localScale = Vector3.one*2;
                    } else {
                        ins.transform.localScale = Vector3.one;
                    }
                    ins.transform.localPosition = localOfferViewPosition ;
                    ins.GetComponent<BonusStockView>().initWithOffer(offer);
                    
                    // Example: the icon at x -440 moves to -360; the icon is recreated and the
                    // texts are restored on the next setup, so each setup starts unshifted.
                    coinIcon.transform.localPosition += (Vector3.right*coinRightOffset);
                        
                    countText.transform.localPosition += (Vector3.right * countRightOffset);
                    forText.transform.localPosition +=  (Vector3.right * forTextOffset);
                }
            }
        }
    }
    
    /// <summary>
    /// Only Money1 and Money2 map to a coin prefab; any other type leaves coinIcon null. The icon
    /// is sized 58 by 40, or 96 by 64 on HD screens.
    /// </summary>
    private void CreateCoinsIcon()
    {
        GameObject original = null;

        switch (mMoneyType)
        {
            case InventoryObjectInfo.ConsumableMoneyType.Money1:
                Utility.LoadPrefabIdNeeded(ref original, "Items/SilverCoins");
                break;
            case InventoryObjectInfo.ConsumableMoneyType.Money2:
                Utility.LoadPrefabIdNeeded(ref original, "Items/GoldCoins");
                break;
            default:
                break;
        }

        if (original)
        {
            coinIcon = Instantiate(original) as GameObject;
            coinIcon.transform.parent = transform;
            
            if (!DeviceManager.isScreenHD()) {
                localPositionOfCoinView = new Vector3(-440, 0, -0.6f);
                coinIcon.GetComponent<SpriteBase>().SetSize(58, 40);
            } else {
                localPositionOfCoinView = new Vector3(-440, 0, -0.6f);
                coinIcon.GetComponent<SpriteBase>().SetSize(96, 64);
            }
            
            coinIcon.transform.localPosition = localPositionOfCoinView;
        }
    }
    
    /// <summary>
    /// Ignored while a modal dialog is open or no player exists; the product bought is the one
    /// stored by the public SetupView.
    /// </summary>
    private void OnBuyButton(IUIObject btn)
    {
        if (!Utility.ExistModalDialog && (GS.Player != null))
        {
            if (SoundController.Instance)
            {
                SoundController.Instance.BuyItem();
            }

            if (mFirstTransaction)
            {
                mFirstTransaction = false;
            }
            
            mBankProduct.buyItem();
        }
    }
}
