/*
 * Adds another player as a friend from a typed code. A button press starts a coroutine that checks
 * connectivity and asks DbHandler whether the code belongs to a player. On success it records the
 * friend on GS.Player and appends the fetched player to FriendsListPanel. SpamFlag blocks
 * overlapping attempts until the success path finishes or the failure window is dismissed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Soomla.Profile;
public class AddFriend : MonoBehaviour {

    #region propr
    public SpriteText TextCodeFriend;
    public UIButton addFriendBtn;
    /// <summary>
    /// True while an add attempt runs or its failure window is open. It is cleared at the end of
    /// the success path or by that window's callback.
    /// </summary>
    public bool SpamFlag = false;

    private List<string> friendList;
    #endregion

    #region Unity_methods

    void OnEnable()
    {
        // Registered on each enable. Every press starts a coroutine, but SpamFlag makes
        // overlapping ones return at once.
        addFriendBtn.SetValueChangedDelegate(afb => StartCoroutine(addFriendCor()));
    }

    #endregion

    #region platform_methods

	private IEnumerator addFriendCor()
	{
        if (!SpamFlag)
        {
            Utility.CreateWaitTexture();
            SpamFlag = true;
            // Fetched only to test reachability; the response body is not read.
            WWW www = new WWW("http://server.example/phpmyadmin/index.php");
            yield return www;
            if (www.error == null)
            {
                // Waits for the lookup so that playerCountInSmallId reflects this code before it
                // is tested.
                yield return StartCoroutine(DbHandler.GetSingleton().getExistSmallIdCor(TextCodeFriend.Text));
                // The code must match at least one player, must not already be a friend, must not
                // be the player's own id and must not be empty. The upper-cased form is used for
                // comparison and storage.
                if (DbHandler.GetSingleton().playerCountInSmallId != 0
                    && !GS.Player.ContainsFriend(TextCodeFriend.Text.ToUpper())
                    && TextCodeFriend.Text.ToUpper() != LocalSaver.GetPlayerSmallId()
                    && TextCodeFriend.Text != string.Empty)
                {
                    GS.Player.AddFriend(TextCodeFriend.Text.ToUpper());
                    yield return StartCoroutine(DbHandler.GetSingleton().getPlayerOnSmallIdCor(TextCodeFriend.Text));
                    FriendsListPanel.GetSingleton().AddFriendToList(DbHandler.GetSingleton().getPlayer);
                    // Short pause before the wait overlay is removed and SpamFlag is cleared.
                    yield return new WaitForSeconds(1f);
                    SpamFlag = false;
                    Utility.DestroyWaitTexture();
                }
                else
                {
                    showFailWindow(Localizator.getText("static_incorrect_code"));
                }
            }
            else
            {
                showFailWindow(Localizator.getText("static_need_connection"));
            }
        }
	}

    /// <summary>
    /// Dismissing this message removes the wait overlay and clears SpamFlag, so a new attempt can
    /// start.
    /// </summary>
    private void showFailWindow(string textFail) { 
        GameObject TextInfoWindowPrefab = PrefabsHolder.GetTextInfoWindowPrefab();
        GameObject instance = (GameObject)Instantiate(TextInfoWindowPrefab,new Vector3(0f,0f,-420f),Quaternion.identity);
        if (!DeviceManager.isScreenHD())
        {
            // Non-HD screens get the window at half scale.
            instance.transform.localScale = Vector3.one * 0.5f; 
        }else{
            instance.transform.localScale = Vector3.one;
        }
        instance.GetComponent<TextInfoWindow>().initWithText(textFail, () => 
            {
                Utility.DestroyWaitTexture();
                SpamFlag = false;
            });
        instance.GetComponent<TextInfoWindow>().setButtonText("Ok");
    }
    #endregion

}
