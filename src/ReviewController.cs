/*
 * Asks the player for a store review, using a review status kept on a server. A level change to 10
 * or more requests that status while currentStatus is still 0 and no prompt was shown this
 * session. The reply is parsed and broadcast to every ReviewStatusReceivedHandler, including this
 * object's own, which calls completePrompt. Accepting pays 5 gold, posts the YES status, opens the
 * review page and sets a flag that Update turns into a thank-you alert on a later frame.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PlayerLevelChangedHandler))]
[RequireComponent(typeof(ReviewStatusReceivedHandler))]
[AddComponentMenu("FC/Controllers/ReviewController")]
public class ReviewController : Singleton<ReviewController>
{
    private const string REVIEW_URL = "https://userpub.itunes.apple.com/WebObjects/MZUserPublishing.woa/wa/addUserReview?id=APP_ID&type=Purple+Software";
    
	/// <summary>
	/// Last status read from the server; a network error or a non-integer reply resets it to
	/// ReviewStatus.NOT_SET.
	/// </summary>
	private int currentStatus = 0;
	/// <summary>
	/// Held in memory only, so each new session may prompt once.
	/// </summary>
	private bool reviewPromptAlreadyShowedInCurrentSession = false;
	
	/// <summary>
	/// Set by openReviewYes and cleared by Update, which shows the alert from the frame loop.
	/// </summary>
	private bool needShowThankAlert = false;
	
	#region Multiton code.
	static bool started = false;
	#endregion
	/// <summary>
	/// The first instance persists, is renamed and registers both handlers; any later instance
	/// destroys itself before registering.
	/// </summary>
	private void Awake()
    {
        #region Multiton code.
		if (!started)
		{
			started = true;
			DontDestroyOnLoad(this.gameObject);
			this.name = "ReviewController";
        	
	        this.GetComponent<ReviewStatusReceivedHandler>().RegisterAction(
	            delegate(int status)
	            {
	                this.completePrompt(status);
	            }
	        );
	
	        this.GetComponent<PlayerLevelChangedHandler>().RegisterAction(
	            delegate(int oldLvl, int newLvl)
	            {
	                if (GS.Player.GetLevel() >= 10 && this.currentStatus == 0 && !this.reviewPromptAlreadyShowedInCurrentSession)
	                {
	                    this.getReviewStatus();
	                }
	            }
	        );
		}
		else
		{
			Destroy(this.gameObject);
			return;
		}
        #endregion
    }

    public void requestStatus()
    {
        this.getReviewStatus();
    }
    
    private void getReviewStatus()
    {
        this.StartCoroutine(this.c_getReviewStatus());
    }

    /// <summary>
    /// Posts action get_reviewed with the device id and waits for the reply. Whatever the outcome,
    /// the resulting status is broadcast, so completePrompt runs after every request.
    /// </summary>
    private IEnumerator c_getReviewStatus()
    {
        WWWForm form = new WWWForm();
        form.AddField("action", "get_reviewed");
        form.AddField("id", GS.UDID);

        WWW www = new WWW(UrlPath.get_review_path(), form);
        yield return www;

        if (www.error != null)
        {
            // server error
            this.currentStatus = (int)ReviewStatus.NOT_SET;
        }
        else
        {
            int status = (int)ReviewStatus.NOT_SET;
            if (int.TryParse(www.text, out status))
            {
                // server said us a cool status
                this.currentStatus = status;
            }
            else
            {
                // server gave incorrect status
                this.currentStatus = (int)ReviewStatus.NOT_SET;
            }
        }

        this.sendMessageReviewStatusReceived(this.currentStatus);
    }

    /// <summary>
    /// Posts set_reviewed with the status and does not wait for the response.
    /// </summary>
    private void setReviewStatus(int status)
    {
        WWWForm form = new WWWForm();
        form.AddField("action", "set_reviewed");
        form.AddField("id", GS.UDID);
        form.AddField("reviewed", status);

        WWW www = new WWW(UrlPath.get_review_path(), form);
    }
    
    /// <summary>
    /// Sends the status to every ReviewStatusReceivedHandler found in the scene.
    /// </summary>
    private void sendMessageReviewStatusReceived(int reviewStatus)
    {
        ReviewStatusReceivedHandler[] objs = U.FindObjectsOfType<ReviewStatusReceivedHandler>();
        int i = 0;
        while (i < objs.Length)
        {
            objs[i].OnReviewStatusReceived(reviewStatus);
            ++i;
        }
    }

    /// <summary>
    /// Asks a player of level 10 or more for a review at most once a session, while the server
    /// says the player has not reviewed yet; the answers lead to openReviewYes and openReviewNo.
    /// </summary>
    private void completePrompt(int reviewStatus)
    {
        if (reviewStatus == (int)ReviewStatus.NOT_SET && GS.Player.GetLevel() >= 10 && !this.reviewPromptAlreadyShowedInCurrentSession)
        {
            this.reviewPromptAlreadyShowedInCurrentSession = true;
            Utility.ShowUniversalDialog(string.Empty, Localizator.getText("RateGame"), null, () => this.openReviewYes(null), () => this.openReviewNo(null));
        }
    }
    
    /// <summary>
    /// Grants the gold before posting the status and opening the page.
    /// </summary>
    public void openReviewYes(object obj)
    {
		needShowThankAlert = true;
        Game.getMonetaryManager().AddGold(5, false);
        this.setReviewStatus((int)ReviewStatus.YES);
        Application.OpenURL(REVIEW_URL);
    }
    
    /// <summary>
    /// Declining changes nothing; the session flag set in completePrompt still blocks another
    /// prompt.
    /// </summary>
    public void openReviewNo(object obj)
    {
    }
    
    
    #region Debug methods.
	void Update()
	{
		if (needShowThankAlert)
		{
			needShowThankAlert = false;
			FCBinding.showThankAlert();
		}
	}
	
	/// <summary>
	/// Posts status 0 to the server; currentStatus in memory is left as it was.
	/// </summary>
	public void ResetStatus()
	{
		this.setReviewStatus(0);
	}
	#endregion
}
