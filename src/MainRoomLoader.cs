/*
 * Runs the loader scene. After a 0.5 s wait it polls PromoBannerController's state and shows it on
 * the progress bar. It stops when the state reads -2 or no controller exists, then sets the game
 * language from the system language and loads MainRoomHD or MainRoom depending on the screen.
 * Start also creates the LOG_MC preference as an empty string on first launch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("FC/Test/MainRoomLoader")]
public class MainRoomLoader : Singleton<MainRoomLoader>
{
    public const int IPAD = 2;
    public const int IPHONE = 1;


    private Rect mButtonRect;
    public UIProgressBar progressBar;

    void Start()
    {
        if (!PlayerPrefs.HasKey("LOG_MC"))
        {
            PlayerPrefs.SetString("LOG_MC", string.Empty);
            Debug.LogError("sevkey");
        }
        
        StartCoroutine(cor_Loading());
    }

    /// <summary>
    /// Each state fills a sixth of the bar: -1 or lower clamps to 0 and gives 1/6, state 2 gives
    /// 0.5, and state 5 fills it.
    /// </summary>
    public void SetProgress(int percent)
    {
        if (percent <= -1)
        {
            percent = 0;
        }
        float newpercent = (float)(percent + 1)/6;
        progressBar.Value = newpercent;
    }

    private IEnumerator cor_Loading()
    {
        yield return new WaitForSeconds(0.5f);
        // Any state other than -2 starts a fresh copy of this coroutine, so the state is checked
        // about every half second until it reaches -2.
        if (PromoBannerController.getInstance() != null)
        {
            if (PromoBannerController.getInstance().getState() == -2)
            {
                cor_LoadMainRoom();
                yield break;
            }
            else
            {
                SetProgress(PromoBannerController.getInstance().getState());
                StartCoroutine(cor_Loading());
                yield break;
            }
        }
        else
        {
            cor_LoadMainRoom();
        }
    }

    private void cor_LoadMainRoom()
    {
        LangSelector ln = new LangSelector();
        string curLang = ln.getSystemLang();

        // getSystemLang returns only "en" or "ru", so one of these branches always sets the
        // language before the room loads.
        if (curLang == "en")
        {
            GameState.setGameLanguage(GameLanguage.English);
            Localizator.readLangFile(GameLanguage.English);
        }
        else if (curLang == "ru")
        {
            GameState.setGameLanguage(GameLanguage.Russian);
            Localizator.readLangFile(GameLanguage.Russian);
        }

        if (DeviceManager.isScreenHD())
        {
            Application.LoadLevel("MainRoomHD");
        }
        else
        {
            Application.LoadLevel("MainRoom");
        }
    }

    private void showFailWindow()
    {
        GameObject failWindowPrefab = PrefabsHolder.GetTextInfoWindowPrefab();
        GameObject failWindow = (GameObject)UnityEngine.Object.Instantiate(failWindowPrefab, new Vector3(0, 0, -420), Quaternion.identity);
        failWindow.GetComponent<TextInfoWindow>().initWithText(Localizator.getText("static_need_connection"), delegate { Application.LoadLevel("Loader"); });
        failWindow.GetComponent<TextInfoWindow>().setButtonText("Try again");
    }

    private IEnumerator SendMas(string masage)
    {
        WWW www = new WWW(masage);
        yield return www;

        if (www.error != null)
        {
            Debug.LogError(www.error.ToString());
        }
        else
        {
            Debug.LogError(www.text.ToString());
        }
    }
}
