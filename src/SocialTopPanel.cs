/*
 * Shows the player's friend ranking. Three podium views are filled from PlayerFriendsAPI's first,
 * second and third friend, and the rest of the friend list is paged ten at a time into the tops
 * array. friendDatas is read once per enable and shared by LoadPage and NumberPages, which both
 * skip its first three entries. Next and previous wrap around the pages, and close hides the
 * social controller unless a modal dialog is open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Framework;
using Object = UnityEngine.Object;

public class SocialTopPanel : MonoBehaviour
{
    private const int NUMBER_ITEMS_ON_PAGE = 10;   
    public SocialTopView top_1;
    public SocialTopView top_2;
    public SocialTopView top_3;
    public SocialTopView[] tops;
    private int currentPage;
    private List<FriendData> friendDatas;
    public UIButton closeButton;
    public UIButton nextButton;
    public UIButton prevButton;

    void OnEnable()
    {
        friendDatas = PlayerFriendsAPI.getFriends();
        UpdateTops();
    }
    
    private void UpdateTops()
    {
        // Button delegates are set again on every enable, and the page returns to 0.
        closeButton.SetValueChangedDelegate(CloseButtons);
        nextButton.SetValueChangedDelegate(nb => NextButton());
        prevButton.SetValueChangedDelegate(pb => PrevButton());        
        currentPage = 0;
        top_1.ResetView();
        top_2.ResetView();
        top_3.ResetView();
        if (PlayerFriendsAPI.existFriend1st())
        {
            top_1.Setup(PlayerFriendsAPI.getFriend1st());
        }
        if (PlayerFriendsAPI.existFriend2nd())
        {
            top_2.Setup(PlayerFriendsAPI.getFriend2nd());
        }
        if (PlayerFriendsAPI.existFriend3rd())
        {
            top_3.Setup(PlayerFriendsAPI.getFriend3rd());
        }
        LoadPage(currentPage);
    }

    private void NextButton()
    {
        if (NumberPages == 0)
            return;
        currentPage++;
        if (currentPage == NumberPages)
            currentPage = 0;
        LoadPage(currentPage);
    }

    private void PrevButton()
    {
        if (NumberPages == 0)
            return;
        currentPage--;
        if (currentPage < 0)
            currentPage = NumberPages - 1;
        LoadPage(currentPage);
    }
    
    public void LoadPage(int page)
    {
        ResetTops();
        if (NumberPages > 0)
        {
            // Needs tops to hold at least NUMBER_ITEMS_ON_PAGE views. With 28 friends, page 2 runs
            // idx 20 to 24, filling tops[0..4] from friendDatas[23..27].
            for (int idx = page * NUMBER_ITEMS_ON_PAGE; idx < Math.Min((page + 1) * NUMBER_ITEMS_ON_PAGE, friendDatas.Count - 3); idx++)
            {
                tops[idx - page * NUMBER_ITEMS_ON_PAGE].Setup(friendDatas[idx + 3]);
            }
        }

    }

    public int NumberPages
    {
        get
        {
            // Counts pages for the entries after the first three, rounding up. For example, 28
            // friends leave 25 entries, which is 2 full pages plus 1 for the remaining 5, so 3
            // pages.
            if (friendDatas.Count <= 3)
                return 0;
            int pagedCount = friendDatas.Count - 3;
            if (pagedCount % NUMBER_ITEMS_ON_PAGE == 0)
            {
                return pagedCount / NUMBER_ITEMS_ON_PAGE;
            }
            return pagedCount / NUMBER_ITEMS_ON_PAGE + 1;
        }
    }

    private void ResetTops()
    {
        for (int idx = 0; idx < tops.Length; idx++)
        {
            tops[idx].ResetView();
        }
    }

    private void CloseButtons(IUIObject obj)
    {
        if (!Utility.ExistModalDialog)
            Singleton<SocialController>.GetSingleton(false).Hide();
    }
}
