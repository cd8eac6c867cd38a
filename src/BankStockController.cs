/*
 * Downloads the current bank promotion from a server, stores it as a double-money stock and an
 * optional bonus stock, and drives the promotion's map view and info dialog. ReadInfoAsync starts
 * a coroutine that parses the JSON reply into mCurrentStockInfo and mCurrentBonusStockInfo.
 * Outside the tutorial, it then creates the map view and queues the info dialog when IsActionValid
 * allows. In the main-room scenes, Update refreshes the view's timer once a second while the stock
 * is valid and destroys the view once it is not. Bank views read GetActiveStockType and getOffer
 * to decide how to decorate their products.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("FC2/BankStockController")]
public class BankStockController : Singleton<BankStockController>, IStockController
{
    private const string STOCK_SERVER_PATH = "https://game-stocks.example/stocks/getStock.php";
   
    /// <summary>
    /// GetActiveStockType prefers DoubleMoney when both infos are valid, and falls back to None.
    /// </summary>
    public enum StockType
    {
        DoubleMoney,
        Bonus,
        None
    }

    private StockInfo mCurrentStockInfo;
    private BonusStockInfo mCurrentBonusStockInfo;
    
    private Vector3 STOCK_INFO_DIALOG_PREFAB_POSITION = new Vector3(0, 0f, -300f);
    /// <summary>
    /// Set only by CreateStockMapView and cleared only by DestroyStockMapView; OnLevelWasLoaded and
    /// Update check it before touching mStockMapView.
    /// </summary>
    private bool mStockMapViewCreated = false;
    private StockMapView mStockMapView;
    /// <summary>
    /// Seconds until the next map view refresh. Update counts it down and resets it to one second,
    /// so at 60 frames per second UpdateTime runs about every 60 frames.
    /// </summary>
    private float mStockViewUpdateTimer = 1f;
    
    private Vector3 GetSTOCK_MAP_VIEW_POSITION() {
        if (!DeviceManager.isScreenHD()) {
            return new Vector3(500, 223, -20);
        } 
        
        return new Vector3(830, 400, -20);
    }
    
    private GameObject mStockInfoDialogPrefab;
    
    /// <summary>
    /// Static, so it outlives scene loads: the first instance keeps itself alive, and any later
    /// instance brought in by a loaded scene destroys itself in Awake.
    /// </summary>
    private static bool mStockControllerExist = false;
    
    private void Awake()
    {
        if (!mStockControllerExist)
        {
            mStockControllerExist = true;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// The map view survives scene loads, so each load shows it only in the main-room scenes and
    /// hides it elsewhere. While no stock is valid and the tutorial runs in a main room, the info
    /// is fetched again, though the coroutine still skips the view and dialog during the tutorial.
    /// </summary>
    void OnLevelWasLoaded(int lvl)
    {
        if (mStockMapViewCreated) {
            if (Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame")) {
                mStockMapView.gameObject.SetActiveRecursively(true);
            } else {
                mStockMapView.gameObject.SetActiveRecursively(false);
            }
        }

        if (!IsActionValid() && TutorialController.TutorialEnabled() && 
            Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame"))

        {
            ReadInfoAsync(true);
        }
    }

    /// <summary>
    /// Async read stock info from server
    /// </summary>
    public void ReadInfoAsync(bool showDialog)
    {
        StartCoroutine(cor_ReadInfoAsync(showDialog));
    }

    /// <summary>
    /// Because DoubleMoney wins, the bonus info is returned only while
    /// mCurrentStockInfo.IsStockValid() is false.
    /// </summary>
    public StockInfoBase GetInfo() {
        if (GetActiveStockType() == StockType.DoubleMoney) {
            return mCurrentStockInfo;
        } else if (GetActiveStockType() == StockType.Bonus) {
            return mCurrentBonusStockInfo;
        }
        return null;
    }


    public void ResetController()
    {
        DestroyStockMapView();
    }

    /// <summary>
    /// Check if player can have access to stock in current moment
    /// </summary>
    /// <returns></returns>
    public bool IsActionValid()
    {
        // Needs both infos loaded, a player at level 3 or higher, and the PLAYER_ACTION_BANK
        // preference above zero, which reads as 0 when the key is missing. The bonus info is only
        // set from a reply carrying a bonus_stock object, so validity stays false until such a
        // reply has been parsed.
        if (mCurrentStockInfo != null && GS.Player != null && mCurrentBonusStockInfo != null && PlayerPrefs.GetInt("PLAYER_ACTION_BANK") > 0 && GS.Player.GetLevel() >= 3)
        {
            if (mCurrentStockInfo.IsStockValid())
            {
                return true;
            }
            if (mCurrentBonusStockInfo.IsStockValid()) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same checks as IsActionValid but without the preference, so it can report a type while
    /// IsActionValid is false; BankViewv2 checks both.
    /// </summary>
    public StockType GetActiveStockType() {
        if (mCurrentStockInfo != null && GS.Player != null && mCurrentBonusStockInfo != null && GS.Player.GetLevel() >= 3) {
            if (mCurrentStockInfo.IsStockValid()) {
                return StockType.DoubleMoney;
            }
            if (mCurrentBonusStockInfo.IsStockValid()) {
                return StockType.Bonus;
            }
        }
        return StockType.None;
    }

    /// <summary>
    /// The prefab follows the type active at creation, so a later switch between double-money and
    /// bonus keeps the old view until it is destroyed and rebuilt.
    /// </summary>
    private void CreateStockMapView()
    {
        if (Singleton<GUIController>.GetSingleton(false))
        {
            Singleton<GUIController>.GetSingleton(false).SetStockButtonPositions();
        }

        GameObject stockMapViewPrefab = PrefabsHolder.GetStockMapViewPrefab(GetActiveStockType());

        GameObject obj = Instantiate(stockMapViewPrefab, GetSTOCK_MAP_VIEW_POSITION(), Quaternion.identity) as GameObject;
        DontDestroyOnLoad(obj);
        mStockMapView = obj.GetComponent<StockMapView>();
        mStockMapView.SetupView();
        mStockMapViewCreated = true;
    }
    
    /// <summary>
    /// Acts only while the view object is alive by Unity's null check. Clearing the flag lets
    /// CreateStockMapView run again, and the GUI buttons go back to their no-stock layout.
    /// </summary>
    private void DestroyStockMapView()
    {
        if (mStockMapView)
        {
            mStockMapViewCreated = false;
            if (mStockMapView.gameObject)
            {
                Destroy(mStockMapView.gameObject);
            }
            if (Singleton<GUIController>.GetSingleton(false))
            {
                Singleton<GUIController>.GetSingleton(false).SetNoStockButtonPositions();
            }
        }
    }

    /// <summary>
    /// Waits frame by frame until no active or modal dialog is open. It then shows the dialog for
    /// the active type once and marks it shown, which turns showStockView into a no-op. If the
    /// tutorial is running at that moment, it ends without showing anything.
    /// </summary>
    private IEnumerator cor_ShowStockInfoDialog() {
        while (true) {
            if (Utility.ExistActiveDialog || Utility.ExistModalDialog) {
                yield return new WaitForEndOfFrame();
            } else {
                if (!Utility.ExistActiveDialog && !Utility.ExistModalDialog) {
                    if (!TutorialController.TutorialEnabled()) {
                        mStockInfoDialogPrefab = PrefabsHolder.GetStockInfoViewDialogPrefab(GetActiveStockType());
                        GameObject ins = (GameObject)Instantiate(mStockInfoDialogPrefab, this.STOCK_INFO_DIALOG_PREFAB_POSITION, Quaternion.identity);
                        ins.GetComponent<StockInfoViewDialog>().SetupDialog();
                        stockDialogAkreadyWasVisible = true;
                        break;
                    } else {
                        break;
                    
                    }
                }
            }
        }
    }


    /// <summary>
    /// On a request error, only the error is logged and the old info is kept. Otherwise the
    /// double-money info is rebuilt from the top-level keys; missing keys keep their defaults, so
    /// an empty object gives empty texts and end time 0.
    /// </summary>
    private IEnumerator cor_ReadInfoAsync(bool showDialog)
    {
        WWW request;

        request = new WWW(STOCK_SERVER_PATH);

        yield return request;

        if (request.error != null)
        {
            Debug.LogError("Error of request stock info from server: " + request.error);
        }
        else
        {
            string desc = string.Empty, bank_desc = string.Empty;
            long time_end = 0;

            Hashtable Hash = UserJson.MiniJSON.jsonDecode(request.text) as Hashtable;
            if (Hash != null) {
                foreach (DictionaryEntry item in Hash) {
                    switch (item.Key.ToString().Trim()) {
                        case "desc":
                            desc = item.Value.ToString();
                            break;
                        case "desc_bank":
                            bank_desc = item.Value.ToString();
                            break;
                        case "time_end":
                            // Int64.Parse throws on a non-numeric value, ending the coroutine
                            // before mCurrentStockInfo is replaced.
                            time_end = Int64.Parse(item.Value.ToString());
                            break;
                        case "bonus_stock":
                            Hashtable vta = item.Value as Hashtable;
                            if (vta != null) {
                                // Without a bonus_stock object, the previous bonus info stays.
                                mCurrentBonusStockInfo = getBonusStockInfo(vta);
                            }
                            break;
                    }
                }
            }

            mCurrentStockInfo = new StockInfo(desc, bank_desc, time_end);


            if (!TutorialController.TutorialEnabled())
            {
                if (!mStockMapViewCreated && IsActionValid())
                {
                    CreateStockMapView();
                }



                if (IsActionValid() && showDialog)
                {
                    // Skips the dialog when one already exists in the scene, so repeated fetches
                    // do not open duplicates.
                    StockInfoViewDialog[] views = U.FindObjectsOfType<StockInfoViewDialog>();
                    if (views.Length <= 0)
                    {
                        StartCoroutine("cor_ShowStockInfoDialog");
                    }
                }
            }
        }
    }

    private bool stockDialogAkreadyWasVisible = false;
    /// <summary>
    /// Opens the promotion on demand, but only until the info dialog has been shown once in this
    /// controller's life.
    /// </summary>
    public void showStockView() {
        if (!stockDialogAkreadyWasVisible) {
            if (!mStockMapViewCreated && IsActionValid())
            {
                CreateStockMapView();
            }
            if (IsActionValid()) {
                StartCoroutine("cor_ShowStockInfoDialog");
            }
        }
    }

    /// <summary>
    /// Reads up to three offers from offer_1 to offer_3; TryParse leaves time_end at 0 on a bad
    /// value. Offers are appended in the Hashtable's enumeration order rather than key order, so
    /// callers find them by id.
    /// </summary>
    private BonusStockInfo getBonusStockInfo(Hashtable Hash) {
        string desc = string.Empty, bank_desc = string.Empty;
        long time_end = 0;
        List<Offer> offers = new List<Offer>();

        foreach (DictionaryEntry item in Hash) {
            switch (item.Key.ToString().Trim()) {
                case "desc":
                    desc = item.Value.ToString();
                    break;
                case "desc_bank":
                    bank_desc = item.Value.ToString();
                    break;
                case "time_end":
                    Int64.TryParse(item.Value.ToString(), out time_end);
                    break;
                case "offer_1":
                    Hashtable vta = item.Value as Hashtable;
                    if (vta != null) {
                        Offer offer = getOffer(vta, "offer_1");
                        offers.Add(offer);
                    }
                    break;
                case "offer_2":
                    Hashtable vta_2 = item.Value as Hashtable;
                    if (vta_2 != null) {
                        Offer offer = getOffer(vta_2, "offer_2");
                        offers.Add(offer);
                    }
                    break;
                case "offer_3":
                    Hashtable vta_3 = item.Value as Hashtable;
                    if (vta_3 != null) {
                        Offer offer = getOffer(vta_3, "offer_3");
                        offers.Add(offer);
                    }
                    break;
            }
        }
        return new BonusStockInfo(desc, bank_desc, time_end, offers);
    }

    /// <summary>
    /// The key name becomes the offer id that BankViewv2 later matches through getOffer(string).
    /// Absent fields stay empty or 0, a bad count stays 0, and type is trimmed.
    /// </summary>
    private Offer getOffer(Hashtable Hash, string offer_id) {
        int count = 0;
        string tooltip_eng = string.Empty, after_message_eng = string.Empty;
        string tooltip_rus = string.Empty, after_message_rus = string.Empty, type = string.Empty;

        Dictionary<string, int> bonus_items = new Dictionary<string, int>();

        foreach (DictionaryEntry item in Hash) {

            switch (item.Key.ToString().Trim()) {
                case "count":
                    Int32.TryParse(item.Value.ToString(), out count);
                    break;
 
                case "tooltip_eng":
                    tooltip_eng = item.Value.ToString();
                    break;
                case "after_message_eng":
                    after_message_eng = item.Value.ToString();
                    break;

                case "tooltip_rus":
                    tooltip_rus = item.Value.ToString();
                    break;
                case "after_message_rus":
                    after_message_rus = item.Value.ToString();
                    break;

                case "type":
                    type = item.Value.ToString().Trim();
                    break;

                // Each entry is a [name, amount] pair. Pairs with fewer than two elements or a
                // non-integer amount are dropped, and a repeated name keeps its first amount, so
                // [["gem",5],["gem",9]] gives gem = 5.
                case "bonus_items_ary":
                    ArrayList ary = item.Value as ArrayList;
                    foreach (object vv in ary) {
                        ArrayList ar = vv as ArrayList;
                        int val = 0;
                        if (ar.Count >= 2 && Int32.TryParse(ar[1].ToString(), out val)) {
                            string item_name = ar[0].ToString().Trim();
                            if (!bonus_items.ContainsKey(item_name)) {
                                bonus_items.Add(item_name, val);
                            }
                        }
                    }
                    break;
            }
        }

        return new Offer(offer_id, count, tooltip_eng, after_message_eng, tooltip_rus, after_message_rus, type, bonus_items);
    }

    /// <summary>
    /// Only main-room scenes are handled, so a view whose stock becomes invalid elsewhere is
    /// removed on the first main-room frame.
    /// </summary>
    private void Update()
    {
        if (Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame"))
        {
            if (IsActionValid()) {
                mStockViewUpdateTimer -= Time.deltaTime;
                if (mStockViewUpdateTimer <= 0.0f) {
                    mStockViewUpdateTimer = 1.0f;

                    if (mStockMapViewCreated && mStockMapView) {
                        mStockMapView.UpdateTime();
                    }
                }
            } else {

                if (mStockMapViewCreated && !IsActionValid())
                {
                    DestroyStockMapView();
                }
            }
        }
    }

    /// <summary>
    /// Returns null when no bonus stock has been loaded.
    /// </summary>
    public Offer getOffer(string offer_id) {
        if (mCurrentBonusStockInfo != null) {
            return mCurrentBonusStockInfo.getOffer(offer_id);
        }

        return null;
    }
}
