/*
 * Keeps the on-screen list of items the player must find, shown as text labels or, in DayFigure
 * room mode, as shadow sprites, along with a found/total counter and its progress bar. Activate
 * adds an entry and animates it from the pad's lower half into the slot for its index. FindText is
 * reached from the fly-particles callback; it marks the entry found, either by striking the text
 * or by decrementing the shadow's count directly. Update takes the first entry whose count has
 * reached zero and removes it while no other animation runs; shiftList or shiftShadowList then
 * slide every later entry up one slot and report the id to SearchController. The mAnimated flag is
 * the shared lock that keeps these removals one at a time.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Reached by other classes through Singleton&lt;SearchList&gt;.GetSingleton(false), as
/// SearchObject does for target positions.
/// </summary>
public class SearchList : Singleton<SearchList>
{
    private const int NUMBER_ITEMS = 5;
    /// <summary>
    /// Not a constant despite its name: ActivateShadow sets it to 100 on HD screens, and
    /// GetLocalYForIndex spaces shadow slots by 10 plus this value.
    /// </summary>
    private float SHADOW_HEIGHT = 50f;
    /// <summary>
    /// Spacing between text slots; GetLocalYForIndex raises it to 112 on HD screens before using
    /// it.
    /// </summary>
    private float VERTICAL_MARGIN = 60f;
    public SpriteText numberFoundedItemsText;
    public UIProgressBar numberFoundedItemsProgress;
    /// <summary>
    /// Each entry's Index is its slot number; the shift coroutines decrement it so it keeps
    /// matching the slot the entry is drawn in.
    /// </summary>
    private List<SearchTextInfo> mSearchTextsInfoList = new List<SearchTextInfo>();
    private List<SearchShadowInfo> mSearchShadowInfoList = new List<SearchShadowInfo>();
    /// <summary>
    /// True while a find, strike or removal is in progress; Update removes nothing while it is set,
    /// and the shift coroutines clear it when they finish.
    /// </summary>
    private bool mAnimated;
    /// <summary>
    /// Minus one means no entry with a zero count was found this frame.
    /// </summary>
    private int mIndexToRemove = -1;
    /// <summary>
    /// Counts entries that FindText actually matched; an id missing from the lists does not add to
    /// it.
    /// </summary>
    private int mFoundedItems;
	
	/// <summary>
	/// Only x and z are used for placement; y is the top slot that GetLocalYForIndex counts down
	/// from.
	/// </summary>
	Vector3 START_LOCAL_TEXTS_POS 
	{
		get {
			return DeviceManager.isScreenHD() ? new Vector3(30, 105, -0.2f) : new Vector3(17, 64, -0.2f);
		}
	}
	
	Vector3 START_LOCAL_SHADOW_POS 
	{
		get {
			return DeviceManager.isScreenHD() ? new Vector3(30, 105, -0.2f) : new Vector3(17, 64, -0.2f);
		}
	}

    void Awake()
    {
        // Blanks the counter and bar until Start or the first change event fills them.
        numberFoundedItemsText.Text = string.Empty;
        numberFoundedItemsProgress.Value = 0f;
    }

    // Use this for initialization
    void Start()
    {
        Utility.DisableActiveDialog();
        Utility.DisableModalDialog();
        float clickPadWidth = gameObject.GetComponent<SpriteBase>().width;
        float clickPadHeight = gameObject.GetComponent<SpriteBase>().height;
        // The callbacks go through handler components on this same object, so Start fails if any
        // of them is missing from the prefab.
        gameObject.GetComponent<StrikeLineCompletedHandler>().RegisterAction(new StrikeLineCompletedAction(OnStrikeLineCompleted));
        gameObject.GetComponent<FlyParticlesCompletedHandler>().RegisterAction(new FlyParticlesCompletedAction(OnFlyParticlesCompleted));
        gameObject.GetComponent<NumberFoundedItemsChangedHandler>().RegisterAction(new NumberFoundedItemsChangedAction(OnNumberFoundedItemsChanged));
        // Gives text such as "3/10" from SearchController's current counts.
        numberFoundedItemsText.Text = Singleton<SearchController>.GetSingleton(false).GetNumberFoundedObjects().ToString() + "/" + Singleton<SearchController>.GetSingleton(false).GetTotalNumberSearchObjects().ToString();
    }

    void OnNumberFoundedItemsChanged(int pNumberFoundedItems, int pTotalItems)
    {
        numberFoundedItemsText.Text = pNumberFoundedItems.ToString() + "/" + pTotalItems.ToString();
        // For example, 3 of 10 gives 0.3; a total of zero gives NaN or infinity from the float
        // division rather than an exception.
        numberFoundedItemsProgress.Value = (float)pNumberFoundedItems / (float)pTotalItems;
    }

    public void Activate(SearchObjectInfo pSearchObjectInfo)
    {
        // Without room window info the list always falls back to text.
        if (GS.currentEnterWindowInfo != null)
        {
            if (GS.currentEnterWindowInfo.RoomTimeMode == RoomModeState.DayFigure)
                ActivateShadow(pSearchObjectInfo);
            else
                ActivateText(pSearchObjectInfo);
        }
        else
            ActivateText(pSearchObjectInfo);
    }

    void ActivateText(SearchObjectInfo pSearchObjectInfo)
    {
        GameObject spriteTextPrefab = PrefabsHolder.GetSearchSpriteTextPrefab();
        GameObject spriteTextObject = Instantiate(spriteTextPrefab) as GameObject;
        SpriteText spriteText = spriteTextObject.GetComponent<SpriteText>();
        
		if (GS.currentEnterWindowInfo != null)
        {
            // The label text is only set in the DayText and NightText modes; in any other mode the
            // prefab's own text stays.
            if( GS.currentEnterWindowInfo.RoomTimeMode == RoomModeState.DayText || 
				GS.currentEnterWindowInfo.RoomTimeMode == RoomModeState.NightText )
            	spriteText.Text = pSearchObjectInfo.getTextLoc();
        }
        else
            spriteText.Text = pSearchObjectInfo.getTextLoc();
        
        // Longer labels get a smaller font: 15 characters gives (11 - 15) * 1.5 = -6 added to the
        // character size.
        if( spriteText.GetComponent<SpriteText>().text.Length > 11){
            float moreSize = (11 - spriteText.GetComponent<SpriteText>().text.Length)*1.5f ;                                    
            spriteText.SetCharacterSize(spriteTextObject.GetComponent<SpriteText>().characterSize + moreSize);                   
        }
        spriteTextObject.transform.parent = transform;
        
        float clickPadHeight = gameObject.GetComponent<SpriteBase>().height;

        // Starts half the pad height below the origin, then the Start clip moves it up into its
        // slot.
        spriteTextObject.transform.localPosition = new Vector3(START_LOCAL_TEXTS_POS.x, -clickPadHeight * 0.5f, START_LOCAL_TEXTS_POS.z);
        int numberOfActiveTexts = mSearchTextsInfoList.Count;
        // Count starts at 1, so one decrement marks it for removal; the index is the current list
        // length, which puts the entry in the next free slot.
        SearchTextInfo searchTextInfo = new SearchTextInfo(pSearchObjectInfo.ObjectId, 1, numberOfActiveTexts, spriteText);
        mSearchTextsInfoList.Add(searchTextInfo);
        
		Animation an = spriteTextObject.GetComponent<Animation>();
        if (!an)
        {
            an = spriteTextObject.AddComponent<Animation>();
        }
        // The old clip is removed first so that adding a new clip under the same name "Start"
        // replaces it.
        AnimationClip oldClip = an.GetClip("Start");
        if (oldClip)
        {
            an.RemoveClip(oldClip);
        }
        AnimationCurve xc = AnimationCurve.Linear(0, spriteTextObject.transform.localPosition.x, 0.2f, spriteTextObject.transform.localPosition.x);
        // Only y changes, over 0.2 s, to the slot height; the flat x and z curves hold those
        // coordinates where they are.
        AnimationCurve yc = AnimationCurve.Linear(0, spriteTextObject.transform.localPosition.y, 0.2f, GetLocalYForIndex(numberOfActiveTexts));
        AnimationCurve zc = AnimationCurve.Linear(0, spriteTextObject.transform.localPosition.z, 0.2f, spriteTextObject.transform.localPosition.z);                
        AnimationClip clip = new AnimationClip();
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", yc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zc);
        an.AddClip(clip, "Start");
        an.Play("Start");
    }

    /// <summary>
    /// Returns the world position of the first text entry whose Id equals the argument, or
    /// Vector3.zero if there is none.
    /// </summary>
    public Vector3 GetPositionOfSearchTextWithText(string text){
        foreach(SearchTextInfo sInfo in mSearchTextsInfoList){
            Debug.Log("ToLower:  "+sInfo.Id);
            if(sInfo.Id == text)
                return sInfo.SpriteText.transform.position;
        }
        return Vector3.zero;
    }
    void ActivateShadow(SearchObjectInfo pSearchObjectInfo)
    {
        // The shadow prefab is loaded from Resources under "Shadows/" followed by the object id.
        string fileName = "Shadows/" + pSearchObjectInfo.ObjectId;
        GameObject objectPrefab = Resources.Load(fileName, typeof(GameObject)) as GameObject;        
        GameObject shadowObject = Instantiate(objectPrefab) as GameObject;        
        shadowObject.transform.parent = transform;
        float shadowObjectWidth = shadowObject.GetComponent<SpriteBase>().width;
        float shadowObjectHeight = shadowObject.GetComponent<SpriteBase>().height;
        // The width-to-height ratio decides resizing: 120 by 60 gives 2, so the shadow becomes 100
        // by 50 at the default height; 200 by 50 gives 4 and keeps its own size.
        float factor = shadowObjectWidth / shadowObjectHeight;
		
		if (DeviceManager.isScreenHD()) 
		{
			// This change stays on the instance, so it also widens the shadow slot spacing from
			// then on.
			SHADOW_HEIGHT = 100;
        }
		
		if (factor < 3f)
            shadowObject.GetComponent<SpriteBase>().SetSize(factor * SHADOW_HEIGHT, SHADOW_HEIGHT);

        float clickPadHeight = gameObject.GetComponent<SpriteBase>().height;

        shadowObject.transform.localPosition = new Vector3(START_LOCAL_SHADOW_POS.x, -clickPadHeight * 0.5f, START_LOCAL_SHADOW_POS.z);
        // The new shadow takes the next slot after the shadows already listed.
        int numberOfActiveTexts = mSearchShadowInfoList.Count;
        SearchShadowInfo searchTextInfo = new SearchShadowInfo(pSearchObjectInfo.ObjectId, 1, numberOfActiveTexts, shadowObject);
        mSearchShadowInfoList.Add(searchTextInfo);

        Animation an = shadowObject.GetComponent<Animation>();
        if (!an)
        {
            an = shadowObject.AddComponent<Animation>();
        }
        AnimationClip oldClip = an.GetClip("Start");
        if (oldClip)
        {
            an.RemoveClip(oldClip);
        }
        AnimationCurve xc = AnimationCurve.Linear(0, shadowObject.transform.localPosition.x, 0.2f, shadowObject.transform.localPosition.x);
        AnimationCurve yc = AnimationCurve.Linear(0, shadowObject.transform.localPosition.y, 0.2f, GetLocalYForIndex(numberOfActiveTexts));
        AnimationCurve zc = AnimationCurve.Linear(0, shadowObject.transform.localPosition.z, 0.2f, shadowObject.transform.localPosition.z);
        AnimationClip clip = new AnimationClip();
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", yc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zc);
        an.AddClip(clip, "Start");
        an.Play("Start");
    }

    void OnFlyParticlesCompleted(SearchObjectInfo pSearchObjectInfo)
    {
        FindText(pSearchObjectInfo);
    }

    /// <summary>
    /// Runs when the strike on a label ends; it frees the lock and drops the count to zero so that
    /// Update removes the label on a later frame.
    /// </summary>
    void OnStrikeLineCompleted(string pTextId)
    {
        mAnimated = false;
		SearchTextInfo strInfo = GetSearchTextInfo(pTextId);
		if (strInfo != null) 
        	strInfo.DecrementCount();
    }

    /// <summary>
    /// The shadow branch decrements the count at once, while the text branch starts a StrikeLine
    /// whose completion comes back through OnStrikeLineCompleted to do the decrement.
    /// </summary>
    public void FindText(SearchObjectInfo pSearchObjectInfo)
    {
        // The mode defaults to DayText when there is no room window info, the same default Update
        // and GetLocalYForIndex use.
        RoomModeState lRoomModeState = RoomModeState.DayText;
		
		if (GS.currentEnterWindowInfo != null)
           lRoomModeState = GS.currentEnterWindowInfo.RoomTimeMode;
		   
        if (lRoomModeState == RoomModeState.DayFigure)
        {
            mAnimated = true;
            SearchShadowInfo searchShadowInfo = GetSearchShadowInfo(pSearchObjectInfo);
            if (searchShadowInfo != null)
            {
                mFoundedItems++;
                mAnimated = false;
                // Looks up the same entry again by id, and its count goes from 1 to 0.
                SearchShadowInfo newShadowInfo = GetSearchShadowInfo(pSearchObjectInfo.ObjectId);
                if (newShadowInfo != null)
                    newShadowInfo.DecrementCount();
            }
        }
        else
        {
            mAnimated = true;
            SearchTextInfo searchTextInfo = GetSearchTextInfo(pSearchObjectInfo);
            if (searchTextInfo != null)
            {
                mFoundedItems++;
                StrikeLine strikeLine = searchTextInfo.SpriteText.gameObject.AddComponent<StrikeLine>();
                // The entry's id is passed so that the strike-completed callback can find the
                // entry again.
                strikeLine.StartStrike(searchTextInfo.Id, 0.3f);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // The room mode chooses whether the shadow list or the text list is checked this frame.
        RoomModeState lRoomModeState = RoomModeState.DayText;
        if (GS.currentEnterWindowInfo != null)
            lRoomModeState = GS.currentEnterWindowInfo.RoomTimeMode;
        if (lRoomModeState == RoomModeState.DayFigure)
        {
            mIndexToRemove = -1;
            // Only the first zero-count entry is taken, so at most one removal starts per frame.
            for (int i = 0; i < mSearchShadowInfoList.Count; i++)
            {
                if (mSearchShadowInfoList[i].Count == 0)
                {
                    mIndexToRemove = i;
                    break;
                }
            }
            // While another animation runs, the zero-count entry stays in the list and is picked
            // up on a later frame.
            if (mIndexToRemove >= 0 && (!mAnimated))
            {
                mAnimated = true;
                // Index and Id are read before RemoveAt, because the entry is gone from the list
                // afterwards.
                int removedIndex = mSearchShadowInfoList[mIndexToRemove].Index;
                string shadowId = mSearchShadowInfoList[mIndexToRemove].Id;
                // Shadows shrink and change tint before they are destroyed, while text labels are
                // destroyed at once.
                StartCoroutine(cor_AnimateAndDestroyShadowObject(mSearchShadowInfoList[mIndexToRemove].ShadowObject));
                mSearchShadowInfoList.RemoveAt(mIndexToRemove);
                StartCoroutine(shiftShadowList(removedIndex, shadowId));
            }
        }
        else
        {
            mIndexToRemove = -1;
            for (int i = 0; i < mSearchTextsInfoList.Count; i++)
            {
                if (mSearchTextsInfoList[i].Count == 0)
                {
                    mIndexToRemove = i;
                    break;
                }
            }
            if (mIndexToRemove >= 0 && (!mAnimated))
            {
                mAnimated = true;
                int removedIndex = mSearchTextsInfoList[mIndexToRemove].Index;
                string textId = mSearchTextsInfoList[mIndexToRemove].Id;
                Destroy(mSearchTextsInfoList[mIndexToRemove].SpriteText.gameObject);
                mSearchTextsInfoList.RemoveAt(mIndexToRemove);
                StartCoroutine(shiftList(removedIndex, textId));
            }
        }
    }

    /// <summary>
    /// Over 0.15 s, scales x and y down to 0.1 and moves the material colour's red toward 1 and
    /// green toward 0.8, leaving blue and z scale unchanged; the object is then destroyed.
    /// </summary>
    IEnumerator cor_AnimateAndDestroyShadowObject(GameObject obj)
    {
        float animationTime = 0.15f;
        Animation an = obj.animation;
        if (!an)
        {
            an = obj.AddComponent<Animation>();
        }
        AnimationClip oldClip = an.GetClip("AnimateAndDestroy");
        if (oldClip)
        {
            an.RemoveClip(oldClip);
        }
        AnimationCurve xsCurve = AnimationCurve.Linear(0, obj.transform.localScale.x, animationTime, 0.1f);
        AnimationCurve ysCurve = AnimationCurve.Linear(0, obj.transform.localScale.y, animationTime, 0.1f);
        AnimationCurve zsCurve = AnimationCurve.Linear(0, obj.transform.localScale.z, animationTime, obj.transform.localScale.z);
        AnimationCurve rCurve = AnimationCurve.Linear(0, obj.renderer.material.GetColor("_Color").r, animationTime, 1);
        AnimationCurve gCurve = AnimationCurve.Linear(0, obj.renderer.material.GetColor("_Color").g, animationTime, 0.8f);
        AnimationCurve bCurve = AnimationCurve.Linear(0, obj.renderer.material.GetColor("_Color").b, animationTime, obj.renderer.material.GetColor("_Color").b);
        AnimationClip clip = new AnimationClip();
        clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", xsCurve);
        clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", ysCurve);
        clip.SetCurve(string.Empty, typeof(Transform), "localScale.z", zsCurve);
        clip.SetCurve(string.Empty, typeof(Material), "_Color.r", rCurve);
        clip.SetCurve(string.Empty, typeof(Material), "_Color.g", gCurve);
        clip.SetCurve(string.Empty, typeof(Material), "_Color.b", bCurve);
        an.AddClip(clip, "AnimateAndDestroy");
        an.Play("AnimateAndDestroy");
        yield return new WaitForSeconds(animationTime);
        Destroy(obj);
    }

    /// <summary>
    /// Each later entry is moved by its own coroutine, one after another, because yield return
    /// StartCoroutine waits for each. Removing slot 1 from slots 0 to 3 moves 2 to 1 and then 3 to
    /// 2. Only after that is the lock released and the id reported as found.
    /// </summary>
    IEnumerator shiftShadowList(int baseIndex, string textId)
    {
        for (int i = 0; i < mSearchShadowInfoList.Count; i++)
        {
            if (mSearchShadowInfoList[i].Index > baseIndex)
                yield return StartCoroutine(shiftShadow(mSearchShadowInfoList[i]));
        }
        mAnimated = false;
        Singleton<SearchController>.GetSingleton(false).FoundInfo(textId);
    }

    IEnumerator shiftShadow(SearchShadowInfo pSearchShadowInfo)
    {
        GameObject shadowObject = pSearchShadowInfo.ShadowObject;
        Animation an = shadowObject.GetComponent<Animation>();
        if (!an)
        {
            an = shadowObject.gameObject.AddComponent<Animation>();
        }
        AnimationClip oldClip = an.GetClip("Shift");
        if (oldClip)
        {
            an.RemoveClip(oldClip);
        }
        AnimationCurve xc = AnimationCurve.Linear(0, shadowObject.transform.localPosition.x, 0.2f, shadowObject.transform.localPosition.x);
        // The target is the slot one above the current Index, and Index is lowered to match after
        // the clip starts.
        AnimationCurve yc = AnimationCurve.Linear(0, shadowObject.transform.localPosition.y, 0.2f, GetLocalYForIndex(pSearchShadowInfo.Index - 1));
        AnimationCurve zc = AnimationCurve.Linear(0, shadowObject.transform.localPosition.z, 0.2f, shadowObject.transform.localPosition.z);
        AnimationClip clip = new AnimationClip();
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", yc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zc);
        an.AddClip(clip, "Shift");
        an.Play("Shift");
        yield return an.GetClip("Shift").length;
        // Lowering Index keeps it equal to the slot the shadow now occupies.
        pSearchShadowInfo.Index--;
    }

    IEnumerator shiftList(int baseIndex, string textId)
    {
        for (int i = 0; i < mSearchTextsInfoList.Count; i++)
        {
            if (mSearchTextsInfoList[i].Index > baseIndex)
                yield return StartCoroutine(shiftText(mSearchTextsInfoList[i]));
        }
        mAnimated = false;
        Singleton<SearchController>.GetSingleton(false).FoundInfo(textId);
    }

    /// <summary>
    /// Moves a text label one slot up in the same way shiftShadow moves a shadow.
    /// </summary>
    IEnumerator shiftText(SearchTextInfo pSearchTextInfo)
    {
        SpriteText spriteText = pSearchTextInfo.SpriteText;
        Animation an = spriteText.GetComponent<Animation>();
        if (!an)
        {
            an = spriteText.gameObject.AddComponent<Animation>();
        }
        AnimationClip oldClip = an.GetClip("Shift");
        if (oldClip)
        {
            an.RemoveClip(oldClip);
        }
        AnimationCurve xc = AnimationCurve.Linear(0, spriteText.transform.localPosition.x, 0.2f, spriteText.transform.localPosition.x);
        AnimationCurve yc = AnimationCurve.Linear(0, spriteText.transform.localPosition.y, 0.2f, GetLocalYForIndex(pSearchTextInfo.Index - 1));
        AnimationCurve zc = AnimationCurve.Linear(0, spriteText.transform.localPosition.z, 0.2f, spriteText.transform.localPosition.z);
        AnimationClip clip = new AnimationClip();
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", yc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zc);
        an.AddClip(clip, "Shift");
        an.Play("Shift");
        yield return an.GetClip("Shift").length;
        // Lowering Index keeps it equal to the slot the label now occupies.
        pSearchTextInfo.Index--;
    }

    /// <summary>
    /// Converts a slot index into a local y. On a non-HD screen, text slot 2 is 64 - 2 * 60 = -56;
    /// on HD it is 105 - 2 * 112 = -119. Shadow slots use 10 plus SHADOW_HEIGHT as the step
    /// instead.
    /// </summary>
    float GetLocalYForIndex(int index)
    {
        RoomModeState lRoomModeState = RoomModeState.DayText;
        if (GS.currentEnterWindowInfo != null)
            lRoomModeState = GS.currentEnterWindowInfo.RoomTimeMode;

		if (DeviceManager.isScreenHD()) 
		{
			// The HD margin is written into the field each time before the calculation.
			VERTICAL_MARGIN = 112;
		}
		
        if (lRoomModeState == RoomModeState.DayFigure)
            return (START_LOCAL_SHADOW_POS.y) - (index) * (10f + SHADOW_HEIGHT);
        else
            return (START_LOCAL_TEXTS_POS.y) - (index) * VERTICAL_MARGIN;
    }

    public bool IsAnimated
    {
        get
        {
            return false;
        }
    }

    SearchTextInfo GetSearchTextInfo(SearchObjectInfo pSearchObjectInfo)
    {
        return GetSearchTextInfo(pSearchObjectInfo.ObjectId);
    }
    
    SearchShadowInfo GetSearchShadowInfo(SearchObjectInfo pSearchObjectInfo)
    {
        return GetSearchShadowInfo(pSearchObjectInfo.ObjectId);
    }

    /// <summary>
    /// A linear search that returns the first match, so duplicate ids resolve to the earliest
    /// entry; it returns null when nothing matches.
    /// </summary>
    SearchTextInfo GetSearchTextInfo(string pTextId)
    {
        for (int i = 0; i < mSearchTextsInfoList.Count; i++)
        {
            if (mSearchTextsInfoList[i].Id == pTextId)
                return mSearchTextsInfoList[i];
        }
        return null;
    }

    SearchShadowInfo GetSearchShadowInfo(string pShadowId)
    {
        for (int i = 0; i < mSearchShadowInfoList.Count; i++)
        {
            if (mSearchShadowInfoList[i].Id == pShadowId)
                return mSearchShadowInfoList[i];
        }
        return null;
    }

    /// <summary>
    /// SearchObject uses this as the particle target in text modes; Vector3.zero means no entry has
    /// that id.
    /// </summary>
    public Vector3 GetSearchTextPosition(string pTextId)
    {
        for (int i = 0; i < mSearchTextsInfoList.Count; i++)
        {
            if (mSearchTextsInfoList[i].Id == pTextId)
                return mSearchTextsInfoList[i].SpriteText.transform.position;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// The shadow counterpart, used as the particle target in DayFigure mode.
    /// </summary>
    public Vector3 GetSearchShadowPosition(string pShadowId)
    {
        for (int i = 0; i < mSearchShadowInfoList.Count; i++)
        {
            if (mSearchShadowInfoList[i].Id == pShadowId)
                return mSearchShadowInfoList[i].ShadowObject.transform.position;
        }
        return Vector3.zero;
    }
    
    public int FoundedItems
    {
        get {return mFoundedItems;}
    }

    void OnDrawGizmos()
    {
        // In the editor, draws a red sphere at the text start point to show where the list begins.
        Vector3 p = transform.TransformPoint(START_LOCAL_TEXTS_POS);
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(p, 5f);
    }
}

/// <summary>
/// One listed shadow: the id it was created for, its slot Index, and a count that reaching zero
/// tells Update to remove it.
/// </summary>
public class SearchShadowInfo
{
    private string mId;
    private int mListIndex;
    private int mCount;
    private GameObject mShadowObject;
    public SearchShadowInfo(string pId, int pCount, int pListIndex, GameObject pShadowObject)
    {
        mId = pId;
        mCount = pCount;
        mListIndex = pListIndex;
        mShadowObject = pShadowObject;
    }

    public GameObject ShadowObject
    {
        get { return mShadowObject; }
    }

    public int Index
    {
        get { return mListIndex; }
        set { mListIndex = value; }
    }
    
    public int Count
    {
        get { return mCount; }
    }

    public string Id
    {
        get { return mId; }
    }

    /// <summary>
    /// There is no lower bound, so a second decrement takes the count below zero and the Count == 0
    /// test in Update no longer matches.
    /// </summary>
    public void DecrementCount()
    {
        mCount--;
    }
}

/// <summary>
/// One listed text label, with the same id, slot and count rules as SearchShadowInfo.
/// </summary>
public class SearchTextInfo
{
    private string mId;
    private int mListIndex;
    private int mCount;
    private SpriteText mSpriteText;
    public SearchTextInfo(string pId, int pCount, int pListIndex, SpriteText pSpriteText)
    {
        mId = pId;
        mCount = pCount;
        mListIndex = pListIndex;
        mSpriteText = pSpriteText;
    }

    public SpriteText SpriteText
    {
        get { return mSpriteText; }
    }

    public int Index
    {
        get { return mListIndex; }
        set { mListIndex = value; }
    }
    
    public int Count
    {
        get { return mCount; }
    }

    public string Id
    {
        get { return mId; }
    }

    public void DecrementCount()
    {
        mCount--;
    }
}
