/*
 * Pages the player's friend list through a fixed set of FriendWishListView slots,
 * NUMBER_FRIENDS_ON_PAGE friends per page. OnEnable loads the remembered page, wires the next,
 * previous and close buttons, and registers for friend-list updates, which jump back to page 0.
 * LoadPage fills slots from PlayerFriendsAPI.getFriends() and resets leftover slots; the list is
 * fetched again on every load and every NumberPages read. Next and previous wrap at the ends and,
 * like close, do nothing while a modal dialog is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("MM/Wishlist/Wish List Panel")]
public class FriendWishListPanel : MonoBehaviour
{
    /// <summary>
    /// Friends per page; LoadPage indexes wishViews by position within the page, so wishViews needs
    /// at least this many entries.
    /// </summary>
    const int NUMBER_FRIENDS_ON_PAGE = 2;

    /// <summary>
    /// Zero-based page index, kept across disable and enable, so reopening the panel shows the last
    /// page viewed.
    /// </summary>
    int currentPage;

    //setting
    public FriendWishListView[] wishViews;
    public UIButton nextButton;
    public UIButton prevButton;
    public UIButton closeSmallButton;

    //property
    public int NumberPages
    {
        get
        {
            List<Framework.FriendData> friendDataList = PlayerFriendsAPI.getFriends();
            if ((friendDataList == null) || (friendDataList.Count == 0))
                return 0;
            // Ceiling division: 5 friends give 5 / 2 + 1 = 3 pages, 4 friends give exactly 2.
            if (friendDataList.Count % NUMBER_FRIENDS_ON_PAGE != 0)
                return (int)friendDataList.Count / NUMBER_FRIENDS_ON_PAGE + 1;
            return (int)friendDataList.Count / NUMBER_FRIENDS_ON_PAGE;
        }
    }

    void OnEnable()
    {
        LoadPage(currentPage);
        if (nextButton)
            nextButton.SetValueChangedDelegate(NextButton);
        if (prevButton)
            prevButton.SetValueChangedDelegate(PrevButton);
        if (closeSmallButton)
            closeSmallButton.SetValueChangedDelegate(CloseButton);
        // Requires a PlayerGameFriendsListUpdatedHandler component on this GameObject.
        GetComponent<PlayerGameFriendsListUpdatedHandler>().RegisterAction(new PlayerGameFriendsListUpdatedAction(OnFriendListUpdated));
    }

    private void OnFriendListUpdated(List<UserInfo> pFriendsList)
    {
        // Resets to page 0 so the index cannot exceed the page count of the updated list.
        currentPage = 0;
        LoadPage(currentPage);
    }
	
    public void LoadPage(int page)
    {
        if (GS.Player != null)
        {
            List<Framework.FriendData> friendDataList = PlayerFriendsAPI.getFriends();
            if (friendDataList != null)
            {
                if (friendDataList.Count > 0)
                {
                    // Fills slots from the page's first friend to the page end or list end; page 1
                    // of 3 friends uses friend index 2 only, placed in slot 0.
                    for (int i = page * NUMBER_FRIENDS_ON_PAGE; i < System.Math.Min((page + 1) * NUMBER_FRIENDS_ON_PAGE, friendDataList.Count); i++)
                    {
                        wishViews[i - page * NUMBER_FRIENDS_ON_PAGE].Setup(friendDataList[i]);
                    }
                    // Slots filled on this page: for page 1 of 3 friends, min(4, 3) - 2 = 1, so
                    // slots from 1 on are reset. Max turns a negative count for a page past the
                    // list end into 0.
                    int shown = System.Math.Min((page + 1) * NUMBER_FRIENDS_ON_PAGE, friendDataList.Count) - page * NUMBER_FRIENDS_ON_PAGE;
                    for (int i = System.Math.Max(shown, 0); i < wishViews.Length; i++)
                    {
                        wishViews[i].Reset();
                    }
                }
                else
                    SetViewsToDefault();
            }
            else
                SetViewsToDefault();
        }
        else
            SetViewsToDefault();
    }

    void SetViewsToDefault()
    {
        for(int i = 0; i < wishViews.Length; i++)
        {
            wishViews[i].Reset();
        }
    }

    void NextButton(IUIObject btn)
    {
        if (NumberPages <= 0)
            return;
        if (!Utility.ExistModalDialog)
        {
            currentPage++;
            // Wraps forward from the last page to page 0; with 3 pages, page 2 goes to 0.
            if(currentPage == NumberPages)
                currentPage = 0;
            LoadPage(currentPage);
        }
    }

    void PrevButton(IUIObject btn)
    {
        if (NumberPages <= 0)
            return;
        if (!Utility.ExistModalDialog)
        {
            currentPage--;            
            // Wraps backward from page 0 to the last page, NumberPages - 1.
            if (currentPage < 0)
                currentPage = NumberPages -1;
            LoadPage(currentPage);
        }
    }

    void CloseButton(IUIObject btn)
    {
        if(!Utility.ExistModalDialog)
        {
            Singleton<SocialController>.GetSingleton(false).Hide();
        }
    }

}
