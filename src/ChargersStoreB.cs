/*
 * Shows one charger (the B item of a ChargersCollections entry) with its icon, name, owned/needed
 * count and a buy button priced for one unit. Initialize resets the view, creates the icon, reads
 * the stuff data and product, writes the count text, and then creates or refreshes the buy button.
 * Pressing the button calls RemoveMoney, which charges gold or silver depending on the product,
 * adds one item, reports statistics, saves, and calls Initialize again so the count and the button
 * state are redrawn. If the balance is too low, the bank is shown instead.
 */
using UnityEngine;
using Framework;
public class ChargersStoreB : MonoBehaviour
{
    public GameObject chargerStoreIcon;
    public SpriteText chargerName;
    public SpriteText chargerCount;

    GameObject view;
    ChargersCollections chargerInfo;

    private StuffData data;
    private StuffProduct product;

    /// <summary>
    /// Needed minus owned. A value of zero or below means the requirement is met and the button is
    /// disabled.
    /// </summary>
    int needBuyChargers;

    string charger;

    /// <summary>
    /// Price of a single unit from product.getPrice(); it is not multiplied by needBuyChargers.
    /// </summary>
    private int needRemoveMoney;

    UIButton buyButton;
    /// <summary>
    /// The button prefab and its instance are kept across Initialize calls, so the button is built
    /// once and only restyled afterward.
    /// </summary>
    GameObject prefab;
    GameObject instance;

    /// <summary>
    /// Offset used on non-HD screens. It is overwritten with the HD offset when the button is first
    /// built on an HD screen.
    /// </summary>
    Vector3 localPositionOfButton = new Vector3(0f,-125f,-0.2f);

    public GameObject getViewObject()
    {
        return view;
    }

    void OnBuyButton(IUIObject btn)
    {
        RemoveMoney();
    }

    /// <summary>
    /// Clears chargerInfo and destroys the icon, but keeps the buy button instance.
    /// </summary>
    public void Reset()
    {
        chargerInfo = null;
        if (view)
        {
            GameObject.Destroy(view);
            view = null;
        }
        chargerCount.Text = string.Empty;
    }

    public void Initialize(ChargersCollections chargersCollectionsInfo)
    {
        // Reset runs first so the previous icon is destroyed before GetView creates a new one.
        Reset();

        chargerInfo = chargersCollectionsInfo;
        view = GetView();
        
        data = GS.resourceParser.getStuffData(chargerInfo.ChargersB);
        // The product is fetched with 1 as its second argument, matching the single item each
        // purchase adds.
        product = GS.resourceParser.getStuffProduct(chargerInfo.ChargersB, 1);
        
        charger = chargerInfo.ChargersB;
        int itemCount = PlayerStuffAPI.getItemCount(charger);
        int needItemCount = chargerInfo.NeedChargersB;
        string sss = itemCount+"/"+needItemCount;
        chargerCount.Text = sss;
        // Example: owning 2 of 5 gives 3 and an enabled button; owning 6 of 5 gives -1 and a
        // disabled one.
        needBuyChargers = needItemCount - itemCount;
        int total = product.getPrice();
        
        needRemoveMoney = total;

        chargerName.Text = data.getName();

        createBuyButton();
    }
    void RemoveMoney()
    {
        // The gold and silver branches differ only in which balance is checked and debited.
        if (product.isGold())
        {
            if (Game.getMonetaryManager().TotalGold >= this.needRemoveMoney)
            {
                // The array returned by RemoveGold is passed unchanged to PurchaseRequest.
                int[] result = Game.getMonetaryManager().RemoveGold(this.needRemoveMoney);
                PlayerStuffAPI.addItem(charger, 1);
                Singleton<GS>.GetSingleton().SendStatisticInfo("buy_item_coll_" + charger);

                if (StatisticController.Instance)
                {
                    StatisticController.Instance.PurchaseRequest(product.getStuffId(), 0, product.getPrice(), result);
                }
                // Saving comes after the money is removed and the item is added. Initialize then
                // redraws the count and the button from the new totals.
                LocalSaver.save();
                Initialize(chargerInfo);
            }
            else
            {
                Singleton<BankController>.GetSingleton().ShowBank();
            }
        }
        else
        {
            if (Game.getMonetaryManager().TotalSilver >= this.needRemoveMoney)
            {
                int[] result = Game.getMonetaryManager().RemoveSilver(this.needRemoveMoney);
                PlayerStuffAPI.addItem(charger, 1);
                Singleton<GS>.GetSingleton().SendStatisticInfo("buy_item_coll_" + charger);
                if (StatisticController.Instance)
                {
                    StatisticController.Instance.PurchaseRequest(product.getStuffId(), 0, product.getPrice(), result);
                }
                LocalSaver.save();
                Initialize(chargerInfo);
            }
            else
            {
                Singleton<BankController>.GetSingleton().ShowBank();
            }
        }
    }
    void createBuyButton()
    {
        // The first product's currency decides which prefab is loaded, and later calls reuse that
        // prefab.
        if (prefab == null)
        {
            if (product.isGold()) // gold
            {
                prefab = Resources.Load("Buttons/UniversalGoldButtonWithText", typeof(GameObject)) as GameObject;
            }
            else
            {
                prefab = Resources.Load("Buttons/UniversalSilverButtonWithText", typeof(GameObject)) as GameObject;
            }
        }

        // The first call builds and places the button. Later calls take the else branch and only
        // update the text, state and icon.
        if (prefab && instance == null)
        {
            instance = Instantiate(prefab) as GameObject;
            instance.transform.parent = transform;
            // HD screens get the lower -250 offset and double scale.
            if (DeviceManager.isScreenHD())
            {
                localPositionOfButton = new Vector3(0f, -250f, -0.2f);
            }
            instance.transform.localPosition = localPositionOfButton;
            if (!DeviceManager.isScreenHD())
            {
                instance.transform.localScale = Vector3.one;
            }
            else
            {
                instance.transform.localScale = Vector3.one * 2f;
            }
            buyButton = instance.GetComponent<UIButton>();
            if (needBuyChargers <= 0)
            {
                buyButton.Text = Localizator.getText("You_have_chargers");
                buyButton.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
                buyButton.GetComponent<RemoveIconButton>().HideIcon();
            }
            else
            {
                buyButton.Text = needRemoveMoney.ToString();
                buyButton.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
                buyButton.GetComponent<RemoveIconButton>().ShowIcon();
            }
            buyButton.SetValueChangedDelegate(OnBuyButton);
        }
        else
        {
            if (needBuyChargers <= 0)
            {
                buyButton.Text = Localizator.getText("You_have_chargers");
                buyButton.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
                buyButton.GetComponent<RemoveIconButton>().HideIcon();
            }
            else
            {
                buyButton.Text = needRemoveMoney.ToString();
                buyButton.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
                buyButton.GetComponent<RemoveIconButton>().ShowIcon();
            }
            buyButton.SetValueChangedDelegate(OnBuyButton);
        }
    }

    GameObject GetView()
    {
        // Returns null when GS.Player is null, when no charger info is set, or when the collection
        // has no B prefab; Initialize stores that null in view.
        if (GS.Player == null)
        {
            return null;
        }

        if (chargerInfo == null)
        {
            return null;
        }

        GameObject prefab =
            chargerInfo.GetPrefabB();

        GameObject instance = null;

        if (prefab)
        {
            instance = Instantiate(prefab) as GameObject;
            instance.transform.parent = chargerStoreIcon.transform;
            // The icon sits 0.2 units in front of chargerStoreIcon on z and is sized 110 by 110.
            instance.transform.position = chargerStoreIcon.transform.position - Vector3.forward * 0.2f;
            instance.GetComponent<SpriteBase>().SetSize(110f, 110f);
            return instance;
        }
        else
        {
            return null;
        }
    }

    public ChargersCollections GetChargerInfo()
    {
        return chargerInfo;
    }
}
