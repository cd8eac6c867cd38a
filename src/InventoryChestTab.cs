/*
 * Pages the player's chests from PlayerChestAPI through the views array, NUM_VIEWS_ON_PAGE per
 * page. Unlike the bonus and energy tabs, next and previous wrap around: moving past the last page
 * goes to page 0, and moving before page 0 goes to the last page. OnEnable wires both buttons and
 * loads the stored page. InventoryChestView calls LoadCurrent after a chest is used.
 */
using UnityEngine;
using System;
using Framework;

public class InventoryChestTab : MonoBehaviour
{
    private const int NUM_VIEWS_ON_PAGE = 6;

    public UIButton next = null;
    public UIButton prev = null;
    public InventoryChestView[] views = null;

    private int currentPage = 0;

    private static InventoryChestTab _inst;

    private void resetViews()
    {
        foreach (InventoryChestView view in views)
        {
            view.Reset();
        }
    }

    private int getNumberPages()
    {
        // Rounds up, so 13 chests give 2 + 1 = 3 pages.
        int number = PlayerChestAPI.getItems().Count / NUM_VIEWS_ON_PAGE;
        return PlayerChestAPI.getItems().Count % NUM_VIEWS_ON_PAGE == 0 ? number : number + 1;
    }

    public void LoadCurrent()
    {
        loadPage(currentPage);
    }

    private void loadPage(int page)
    {
        resetViews();

        System.Collections.Generic.List<PlayerChestItem> items = PlayerChestAPI.getItems();
        // With no items, every view stays reset.
        if (items != null && items.Count > 0)
        {
            // views must hold at least NUM_VIEWS_ON_PAGE entries, because the slot index runs from
            // 0 to 5.
            for (int i = page * NUM_VIEWS_ON_PAGE; i < Math.Min((page + 1) * NUM_VIEWS_ON_PAGE, items.Count); i++)
            {
                views[i - page * NUM_VIEWS_ON_PAGE].Init(items[i].getData());
            }
        }
    }

    private void onNext(IUIObject btn)
    {
        currentPage++;

        if (currentPage >= getNumberPages())
        {
            // Wraps to the first page. With no chests getNumberPages is 0, so this also keeps the
            // page at 0.
            currentPage = 0;
        }

        loadPage(currentPage); 
    }

    private void onPrev(IUIObject btn)
    {
        currentPage--;

        if (currentPage < 0)
        {
            // With no chests the page stays 0.
            currentPage = Math.Max(getNumberPages() - 1, 0);
        }

        loadPage(currentPage);
    }

    private void OnEnable()
    {
        next.SetValueChangedDelegate(onNext);
        prev.SetValueChangedDelegate(onPrev);

        loadPage(currentPage);
    }

    public static InventoryChestTab Instance
    {
        get
        {
            if (!_inst)
            {
                _inst = GS.FindObj<InventoryChestTab>();
            }
            return _inst;
        }
    }
}
