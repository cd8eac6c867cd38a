/*
 * Persistent singleton for the social panel and the dark backdrop behind it. Start keeps the first
 * instance across scene loads, loads the panel prefab once and destroys any later instance. Show
 * acts only in the main room scenes when no active or modal dialog exists. Hide, when visible,
 * disables the active dialog, removes the backdrop and plays the panel's dismiss transition,
 * destroying the panel when that transition calls back.
 */
using UnityEngine;

public class SocialController : Singleton<SocialController>
{

    #region prop
    private GameObject mPanelPrefab;
    private bool mVisible = false;
    private GameObject mPanelInst;
    /// <summary>
    /// Static, so the first-instance check holds across scenes and instances.
    /// </summary>
    private static bool mStarted = false;
    private GameObject mDarkTexturePrefab;
    private GameObject mDarkTextureInstance;
    private Vector3 mDarkTexturePosition = new Vector3(0f, 0f, -21.5f);
    #endregion
    #region Start_Destroy
    public void Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            DontDestroyOnLoad(gameObject);
            mPanelPrefab = PrefabsHolder.GetSocialPanelPrefab();
        }
        else
        {
            Destroy(gameObject);
        }
    }
    #endregion
    #region show_hide

    public void Show()
    {
        if (!mVisible && Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame")
            && !Utility.ExistActiveDialog && !Utility.ExistModalDialog)
        {
            Debug.Log("Facebook Module");
        }
    }

    public void Hide()
    {
        if (mVisible)
        {
            if (mPanelInst != null)
            {
                Utility.DisableActiveDialogWithoutDark();
                DestroyDarkTexture();
                mVisible = false;
                // The delegate is registered before the transition starts, so the panel is
                // destroyed from the transition callback rather than immediately.
                mPanelInst.GetComponent<UIPanel>().AddTempTransitionDelegate(
                    (UIPanelBase p, EZTransition t) =>
                    {
                        Destroy(mPanelInst);
                    }
                );
                mPanelInst.GetComponent<UIPanel>().StartTransition("Dismiss Forward");
            }
        }
    }
    #endregion
    #region dark_texture_operation

    private void CreateDarkTexture()
    {
        U.LoadPrefabIfNeeded(ref mDarkTexturePrefab, "DarkTexture");
        mDarkTextureInstance = Instantiate(mDarkTexturePrefab, mDarkTexturePosition, Quaternion.identity) as GameObject;
    }

    private void DestroyDarkTexture()
    {
        // The null check makes repeated calls harmless, and resetting the field lets a later
        // create start fresh.
        if (mDarkTextureInstance != null)
        {
            Destroy(mDarkTextureInstance);
            mDarkTextureInstance = null;
        }
    }
    #endregion
}
