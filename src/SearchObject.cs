/*
 * Makes a scene object tappable as a hidden item; when it is collected, it sends particles toward
 * its matching entry in SearchList and zooms the object before removing it. Activate stores the
 * item's SearchObjectInfo and tap handler. OnTouch collects only when the tap hits this object's
 * own name, no dialog is open, the item is active, SearchList exists and is not animating, and the
 * item was not collected already. With the tutorial on, StartTutorial decides by tutorial stage
 * whether collection happens, and ExplodeObject collects without a tap. The particle target is the
 * shadow or the text position, chosen by room mode, and OnZoomCompleted destroys the object 0.1 s
 * later.
 */
using UnityEngine;
using System.Collections;

public class SearchObject : MonoBehaviour
{
    public string id;   
    public string shadowId;   
    private bool mActive;   
    public bool IsActive
    {
        get { return mActive; }
    }
    private SearchObjectInfo mSearchObjectInfo;
    private bool mCollected;

	
	Vector3 GetEmitLootPosition()
    {
        return new Vector3(transform.position.x, transform.position.y, -10);
    }
    public bool IsCollected
    {
        get { return mCollected; }
    }
    public void Activate(SearchObjectInfo pSearchObjectInfo)
    {
        mActive = true;
        mSearchObjectInfo = pSearchObjectInfo;
        this.SetTapAction(new TapAction(OnTouch));
    }
    void OnEnable()
    {
        // A GUID is appended to make the name unique, because OnTouch compares it with the name
        // returned by U.PinchCameraHitName.
        name = name + System.Guid.NewGuid().ToString();
        this.SetTapAction(new TapAction(OnTouch));
        mSearchObjectInfo = new SearchObjectInfo("1", "sdsdf","sdadfasdf");
    }

    void OnTouch(Vector2 position)
    {
        if (U.PinchCameraHitName(position) == name && !Utility.ExistActiveDialog && !Utility.ExistModalDialog && IsActive && Singleton<SearchList>.GetSingleton(false) && !Singleton<SearchList>.GetSingleton(false).IsAnimated && mSearchObjectInfo != null && !mCollected)
        {
			// tutorial search
			if (TutorialController.TutorialEnabled())
				StartTutorial();
			else
			{
				// Set before any effect starts, so repeated taps during the effect are ignored.
				mCollected = true;
				GameObject particle = Instantiate(U.GetCircleParticlesPrefab(), new Vector3(transform.position.x, transform.position.y, -51f), Quaternion.identity) as GameObject;
	            if (GetRoomMode() == RoomModeState.DayFigure)
	                particle.GetComponent<LightContour>().StartParticles(transform.position, Singleton<SearchList>.GetSingleton(false).GetSearchShadowPosition(mSearchObjectInfo.ObjectId), mSearchObjectInfo);
	            else
	                particle.GetComponent<LightContour>().StartParticles(transform.position, Singleton<SearchList>.GetSingleton(false).GetSearchTextPosition(mSearchObjectInfo.ObjectId), mSearchObjectInfo);
	           
	            // Loot is emitted only on the normal tap path; the tutorial and explode paths skip
	            // it.
	            if(Singleton<SearchController>.GetSingleton(false))
	                Singleton<SearchController>.GetSingleton(false).EmitLoot(GetEmitLootPosition());
	            // Passes 1.4 times the current scale as the target for the zoom.
	            gameObject.AddComponent<ObjectZoomRotater>().StartTransform(0, transform.localScale, transform.localScale * 1.4f, 0.4f);
	        }
		}
    }
	
	void StartTutorial() 
	{
		// Each check reads the stage again, so a stage set by one block is the one the following
		// checks see.
		if (Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.CLICK_ON_BEAR && name.StartsWith("lrg1000007"))
		{
			CollectedEffect();
			Singleton<TutorialController>.GetSingleton(false).DestroyAllArrows();
			Singleton<TutorialController>.GetSingleton(false).SetStage(TutorialStages.SHOW_TUTORIAL5_WINDOW);
		}
		
		if (Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.TOOL_CLICKED && name.StartsWith("lrg1000004"))
		{
			CollectedEffect();
			Singleton<TutorialController>.GetSingleton(false).DestroyAllArrows();
			Singleton<TutorialController>.GetSingleton(false).SetStage(TutorialStages.SHOW_TUTORIAL6_WINDOW);
		}
		
		if (Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.SEARCH_IN_LIVINGROOM)
		{
			CollectedEffect();
		}
		
		if (Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.SEARCH_IN_BUTLERS_ROOM)
		{
			CollectedEffect();
		}
	}
	
	void CollectedEffect() 
	{
		mCollected = true;
		GameObject particle = Instantiate(U.GetCircleParticlesPrefab(), new Vector3(transform.position.x, transform.position.y, -51f), Quaternion.identity) as GameObject;
	   
		if (GetRoomMode() == RoomModeState.DayFigure)
		    particle.GetComponent<LightContour>().StartParticles(transform.position, Singleton<SearchList>.GetSingleton(false).GetSearchShadowPosition(mSearchObjectInfo.ObjectId), mSearchObjectInfo);
		else
		    particle.GetComponent<LightContour>().StartParticles(transform.position, Singleton<SearchList>.GetSingleton(false).GetSearchTextPosition(mSearchObjectInfo.ObjectId), mSearchObjectInfo);
		
		gameObject.AddComponent<ObjectZoomRotater>().StartTransform(0, transform.localScale, transform.localScale * 1.4f, 0.4f);
	}
	
	/// <summary>
	/// Falls back to DayText when there is no room window info, which matches SearchList's default.
	/// </summary>
	RoomModeState GetRoomMode()
	{
        if (GS.currentEnterWindowInfo != null)
            return GS.currentEnterWindowInfo.RoomTimeMode;
		return RoomModeState.DayText;
    }

    /// <summary>
    /// Gives the same collection effect as a tap but skips the tap, dialog and animation checks,
    /// and emits no loot.
    /// </summary>
    public void ExplodeObject()
    {
        if (IsActive && Singleton<SearchList>.GetSingleton(false) && mSearchObjectInfo != null && !mCollected)
        {
            mCollected = true;
            GameObject particle = Instantiate(U.GetCircleParticlesPrefab(), new Vector3(transform.position.x, transform.position.y, -51f), Quaternion.identity) as GameObject;
            if (GetRoomMode() == RoomModeState.DayFigure)
                particle.GetComponent<LightContour>().StartParticles(transform.position, Singleton<SearchList>.GetSingleton(false).GetSearchShadowPosition(mSearchObjectInfo.ObjectId), mSearchObjectInfo);
            else
                particle.GetComponent<LightContour>().StartParticles(transform.position, Singleton<SearchList>.GetSingleton(false).GetSearchTextPosition(mSearchObjectInfo.ObjectId), mSearchObjectInfo);
            
            gameObject.AddComponent<ObjectZoomRotater>().StartTransform(0, transform.localScale, transform.localScale * 1.4f, 0.4f);
        }
    }
    /// <summary>
    /// Waits 0.1 s through the destroying coroutine before the object is destroyed.
    /// </summary>
    public void OnZoomCompleted()
    {
        StartCoroutine(destroying());
    }
    IEnumerator destroying()
    {
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);            
    }
}
