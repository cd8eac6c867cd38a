/*
 * Opens and closes the bank panel as a singleton that persists across scenes. ShowBank
 * instantiates the panel prefab and starts its bring-in transition. It fills the panel and adds a
 * dark backdrop from a transition delegate. HideBank starts the dismiss transition and clears the
 * shared mVisible flag and bankPanelInst reference only when that transition calls back. Outside
 * the four main-room levels, the search-room timer is paused while the bank is open.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class BankController : Singleton<BankController>
{
    /// <summary>
    /// Set by ShowBank. It is cleared by the dismiss transition delegate in HideBank, or at once
    /// when no panel instance exists.
    /// </summary>
    private bool mVisible = false;
    public GameObject bankPanelPrefab;
    private GameObject bankPanelInst;
    private GameObject darkTexture;

    /// <summary>
    /// Static, so every BankController shares it: the first one to run Start keeps itself across
    /// scene loads, and any later copy destroys its own GameObject.
    /// </summary>
    private static bool mStarted = false;
    /// <summary>
    /// Parents the dark texture to the given panel at local position (0, 0, 0.2), so it moves with
    /// the panel. Nothing is created when PrefabsHolder returns no prefab.
    /// </summary>
    void createDarkTexture(GameObject pnl)
    {
        GameObject darkTexturePrefab = PrefabsHolder.getDarkTexturePrefab();
        if (darkTexturePrefab)
        {
            darkTexture = (GameObject)Object.Instantiate(darkTexturePrefab);
            darkTexture.transform.parent = pnl.transform;
            darkTexture.transform.localPosition = new Vector3(0, 0, 0.2f);
        }
    }

    void destroyDarkTexture()
    {
        // Unity's overloaded bool check makes this a no-op when there is no texture or it has
        // already been destroyed.
        if (darkTexture)
        {
            Destroy(darkTexture);
            darkTexture = null;
        }
    }
	
	void  Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
	}

    public void ShowBank()
    {
        // Ignored while a panel is already up or a modal dialog exists, so a second panel cannot
        // be opened over the first.
        if (!mVisible && !Utility.ExistModalDialog)
        {
            // The four main-room level names take this path: no timer pause and no U.AddToStack
            // call. Here SetupBank runs before the backdrop is created, the reverse of the other
            // branch.
            if (Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame"))
            {
                mVisible = true;
                bankPanelPrefab = PrefabsHolder.GetBankPanelPrefab();
                bankPanelInst = Object.Instantiate(bankPanelPrefab, new Vector3(5000, 5000, 100), Quaternion.identity) as GameObject;
                // The views are filled from this delegate rather than before the transition
                // starts.
                bankPanelInst.GetComponent<UIPanel>().AddTempTransitionDelegate((p, t) =>
                    {
                        bankPanelInst.GetComponent<BankPanel>().SetupBank();
                        createDarkTexture(bankPanelInst);
                    });
                bankPanelInst.GetComponent<UIPanel>().StartTransition("Bring In Forward");
            }
            else
            {
                // GetSingleton(false) may return nothing here. The timer is paused only when one
                // exists, and HideBank re-enables it the same way.
                if (Singleton<SearchRoomTimer>.GetSingleton(false))
                {
                    Singleton<SearchRoomTimer>.GetSingleton(false).DisableTimer();
                }
                mVisible = true;
                bankPanelPrefab = PrefabsHolder.GetBankPanelPrefab();
                bankPanelInst = Object.Instantiate(bankPanelPrefab, new Vector3(5000, 5000, 100), Quaternion.identity) as GameObject;
                bankPanelInst.GetComponent<UIPanel>().AddTempTransitionDelegate((p, t) =>
                {
                    createDarkTexture(bankPanelInst);
                    bankPanelInst.GetComponent<BankPanel>().SetupBank();
                });
                bankPanelInst.GetComponent<UIPanel>().StartTransition("Bring In Forward");
                U.AddToStack(bankPanelInst.gameObject);
            }
        }
    }

    public void HideBank()
    {
        if (mVisible && !Utility.ExistModalDialog)
        {
            if (bankPanelInst)
            {
                if (Singleton<SearchRoomTimer>.GetSingleton(false))
                {
                    Singleton<SearchRoomTimer>.GetSingleton(false).EnableTimer();
                }
                destroyDarkTexture();
                // mVisible stays true until the dismiss transition runs this delegate, so ShowBank
                // keeps refusing until the panel has finished leaving. The backdrop, by contrast,
                // is destroyed before the transition starts.
                bankPanelInst.GetComponent<UIPanel>().AddTempTransitionDelegate((p, t) =>
                {
                    mVisible = false;
                    bankPanelInst = null;
                });
                bankPanelInst.GetComponent<UIPanel>().StartTransition("Dismiss Forward");
                // The window stack is popped only in a search room, where ShowBank pushed it.
                if (Utility.gm == GameMode.Search)
                    U.RemoveFromStack();
            }
            else
            {
                // With no live panel instance, the state is reset immediately instead of waiting
                // for a transition.
                if (Singleton<SearchRoomTimer>.GetSingleton(false))
                {
                    Singleton<SearchRoomTimer>.GetSingleton(false).EnableTimer();
                }
                destroyDarkTexture();
                mVisible = false;
                bankPanelInst = null;
                if (Utility.gm == GameMode.Search)
                    U.RemoveFromStack();
            }
        }
        
    }

    public bool IsVisible
    {
        get { return mVisible; }
    }

}
