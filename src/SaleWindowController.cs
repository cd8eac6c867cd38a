/*
 * Shows the sale window once at each of player levels 3, 4 and 5, and records each showing in
 * PlayerPrefs. A polling coroutine restarts on every scene load and on level changes into that
 * range. Every 5 seconds it looks for a player in a main-room scene with no open dialog, then
 * shows the window for the current level.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("FC/Sale Window/Sale Window Controller")]
public class SaleWindowController : Singleton<SaleWindowController> {
    static bool started = false;

    private const string SALE_WINDOW_SHOWED3 = "SALE_WINDOW_SHOWED3";
    private const string SALE_WINDOW_SHOWED4 = "SALE_WINDOW_SHOWED4";
    private const string SALE_WINDOW_SHOWED5 = "SALE_WINDOW_SHOWED5";

    /// <summary>
    /// A duplicate from a loaded scene destroys itself before registering, so only the first
    /// instance reacts to level changes. A PlayerLevelChangedHandler must be on the same object.
    /// </summary>
    void Start() {
        if (!started) {
            started = true;
            DontDestroyOnLoad(gameObject);
        } else {
            Destroy(gameObject);
            return;
        }

        GetComponent<PlayerLevelChangedHandler>().RegisterAction(onLevelChanged);
    }

    /// <summary>
    /// True while any of the three flags is unset; once all are 1, the coroutine exits at once.
    /// </summary>
    private bool isAvailable()
    {
        return PlayerPrefs.GetInt(SALE_WINDOW_SHOWED3, 0) == 0
        || PlayerPrefs.GetInt(SALE_WINDOW_SHOWED4, 0) == 0
        || PlayerPrefs.GetInt(SALE_WINDOW_SHOWED5, 0) == 0;
    }

    public void OnLevelWasLoaded(int lvl)
    {
        // Stopping by name first keeps a single polling loop running.
        StopCoroutine("corShowSaleWindow");
        StartCoroutine("corShowSaleWindow");
    }

    private void onLevelChanged(int old, int newLvl)
    {

        if (isAvailable() && newLvl >= 3 && newLvl < 6)
        {
            StopCoroutine("corShowSaleWindow");
            StartCoroutine("corShowSaleWindow");
        }
    }
    
    private IEnumerator corShowSaleWindow()
    {
        // Example: a player already at level 4 with no flags set gets the level-4 window and
        // SHOWED4. SHOWED3 stays 0, so later restarts keep polling without showing anything until
        // level 5.
        while (isAvailable())
        {
            if (Game.getPlayer() != null 
                && Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame")
                && !Utility.ExistActiveDialog
                && !Utility.ExistModalDialog)
            {
                if (Game.getPlayer().getPlayerData().getLevel() == 3 
                    && PlayerPrefs.GetInt(SALE_WINDOW_SHOWED3, 0) == 0)
                {
                    show();
                    PlayerPrefs.SetInt(SALE_WINDOW_SHOWED3, 1);
                    break;
                }
                else if (Game.getPlayer().getPlayerData().getLevel() == 4 
                    && PlayerPrefs.GetInt(SALE_WINDOW_SHOWED4, 0) == 0)
                {
                    show();
                    PlayerPrefs.SetInt(SALE_WINDOW_SHOWED4, 1);
                    break;
                }
                else if (Game.getPlayer().getPlayerData().getLevel() == 5 
                         && PlayerPrefs.GetInt(SALE_WINDOW_SHOWED5, 0) == 0)
                {
                    show();
                    PlayerPrefs.SetInt(SALE_WINDOW_SHOWED5, 1);
                    break;
                }
            }
    
            yield return new WaitForSeconds(5.0f);
        }
    }
    
    private void show()
    {
        GameObject saleWindow = (GameObject)Instantiate(PrefabsHolder.getSaleWindowPrefab(), new Vector3(0, 0, -70), Quaternion.identity);
        saleWindow.GetComponent<SaleWindow>().init();
        saleWindow.GetComponent<SaleWindow>().show();
    }
}
