/*
 * Runs the bank window. On enable it shows the player's silver and gold totals and keeps them
 * current through change handlers. It also adds an optional stock view and wires the close button
 * and two free-gold offer buttons. SetupBank, called from BankController's transition delegate,
 * binds five fixed store items to the bank views. The panel registers itself with
 * CommerceController as the receiver for both offer providers and credits gold through its two
 * add-money callbacks. Closing asks BankController to hide the bank and destroys this object after
 * the dismiss transition.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
[AddComponentMenu("FC/Windows/BankPanel")]
public class BankPanel : MonoBehaviour, INativeXMonetization, ISuperSonicMonetization
{
    public UIButton closeButton;
    public UIButton NativeXButton;
    public UIButton SuperSonicButton;
    public SpriteText playerSilverCount;
    public SpriteText playerGoldCount;
    public BankViewv2[] mBankViews;
    /// <summary>
    /// Local offset of the stock view under this panel, and the spot OnDrawGizmos marks. It is not
    /// changed for HD screens, where only the view's scale doubles.
    /// </summary>
    public Vector3 mLocalStockBankViewPosition = new Vector3(-300.7f, 180, -0.2f);

    private int offsersSelector = 0;
    
    void OnEnable()
    {
        Debug.Log("On enable bank controller");
        closeButton.SetValueChangedDelegate(OnCloseButton);
        playerSilverCount.Text = Game.getMonetaryManager().TotalSilver.ToString();
        playerGoldCount.Text = Game.getMonetaryManager().TotalGold.ToString();
        // The handlers pass the old, new and changed amounts; the labels show only the new total.
        this.GetComponent<PlayerSilverChangedHandler>().RegisterAction((int os, int ns, int sa) => playerSilverCount.Text = ns.ToString());
        this.GetComponent<PlayerGoldChangedHandler>().RegisterAction((int og, int ng, int ag) => playerGoldCount.Text = ng.ToString());
        SetupStockView();
        SetupFreeButton();
    }

   


    #region Setup buttons for nativeX and superSonic.

    /// <summary>
    /// Registers this panel for both providers before wiring the buttons, and requests the fetch
    /// last.
    /// </summary>
    private void SetupFreeButton()
    {
        //nativeX

        CommerceController.getInstance().setNativeXMonetization(this);
        NativeXButton.SetValueChangedDelegate(OnNativeX);

        //superSonic
        CommerceController.getInstance().setSuperSonicMonetization(this);
        SuperSonicButton.SetValueChangedDelegate(OnSuperSonic);

        CommerceController.getInstance().fetchNativeX();
    }

    void OnNativeX(IUIObject btn)
    {
        NativeXController.getInstance().ShowBanner(NativeXAdPlacement.MAINMENU);
    }

    /// <summary>
    /// Interface callback that credits the given gold, passing true as AddGold's second argument;
    /// addMoneySuperSonic does the same.
    /// </summary>
    public void addMoneyNativeX(int gold)
    {
        GS.Player.getMonetaryManager().AddGold(gold, true);
    }

    void OnSuperSonic(IUIObject btn)
    {
        // A store matching either of the two listed names gets the reward video; every other store
        // gets the offer wall.
        if (DeviceManager.getCurrentStore() == "AMAZON" 
            || DeviceManager.getCurrentStore() == "NOOK")
        {
            SuperSonicController.getInstance().ShowRewardVideo();
        }
        else
        {
            SuperSonicController.getInstance().ShowOfferWall();
        }
    }

    public void addMoneySuperSonic(int gold)
    {
        GS.Player.getMonetaryManager().AddGold(gold, true);
    }

    #endregion




    /// <summary>
    /// Requires at least five entries in mBankViews. Index 0 gets the silver item, and indexes 1 to
    /// 4 get the gold ids in the order 35, 80, 500, 1200.
    /// </summary>
    public void SetupBank()
    {
        mBankViews[0].SetupView(StoreController.getInstance().getBankItem("silver10000"));
        mBankViews[1].SetupView(StoreController.getInstance().getBankItem("gold_35"));
        mBankViews[2].SetupView(StoreController.getInstance().getBankItem("gold_80"));
        mBankViews[3].SetupView(StoreController.getInstance().getBankItem("gold_500"));
        mBankViews[4].SetupView(StoreController.getInstance().getBankItem("gold_1200"));
    }

    void SetupStockView()
    {
        // The stock view is added only while BankStockController reports a valid action.
        // GetSingleton(false) is used without a check, so that controller is expected to exist.
        if (Singleton<BankStockController>.GetSingleton(false).IsActionValid())
        {
            GameObject prefab = null;
            // prefab starts as null on each call, so LoadPrefabIfNeeded is always handed an empty
            // reference to fill.
            U.LoadPrefabIfNeeded(ref prefab, "StockBankView");
            GameObject go = (GameObject)Instantiate(prefab);
            go.GetComponent<StockBankView>().SetupView();
            go.transform.parent = transform;
            if (DeviceManager.isScreenHD())
                go.transform.localScale = Vector3.one * 2;
            go.transform.localPosition = mLocalStockBankViewPosition;
        }
    }

    void OnCloseButton(IUIObject obj)
    {
        if (!Utility.ExistModalDialog)
        {
            // HideBank starts the dismiss transition, and the delegate added next destroys this
            // panel when that transition calls back. In tutorial mode the close also sends
            // statistic "21" and moves the tutorial stage on.
            Singleton<BankController>.GetSingleton(false).HideBank();
            this.GetComponent<UIPanel>().AddTempTransitionDelegate((p, t) =>
            {
                Destroy(gameObject);
            });
            if (TutorialController.TutorialEnabled())
            {
                Singleton<GS>.GetSingleton().SendStatisticTuturial("21");
                Singleton<TutorialController>.GetSingleton().SetStage(TutorialStages.SHOW_TUTORIAL13_WINDOW);
            }
        }
    }

	/// <summary>
	/// Editor aid that draws a green sphere of radius 5 at the stock view's world position.
	/// </summary>
	void  OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Vector3 p = transform.TransformPoint(mLocalStockBankViewPosition);
		Gizmos.DrawSphere(p, 5);
	}
}
