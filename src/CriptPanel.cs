/*
 * Runs the dialog that lists the items needed to open the crypt. From it the player either opens
 * the crypt or buys every missing item at once. show starts the "Bring In Forward" transition,
 * creates the dark backdrop from the temporary transition delegate, and sets the buttons through
 * updateCriptPanelView. StuffViewCript also calls updateCriptPanelView after a single purchase.
 * Opening spends one of each listed item, grants the clock items, completes quests, saves and
 * closes the panel. close detaches the backdrop, then destroys it and the panel from the dismiss
 * transition's delegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("ZENLANIX/Cript/Cript Panel")]
public class CriptPanel : Singleton<CriptPanel>
{
    public StuffViewCript[] stuffViews;
    public UIButton openCriptButton;
    
    public UIButton closeButton;
    public UIButton buyAllButton;
    
    private GameObject darkTexture;
    
    /// <summary>
    /// True only when every item view holds at least one of its item; the loop stops at the first
    /// view that does not, and an empty stuffViews array gives true.
    /// </summary>
    private bool isValidStuffs()
    {
        bool result = true;
        foreach(StuffViewCript stuff in stuffViews)
        {
            if(!stuff.isValidStuff())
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
        this.GetComponent<UIPanel>().AddTempTransitionDelegate( (p, t) => 
        {
            createDarkTexture();
        });
        this.GetComponent<UIPanel>().StartTransition("Bring In Forward");
        updateCriptPanelView();
        closeButton.SetValueChangedDelegate(onClose);
    }
    
    /// <summary>
    /// Switches between two layouts. When all items are held, buy-all is hidden and the open button
    /// is enabled with fully opaque text. Otherwise buy-all is shown and wired, and the open button
    /// is disabled with its text at alpha 0.5, keeping the current RGB. The open button's delegate
    /// is only set in the first branch.
    /// </summary>
    public void updateCriptPanelView()
    {
        if(isValidStuffs())
        {
            buyAllButton.gameObject.SetActiveRecursively(false);
            openCriptButton.controlIsEnabled = true;
            openCriptButton.spriteText.SetColor(new Color(openCriptButton.spriteText.Color.r, openCriptButton.spriteText.Color.g, openCriptButton.spriteText.Color.b, 1));
            openCriptButton.SetValueChangedDelegate(onOpenCript);
        }
        else
        {
            buyAllButton.gameObject.SetActiveRecursively(true);
            buyAllButton.SetValueChangedDelegate(onBuyAll);
            openCriptButton.spriteText.SetColor(new Color(openCriptButton.spriteText.Color.r, openCriptButton.spriteText.Color.g, openCriptButton.spriteText.Color.b, 0.5f));
            openCriptButton.controlIsEnabled = false;
        }
    }
    
    /// <summary>
    /// The backdrop is parented under the panel at local z 0.1 and kept in darkTexture so close can
    /// remove it.
    /// </summary>
    private void createDarkTexture()
    {
        GameObject darkTexturePrefab = PrefabsHolder.getDarkTexturePrefab();
        
        GameObject darkTextureInst = (GameObject)Instantiate(darkTexturePrefab);
        darkTextureInst.transform.parent = this.transform;
        darkTextureInst.transform.localPosition = new Vector3(0, 0, 0.1f);
        this.darkTexture = darkTextureInst;
    }
    
    public void close()
    {
        // Detaching the backdrop takes it out of the panel's hierarchy during the dismiss
        // transition; it is destroyed separately in the delegate, before the panel object.
        if (darkTexture)
        {
            darkTexture.transform.parent = null;
        }
        Utility.DisableActiveDialogWithoutDark();
        this.GetComponent<UIPanel>().AddTempTransitionDelegate( (p, t) => 
        {
            if(darkTexture)
                Destroy(darkTexture);
            Destroy(this.gameObject);
        });
        this.GetComponent<UIPanel>().StartTransition("Dismiss Forward");
    }
    
    /// <summary>
    /// The map crypt is switched to opened first. Then one of each listed item is removed and
    /// CriptEnter's clock item is granted at its enter count. Quests are completed and "r9" is
    /// stored as the last unlocked room, all before the single save. The congratulation dialog is
    /// requested, the panel closes, and the statistic is sent last.
    /// </summary>
    private void onOpenCript(IUIObject btn)
    {
        Singleton<MapCript>.GetSingleton().setCriptState(MapCript.CriptState.opened);
        
        foreach(StuffViewCript stuff in stuffViews)
        {
            PlayerStuffAPI.addItem(stuff.stuffId, -1);
        }
        PlayerStuffAPI.addItem(Singleton<CriptEnter>.GetSingleton().getClockStuffId(), Singleton<CriptEnter>.GetSingleton().getEnterClockCount());
        PlayerQuestAPI.setOpenCriptQuestsToComplete();
        GameState.setLastUnlockedRoomId("r9");
        PlayerQuestAPI.setOpenRoomQuestsToComplete();
        LocalSaver.save();
        
        Singleton<CoroutineController>.GetSingleton().showOpenCriptCongrDialog(new Vector3(0, 0, -40), 0.5f);
        close();
        Singleton<GS>.GetSingleton().SendStatisticInfo("unlock_room_r9");
    }
    
    private void onBuyAll(IUIObject btn)
    {
        // Only views missing their item are used; each icon prefab is loaded from Resources at
        // "Items/" plus the stuff id to illustrate the confirmation dialog.
        List<StuffViewCript> notValidStuffs = getNotValidStuffViewsList();
        List<GameObject> goods = new List<GameObject>();
        foreach(StuffViewCript stuff in notValidStuffs)
        {
            GameObject stuffPrefab = (GameObject)Resources.Load("Items/" + stuff.stuffId, typeof(GameObject));
            goods.Add(stuffPrefab);
        }
        int totalPrice = getTotalStuffPrice(notValidStuffs);
        string message = TextUtils.replaceVars(Localizator.getText("static_buy_all_stuffs"), "%count%", totalPrice.ToString());
        // Gold is checked again when the player confirms; on a shortage the bank opens and nothing
        // is charged or granted.
        Action onOK = () =>
        {
            if(Game.getMonetaryManager().TotalGold >= totalPrice)
            {
                int[] delta = Game.getMonetaryManager().RemoveGold(totalPrice);
                if(StatisticController.Instance)
                {
                    StatisticController.Instance.PurchaseRequest("Not_available_stuffs", 0, totalPrice, delta);
                }
                foreach(StuffViewCript criptStuff in notValidStuffs)
                {
                    // Each missing view receives exactly its missing count, which brings it up to
                    // the needed amount.
                    PlayerStuffAPI.addItem(criptStuff.stuffId, criptStuff.getNotAvailableStuffsCount());
                }
                LocalSaver.save();
                // The panel and every item view are refreshed after saving, so the open button can
                // become enabled.
                updateCriptPanelView();
                foreach(StuffViewCript stuff in stuffViews)
                {
                    stuff.updateView();
                }
            }
            else
            {
                Singleton<BankController>.GetSingleton().ShowBank();
            }
        };
        ActionDialog.show(new Vector3(0, 0, -40), message, goods, onOK, null);
    }
    
    private List<StuffViewCript> getNotValidStuffViewsList()
    {
        List<StuffViewCript> result = new List<StuffViewCript>();
        foreach(StuffViewCript stuffView in stuffViews)
        {
            if(!stuffView.isValidStuff())
            {
                result.Add(stuffView);
            }
        }
        return result;
    }
    
    /// <summary>
    /// Sums product price times missing count over the given views; e.g. views with price 5 missing
    /// 2 and price 4 missing 1 give 5*2 + 4*1 = 14. An empty list gives 0.
    /// </summary>
    private int getTotalStuffPrice(List<StuffViewCript> notValidStuffs)
    {
        int result = 0;
        foreach(StuffViewCript stuff in notValidStuffs)
        {
            result += ((stuff.getStuffProduct().getPrice()) * stuff.getNotAvailableStuffsCount());
        }
        return result;
    }
    
    private void onClose(IUIObject btn)
    {
        close();
    }
}
