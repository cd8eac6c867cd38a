// The project's Utility class, which no file held: the dialog state that taps are
// checked against, the game mode, time, random and string helpers, and the shared windows.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Utility
{
    /// <summary>
    /// Names some older callers use for the search-room mode (StoreInventoryController, PauseWindow):
    /// the store and the pause window join the window stack of the search timer only there.
    /// </summary>
    public static class GameMode
    {
        public const global::GameMode Game = global::GameMode.Search;
        public const global::GameMode DEFAULT = global::GameMode.Search;
    }

    /// <summary>
    /// NONE is the plain search with no mini game running (QuitRoomButton); no mini game sets its own
    /// mode, so it is the search-room mode.
    /// </summary>
    public static class MiniGameMode
    {
        public const global::GameMode NONE = global::GameMode.Search;
    }

    // Behind every window opened with SetActiveDialog (the gift dialog stands at -20, the inventory
    // at -25, the main window at -31) and in front of the map.
    static readonly Vector3 ACTIVE_DIALOG_DARK_POSITION = new Vector3(0f, 0f, -19f);
    // In front of the main window (z -31), for a window opened on top of it.
    static readonly Vector3 OVER_MAIN_WINDOW_DARK_POSITION = new Vector3(0f, 0f, -32f);
    // Under the info windows at -420, over everything else.
    static readonly Vector3 WAIT_TEXTURE_POSITION = new Vector3(0f, 0f, -400f);
    static readonly Vector3 TOP_WINDOW_POSITION = new Vector3(0f, 0f, -420f);

    const string WAIT_TEXTURE_NAME = "Utility";
    const int DEFAULT_AVATAR_SIZE = 128;

    static bool mActiveDialog = false;
    static bool mModalDialog = false;
    static GameObject mActiveDialogDarkTexture;
    static bool mDarkOverMainWindow = false;

    static global::GameMode mGameMode = global::GameMode.Common;

    static GameObject mToastPrefab;

    #region Dialogs

    /// <summary>
    /// True from SetActiveDialog(WithoutDark) until DisableActiveDialog(WithoutDark). Map taps,
    /// the castle, rooms, NPCs and the store buttons are refused meanwhile.
    /// </summary>
    public static bool ExistActiveDialog
    {
        get { return mActiveDialog; }
    }

    /// <summary>
    /// True from SetModalDialog until DisableModalDialog; nearly every tap handler is refused
    /// meanwhile.
    /// </summary>
    public static bool ExistModalDialog
    {
        get { return mModalDialog; }
    }

    public static bool ToolsDialogVisible
    {
        get { return ToolsSearchPanel.IsToolSearchPanelVisible; }
    }

    /// <summary>
    /// Marks a dialog as open and darkens what lies behind it. A second call keeps the one dark
    /// texture.
    /// </summary>
    public static void SetActiveDialog()
    {
        mActiveDialog = true;
        if (!mActiveDialogDarkTexture)
        {
            mActiveDialogDarkTexture = CreateDarkTexture(ACTIVE_DIALOG_DARK_POSITION);
            mDarkOverMainWindow = false;
        }
    }

    /// <summary>
    /// For windows that make their own dark texture.
    /// </summary>
    public static void SetActiveDialogWithoutDark()
    {
        mActiveDialog = true;
    }

    public static void DisableActiveDialog()
    {
        mActiveDialog = false;
        if (mActiveDialogDarkTexture)
        {
            UnityEngine.Object.Destroy(mActiveDialogDarkTexture);
        }
        mActiveDialogDarkTexture = null;
    }

    /// <summary>
    /// Leaves the dark texture of SetActiveDialog, if any, where it is.
    /// </summary>
    public static void DisableActiveDialogWithoutDark()
    {
        mActiveDialog = false;
    }

    public static void SetModalDialog()
    {
        mModalDialog = true;
    }

    public static void DisableModalDialog()
    {
        mModalDialog = false;
    }

    /// <summary>
    /// The room entry window opens over the main window and closes back to it: the first call puts
    /// the dark texture of SetActiveDialog in front of the main window, the next one back behind it.
    /// Closing back to the map, with no main window shown (a hidden one waits above y 0, as
    /// StoreInventoryController reads it), ends the dialog.
    /// </summary>
    public static void MoveActiveDialogTextureMainWindow()
    {
        mDarkOverMainWindow = !mDarkOverMainWindow;
        if (mActiveDialogDarkTexture)
            mActiveDialogDarkTexture.transform.position = mDarkOverMainWindow ? OVER_MAIN_WINDOW_DARK_POSITION : ACTIVE_DIALOG_DARK_POSITION;
        GameObject mainWindow = GameObject.Find("mainWindowHD(Clone)") ?? GameObject.Find("mainWindow(Clone)");
        if (!mDarkOverMainWindow && (!mainWindow || mainWindow.transform.position.y > 0))
            DisableActiveDialog();
    }

    /// <summary>
    /// A dark texture at the position, for the caller to destroy. Null when the prefab is missing.
    /// </summary>
    public static GameObject CreateDarkTexture(Vector3 position)
    {
        return Spawn(PrefabsHolder.getDarkTexturePrefab(), position);
    }

    /// <summary>
    /// One wait texture at a time, over everything but the info windows that report a failure.
    /// </summary>
    public static void CreateWaitTexture()
    {
        if (PrefabsHolder.GetWaitTexturePrefab())
        {
            WaitTexture.CreateTexture(WAIT_TEXTURE_NAME, WAIT_TEXTURE_POSITION);
        }
    }

    public static void DestroyWaitTexture()
    {
        WaitTexture.DestroyTexture(WAIT_TEXTURE_NAME);
    }

    /// <summary>
    /// The dialog takes the object as its picture, marks itself modal and runs one of the actions
    /// when its button is pressed (see UniversalDialog.Setup). Null when the prefab is missing.
    /// </summary>
    public static GameObject ShowUniversalDialog(string title, string message, GameObject dialogObject, Action positiveAction, Action negativeAction)
    {
        GameObject dialog = Spawn(PrefabsHolder.GetUniversalDialogPrefab(), TOP_WINDOW_POSITION);
        if (dialog)
        {
            dialog.GetComponent<UniversalDialog>().Setup(title, message, dialogObject, positiveAction, negativeAction);
        }
        return dialog;
    }

    public static void ShowLevelUpWindow()
    {
        Spawn(PrefabsHolder.GetLevelUpWindowPrefab(), TOP_WINDOW_POSITION);
    }

    public static void ShowToast(string text)
    {
        U.LoadPrefabIfNeeded(ref mToastPrefab, "Toast");
        GameObject toast = Spawn(mToastPrefab, TOP_WINDOW_POSITION);
        if (toast)
        {
            toast.GetComponent<Toast>().Show(text);
        }
    }

    /// <summary>
    /// Instantiates the prefab; a missing prefab (the stand-in ships few) is logged and gives null.
    /// </summary>
    static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        if (!prefab)
        {
            Debug.LogError("Utility: prefab not found");
            return null;
        }
        return UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity) as GameObject;
    }

    #endregion

    #region Game mode

    public static global::GameMode gm
    {
        get { return mGameMode; }
    }

    /// <summary>
    /// Sets the game mode and tells every GameModeChangedHandler the old and the new one.
    /// </summary>
    public static void sm(global::GameMode pGameMode)
    {
        global::GameMode oldGameMode = mGameMode;
        mGameMode = pGameMode;

        GameModeChangedHandler[] handlers = U.FindObjectsOfType<GameModeChangedHandler>();
        for (int i = 0; i < handlers.Length; i++)
        {
            handlers[i].OnGameModeChanged(oldGameMode, pGameMode);
        }
    }

    #endregion

    #region Time

    /// <summary>
    /// Now, in whole seconds since 1970-01-01 UTC.
    /// </summary>
    public static long GetCurrentEpoch()
    {
        return (long)HelperWWW.ConvertToUnixTimestamp();
    }

    /// <summary>
    /// Whole UTC days since 1970-01-01, so two times on the same day give the same number and a
    /// time after the next midnight gives one more.
    /// </summary>
    public static int GetDaysFromEpoch(long pEpoch)
    {
        return (int)(pEpoch / (24 * 60 * 60));
    }

    public static int MinToSecs(int pMinutes)
    {
        return pMinutes * 60;
    }

    public static void GetHMSFromSeconds(int pSeconds, out int pHours, out int pMinutes, out int pSecs)
    {
        int[] hms = U.SEC2HMS(pSeconds);
        pHours = hms[0];
        pMinutes = hms[1];
        pSecs = hms[2];
    }

    /// <summary>
    /// Two digits each: 3725 gives "01", "02", "05".
    /// </summary>
    public static void SecsToHMS(int pSeconds, out string pHours, out string pMinutes, out string pSecs)
    {
        int[] hms = U.SEC2HMS(pSeconds);
        pHours = U.FormatIntegerIntoTwoDigit(hms[0]);
        pMinutes = U.FormatIntegerIntoTwoDigit(hms[1]);
        pSecs = U.FormatIntegerIntoTwoDigit(hms[2]);
    }

    /// <summary>
    /// 3725 gives "01:02:05".
    /// </summary>
    public static string getHMSString(int pSeconds)
    {
        string hh, mm, ss;
        SecsToHMS(pSeconds, out hh, out mm, out ss);
        return hh + ":" + mm + ":" + ss;
    }

    #endregion

    #region Random

    public static float GetRandomInRange(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// An offset in the plane: x and y each from min to max, z 0.
    /// </summary>
    public static Vector3 GetRandomInRange2d(float min, float max)
    {
        return new Vector3(UnityEngine.Random.Range(min, max), UnityEngine.Random.Range(min, max), 0f);
    }

    /// <summary>
    /// An offset in the plane inside a circle of the radius, z 0.
    /// </summary>
    public static Vector3 GetRandomCircleAddition(int radius)
    {
        Vector2 point = UnityEngine.Random.insideUnitCircle * radius;
        return new Vector3(point.x, point.y, 0f);
    }

    /// <summary>
    /// A shuffled copy; the list passed in is left as it was.
    /// </summary>
    public static List<T> RandomizeList<T>(List<T> list)
    {
        List<T> result = new List<T>(list);
        for (int i = result.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = result[i];
            result[i] = result[j];
            result[j] = tmp;
        }
        return result;
    }

    #endregion

    #region Objects

    public static bool LoadPrefabIdNeeded(ref GameObject prefab, string resourcePath)
    {
        return U.LoadPrefabIfNeeded(ref prefab, resourcePath);
    }

    public static GameObject CreateObject(GameObject prefab)
    {
        return prefab.CreateObject();
    }

    public static GameObject CreateObject(string resourcePath)
    {
        return (Resources.Load(resourcePath, typeof(GameObject)) as GameObject).CreateObject();
    }

    public static GameObject CreateObject(string resourcePath, Vector3 position)
    {
        GameObject go = CreateObject(resourcePath);
        go.transform.position = position;
        return go;
    }

    public static string MCObjName(Vector2 position)
    {
        return position.MCObjName();
    }

    /// <summary>
    /// Collects every drop lying in the scene, as a tap on each would.
    /// </summary>
    public static void CollectLootObjects()
    {
        LootObject[] loot = U.FindObjectsOfType<LootObject>();
        for (int i = 0; i < loot.Length; i++)
        {
            loot[i].CollectLoot();
        }
    }

    public static void FireSparks(Vector3 position)
    {
        Spawn(PrefabsHolder.GetMovingFirePrefab(), position);
    }

    /// <summary>
    /// A blank texture of its own for a player who has none (UserInfo.getAvatarTex), never null.
    /// </summary>
    public static Texture2D getDefaultAvatarTexture()
    {
        Texture2D tex = new Texture2D(DEFAULT_AVATAR_SIZE, DEFAULT_AVATAR_SIZE);
        tex.Apply();
        return tex;
    }

    public static TextAsset loadTextAsset(string path)
    {
        return Resources.Load(path, typeof(TextAsset)) as TextAsset;
    }

    #endregion

    #region Values

    public static bool StringEqualsAny(string str, params string[] values)
    {
        return !U.stringNotEqualAll(str, values);
    }

    public static int BoolToInt(bool value)
    {
        return value ? 1 : 0;
    }

    #endregion
}
