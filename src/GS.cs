/*
 * Keeps one game-wide object alive across scene loads and holds the current player. On start it
 * shows the loading screen, waits for a main room scene, loads resources, and reads the player
 * from the local save or from the database. Both paths end in playerDataInit, which stores the
 * player and notifies scene objects. It then starts a delayed coroutine that runs the tutorial or
 * one-time gold and daily bonus steps, and then fetches gifts from the server. It also reports
 * platform achievements once authentication succeeds, writes last-access time every ten seconds,
 * and sends statistics requests whose failed URLs are kept in PlayerPrefs and replayed after a
 * later success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GS : Singleton<GS>
{
    #region Fields

    #region Constants

    /// <summary>
    /// Play time in seconds.
    /// </summary>
    public const int TIMER_SECONDS = 180;

    public const string COLLECTION_ITEM_LIST_ITEM_PATH = "CollectionItems/EntryWindowItems/";

    #endregion Constants

    /// <summary>
    /// Init forces this to false, so every Send* statistics method returns without a request unless
    /// something sets it true later; SendLogMasage and BanedUser do not check it.
    /// </summary>
    public bool SendMasageStatistic;

    /// <summary>
    /// Static so room state outlives scene changes; ResetRoomsVariables clears it together with
    /// currentRoomResult, wasLastRoom and the last room id.
    /// </summary>
    public static EnterWindowInfo currentEnterWindowInfo;
    public static RoomResultInfo currentRoomResult;

    /// <summary>
    /// Invoked once at the end of a successful playerDataInit and then cleared; Init resets it to
    /// null.
    /// </summary>
    private Action mActionWhenConnected;
    private static UserInfo _userInfo = null;
    /// <summary>
    /// One shared random generator for every caller.
    /// </summary>
    public static System.Random rndGen = new System.Random();
    /// <summary>
    /// Shared parser: cor_Init calls LoadAll before the player is read, and GameVersionController
    /// reads the game version and update link from it.
    /// </summary>
    public static ResourceParser resourceParser = new ResourceParser();

    private static string lastRoom = string.Empty;
    public static bool wasLastRoom = false;
    public static bool userInitialized = false;

    /// <summary>
    /// Static, so it stays true across scene loads and any later GS instance destroys itself in
    /// Awake.
    /// </summary>
    private static bool mStarted = false;

    /// <remarks>This variable will be set to true when first player progress is received.</remarks>
    public static bool gameCenterReportingAllowed = false;
    /// <summary>
    /// Set only by the authentication callback in InitializeGameCenter; every achievement method
    /// returns early while it is false.
    /// </summary>
    private static bool mGameCenterInitialized = false;

    /// <summary>
    /// Becomes true near the end of a successful playerDataInit and is reported by PlayerStarted.
    /// </summary>
    private bool mPlayerStarted;
    private GameObject mReconnectDialogPrefab;
    private int timerLogic = -1;

    #endregion Fields

    #region Properties

    /// <summary>
    /// Get information about player.
    /// 
    /// <value>The player information.</value>
    /// </summary>
    public static UserInfo Player
    {
        get { return _userInfo; } // may be null
    }

    /// <summary>
    /// If user exist returns true, else return false.
    /// </summary>
    /// <returns></returns>
    public static bool existPlayer()
    {
        return _userInfo != null;
    }

    /// <summary>
    /// Get unique player identifiter.
    /// 
    /// <value>
    /// Player unique identifiter. 
    /// </value>
    /// </summary>
    public static string UDID
    {
        // Read from LocalSaver on every access, not cached.
        get { return LocalSaver.GetPlayerId(); }
    }
    #endregion Properties

    #region Methods

    #region Main Methods

    private void Awake()
    {
        // The first instance keeps itself across scene loads and runs Init; any later copy, such
        // as one placed in a reloaded scene, is destroyed.
        if (mStarted == false)
        {
            // Invariant culture keeps number formatting and parsing independent of the device
            // locale, so 1.5 is never written as 1,5.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            mStarted = true;
            DontDestroyOnLoad(gameObject);
            Init();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public bool PlayerStarted()
    {
        return mPlayerStarted;
    }

    public static void SetLastRoom(string roomId)
    {
        GS.lastRoom = roomId;
    }

    public static string GetLastRoom()
    {
        return lastRoom;
    }

    /// <summary>
    /// Clears everything that marks a return from a room, so the next main room load does not
    /// refresh bonuses in OnLevelWasLoaded.
    /// </summary>
    public static void ResetRoomsVariables()
    {
        GS.wasLastRoom = false;
        GS.currentEnterWindowInfo = null;
        GS.currentRoomResult = null;
        GS.SetLastRoom(string.Empty);
    }

    #endregion Main Methods

    #region LevelUp callback

    /// <summary>
    /// When player LvlUp，give him gold.
    /// </summary>
    public void OnEnable()
    {
        // Registered on each enable. On a level change it grants the configured level gold,
        // refills energy to the maximum, plays the level-up sound if a SoundController exists,
        // saves, shows the level-up window, sends statistics and checks the level achievements.
        PlayerLevelChangedAction action0 = new PlayerLevelChangedAction((pOldLevel, pNewLevel) =>
        {
            // give gold.
            Game.getMonetaryManager().AddGold(resourceParser.NumberGoldForLevel, false);
            // Set energy.
            GS.Player.SetEnergy(GS.Player.GetMaxEnergy());

            if (SoundController.Instance)
            {
                SoundController.Instance.LevelUp();
            }

            LocalSaver.save();
            Utility.ShowLevelUpWindow();
            
            //Statistic
            Singleton<GS>.GetSingleton().SendStatisticLevelUp();

            //Send GKAchievement LvlUp
            GS.PlayerLevelAchievment();
        });

        this.GetComponent<PlayerLevelChangedHandler>().RegisterAction(action0);
    }

    public void OnDisable()
    {

    }
    #endregion LevelUp callback

    private void OnLevelWasLoaded(int lvl)
    {
        // Only a main room scene reached while wasLastRoom is set refreshes the active bonuses;
        // other scenes, and main room loads without that flag, do nothing here.
        if (Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame") && GS.wasLastRoom == true)
        {
            ActiveBonusesController controller = FindObj<ActiveBonusesController>();
            if (controller)
            {
                controller.UpdateBonuses();
            }
        }
    }

    private void Init()
    {
        // Paired with Utility.DisableActiveDialog at the end of cor_playerDataInit, which runs
        // only after the player has loaded.
        Utility.SetActiveDialog();
        SendMasageStatistic = false;
        if (!SendMasageStatistic){Debug.LogError("Send Log disable");}
        else {Debug.LogError("Send Log enable");}
        // init game player.
        if (!this.GetComponent<PlayerDataReceivedHandler>())
        {
            gameObject.AddComponent<PlayerDataReceivedHandler>();
        }
        this.GetComponent<PlayerDataReceivedHandler>().RegisterAction(onPlayerDataInit);

        if (!this.GetComponent<GiftDataListReceivedHandler>())
            gameObject.AddComponent<GiftDataListReceivedHandler>();
        // Gift lists requested in WhenDailyBonusHided arrive here.
        this.GetComponent<GiftDataListReceivedHandler>().RegisterAction(onGiftDataListReceived);

        if (!LoadingScreenController.ExistScreen())
        {
            LoadingScreenController.Show();
        }

        mActionWhenConnected = null;
        // Both coroutines belong to this object and stop only if it is destroyed; writeTime loops
        // for as long as it lives.
        this.StartCoroutine(writeTime());
        StartCoroutine(cor_Init());
    }

    public void Restart()
    {
    }

    private IEnumerator cor_Init()
    {
        string playerId = LocalSaver.GetPlayerId();
        if (!LoadingScreenController.ExistScreen())
        {
            LoadingScreenController.Show();
        }

        // Polls every 0.1 s until one of the four main room scenes is loaded; the rest of start-up
        // runs only there.
        while (Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame") == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        resourceParser.LoadAll();

        LoadingScreenController.SetProgress(20);

        // A local save wins and the player is built from it at once; otherwise the database read
        // answers later through onPlayerDataInit.
        if (Singleton<LocalSaver>.GetSingleton().isExistLocalSave() == true)
        {
            UserInfo userInfo = Singleton<LocalSaver>.GetSingleton().readPlayer();
            playerDataInit(userInfo, null);
        }
        else
        {
            Singleton<DbHandler>.GetSingleton().readPlayer(playerId);
        }
    }

    /// <summary>
    /// Database callback: wraps the received data in a UserInfo and takes the same path as a local
    /// load, with no error.
    /// </summary>
    public void onPlayerDataInit(PlayerData playerData)
    {
        UserInfo userInfo = new UserInfo(playerData);
        playerDataInit(userInfo, null);
    }

    public void playerDataInit(UserInfo info, string error)
    {
        // A non-null error stops start-up here and only shows the reconnect dialog; the player
        // stays unset and the loading screen is not hidden.
        if (error != null)
        {
            CreateReconnectDialog();
            return;
        }

        _userInfo = info;
        _userInfo.SetThisAsPlayer();
        _userInfo.ClearNulledInventoryItems();

        // The first successful load marks that a local save exists and writes it, so the next
        // start takes the local path in cor_Init.
        if (Singleton<LocalSaver>.GetSingleton().isExistLocalSave() == false)
        {
            Singleton<LocalSaver>.GetSingleton().setLocalSaveExist();
            LocalSaver.save();
        }

        // Scene objects with a PlayerReceivedHandler are told first, before HUD, rooms and bonuses
        // update.
        SendPlayerReceivedMessage();
        mPlayerStarted = true;
        LoadingScreenController.SetProgress(100);

        if (Singleton<HUDv2>.GetSingleton(false))
        {
            Singleton<HUDv2>.GetSingleton(false).UpdateViews();
        }

        // Update rooms state after player data received and paraced.
        if (Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame"))
        {
            if (RoomsController.Instance)
            {
                RoomsController.Instance.UpdateRoomsStates();
                RoomsController.Instance.GameStarted();
            }
        }

        ActiveBonusesController bonusController = FindObj<ActiveBonusesController>();
        if (bonusController)
        {
            FindObj<ActiveBonusesController>().UpdateBonuses();
        }

        // _userInfo was just assigned, so this runs for any loaded player: it enables reporting
        // and starts authentication.
        if (GS.Player != null)
        {
            GS.userInitialized = true;
            GS.gameCenterReportingAllowed = true;
            GS.InitializeGameCenter();
        }

        if (GS.userInitialized)
        {
            LockRoom[] lockRooms = FindObjs<LockRoom>();
            for (int i = 0; i < lockRooms.Length; i++)
            {
                lockRooms[i].Setup();
            }
        }
        // The rest of start-up (collections, tutorial or bonuses, audio, quests, hiding the
        // loading screen) runs delayed in this coroutine.
        this.StartCoroutine(cor_playerDataInit());

        // Invoked once and then dropped, so a later reload does not fire it again.
        if (mActionWhenConnected != null)
        {
            mActionWhenConnected();
            mActionWhenConnected = null;
        }
    }

    private void SendPlayerReceivedMessage()
    {
        PlayerReceivedHandler[] handlers = FindObjs<PlayerReceivedHandler>();
        for (int i = 0; i < handlers.Length; i++)
        {
            handlers[i].OnPlayerReceived();
        }
    }

    private IEnumerator cor_playerDataInit()
    {
        // Waits 0.5 s before collections init and another 1.5 s before the rest, about 2 s in all
        // after the player data is applied.
        yield return new WaitForSeconds(0.5f);

        CollectionsPanelController.Instance.Init();

        yield return new WaitForSeconds(1.5f);

        // A player without an avatar gets the default avatar and name before the texture is loaded
        // by that avatar id from Social/avatars.
        if (GS.Player.getAvatar() == string.Empty)
        {
            GS.Player.setAvatar("AVA01");
            GS.Player.setName("Player");
        }

        Texture2D tex = (Texture2D)Resources.Load("Social/avatars/" + GS.Player.getAvatar(), typeof(Texture2D));
        GS.Player.setAvatarTex(tex);

        // A non-zero FirstTime takes the tutorial path with a quest reset, and sets the gold flag
        // without granting gold, so the one-time grant below is skipped for this player on later
        // starts too.
        if (GS.Player.FirstTime != 0)
        {
            Singleton<TutorialController>.GetSingleton(false).SetStage(TutorialStages.SHOW_TUTORIAL1_WINDOW);
            PlayerQuestAPI.resetQuests();

            FindObj<GUIController>().SetToggles();

            if (!PlayerPrefs.HasKey("PLAYER_UPDATE_ADD_GOLD"))
            {
                PlayerPrefs.SetInt("PLAYER_UPDATE_ADD_GOLD", 1);
            }
        }
        else
        {
            #region Add_Gold
            // One-time grant of 35 gold and 5000 silver with a notice window, for players with
            // FirstTime 0, guarded by the PlayerPrefs flag and saved right away.
            if (!PlayerPrefs.HasKey("PLAYER_UPDATE_ADD_GOLD"))
            {
                Debug.LogError("Add Gold");
                GameObject _t = GameObject.Instantiate(Resources.Load("WindowAddGold"), new Vector3(0,0,-302), this.transform.rotation) as GameObject;
                Game.getMonetaryManager().AddGold(35, false);
                Game.getMonetaryManager().AddSilver(5000, false, false);
                PlayerPrefs.SetInt("PLAYER_UPDATE_ADD_GOLD", 1);
                LocalSaver.save();
            }
            #endregion

            // Only this branch goes through the daily bonus, which in turn leads to the gift
            // request; the tutorial path fetches no gifts here.
            NeedAddBonus();
        }

        SoundController.soundEnabled = true;
        MusicController.musicEnabled = true;
        MusicController.Instance.UpdateMusic();

        Singleton<QuestController>.GetSingleton(true).GenerateNewQuest();

        Singleton<BankStockController>.GetSingleton(false).ReadInfoAsync(true);

        Singleton<ReviewController>.GetSingleton().requestStatus();

        LoadingScreenController.Hide();

        Utility.DisableActiveDialog();
    }

    /// <summary>
    /// Compares the calendar days of now and the player's LastAccess. On the same day there is no
    /// bonus and gifts are fetched directly. One day apart raises the streak, wrapping at 6, so 4
    /// becomes 5 but 5 becomes 1. A larger gap restarts the streak at 1. Abs makes a difference in
    /// either direction count the same.
    /// </summary>
    private void NeedAddBonus()
    {
        int nowDay = Utility.GetDaysFromEpoch(Utility.GetCurrentEpoch());
        int lastDay = Utility.GetDaysFromEpoch(GS.Player.LastAccess);
        if (Math.Abs(nowDay - lastDay) == 0)
        {
            WhenDailyBonusHided();
        }
        else if (Math.Abs(nowDay - lastDay) == 1)
        {
            int days = GS.Player.NumberDays;
            days++;
            if (days == 6)
            {
                GS.Player.NumberDays = 1;
                LocalSaver.save();
            }
            else
            {
                GS.Player.NumberDays = days;
                LocalSaver.save();
            }

            // The panel gets the streak day and WhenDailyBonusHided as its callback, which
            // requests gifts.
            DailyBonusPanel.Show(GS.Player.NumberDays, new Action(this.WhenDailyBonusHided));
        }
        else if (Math.Abs(nowDay - lastDay) > 1)
        {
            GS.Player.NumberDays = 1;
            LocalSaver.save();
            DailyBonusPanel.Show(GS.Player.NumberDays, new Action(this.WhenDailyBonusHided));
        }
    }
    private void WhenDailyBonusHided()
    {

        // The result arrives through GiftDataListReceivedHandler in onGiftDataListReceived.
        Singleton<DbHandler>.GetSingleton().getGifts(LocalSaver.GetPlayerSmallId());
    }

    /// <summary>
    /// The gifts read after the daily bonus step: each is shown in a gift dialog (its OK button
    /// puts the item into the inventory) and they are taken off the server, so they come once.
    /// </summary>
    private void onGiftDataListReceived(List<GiftData> giftDataList)
    {
        List<UserInfo.GiftInfo> gifts = new List<UserInfo.GiftInfo>();
        foreach (GiftData data in giftDataList)
        {
            UserInfo.GiftInfo info = new UserInfo.GiftInfo();
            // The item id is trimmed and each gift counts one, so repeated items in the list give
            // separate dialogs.
            info.prefabId = data.getItem().Trim();
            info.count = 1;
            gifts.Add(info);
        }
        if (gifts.Count > 0)
        {
            giftsReceivedHandler(gifts);
            // Removal on the server is requested as soon as the dialogs are queued, before any of
            // them is shown; an empty list neither shows dialogs nor removes anything.
            Singleton<DbHandler>.GetSingleton().removeGiftsOnSmallId(LocalSaver.GetPlayerSmallId());
        }
    }

    private void giftsReceivedHandler(List<UserInfo.GiftInfo> gifts)
    {
        StartCoroutine(handleGifts(gifts));
    }

    /// <summary>
    /// Shows the gifts one after another. Before each dialog it waits, polling every second, until
    /// no active or modal dialog is open. After the last one, the player's Gifts list is replaced
    /// by an empty list.
    /// </summary>
    private IEnumerator handleGifts(List<UserInfo.GiftInfo> gifts)
    {
        GameObject messageDlg = PrefabsHolder.GetNotifyGiftDialogPrefab();

        for (int i = 0; i < gifts.Count; i++)
        {
            while (Utility.ExistActiveDialog == true || Utility.ExistModalDialog == true)
                yield return new WaitForSeconds(1f);

            GameObject obj = (GameObject)GameObject.Instantiate((UnityEngine.Object)messageDlg, new Vector3(0, 0, -25), Quaternion.identity);
            NotifyGiftDialog dlg = obj.GetComponent<NotifyGiftDialog>();
            dlg.Setup(gifts[i]);
        }

        GS.Player.SetGifts(new List<UserInfo.GiftInfo>());
    }

    /// <summary>
    /// Same waiting loop as handleGifts, but over the player's own Gifts list, placing dialogs at a
    /// different depth.
    /// </summary>
    private IEnumerator HandleUserGiftsCor()
    {
        List<UserInfo.GiftInfo> gifts = GS.Player.Gifts;
        GameObject giftMsgPrefab = PrefabsHolder.GetNotifyGiftDialogPrefab();

        for (int i = 0; i < gifts.Count; i++)
        {
            while (Utility.ExistActiveDialog == true || Utility.ExistModalDialog == true)
                yield return new WaitForSeconds(1f);

            GameObject obj = (GameObject)GameObject.Instantiate((UnityEngine.Object)giftMsgPrefab, new Vector3(0, 0, -20), Quaternion.identity);
            NotifyGiftDialog giftDialog = obj.GetComponent<NotifyGiftDialog>();
            giftDialog.Setup(gifts[i]);
        }

        GS.Player.SetGifts(new List<UserInfo.GiftInfo>());
    }

    #region Find
    /// <summary>
    /// Returns one loaded object of type T, or null when none exists.
    /// </summary>
    public static T FindObj<T>()
    {
        UnityEngine.Object obj = GameObject.FindObjectOfType(typeof(T));
        return (T)((object)obj);
    }

    public static T[] FindObjs<T>()
    {
        object obj = GameObject.FindObjectsOfType(typeof(T));
        return (T[])obj;
    }
    #endregion

    /// <summary>
    /// The argument is ignored; nothing happens until a player exists.
    /// </summary>
    public void SetFullEnergy(object str)
    {
        if (GS._userInfo != null)
        {
            GS.Player.SetEnergy(GS.Player.GetMaxEnergy());
        }
    }

    /// <summary>
    /// Inits the game center.
    /// </summary>
    public static void InitializeGameCenter()
    {
        // Authentication is asynchronous; only a successful callback enables achievement
        // reporting, and a failure leaves it off.
        Social.localUser.Authenticate(delegate(bool status)
        {
            if (status == true)
                mGameCenterInitialized = true;
        }
        );
    }

    public static void FirstCollectionAchievment()
    {
        // Reports only when the player has exactly one collection holding exactly one entry.
        if (mGameCenterInitialized == true && (GS.Player.userCollections.Count == 1 && GS.Player.userCollections[0].Count == 1))
        {
            if (Social.localUser.authenticated == true)
            {
                UnityEngine.SocialPlatforms.IAchievement achieve = Social.CreateAchievement();
                achieve.id = "firstcollectionMC";
                achieve.percentCompleted = 100;
                achieve.ReportProgress(delegate(bool success) { });
            }
        }
    }

    public static void PlayerLevelAchievment()
    {
        if (mGameCenterInitialized == true)
        {
            if (Social.localUser.authenticated == true)
            {
                // Exact level matches, so only levels 10, 15 and 20 report; levels in between
                // report nothing.
                if (GS.Player.GetLevel() == 10)
                {
                    UnityEngine.SocialPlatforms.IAchievement achieve = Social.CreateAchievement();
                    achieve.id = "10lvlMC";
                    achieve.percentCompleted = 100;
                    achieve.ReportProgress(delegate(bool success) { });
                }
                if (GS.Player.GetLevel() == 15)
                {
                    UnityEngine.SocialPlatforms.IAchievement achieve = Social.CreateAchievement();
                    achieve.id = "15lvlMC";
                    achieve.percentCompleted = 100;
                    achieve.ReportProgress(delegate(bool success) { });
                }
                if (GS.Player.GetLevel() == 20)
                {
                    UnityEngine.SocialPlatforms.IAchievement achieve = Social.CreateAchievement();
                    achieve.id = "20lvlMC";
                    achieve.percentCompleted = 100;
                    achieve.ReportProgress(delegate(bool success) { });
                }
            }
        }
    }

    public static void SilverAchievment(int oldMoneyValue, int newMoneyValue)
    {
        if (mGameCenterInitialized == true)
        {
            if (Social.localUser.authenticated == true)
            {
                // Reports only when the change crosses 10000 from below, so 9500 to 10200 reports
                // but 10200 to 12000 does not.
                if ((oldMoneyValue < 10000) && (newMoneyValue >= 10000))
                {
                    UnityEngine.SocialPlatforms.IAchievement achieve = Social.CreateAchievement();
                    achieve.id = "10000silverMC";
                    achieve.percentCompleted = 100;
                    achieve.ReportProgress(delegate(bool success) { });
                }
            }
        }
    }

    public static void CollectionsAchivment(int oldNumCollections, int newNumCollections)
    {
        if (mGameCenterInitialized == true)
        {
            if (Social.localUser.authenticated == true)
            {
                // Only a step from exactly 9 to 10, or from 19 to 20, reports.
                if (oldNumCollections == 9 && newNumCollections == 10)
                {
                    UnityEngine.SocialPlatforms.IAchievement achieve = Social.CreateAchievement();
                    achieve.id = "10collectionsMC";
                    achieve.percentCompleted = 100;
                    achieve.ReportProgress(delegate(bool success) { });
                }
                if (oldNumCollections == 19 && newNumCollections == 20)
                {
                    UnityEngine.SocialPlatforms.IAchievement achieve = Social.CreateAchievement();
                    achieve.id = "20collectionsMC";
                    achieve.percentCompleted = 100;
                    achieve.ReportProgress(delegate(bool success) { });
                }
            }
        }
    }

    /// <summary>
    /// Every 10 s, once a player exists, records the last access time; the loop never ends while
    /// this object lives.
    /// </summary>
    private IEnumerator writeTime()
    {
        while (true)
        {
            if (_userInfo != null && LocalSaver.GetSingleton() != null)
            {
                LocalSaver.GetSingleton().writeLastAccess();
            }
            yield return new WaitForSeconds(10);
        }
    }
    #endregion Methods

    #region FIELDS_BONUS_AND_EXP
    /// <summary>
    /// The text argument is ignored; with no player there is no gold and no toast.
    /// </summary>
    public void Add5Gold(string text)
    {
        if (GS.Player != null)
        {
            Game.getMonetaryManager().AddGold(5, false);
            Utility.ShowToast("You got 5 gold!");
        }
    }
    public void Add10Gold(string text)
    {
        if (GS.Player != null)
        {
            Game.getMonetaryManager().AddGold(10, false);
            Utility.ShowToast("You got 10 gold!");
        }
    }
    #endregion

    private void CreateReconnectDialog()
    {
        // The prefab is loaded once and cached; each call instantiates a new dialog.
        if (!mReconnectDialogPrefab)
        {
            mReconnectDialogPrefab = Resources.Load("ReconnectDialog", typeof(GameObject)) as GameObject;
        }

        Instantiate(mReconnectDialogPrefab);
    }

    /// <summary>
    /// The statistics sends share one pattern. Nothing happens while SendMasageStatistic is false;
    /// otherwise the URL is built from the values and sent through SendMasageToServer, which keeps
    /// it for replay if the request fails.
    /// </summary>
    public void SendStatisticTuturial(string parametr)
    {
        if (SendMasageStatistic == true)
        {
            string player = LocalSaver.GetPlayerId();
            string http = "http://203.0.113.10/save_mc.php?cmd=tutorial_step&params=" + parametr + "&user_id=" + player;
            StartCoroutine(SendMasageToServer(http));
        }
    }

    public void SendStatisticLevelUp()
    {
        if (SendMasageStatistic == true)
        {
            Debug.LogError("LvlUP");
            string player = LocalSaver.GetPlayerId();
            string params_var = GS.Player.GetLevel().ToString();
            string params_var1 = Game.getMonetaryManager().TotalSilver.ToString();
            string params_var2 = Game.getMonetaryManager().TotalGold.ToString();
            string http = "http://203.0.113.10/save_mc.php?cmd=level_up&params=" + params_var + "&user_id=" + player + "&gold=" + params_var2 + "&silver=" + params_var1;
            StartCoroutine(SendMasageToServer(http));
        }
    }

    public void SendStatisticQuest(string quest)
    {
        if (SendMasageStatistic == true)
        {
            Debug.LogError(quest);
            string player = LocalSaver.GetPlayerId();
            string http = "http://203.0.113.10/save_mc.php?cmd=quest_finish&params=" + quest + "&user_id=" + player;
            StartCoroutine(SendMasageToServer(http));
        }
    }

    public void SendStatisticInfo(string temp)
    {
        if (SendMasageStatistic == true)
        {
            string player = LocalSaver.GetPlayerId();
            string level = GS.Player.GetLevel().ToString();
            string silver = Game.getMonetaryManager().TotalSilver.ToString();
            string gold = Game.getMonetaryManager().TotalGold.ToString();
            string http = "http://203.0.113.10/save_mc.php?cmd=game_step&user_id=" + player + "&params=" + temp + "&level=" + level + "&gold=" + gold + "&silver=" + silver;
            StartCoroutine(SendMasageToServer(http));
        }
    }

    public void SendServerDayRullet()
    {
        if (SendMasageStatistic == true)
        {
            string _t = "http://203.0.113.10/block_mc.php?cmd=db&user_id=" + LocalSaver.GetPlayerId();
            StartCoroutine(SendMasageToServer(_t));
        }
    }

    /// <summary>
    /// Отправка статистики о Рулетки
    /// </summary>
    public void SendServerRullete(string bet, string reward)
    {
        if (SendMasageStatistic == true)
        {
            string _t = "http://203.0.113.10/block_mc.php?cmd=roul&user_id=" + LocalSaver.GetPlayerId() + "&level=" + GS.Player.GetLevel().ToString() + "&bet=" + bet + "&win=" + reward;
            StartCoroutine(SendMasageToServer(_t));
        }
    }

    /// <summary>
    /// Сохраняем сообщение, что бы повторить отправку
    /// </summary>
    public void SendLogMasage(string masages)
    {
        // Appends the URL plus a space to the LOG_MC string, so saving a then b gives "a b ";
        // SendPakageToServers later splits it on spaces.
        string _t = PlayerPrefs.GetString("LOG_MC");
        _t = _t + masages + " ";
        PlayerPrefs.SetString("LOG_MC", _t);
        PlayerPrefs.Save();
    }
    #region CORUTINE_SEND_MASSAGES
    /// <summary>
    /// A failure stores the URL for later; a success triggers a replay of anything stored.
    /// </summary>
    private IEnumerator SendMasageToServer(string masage)
    {       
        WWW www = new WWW(masage);
        yield return www;
        if (www.error != null)
        {
            SendLogMasage(masage);
        }
        else
        {
            StartCoroutine(SendPakageToServers());
        }
    }

    private IEnumerator SendPakageToServers()
    {
        // Connectivity check against a fixed external address; stored messages are replayed only
        // if it answers without error.
        WWW www = new WWW("http://www.google.com");
        yield return www;
        if (www.error == null)
        {
            string SaveLog = PlayerPrefs.GetString("LOG_MC");
            string[] Masage = SaveLog.Split(' ');
            // The trailing space adds one empty element, so "a b " splits into three, and a single
            // stored URL still gives more than one element.
            if (Masage.Length > 1)
            {
                Debug.LogError("Start");
                // Starts a send for every element from last to first, including the empty one, and
                // clears LOG_MC once the loop passes index 0; the sends are not awaited.
                int messageIndex = Masage.Length-1;
                while (messageIndex != -1)
                {
                    StartCoroutine(SendMas(Masage[messageIndex]));
                    messageIndex--;
                    if (messageIndex < 0){PlayerPrefs.SetString("LOG_MC", string.Empty);}
                }
            }
        }

    }

    /// <summary>
    /// Only waits for the request and does not look at its result.
    /// </summary>
    private IEnumerator SendMas(string masage)
    {
        WWW www = new WWW(masage);
        yield return www;
    }
    #endregion
    /// <summary>
    /// Получаем уровень сундука
    /// </summary>
    public void GetLvlChest()
    {
        // Only seeds CHEST_LVL with 1 when it is missing; the stored level is not returned.
        if (!PlayerPrefs.HasKey("CHEST_LVL"))
        {
            PlayerPrefs.SetInt("CHEST_LVL", 1);
        }        
    }

    public void BanedUser()
    {
        StartCoroutine(BanedToServer());
    }

    private IEnumerator BanedToServer()
    {
        // The local flag is set before the request, so the player counts as blocked locally even
        // if the request fails; a failed URL goes to the replay log.
        PlayerPrefs.SetInt("CHEATER", 1);
        WWW www = new WWW("http://203.0.113.10/block_mc.php?cmd=block_user&user_id=" + LocalSaver.GetPlayerId());
        yield return www;
        if (www.error != null)
        {
            SendLogMasage("http://203.0.113.10/block_mc.php?cmd=block_user&user_id="+ LocalSaver.GetPlayerId());
        }
    }

    public int CurentKillMob()
    {
        // Seeds KILL_MOB with 0 when it is missing; both branches return the stored value.
        if (!PlayerPrefs.HasKey("KILL_MOB"))
        {
            PlayerPrefs.SetInt("KILL_MOB", 0);
            int _t = PlayerPrefs.GetInt("KILL_MOB");
            return _t;
        }
        else
        {
            int _t = PlayerPrefs.GetInt("KILL_MOB");
            return _t;
        }           
    }

    /// <summary>
    /// При запуске мы должны провереить игрока, что бы лишний раз не чекать на сервера
    /// </summary>
    public void CheckCheater()
    {
        // Seeds CHEATER with 0 if it is missing, then asks the server, whose answer may overwrite
        // it later.
        if (!PlayerPrefs.HasKey("CHEATER"))
        {
            Debug.LogError("set");
            PlayerPrefs.SetInt("CHEATER", 0);
        }
        StartCoroutine(CheckToServerForCheater("http://203.0.113.10/block_mc.php?cmd=check_user&user_id=" + LocalSaver.GetPlayerId()));
    }

    #region CORUTINE_CHECK_CHEATER

    private IEnumerator CheckToServerForCheater(string masage)
    {
        WWW www = new WWW(masage);
        yield return www;
        if (www.error == null)
        {
            // Only these two exact response texts change the flag; an error or any other text
            // leaves it as it was.
            if (www.text.ToString() == "user not blocked success!")
            {
                PlayerPrefs.SetInt("CHEATER", 0);
            }
            else if (www.text.ToString() == "user blockedsuccess!")
            {
                PlayerPrefs.SetInt("CHEATER", 1);

            }
        }
    }

    #endregion


    /// <summary>
    /// True means the bank action is available, and any stored value above 0 gives false. Without a
    /// stored value, the player's level decides once and is stored: level 1 stores 0 and returns
    /// true, level 3 stores 1 and returns false. That first call needs GS.Player set.
    /// </summary>
    public bool GetActionBank
    {
        get
        {
            if (PlayerPrefs.HasKey("PLAYER_ACTION_BANK"))
            {
                if (PlayerPrefs.GetInt("PLAYER_ACTION_BANK") > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                if (GS.Player.GetLevel() < 2)
                {
                    PlayerPrefs.SetInt("PLAYER_ACTION_BANK", 0);
                    return true;
                }
                else
                {
                    PlayerPrefs.SetInt("PLAYER_ACTION_BANK", 1);
                    return false;
                }
            }
        }
    }
}
