/*
 * Lists gifts that friends have sent to the player and lets the player take them. UpdateGifts
 * checks the connection, fetches the gift list for the player's id through DbHandler and fills the
 * scroll list. takeGifts fetches the list again, adds each gift to the inventory, asks the server
 * to remove the gifts and clears the view. Both share updateServer, which blocks a second request
 * until the first one ends or its failure dialog is confirmed, and the next and prev buttons step
 * a shared scroll position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SocialGift : MonoBehaviour
{
	
    public UIScrollList GiftsScrollList; 
    public SpriteText titleText;
    public UIButton updateButton;
    public UIButton takeBtn;
    public UIButton nextButton;
    public UIButton prevButton;

    private bool flag = false;

    

	/// <summary>
	/// Scroll position in the 0 to 1 range passed to ScrollListTo; each next or prev press moves it
	/// by 0.2.
	/// </summary>
	private float scrollPos = 0;
	
	/// <summary>
	/// True when no request is running. It is cleared at the start of UpdateGifts and takeGifts and
	/// set again on success or when the failure dialog is confirmed.
	/// </summary>
	private bool updateServer = true;

    private List<GiftData> giftlist = new List<GiftData>();

  
	/// <summary>
	/// Обновление списка загружаем подарки  с сервера
	/// </summary>
	/// <returns></returns>
	public IEnumerator UpdateGifts()
    {
		if (updateServer)
		{
			updateServer = false;
			WWW www = new WWW("http://connection-check.example/index.php");
			yield return www;

			if (www.error == null)
			{
				// Old entries are removed before the fetch so that gifts are not listed twice.
				ClearGifts();
             
                yield return StartCoroutine(DbHandler.GetSingleton().getGiftsCor(LocalSaver.GetPlayerSmallId()));
                giftlist = DbHandler.GetSingleton().giftList;
                foreach (GiftData gift in giftlist)
                {
                    Debug.Log("small_id = " + gift.getSmall_id() + " gift = " + gift.getItem());
                }
                // updateServer stays false for one more second after the fetch, so update presses
                // during that time are ignored.
                yield return new WaitForSeconds(1f);
				updateServer = true;
			}
			else
			{
				showFailWindow();
			}
            // This also runs after a failed check, using whatever giftlist holds at that point.
            if (giftlist.Count > 0)
            {
                titleText.Text = Localizator.getText("Social_give_true_text");
                InitGiftList();
            }
            else
            {
                titleText.Text = Localizator.getText("Social_give_false_text");
            }

            // The paging buttons are hidden for four or fewer gifts and shown for five or more.
            if (giftlist.Count <=4)
            {
                prevButton.gameObject.SetActiveRecursively(false);
                nextButton.gameObject.SetActiveRecursively(false);
            }
            else
            {
                prevButton.gameObject.SetActiveRecursively(true);
                nextButton.gameObject.SetActiveRecursively(true);
            }
		}
    }

    public void ClearGifts()
    {
        GiftsScrollList.ClearList(true);
        giftlist.Clear();
    }

	public void UpdateGift()
	{
        GiftsScrollList.ClearList(true);
        giftlist.Clear();
		StartCoroutine(UpdateGifts());
    }

    
	
	
	
	private void InitGiftList()
	{

        if (giftlist != null)
        {
			
            foreach (GiftData giftItem in giftlist)
            {
                // The prefab path is built from the gift's item id.
                GameObject giftEntrysPrefab = (GameObject)Resources.Load("CollectionItems/EntryWindowItems/" + giftItem.getItem(), typeof(GameObject));
                GameObject giftEntry = (GameObject)Instantiate(giftEntrysPrefab);
                
                // Each entry is sized 228 by 228 before it is added.
                giftEntry.GetComponent<UIListItem>().SetSize(228f, 228f);

                if (!DeviceManager.isScreenHD())
                {
                    giftEntry.transform.localScale = Vector3.one * 0.5f;
                }
                else
                {
                    giftEntry.transform.localScale = Vector3.one; 
                } 

                GiftsScrollList.AddItem(giftEntry);
                GiftsScrollList.PositionItems();
            }
        }
        GiftsScrollList.ScrollListTo(0f);
		GiftsScrollList.RepositionItems();

		if (GiftsScrollList && GiftsScrollList.Count > 0)
		{
			nextButton.SetValueChangedDelegate((nb) =>
			{
              	// Clamped to 1: starting from 0, five presses reach the end, and further presses
              	// stay there.
              	scrollPos += 0.2f;
                Debug.Log("scrollPos = " + scrollPos);
                if (scrollPos > 1f)
                {
                    scrollPos = 1f;
                }
				GiftsScrollList.ScrollListTo(scrollPos);
				GiftsScrollList.RepositionItems();
			});
			prevButton.SetValueChangedDelegate((pv) =>
			{
                // Clamped at 0 in the same way, so extra prev presses leave the list at the start.
                scrollPos -= 0.2f;
                Debug.Log("scrollPos = " + scrollPos);
				if (scrollPos < 0f)
				{
					scrollPos = 0f;
				}
				GiftsScrollList.ScrollListTo(scrollPos);				
				GiftsScrollList.RepositionItems();
			});

		}
        // Half a second later the position steps back by 0.2, again clamped at 0.
        StartCoroutine(updateScrollPos());
        
	}

    IEnumerator updateScrollPos()
    {
        yield return new WaitForSeconds(0.5f);
        scrollPos -= 0.2f;
        if (scrollPos < 0f)
        {
            scrollPos = 0f;
        }
        GiftsScrollList.ScrollListTo(scrollPos);
        GiftsScrollList.RepositionItems();
    }

	//Event
	void OnEnable()
    {
        // Handlers are registered each time the object is enabled.
        takeBtn.SetValueChangedDelegate((Btn) =>
            {
                StartCoroutine(takeGifts());
            });
		updateButton.SetValueChangedDelegate((btn) =>
		{
			StartCoroutine(UpdateGifts());

		});
	}

    /// <summary>
    /// Приняите подарки с сервера
    /// </summary>
    /// <returns></returns>
    private IEnumerator takeGifts()
    {
       
		if (updateServer)
		{
			Utility.CreateWaitTexture();
			updateServer = false;
			WWW www = new WWW("http://connection-check.example/index.php");
			yield return www;

			if (www.error == null)
			{
				yield return StartCoroutine(DbHandler.GetSingleton().getGiftsCor(LocalSaver.GetPlayerSmallId()));
				giftlist = DbHandler.GetSingleton().giftList;
				// Each fetched gift adds one item of its id to the inventory before the server is
				// asked to remove the gifts; that removal call is not awaited.
				foreach (GiftData giftItem in giftlist)
				{
					GS.Player.AddInventoryItem(giftItem.getItem());

				}

                DbHandler.GetSingleton().removeGiftsOnSmallId(LocalSaver.GetPlayerSmallId());
				Utility.DestroyWaitTexture();
				updateServer = true;
                if (giftlist.Count > 0)
                {
                    string message = Localizator.getText("Social_give_count_text");

                    // Example: after three gifts are taken, %count% in the localized text becomes
                    // 3.
                    message = TextUtils.replaceVars(message, "%count%", giftlist.Count.ToString());

                    titleText.Text = message;
                }
                else
                {
                    titleText.Text = Localizator.getText("Social_give_false_text");
                }
				// The list is cleared after the title is set, so the entries disappear while the
				// count stays in the title.
				ClearGifts();
			}
			else
			{
				showFailWindow();
			}
		}
    }

    void showFailWindow()
    {
        GameObject dialogPrefab = PrefabsHolder.GetTextInfoWindowPrefab();
        GameObject universalDialog = (GameObject)Instantiate(dialogPrefab, new Vector3(0f, 0f, -420f), Quaternion.identity);

        universalDialog.GetComponent<TextInfoWindow>().initWithText(Localizator.getText("static_need_connection"), () =>
        {

            {
				// Confirming the dialog hides the wait texture and lets the next request run.
				Utility.DestroyWaitTexture();
				updateServer = true;
            }
        }
        );
        universalDialog.GetComponent<TextInfoWindow>().setButtonText("Ok");
    }
}
