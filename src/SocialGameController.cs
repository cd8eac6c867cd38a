/*
 * Holds one pending social post and sends it through SoomlaSocialController. The two public
 * methods store the message, key and action, then post at once if the session flag is set,
 * otherwise they start a login. PostData dispatches on socialAction, and ClearData then resets
 * every pending field to empty or NONE.
 */
using System;
using UnityEngine;


public class SocialGameController : Singleton<SocialGameController>
{
    #region types

    /// <summary>
    /// NONE means that no post is pending.
    /// </summary>
    public enum SocialAction
    {
        POST_MESSAGE = 0,
        POST_IMAGE = 1,
        NONE = 2,
        SHARE_WISHLIST = 3
    }
    #endregion

    #region prop
    private String currentMessage = String.Empty;
    private string currentKey = String.Empty;
    private byte[] currentBytes = null;
    private Action<string, object> completeAction;
    private string AUTH_STATE = "FIRST";
    private SocialAction socialAction = SocialAction.NONE;
    private bool fbInitialized = false;
    #endregion

    #region methods
    /// <summary>
    /// Message and wishlist actions are both posted as a status update of currentMessage. With NONE
    /// nothing is sent, but the fields are still cleared.
    /// </summary>
    private void PostData()
    {
        if (this.socialAction == SocialAction.POST_MESSAGE)
        {
            SoomlaSocialController.getInstance().SoomlaPostMessage(this.currentMessage);
        } else if (this.socialAction == SocialAction.SHARE_WISHLIST) {
            SoomlaSocialController.getInstance().SoomlaPostMessage(this.currentMessage);
        }else if (this.socialAction == SocialAction.POST_IMAGE)
        {
			SoomlaSocialController.getInstance().SoomlaPostImage();
        }
        this.ClearData();
    }

    private void ClearData()
    {
        this.currentMessage = String.Empty;
        this.currentKey = String.Empty;
        this.currentBytes = null;
        this.socialAction = SocialAction.NONE;
    }

    private void LoginWithReadPermissions()
    {
        // Event handlers are attached only before the first login, so they are not added twice.
        if (!fbInitialized) {
            fbInitialized = true;
            SoomlaSocialController.getInstance().onActiveEvent();
        }
        SoomlaSocialController.getInstance().SoomlaLogin();
    }

    public void PostMessageWithKey(string msg, string key)
    {        
        this.currentMessage = msg;
        this.currentKey = key;
        this.socialAction = SocialAction.POST_MESSAGE;
        if (SoomlaSocialController.getInstance().isSoomlaSession)
        {
            Debug.Log("session valid");
            this.PostData();
        }
        else
        {
            // Without a session the post data stays stored and a login is started instead.
            Debug.Log("session not valid");
            this.LoginWithReadPermissions();
        }
        
    }

    public void PostWishlistWithKey(string msg, string key)
    {
        this.currentMessage = msg;
        this.currentKey = key;
        this.socialAction = SocialAction.SHARE_WISHLIST;
        if (SoomlaSocialController.getInstance().isSoomlaSession)
        {
            this.PostData();
        }
        else
        {
            this.LoginWithReadPermissions();
        }    
    }
    #endregion
}
