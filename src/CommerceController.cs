/*
 * Persists across scenes and decides, each time the main room scene loads again, whether to show
 * an interstitial from AppLovin or Chartboost. On Android platforms Init attaches the ad and
 * offer-wall components; elsewhere the object destroys itself. One of the config setters must run
 * before any ad can show, because they set the interval and weights that updateStep reads. Later
 * copies of this object destroy themselves in Awake and call checkUpdate on the surviving
 * instance, and that call is what drives the step counter.
 */
using System.IO;
using UnityEngine;

public class CommerceController : MonoBehaviour
{
    /// <summary>
    /// One parsed config line: a network key, its show interval and its weight, read from either a
    /// part or an order field.
    /// </summary>
    private struct CommerceObject
    {
        public string key;
        public int show, part;
        public CommerceObject(string key, int show, int part)
        {
            this.key = key;
            this.show = show;
            this.part = part;
        }
    }
    static CommerceController instance = null;
    public GameObject CommonCommerce;
    private static bool mStarted = false;
    static bool isInit = false;
    string NameMainLevel;
    int showChartBoost = 0, currentStep = 0;
    
    int showAppLovin = 0;
    int orderChartBoost = 0, orderAppLovin = 0, mainOrder = 0;
    public static CommerceController getInstance()
    {
        return instance;
    }


    
    private void Awake()
    {
        if (!mStarted)
        {
            mStarted = true;
            DontDestroyOnLoad(gameObject);
            Init();
        }
        else
        {
            Destroy(this.gameObject);
            // A duplicate arriving with a newly loaded scene signals a scene change, so it
            // advances the kept instance's counter.
            instance.checkUpdate();
        }

    }
    public void Init()
    {
        instance = this;
        isInit = false;

        if (DeviceManager.isScreenHD())
        {
            NameMainLevel = "MainRoomHD";
        }
        else
        {
            NameMainLevel = "MainRoom";
        }
        if (DeviceManager.getCurrentPlatform() == "ANDROID_TABLET" || DeviceManager.getCurrentPlatform() == "ANDROID_PHONE")
        {
            CommonCommerce.AddComponent<AppLovinController>();
            CommonCommerce.AddComponent<ChartboostController>();
            CommonCommerce.AddComponent<NativeXHandler>();
            CommonCommerce.AddComponent<NativeXController>();
            NativeXController.getInstance().Init();
            CommonCommerce.AddComponent<SupersonicEvents>();
            CommonCommerce.AddComponent<SuperSonicController>();
            SuperSonicController.getInstance().Init();
            if (DeviceManager.getCurrentStore() == "AMAZON" || DeviceManager.getCurrentStore() == "NOOK") {
                SuperSonicController.getInstance().InitRewardVideo();    
            }
			

        }
        else
        {
            Destroy(this.CommonCommerce.gameObject);
            Destroy(this.gameObject);
        }

    }

    /// <summary>
    /// Counts down once per updateStep, and the call on which it reaches 0 shows no ad. It starts
    /// at -1, so without setStepBigBanner it only goes lower and never blocks.
    /// </summary>
    int stepPromoBanner = -1;
    public void setStepBigBanner(int step)
    {
        // -2 is the value after one updateStep from the initial -1; in that case the stored step
        // is reduced by one.
        if (stepPromoBanner == -2)
        {
            stepPromoBanner = step - 1;
        }
        else
        {
            stepPromoBanner = step;
        }
        
    }
    public void setCommerceXML(string commerceXML)
    {
        parseXML(commerceXML);
        // mainOrder is one past the sum of the weights because Random.Range with ints excludes its
        // upper bound.
        mainOrder = orderAppLovin + orderChartBoost + 1;
        currentStep = -1;
        isInit = true;
    }
    public void setLocalCommerceXML()
    {
        orderAppLovin = 1;
        orderChartBoost = 1;

        showAppLovin = 1;
        showChartBoost = 1;

        mainOrder = orderAppLovin + orderChartBoost + 1;
        currentStep = -1;
        isInit = true;
    }


    bool onFeach=false;
    public void fetchNativeX() {
        // Stops repeat fetches until showNativeX clears the flag; currency redemption still runs
        // on every call.
        if (!onFeach)
        {
            NativeXController.getInstance().fetchAd(null);
            onFeach = true;
        }
        NativeXCore.redeemCurrency();
    }
    public void showNativeX() {
        NativeXController.getInstance().ShowBanner(null);
        onFeach = false;
    }
    public void setNativeXMonetization(INativeXMonetization bank)
    {
        NativeXController.getInstance().setNativeXMonetization(bank);
    }
    public void showSuperSonic()
    {
        SuperSonicController.getInstance().ShowOfferWall();
    }

    public void setSuperSonicMonetization(ISuperSonicMonetization bank)
    {
        SuperSonicController.getInstance().setSuperSonicMonetization(bank);
    }	

    public void checkUpdate()
    {
        if (Application.loadedLevelName == NameMainLevel)
        {
            updateStep();
        }
        
    }

    public void updateStep()
    {
        if (!TutorialController.TutorialEnabled())
        {
            stepPromoBanner--;
            if (isInit && stepPromoBanner != 0)
            {
                currentStep++;
                // currentStep starts at -1, so with an interval of 3 the first ad comes on the
                // fourth qualifying call. After that an ad comes on every third call, because the
                // counter resets to 0 after each one.
                if (currentStep == showChartBoost)
                {
                    // Weighted pick: with AppLovin weight 1 and Chartboost weight 2, mainOrder is
                    // 4 and result is 1, 2 or 3; only 1 goes to AppLovin.
                    int result = UnityEngine.Random.Range(1, mainOrder);
                    Debug.Log(result);
                    if (result <= orderAppLovin)
                    {
                        AppLovinController.getInstance().showBanner();
                    }
                    else
                    {
                        ChartboostController.getInstance().showBanner();
                    }
                    currentStep = 0;
                }
            }
        }
       
    }
    private void parseXML(string commerceXML)
    {
        Debug.Log(commerceXML);
        // Reads the payload line by line. Each useful line is a key followed by {"show": N,
        // "part": M}, or with "order" in place of "part".
        byte[] buffer = System.Text.Encoding.UTF8.GetBytes(commerceXML);
        MemoryStream ms = new MemoryStream(buffer);
        StreamReader sr = new StreamReader(ms);
        System.Collections.Generic.List<CommerceObject> listObject = new System.Collections.Generic.List<CommerceObject>();
        while (!sr.EndOfStream)
        {
            string line = sr.ReadLine();
            string[] separator1 = new string[] { " {\"show\":", ", \"part\":", @"}" };
            string[] separator2 = new string[] { " {\"show\":", ", \"order\":", @"}" };

            string[] words;
            if (line.IndexOf("part") == -1)
            {
                words = line.Split(separator2, System.StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {

                words = line.Split(separator1, System.StringSplitOptions.RemoveEmptyEntries);
            }

            // Lines that do not split into exactly a key, a show value and a weight are skipped; a
            // non-numeric show or weight makes Convert.ToInt32 throw.
            if (words.Length == 3)
            {
                Debug.Log(words[0] + " " + words[1] + " " + words[2]);
                int show = System.Convert.ToInt32(words[1]);
                int part = System.Convert.ToInt32(words[2]);
                listObject.Add(new CommerceObject(words[0], show, part));
            }
            
        }
        foreach (CommerceObject obj in listObject)
        {
            if (obj.key == "ad_applovin")
            {
                showAppLovin = obj.show;
                // A weight of 0 disables that network's controller and also gives it no share in
                // updateStep's draw.
                if (obj.part == 0)
                {
                    CommonCommerce.GetComponent<AppLovinController>().enabled = false;
                }
                orderAppLovin = obj.part;
            }
            else if (obj.key == "ad_chartboost")
            {
                showChartBoost = obj.show;
                if (obj.part == 0)
                {
                    CommonCommerce.GetComponent<ChartboostController>().enabled = false;
                }
                orderChartBoost = obj.part;
            }

        }
    }

}
