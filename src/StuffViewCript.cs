/*
 * One required-item slot in CriptPanel. It shows the item's icon, name and a held/needed count,
 * plus a one-unit buy button while none is held. Start creates the icon; updateView refreshes the
 * same parts in place, reusing that icon. onBuyItem confirms a purchase and charges gold or silver
 * according to the product's money type, then refreshes this slot and the CriptPanel singleton.
 * getNotAvailableStuffsCount and getStuffProduct feed CriptPanel's buy-all total.
 */
using UnityEngine;

using Framework;

public class StuffViewCript : MonoBehaviour
{
    public string stuffId;
    public UIButton buyStuffButton;
    public SpriteText stuffCountText;
    public SpriteText stuffNameText;
    
    private GameObject stuffInstance;
    
    /// <summary>
    /// Holding one unit is enough to count as valid, even when more are needed.
    /// </summary>
    public bool isValidStuff()
    {
        return PlayerStuffAPI.getItemCount(stuffId) > 0;
    }
    
    void Start()
    {
        if(PlayerStuffAPI.getItemCount(stuffId) > 0)
        {
            buyStuffButton.gameObject.SetActiveRecursively(false);
            createStuffView(true);
        }
        else
        {
            buyStuffButton.gameObject.SetActiveRecursively(true);
            buyStuffButton.SetValueChangedDelegate(onBuyItem);
            StuffProduct productPrice = GS.resourceParser.getStuffProduct(stuffId, 1);
            buyStuffButton.Text = productPrice.getPrice().ToString();
            createStuffView(false);
        }
        setCountText();
        
        stuffNameText.Text = GS.resourceParser.getStuffData(stuffId).getName();
    }
    
    public void updateView()
    {
        if(PlayerStuffAPI.getItemCount(stuffId) > 0)
        {
            buyStuffButton.gameObject.SetActiveRecursively(false);
            updateStuffView(true);
        }
        else
        {
            buyStuffButton.gameObject.SetActiveRecursively(true);
            buyStuffButton.SetValueChangedDelegate(onBuyItem);
            StuffProduct productPrice = GS.resourceParser.getStuffProduct(stuffId, 1);
            buyStuffButton.Text = productPrice.getPrice().ToString();
            updateStuffView(false);
        }
        setCountText();
        
        stuffNameText.Text = GS.resourceParser.getStuffData(stuffId).getName();
    }
    
    /// <summary>
    /// The held count gets the first color tag when below the needed count and the default tag
    /// otherwise. For 1 held of 3 needed the text is "[#FF0000]1[#000000]/3".
    /// </summary>
    private void setCountText()
    {
        int stuffsCount = PlayerStuffAPI.getItemCount(stuffId);
        int neededStuffsCount = GamePlay.getNeededStuffCountToOpenCript(stuffId);
        string stuffCountColor = "";
        string defaultColor = "[#000000]";
        if(stuffsCount < neededStuffsCount)
        {
            stuffCountColor = "[#FF0000]";
        }
        else
        {
            stuffCountColor = defaultColor;
        }
        string resultCount = stuffCountColor + stuffsCount.ToString() + defaultColor + "/" + neededStuffsCount.ToString();
        stuffCountText.Text = resultCount;
    }
    
    /// <summary>
    /// Relies on stuffInstance created in createStuffView; the same grey is used either way, with
    /// alpha 1 when held and 0.6 when not.
    /// </summary>
    private void updateStuffView(bool has)
    {
        if(has)
            stuffInstance.renderer.material.SetColor("_Color", new Color(0.59f, 0.59f, 0.59f, 1));
        else
            stuffInstance.renderer.material.SetColor("_Color", new Color(0.59f, 0.59f, 0.59f, 0.6f));
    }
    
    /// <summary>
    /// The icon becomes a child at local z -0.2 with unit scale, and its sprite is capped at size
    /// 100.
    /// </summary>
    private void createStuffView(bool has)
    {
        StuffData stuff = GS.resourceParser.getStuffData(stuffId);
        GameObject stuffPrefab = stuff.getIconPrefab();
        GameObject stuffInstance = (GameObject)Instantiate(stuffPrefab);
        stuffInstance.transform.parent = this.transform;
        stuffInstance.transform.localPosition = new Vector3(0, 0, -0.2f);
        stuffInstance.transform.localScale = Vector3.one;
        this.stuffInstance = stuffInstance;
        updateStuffView(has);
        stuffInstance.GetComponent<SpriteBase>().setMaxSize(100f);
    }
    
    /// <summary>
    /// Draws a sphere of radius 3 at the slot in the editor scene view.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 3f);
    }
    
    /// <summary>
    /// The dialog icon is capped at size 70. The price is looked up when the player confirms. The
    /// item is added before currency is removed, and statistics take the gold amount in the third
    /// argument and silver in the second. A shortage opens the bank; other money types and cancel
    /// do nothing.
    /// </summary>
    private void onBuyItem(IUIObject btn)
    {
        StuffData data = GS.resourceParser.getStuffData(stuffId);
        
        GameObject stuffPrefab = data.getIconPrefab();
        GameObject content = Utility.CreateObject(stuffPrefab);
        content.GetComponent<SpriteBase>().setMaxSize(70f);
        Utility.ShowUniversalDialog(string.Empty, Localizator.getText("BuyAgree"), content, () =>
            {
                
                StuffProduct price = GS.resourceParser.getStuffProfuctForIdAndCount(data.getId(), 1);
                if(price.getMoneyType() == ProductMoneyType.gold)
                {
                    if(Game.getMonetaryManager().TotalGold >= price.getPrice())
                    {
                        PlayerStuffAPI.addItem(data.getId(), 1);
                        int[] delta = Game.getMonetaryManager().RemoveGold(price.getPrice());
                        if(StatisticController.Instance)
                        {
                            StatisticController.Instance.PurchaseRequest(data.getId(), 0, price.getPrice(), delta);
                        }
                        updateView();
                        Singleton<CriptPanel>.GetSingleton().updateCriptPanelView();
                        LocalSaver.save();
                    }
                    else
                    {
                        Singleton<BankController>.GetSingleton().ShowBank();
                    }
                }
                else if(price.getMoneyType() == ProductMoneyType.silver)
                {
                    if(Game.getMonetaryManager().TotalSilver >= price.getPrice())
                    {
                        PlayerStuffAPI.addItem(data.getId(), 1);
                        int[] delta = Game.getMonetaryManager().RemoveSilver(price.getPrice());
                        if(StatisticController.Instance)
                        {
                            StatisticController.Instance.PurchaseRequest(data.getId(), price.getPrice(), 0, delta);
                        }
                        updateView();
                        Singleton<CriptPanel>.GetSingleton().updateCriptPanelView();
                        LocalSaver.save();
                    }
                    else
                    {
                        Singleton<BankController>.GetSingleton().ShowBank();
                    }
                }
            }, 
            () =>
            {
                
            });
    }
    
    /// <summary>
    /// Needed minus held; e.g. 3 needed and 1 held gives 2. The result is zero or negative once
    /// enough are held.
    /// </summary>
    public int getNotAvailableStuffsCount()
    {
        return GamePlay.getNeededStuffCountToOpenCript(stuffId) - PlayerStuffAPI.getItemCount(stuffId);
    }
    
    /// <summary>
    /// Looks up the product for the full needed count, not the missing count.
    /// </summary>
    public StuffProduct getStuffProduct()
    {
        return GS.resourceParser.getStuffProduct(stuffId, GamePlay.getNeededStuffCountToOpenCript(stuffId));
    }
}
