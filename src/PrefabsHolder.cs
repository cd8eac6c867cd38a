/*
 * Holds Unity prefabs in static fields and returns them through one static getter per prefab. Most
 * getters call DeviceManager.isScreenHD() on every call to choose between a base resource path and
 * an HD path. They then pass the matching field by ref, with that path, to U.LoadPrefabIfNeeded
 * and return the field. A few getters call Resources.Load themselves and load only while their
 * field tests false. Every getter that switches on HD writes both of its paths into the same
 * field, and the class keeps no state beyond these fields.
 */
using System;
using UnityEngine;

public class PrefabsHolder
{
    /// <summary>
    /// Each field starts null and is written only by its own getter below. The getter either passes
    /// it by ref to U.LoadPrefabIfNeeded or assigns it from Resources.Load.
    /// </summary>
    static GameObject mWaitTexturePrefab;
    static GameObject mBankPanelPrefab;
    static GameObject mEntryRoomWindowPrefab;
    static GameObject mFriendsPanelPrefab;
    static GameObject mLevelUpWindowPrefab;
    static GameObject mNotifyGiftDialogPrefab;
    static GameObject mResultRoomWindowPrefab;
    static GameObject mSettingsWindowPrefab;
    static GameObject mSocialPanelPrefab;
    static GameObject mStockInfoViewDialogPrefab;
    static GameObject mStockInfoViewDialogITEMSPrefab;
    static GameObject mStockMapViewPrefab;
    static GameObject mStockMapViewITEMSPrefab;
    static GameObject mSyncWindowPrefab;
    static GameObject mMonsterWindowPrefab;
    static GameObject mUniversalDialogPrefab;
    static GameObject mStoreSearchToolPanelPrefab;
    static GameObject mTutorialWindowPrefab;
    
    //npc prefabs
    static GameObject mEmmaPrefab;
    /// <summary>
    /// Base-state quest owner prefabs, loaded from QuestOwners/&lt;name&gt; or
    /// QuestOwners/&lt;name&gt;HD by the getters further down.
    /// </summary>
    static GameObject mHacklberryPrefab;
    static GameObject mLHildegardPrefab;
    static GameObject mAHildegardPrefab;
    static GameObject mLibrarianPrefab;
    static GameObject mRichardPrefab;
    static GameObject mJamesPrefab;
    static GameObject mSheilaPrefab;
    static GameObject mEndyPrefab;
    static GameObject mDMasterPrefab;
    static GameObject mAgarrPrefab;
    static GameObject mLoriPrefab;
    /// <summary>
    /// The Taken fields mirror the twelve base fields one to one and load from QuestOwners/Taken.
    /// An owner's base and taken prefabs therefore sit in separate fields and never overwrite each
    /// other.
    /// </summary>
    static GameObject mEmmaPrefabTaken;
    static GameObject mHacklberryPrefabTaken;
    static GameObject mLHildegardPrefabTaken;
    static GameObject mAHildegardPrefabTaken;
    static GameObject mLibrarianPrefabTaken;
    static GameObject mRichardPrefabTaken;
    static GameObject mJamesPrefabTaken;
    static GameObject mSheilaPrefabTaken;
    static GameObject mEndyPrefabTaken;
    static GameObject mDMasterPrefabTaken;
    static GameObject mAgarrPrefabTaken;
    static GameObject mLoriPrefabTaken;


    static GameObject mSearchSpriteTextPrefab;
    static GameObject mMovingFirePrefab;
    /// <summary>
    /// Only GetOfferPrefab reads these three, and its default case also writes offer_1Prefab.
    /// </summary>
    static GameObject offer_1Prefab;
    static GameObject offer_2Prefab;
    static GameObject offer_3Prefab;

    /// <summary>
    /// The first five fields are assigned by getters that call Resources.Load directly, and the
    /// other four go through U.LoadPrefabIfNeeded.
    /// </summary>
    static GameObject darkTexturePrefab;
    static GameObject portalPanelPrefab;
    static GameObject criptPanelPrefab;
    static GameObject enterPortalRoomPanel;
    static GameObject enterCriptPanel;
    static GameObject actionDialogPrefab;
    static GameObject msgBoxPrefab;
    static GameObject mOpenPortalCongrDialogPrefab;
    static GameObject mOpenCriptCongrDialogPrefab;

    /// <summary>
    /// The HD check runs on every call and only picks which path is handed over. Both paths share
    /// mOpenPortalCongrDialogPrefab, and most getters below repeat this pattern.
    /// </summary>
    public static GameObject getOpenPortalCongratulationsPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mOpenPortalCongrDialogPrefab, "Dialogs/OpenPortalCongratulationWindow");
        }
        else {
            U.LoadPrefabIfNeeded(ref mOpenPortalCongrDialogPrefab, "Dialogs/OpenPortalCongratulationWindowHD");
        }
        
        return mOpenPortalCongrDialogPrefab;
    }

    /// <summary>
    /// Mirrors the portal version with Cript paths and its own field, so the two congratulation
    /// dialogs never share a prefab.
    /// </summary>
    public static GameObject getOpenCriptCongratulationsPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mOpenCriptCongrDialogPrefab, "Dialogs/OpenCriptCongratulationWindow");
        }
        else {
            U.LoadPrefabIfNeeded(ref mOpenCriptCongrDialogPrefab, "Dialogs/OpenCriptCongratulationWindowHD");
        }
        
        return mOpenCriptCongrDialogPrefab;
    }

    /// <summary>
    /// MsgBox paths sit at the resource root, while the action and congratulation dialogs load from
    /// the Dialogs folder.
    /// </summary>
    public static GameObject getMsgBoxPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref msgBoxPrefab, "MsgBox");
        }
        else {
            U.LoadPrefabIfNeeded(ref msgBoxPrefab, "MsgBoxHD");
        }
        
        return msgBoxPrefab;
    }

    public static GameObject getActionDialogPrefab() {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref actionDialogPrefab, "Dialogs/ActionDialog");
        }
        else {
            U.LoadPrefabIfNeeded(ref actionDialogPrefab, "Dialogs/ActionDialogHD");
        }

        return actionDialogPrefab;
    }

    /// <summary>
    /// The path is chosen only while the field tests false. Once a panel is held, later calls
    /// return it even if isScreenHD() has since changed, so it stays whichever variant loaded
    /// first.
    /// </summary>
    public static GameObject getEnterPortalRoomPanel() {
        if(DeviceManager.isScreenHD()) {
            // Comparing with false goes through UnityEngine.Object's bool conversion, which is
            // false for null and for a destroyed object, so a destroyed prefab is loaded again
            // here.
            if(enterPortalRoomPanel == false) {
            // The as cast yields null if the asset is missing or is not a GameObject. That leaves
            // the field null, so the next call tries the load again.
            enterPortalRoomPanel = Resources.Load("EnterPortalRoomPanelHD", typeof(GameObject)) as GameObject;
            }
        }
        else if(enterPortalRoomPanel == false) {
            enterPortalRoomPanel = Resources.Load("EnterPortalRoomPanel", typeof(GameObject)) as GameObject;
        }
        return enterPortalRoomPanel;
    }

    /// <summary>
    /// Same shape as getEnterPortalRoomPanel, with the EnterCriptPanel paths and field.
    /// </summary>
    public static GameObject getEnterCriptPanel() {
        if(DeviceManager.isScreenHD()) {
            if(enterCriptPanel == false) {
            enterCriptPanel = Resources.Load("EnterCriptPanelHD", typeof(GameObject)) as GameObject;
            }
        }
        else if(enterCriptPanel == false) {
            enterCriptPanel = Resources.Load("EnterCriptPanel", typeof(GameObject)) as GameObject;
        }
        return enterCriptPanel;
    }

    /// <summary>
    /// Single path with no HD variant; it reloads only while the field tests false, meaning null or
    /// destroyed.
    /// </summary>
    public static GameObject getDarkTexturePrefab() {
        if(darkTexturePrefab == false) {
            darkTexturePrefab = Resources.Load("DarkTexture", typeof(GameObject)) as GameObject;
        }
        return darkTexturePrefab;
    }

    public static GameObject getPortalPanelPrefab()
    {
        // Here the null test wraps the HD choice, so the screen flag matters only for the load
        // that fills the field. The HD path uses an _HD suffix rather than the plain HD suffix
        // used elsewhere.
        if(portalPanelPrefab == false) {
            if(!DeviceManager.isScreenHD()) {
                portalPanelPrefab = Resources.Load("PortalPanel", typeof(GameObject)) as GameObject;
            }
            else {
                portalPanelPrefab = Resources.Load("PortalPanel_HD", typeof(GameObject)) as GameObject;
            }
            
        }
        return portalPanelPrefab;
    }

    public static GameObject getCriptPanelPrefab()
    {
        // Same as getPortalPanelPrefab for the crypt panel, including the _HD suffix.
        if(criptPanelPrefab == false) {
            if(!DeviceManager.isScreenHD()) {
                criptPanelPrefab = Resources.Load("CriptPanel", typeof(GameObject)) as GameObject;
            }
            else {
                criptPanelPrefab = Resources.Load("CriptPanel_HD", typeof(GameObject)) as GameObject;
            }
            
        }
        return criptPanelPrefab;
    }


    static GameObject text1Prefab;
    public static GameObject getText1Prefab()
    {
         // No HD variant; this field and getter are declared together rather than with the fields
         // at the top.
         U.LoadPrefabIfNeeded(ref text1Prefab, "SpriteTexts/Text1");
        return text1Prefab;
    }

    static GameObject textInfoWindowPrefab;
    public static GameObject GetTextInfoWindowPrefab()
    {
        U.LoadPrefabIfNeeded(ref textInfoWindowPrefab, "Dialogs/TextInfoWindow");
        return textInfoWindowPrefab;
    }

    public static GameObject GetOfferPrefab(string offer)
    {
        // Matching ignores surrounding whitespace and case, so " Offer_2 " becomes "offer_2" and
        // takes the offer_2 case. A null offer throws NullReferenceException at Trim before
        // anything is loaded.
        string offerName = offer.Trim().ToLower();
        // Each case touches only its own field, so the three offers are held independently.
        switch (offerName)
        {
            case "offer_1": U.LoadPrefabIfNeeded(ref offer_1Prefab, "Offers/offer_1");
                            return offer_1Prefab;
            case "offer_2": U.LoadPrefabIfNeeded(ref offer_2Prefab, "Offers/offer_2");
                            return offer_2Prefab;
            case "offer_3": U.LoadPrefabIfNeeded(ref offer_3Prefab, "Offers/offer_3");
                            return offer_3Prefab;
            // Any unrecognised name reuses offer_1's path and field, so it returns the same object
            // that "offer_1" would.
            default: U.LoadPrefabIfNeeded(ref offer_1Prefab, "Offers/offer_1");
                    return offer_1Prefab;
        }
    }

    public static GameObject GetWaitTexturePrefab()
    {
        // WaitTexture has no HD variant.
        U.LoadPrefabIfNeeded(ref mWaitTexturePrefab, "WaitTexture");

        return mWaitTexturePrefab;
    }

    public static GameObject GetBankPanelPrefab()
    {
        // Same two-path switch as the windows below but with the test not negated; both paths
        // still share mBankPanelPrefab.
        if (DeviceManager.isScreenHD())
            U.LoadPrefabIfNeeded(ref mBankPanelPrefab, "BankPanelHD");
        else
            U.LoadPrefabIfNeeded(ref mBankPanelPrefab, "BankPanel");

        return mBankPanelPrefab;
    }

    public static GameObject GetEntryRoomWindowPrefab()
    {
        // Each getter from here through GetSocialPanelPrefab uses the window name or the name with
        // HD appended, and both paths go into one field.
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mEntryRoomWindowPrefab, "EntryRoomWindow");
        } 
        else {
            U.LoadPrefabIfNeeded(ref mEntryRoomWindowPrefab, "EntryRoomWindowHD");
        }

        return mEntryRoomWindowPrefab;
    }

    public static GameObject GetFriendsPanelPrefab()
    {
        if(!DeviceManager.isScreenHD())
        {
            U.LoadPrefabIfNeeded(ref mFriendsPanelPrefab, "FriendsPanel");
        }
        else
        {
            U.LoadPrefabIfNeeded(ref mFriendsPanelPrefab, "FriendsPanelHD");
        }
        
        return mFriendsPanelPrefab;
    }

    public static GameObject GetLevelUpWindowPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mLevelUpWindowPrefab, "LevelUpWindow");
        } 
        else {
            U.LoadPrefabIfNeeded(ref mLevelUpWindowPrefab, "LevelUpWindowHD");
        }

        
        return mLevelUpWindowPrefab;
    }

    public static GameObject GetNotifyGiftDialogPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mNotifyGiftDialogPrefab, "NotifyGiftDialog");
        } 
        else {
            U.LoadPrefabIfNeeded(ref mNotifyGiftDialogPrefab, "NotifyGiftDialogHD");
        }

        return mNotifyGiftDialogPrefab;
    }

    public static GameObject GetResultRoomWindowPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mResultRoomWindowPrefab, "ResultRoomWindow");
        } 
        else {
            U.LoadPrefabIfNeeded(ref mResultRoomWindowPrefab, "ResultRoomWindowHD");
        }
        return mResultRoomWindowPrefab;
    }

    public static GameObject GetSettingsWindowPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mSettingsWindowPrefab, "SettingsWindow");
        } 
        else {
            U.LoadPrefabIfNeeded(ref mSettingsWindowPrefab, "SettingsWindowHD");
        }

        return mSettingsWindowPrefab;
    }

    public static GameObject GetSocialPanelPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mSocialPanelPrefab, "SocialPanel");
        } 
        else {
            U.LoadPrefabIfNeeded(ref mSocialPanelPrefab, "SocialPanelHD");
        }

        return mSocialPanelPrefab;
    }

    /// <summary>
    /// DoubleMoney and the items types each keep their own field, HD or not.
    /// </summary>
    public static GameObject GetStockInfoViewDialogPrefab(BankStockController.StockType type)
    {
        // DoubleMoney writes mStockInfoViewDialogPrefab and every other type writes
        // mStockInfoViewDialogITEMSPrefab, so the two prefabs are held side by side.
        if (type == BankStockController.StockType.DoubleMoney)
        {
            // The unbraced if and else each guard a single call, so adding a second statement to
            // either branch needs braces.
            if(!DeviceManager.isScreenHD())
            U.LoadPrefabIfNeeded(ref mStockInfoViewDialogPrefab, "StockInfoViewDialog");
            else
            U.LoadPrefabIfNeeded(ref mStockInfoViewDialogPrefab, "StockInfoViewDialogHD");
            
        }
        else
        {
            // Every type other than DoubleMoney takes the ITEMS prefabs.
            if(!DeviceManager.isScreenHD())
            U.LoadPrefabIfNeeded(ref mStockInfoViewDialogITEMSPrefab, "StockInfoViewDialogITEMS");
            else
            U.LoadPrefabIfNeeded(ref mStockInfoViewDialogITEMSPrefab, "StockInfoViewDialogITEMSHD");
            
            // The ITEMS branch returns here, so the final return below is reached only for
            // DoubleMoney.
            return mStockInfoViewDialogITEMSPrefab;
        }
            

        return mStockInfoViewDialogPrefab;
    }

    /// <summary>
    /// Like the info dialog, each stock type keeps its own field.
    /// </summary>
    public static GameObject GetStockMapViewPrefab(BankStockController.StockType type)
    {

        // Same split as the info dialog, with separate fields for DoubleMoney and for every other
        // type.
        if (type == BankStockController.StockType.DoubleMoney) {
            if(!DeviceManager.isScreenHD()) {
                U.LoadPrefabIfNeeded(ref mStockMapViewPrefab, "StockMapView");
            }
            else {
                U.LoadPrefabIfNeeded(ref mStockMapViewPrefab, "StockMapViewHD");
            }
            

        } 
        else {
            if(!DeviceManager.isScreenHD()) {
                U.LoadPrefabIfNeeded(ref mStockMapViewITEMSPrefab, "StockMapViewITEMS");
            }
            else {
                // Here HD comes before ITEMS in the path, the reverse of
                // StockInfoViewDialogITEMSHD. For example, a non-DoubleMoney type on an HD screen
                // asks for StockMapViewHDITEMS, so each resource name must match its string
                // exactly.
                U.LoadPrefabIfNeeded(ref mStockMapViewITEMSPrefab, "StockMapViewHDITEMS");
            }
            
            return mStockMapViewITEMSPrefab;
        }

        // Reached only for DoubleMoney, since the ITEMS branch returns early.
        return mStockMapViewPrefab;
    }

    /// <summary>
    /// The sync, monster, universal dialog, store search and tutorial getters share the two-path
    /// pattern. The monster and universal dialogs load from the Dialogs folder and the tutorial
    /// from the Tutorial folder.
    /// </summary>
    public static GameObject GetSyncWindowPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mSyncWindowPrefab, "SyncWindow");
        } 
        else {
            U.LoadPrefabIfNeeded(ref mSyncWindowPrefab, "SyncWindowHD");
        }
        return mSyncWindowPrefab;
    }

    public static GameObject GetMonsterWindowPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mMonsterWindowPrefab, "Dialogs/MonsterWindow");
        } 
        else {
            U.LoadPrefabIfNeeded(ref mMonsterWindowPrefab, "Dialogs/MonsterWindowHD");
        }
        return mMonsterWindowPrefab;
    }

    public static GameObject GetUniversalDialogPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mUniversalDialogPrefab, "Dialogs/UniversalDialog");
        } 
        else {
            U.LoadPrefabIfNeeded(ref mUniversalDialogPrefab, "Dialogs/UniversalDialogHD");
        }
        return mUniversalDialogPrefab;
    }

    public static GameObject GetStoreSearchToolPanelPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mStoreSearchToolPanelPrefab, "StoreSearchToolPanel");
        } 
        else {
            U.LoadPrefabIfNeeded(ref mStoreSearchToolPanelPrefab, "StoreSearchToolPanelHD");
        }
        return mStoreSearchToolPanelPrefab;
    }

    public static GameObject GetTutorialWindowPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mTutorialWindowPrefab, "Tutorial/TutorialWindow");
        }
        else {
            U.LoadPrefabIfNeeded(ref mTutorialWindowPrefab, "Tutorial/TutorialWindowHD");
        }

        return mTutorialWindowPrefab;
    }

    /// <summary>
    /// Each quest owner getter picks QuestOwners/&lt;name&gt; or QuestOwners/&lt;name&gt;HD and
    /// stores it in that owner's base field.
    /// </summary>
    public static GameObject GetEmmaPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mEmmaPrefab, "QuestOwners/Emma");
        }
        else {
            U.LoadPrefabIfNeeded(ref mEmmaPrefab, "QuestOwners/EmmaHD");
        }
        return mEmmaPrefab;
    }

    public static GameObject GetHacklberryPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mHacklberryPrefab, "QuestOwners/Hacklberry");
        }
        else {
            U.LoadPrefabIfNeeded(ref mHacklberryPrefab, "QuestOwners/HacklberryHD");
        }
        return mHacklberryPrefab;
    }

    public static GameObject GetLHildegardPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mLHildegardPrefab, "QuestOwners/LHildegard");
        }
        else {
            U.LoadPrefabIfNeeded(ref mLHildegardPrefab, "QuestOwners/LHildegardHD");
        }
        return mLHildegardPrefab;
    }

    public static GameObject GetAHildegardPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mAHildegardPrefab, "QuestOwners/AHildegard");
        }
        else {
            U.LoadPrefabIfNeeded(ref mAHildegardPrefab, "QuestOwners/AHildegardHD");
        }
        return mAHildegardPrefab;
    }

    public static GameObject GetLibrarianPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mLibrarianPrefab, "QuestOwners/Librarian");
        }
        else {
            U.LoadPrefabIfNeeded(ref mLibrarianPrefab, "QuestOwners/LibrarianHD");
        }
        return mLibrarianPrefab;
    }

    public static GameObject GetRichardPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mRichardPrefab, "QuestOwners/Richard");
        }
        else {
            U.LoadPrefabIfNeeded(ref mRichardPrefab, "QuestOwners/RichardHD");
        }
        return mRichardPrefab;
    }

    public static GameObject GetJamesPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mJamesPrefab, "QuestOwners/James");
        }
        else {
            U.LoadPrefabIfNeeded(ref mJamesPrefab, "QuestOwners/JamesHD");
        }
        return mJamesPrefab;
    }

    /// <summary>
    /// From here some getters begin with a lower-case get. C# names are case-sensitive, so callers
    /// must use each spelling exactly as declared.
    /// </summary>
    public static GameObject getSheilaPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mSheilaPrefab, "QuestOwners/Sheila");
        }
        else {
            U.LoadPrefabIfNeeded(ref mSheilaPrefab, "QuestOwners/SheilaHD");
        }
        return mSheilaPrefab;
    }

    public static GameObject getEndyPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mEndyPrefab, "QuestOwners/Endy");
        }
        else {
            U.LoadPrefabIfNeeded(ref mEndyPrefab, "QuestOwners/EndyHD");
        }
        return mEndyPrefab;
    }

    public static GameObject getDMasterPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mDMasterPrefab, "QuestOwners/DMaster");
        }
        else {
            U.LoadPrefabIfNeeded(ref mDMasterPrefab, "QuestOwners/DMasterHD");
        }
        return mDMasterPrefab;
    }

    public static GameObject getAgarrPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mAgarrPrefab, "QuestOwners/Agarr");
        }
        else {
            U.LoadPrefabIfNeeded(ref mAgarrPrefab, "QuestOwners/AgarrHD");
        }
        return mAgarrPrefab;
    }

    public static GameObject getLoriPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mLoriPrefab, "QuestOwners/Lori");
        }
        else {
            U.LoadPrefabIfNeeded(ref mLoriPrefab, "QuestOwners/LoriHD");
        }   
        return mLoriPrefab;
    }

    /// <summary>
    /// Taken getters read QuestOwners/Taken/&lt;name&gt; or its HD form into separate fields, so
    /// fetching an owner's taken prefab never changes its base field.
    /// </summary>
    public static GameObject GetEmmaPrefabTaken()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mEmmaPrefabTaken, "QuestOwners/Taken/Emma");
        }
        else {
            U.LoadPrefabIfNeeded(ref mEmmaPrefabTaken, "QuestOwners/Taken/EmmaHD");
        }
        return mEmmaPrefabTaken;
    }

    public static GameObject GetHacklberryPrefabTaken()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mHacklberryPrefabTaken, "QuestOwners/Taken/Hacklberry");
        }
        else {
            U.LoadPrefabIfNeeded(ref mHacklberryPrefabTaken, "QuestOwners/Taken/HacklberryHD");
        }
        return mHacklberryPrefabTaken;
    }

    public static GameObject GetLHildegardPrefabTaken()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mLHildegardPrefabTaken, "QuestOwners/Taken/LHildegard");
        }
        else {
            U.LoadPrefabIfNeeded(ref mLHildegardPrefabTaken, "QuestOwners/Taken/LHildegardHD");
        }
        return mLHildegardPrefabTaken;
    }

    public static GameObject GetAHildegardPrefabTaken()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mAHildegardPrefabTaken, "QuestOwners/Taken/AHildegard");
        }
        else {
            U.LoadPrefabIfNeeded(ref mAHildegardPrefabTaken, "QuestOwners/Taken/AHildegardHD");
        }
        return mAHildegardPrefabTaken;
    }

    public static GameObject GetLibrarianPrefabTaken()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mLibrarianPrefabTaken, "QuestOwners/Taken/Librarian");
        }
        else {
            U.LoadPrefabIfNeeded(ref mLibrarianPrefabTaken, "QuestOwners/Taken/LibrarianHD");
        }
        return mLibrarianPrefabTaken;
    }

    public static GameObject GetRichardPrefabTaken()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mRichardPrefabTaken, "QuestOwners/Taken/Richard");
        }
        else {
            U.LoadPrefabIfNeeded(ref mRichardPrefabTaken, "QuestOwners/Taken/RichardHD");
        }
        return mRichardPrefabTaken;
    }

    public static GameObject GetJamesPrefabTaken()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mJamesPrefabTaken, "QuestOwners/Taken/James");
        }
        else {
            U.LoadPrefabIfNeeded(ref mJamesPrefabTaken, "QuestOwners/Taken/JamesHD");
        }
        return mJamesPrefabTaken;
    }

    public static GameObject getSheilaPrefabTaken()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mSheilaPrefabTaken, "QuestOwners/Taken/Sheila");
        }
        else {
            U.LoadPrefabIfNeeded(ref mSheilaPrefabTaken, "QuestOwners/Taken/SheilaHD");
        }
        return mSheilaPrefabTaken;
    }

    public static GameObject getEndyPrefabTaken()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mEndyPrefabTaken, "QuestOwners/Taken/Endy");
        }
        else {
            U.LoadPrefabIfNeeded(ref mEndyPrefabTaken, "QuestOwners/Taken/EndyHD");
        }
        return mEndyPrefabTaken;
    }

     public static GameObject getAgarrPrefabTaken()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mAgarrPrefabTaken, "QuestOwners/Taken/Agarr");
        }
        else {
            U.LoadPrefabIfNeeded(ref mAgarrPrefabTaken, "QuestOwners/Taken/AgarrHD");
        }
        return mAgarrPrefabTaken;
    }

    public static GameObject getLoriPrefabTaken()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mLoriPrefabTaken, "QuestOwners/Taken/Lori");
        }
        else {
            U.LoadPrefabIfNeeded(ref mLoriPrefabTaken, "QuestOwners/Taken/LoriHD");
        }
        return mLoriPrefabTaken;
    }

    /// <summary>
    /// Declared after Lori's getter but follows the same Taken path pattern and uses its own field.
    /// </summary>
    public static GameObject getDMasterPrefabTaken()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mDMasterPrefabTaken, "QuestOwners/Taken/DMaster");
        }
        else {
            U.LoadPrefabIfNeeded(ref mDMasterPrefabTaken, "QuestOwners/Taken/DMasterHD");
        }
        return mDMasterPrefabTaken;
    }

    /// <summary>
    /// Two-path switch at the resource root, with the HD name appended as for the windows.
    /// </summary>
    public static GameObject GetSearchSpriteTextPrefab()
    {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref mSearchSpriteTextPrefab, "SearchSpriteText");
        }
        else {
            U.LoadPrefabIfNeeded(ref mSearchSpriteTextPrefab, "SearchSpriteTextHD");
        }
        return mSearchSpriteTextPrefab;
    }

    public static GameObject GetMovingFirePrefab()
    {
        // No HD variant; the path is under the Effects folder.
        U.LoadPrefabIfNeeded(ref mMovingFirePrefab, "Effects/MovingFire");
        return mMovingFirePrefab;
    }

    static GameObject saleWindowPrefab;
    /// <summary>
    /// As with text1Prefab, the field is declared beside its getter; the HD check and the shared
    /// field match the other windows.
    /// </summary>
    public static GameObject getSaleWindowPrefab() {
        if(!DeviceManager.isScreenHD()) {
            U.LoadPrefabIfNeeded(ref saleWindowPrefab, "SaleWindow");
        }
        else {
            U.LoadPrefabIfNeeded(ref saleWindowPrefab, "SaleWindowHD");
        }

        return saleWindowPrefab;
    }

    
}
