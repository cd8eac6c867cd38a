/*
 * Central singleton for promo banners: it keeps the active banner list, fills it first from a
 * local XML in Resources and then from a downloaded list, and schedules what BannerManager shows.
 * Loading is driven by a stage counter: it is -1 once the Downloader registers, and each
 * completion raises it to request the 1x, plain and 2x images in turn, waiting while DeviceManager
 * does not let the downloader continue. Update runs a timer that alternately shows and hides the
 * small banner, cycling through the list; a step count decides when a big banner is shown instead.
 * Taps remove the tapped banner, and an empty list destroys the controller and its manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

[AddComponentMenu("FC/Controllers/AndroidBannerController")]
public class PromoBannerController : MonoBehaviour
{
    public const int TIME_MOVED = 1;

    /// <summary>
    /// Mode values are file-name suffixes: each selects a texture slot in BannerItem and the suffix
    /// appended to image URLs.
    /// </summary>
    public const string MODE_NONE = ".png";
    public const string MODE_1x = "@1x.png";
    public const string MODE_2x = "@2x.png";

    /// <summary>
    /// Remembers which mode the running download was requested for, so setDonwloadComplete fills
    /// the matching slot.
    /// </summary>
    private string tempTextureMode = MODE_NONE;

    private BannerManager manager;
    private Downloader downloader;

    private BannerWindow startWindow;

    private List<IBannerItem> localBannerList;
    private List<IBannerItem> internetBannerList;

    /// <summary>
    /// Holds a reference to either the local or the internet list, not a copy, so removing from it
    /// changes that list itself.
    /// </summary>
    private List<IBannerItem> bannerList;

    private int currentBannerBig;
    private int currentBannerSmall;

    private int step_big_banner;

    /// <summary>
    /// Seconds, compared against time, which accumulates Time.deltaTime.
    /// </summary>
    private int time_show_small;
    private int time_hide_small;

    private int currentDestroyBanner;
    private string currentDestroyBannerID;

    private float time;
    private bool checkHide;

    private int stepBigBanner;
    private bool isBannerBig;

    private bool isInit;

    /// <summary>
    /// Static, so the first instance survives scene loads and any later copy destroys itself in
    /// Awake.
    /// </summary>
    private static bool mStarted;

    private static PromoBannerController Instance = null;
    public static PromoBannerController getInstance()
    {
        return Instance;
    }

    public bool getInit()
    {
        return isInit;
    }

    void Awake()
    {
        if (!mStarted)
        {
            mStarted = true;
            DontDestroyOnLoad(gameObject);
            Instance = this;
            bannerList = new List<IBannerItem>();
        }
        else
        {
            Destroy(gameObject);
            return;
        }

    }
    /// <summary>
    /// -2 means idle or failed, -1 means the list is requested, and 0 to 3 count the finished
    /// download stages; see updateStateDownloader.
    /// </summary>
    int state = -2;

    /// <summary>
    /// Reached through setStartWindow; stepBigBanner = -1 marks the big-banner countdown as not yet
    /// read.
    /// </summary>
    void Init()
    {
        initLocalBanners();

        currentBannerBig = 0;
        stepBigBanner = -1;
        isBannerBig = false;
        currentBannerSmall = 0;
        isInit = true;
    }


    void Update()
    {
        // While a big banner is up, the small-banner timer does not advance.
        if (!isBannerBig)
        {
            updateSmallBanner();
        }
    }

    public void setStartWindow(BannerWindow bannerWindow)
    {
        startWindow = bannerWindow;
        Init();
    }

    private void setCurrentBanners(List<IBannerItem> currentList)
    {
        bannerList = currentList;
        if (startWindow != null)
        {
            startWindow.initWindow();
        }
    }

    private string getLocalPath()
    {
        // Each store selects its own local XML in Resources; an unknown store gives null.
        if (DeviceManager.getCurrentStore() == "GOOGLE")
        {
            return "Download/banners";
        }
        else if (DeviceManager.getCurrentStore() == "AMAZON")
        {
            return "Download/banners_amazon";
        }
        else if (DeviceManager.getCurrentStore() == "NOOK")
        {
            return "Download/banners_nook";
        }
        else if (DeviceManager.getCurrentStore() == "WIN8_WELVEVEL")
        {
            return "Download/banners";
        }
        return null;
    }

    private void initLocalBanners()
    {
        localBannerList = parseXmlBanner(getLocalPath());
        
        addLocalTextureBanners();
        setCurrentBanners(localBannerList);

    }
    private void addLocalTextureBanners()
    {
        foreach (IBannerItem elem in localBannerList)
        {
            string path = "Download/" + elem.getNameImage();
            Texture2D texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
            // Resources paths have no extension, so the trailing ".png" of each suffix is cut: for
            // an image name castle, MODE_1x loads "Download/castle@1x". A missing asset leaves
            // that slot null.
            elem.setTexture((Texture2D)Resources.Load((path + MODE_NONE).Remove((path + MODE_NONE).Length - 4), typeof(Texture2D)), MODE_NONE);
            elem.setTexture((Texture2D)Resources.Load((path + MODE_1x).Remove((path + MODE_1x).Length - 4), typeof(Texture2D)), MODE_1x);
            elem.setTexture((Texture2D)Resources.Load((path + MODE_2x).Remove((path + MODE_2x).Length - 4), typeof(Texture2D)), MODE_2x);
        }
    }
   
    public int getState()
    {
        return state;
    }

    /// <summary>
    /// -1 reports a failed connection or list request and resets the stage; any other value is the
    /// index of a banner whose image failed, removed so the list lines up with the textures the
    /// Downloader will send.
    /// </summary>
    public void errorDownload(int index)
    {
        if (index == -1)
        {
            state = -2;
        }
        else
        {
            internetBannerList.RemoveAt(index);
        }
    }

    public void setDownloader(Downloader _downloader)
    {
        downloader = _downloader;
        // Starts at -1 so the increment after the list arrives gives stage 0.
        state = -1;
        startRunDownloader();
    }

    private void startRunDownloader()
    {
        downloader.setState(Downloader.STATE_DOWNLOADER.INIT, null);
    }

    public void setListComplete(string mainBannersXml)
    {
              
        internetBannerList = parseDocument(mainBannersXml);

        updateStateDownloader();
    }

    public void setDonwloadComplete(List<Texture2D> _listTexture)
    {
        int index = 0;
        // The textures arrive in the same order and number as internetBannerList, since both sides
        // dropped the failed entries.
        foreach (IBannerItem elem in internetBannerList)
        {
            elem.setTexture(_listTexture[index], tempTextureMode);
            index++;
        }

        updateStateDownloader();
    }

        
    private void createMessageForDownload(string mode)
    {
        List<string> listPath = new List<string>();
        tempTextureMode = mode;
        foreach (IBannerItem elem in internetBannerList)
        {
            string path = elem.getNameImage().Remove(elem.getNameImage().Length - 4);
            path = path.Insert(path.Length, mode);
            listPath.Add(path);
        }
        downloader.setState(Downloader.STATE_DOWNLOADER.DOWNLOAD, listPath);
    }

    private void updateStateDownloader()
    {
        // Stage 0 follows the list download; stages 1, 2 and 3 follow the 1x, plain and 2x image
        // downloads.
        state++;

        if (state == 0)
        {
            createMessageForDownload(PromoBannerController.MODE_1x);
        }
        else
        {
            if (DeviceManager.isDownloaderNext())
            {
                if (state == 1)
                {
                    // After the 1x stage the local list is current again while the plain-size
                    // images, which BannerManager uses for the small banner, are fetched.
                    setCurrentBanners(localBannerList);
                    createMessageForDownload(PromoBannerController.MODE_NONE);
                }
                else if (state == 2)
                {
                    createMessageForDownload(PromoBannerController.MODE_2x);
                }
                else
                {
                    Debug.Log("ALL BANNER DOWNLOAD COMPLETE");
                    setCurrentBanners(internetBannerList);
                    // All three sizes are in: the internet list becomes current, the stage resets,
                    // and the Downloader object is removed.
                    state = -2;
                    Destroy(downloader.gameObject);

                }
            }
            else
            {
                // The internet list is shown as it is, and cor_pauseDownload waits before running
                // this stage again.
                setCurrentBanners(internetBannerList);
                StartCoroutine(cor_pauseDownload());
            }

        }
    }

    private IEnumerator cor_pauseDownload()
    {
        // Polls every half second by starting a new copy of itself; state is decremented first, so
        // the following call lands on the same stage.
        if (!DeviceManager.isDownloaderNext())
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(cor_pauseDownload());
        }
        else
        {
            state--;
            updateStateDownloader();
        }
    }

    public void setMainManager(BannerManager manager)
    {
        // While the tutorial is enabled no manager is stored here, so updateSmallBanner does
        // nothing for it.
        if (!TutorialController.TutorialEnabled())
        {
            this.manager = manager;
            initStartParamMainManager();
        }

    }

    /// <summary>
    /// Order matters: initBigBanner reads the step count that updateBigBanner then decrements. Each
    /// registered BannerManager counts as one step, so with intervalN 1 the first big banner is
    /// shown at once, and with 3 it comes on the third registration.
    /// </summary>
    private void initStartParamMainManager()
    {
        initBigBanner();
        initSmallBanner();
        updateBigBanner();
    }

    private void initSmallBanner()
    {
        time = 0;
        checkHide = true;
        // The first banner uses its intervals as given; later banners get one second more in
        // updateSmallHide.
        time_hide_small = bannerList[currentBannerSmall].getIntervalM();
        time_show_small = bannerList[currentBannerSmall].getIntervalZ();
    }

    private void initBigBanner()
    {
        if (stepBigBanner == -1)
        {
            stepBigBanner = bannerList[currentBannerBig].getIntervalN();
            // The step count is also passed to CommerceController.
            CommerceController.getInstance().setStepBigBanner(stepBigBanner);
        }
    }

    private void updateSmallBanner()
    {
        time += Time.deltaTime;
        if (manager != null && getCountBanners() != 0)
        {
            if (checkHide)
            {
                // Example: with intervalM 5 the small banner is requested once more than 5 seconds
                // have passed, then hidden once intervalZ seconds have passed after that.
                if (time > time_hide_small)
                {
                    updateSmallShow();
                }

            }
            else
            {
               if (time > time_show_small)
                {
                    updateSmallHide();
                }
            }
        }
    }

    private void updateSmallShow()
    {
        manager.changeBannerState(BannerManager.STATE_BANNER.CREATE_SMALL_BANNER, bannerList[currentBannerSmall]);
        time = 0;
        checkHide = !checkHide;
    }

    private void updateSmallHide()
    {

        manager.changeBannerState(BannerManager.STATE_BANNER.DESTROY_SMALL_BANNER, bannerList[currentBannerSmall]);

        // Wraps to the first banner after the last; with 3 banners, index 2 goes to 0.
        currentBannerSmall++;
        if (currentBannerSmall == this.bannerList.Count)
        {
            currentBannerSmall = 0;
        }
        // One extra second for each interval, e.g. intervalM 5 waits until time passes 6.
        time_hide_small = bannerList[currentBannerSmall].getIntervalM() + 1;
        time_show_small = bannerList[currentBannerSmall].getIntervalZ() + 1;
        time = 0;
        checkHide = !checkHide;
    }

    private void updateBigBanner()
    {
        this.stepBigBanner--;
        if (stepBigBanner == 0)
        {
            updateBigShow();
        }
        else
        {
            isBannerBig = false;
        }
    }

    private void updateBigShow()
    {
        isBannerBig = true;
        // Resets an index left past the end after banners were removed.
        if (bannerList.Count <= currentBannerBig)
        {
            currentBannerBig = 0;
        }

        manager.changeBannerState(BannerManager.STATE_BANNER.CREATE_BIG_BANNER, bannerList[currentBannerBig]);

        // The index moves on after showing, and the next step count is read from the banner that
        // will be shown next.
        currentBannerBig++;
        if (bannerList.Count == currentBannerBig)
        {
            currentBannerBig = 0;
        }
        stepBigBanner = bannerList[currentBannerBig].getIntervalN();
        CommerceController.getInstance().setStepBigBanner(stepBigBanner);
    }

    public void setDestroyBanner(string bannerID)
    {
        // DestroyBannerForClick uses the stored id, looking the index up again after it may have
        // switched bannerList.
        currentDestroyBannerID = bannerID;
        int i = 0;
        foreach (IBannerItem item in bannerList)
        {
            if (item.getID() == bannerID)
            {
                currentDestroyBanner = i;
                break;
            }
            i++;
        }
    }

    public void DestroyBannerForClick()
    {
        // With no manager, the internet list becomes current, so the removal below changes
        // internetBannerList itself.
        if (manager == null)
        {
            setCurrentBanners(internetBannerList);
        }
        else
        {
            if (isBannerBig)
            {
                DestroyBigBanner();
            }
            else
            {
                DestroySmallBanner();
            }
        }
        // Nothing is removed when the id is not found in the current list.
        currentDestroyBanner = bannerList.FindIndex(item => item.getID() == currentDestroyBannerID);
        if (currentDestroyBanner >= 0)
            bannerList.RemoveAt(currentDestroyBanner);
        StartCoroutine(cor_DeleteManager());
    }

    private void DestroySmallBanner()
    {
        Debug.Log(currentBannerSmall);
        // Hiding moves currentBannerSmall on by one; stepping back makes that index point at the
        // following banner once the tapped one is removed.
        updateSmallHide();
        if (currentBannerSmall != 0)
            currentBannerSmall--;
    }

    private void DestroyBigBanner()
    {
        // The index was advanced after showing; stepping back makes it point at the following
        // banner once the tapped one is removed, and Update resumes the small-banner timer.
        if (currentBannerBig != 0)
            currentBannerBig--;
        isBannerBig = false;
    }

    private IEnumerator cor_DeleteManager()
    {
        // The emptiness check runs one second after the tap.
        yield return new WaitForSeconds(1);
        if (bannerList.Count == 0)
        {
            if (manager != null)
                Destroy(manager.gameObject);
            Destroy(this.gameObject);
        }
    }


    List<IBannerItem> parseDocument(string docXML)
    {
        XmlDocument doc = new XmlDocument();
        // With no resolver, the parser does not fetch external resources such as DTDs.
        doc.XmlResolver = null;
        Debug.Log(docXML);
        doc.LoadXml(docXML);
        List<IBannerItem> elements = new List<IBannerItem>();
        // Expects a root element named result with banner children; each needs image, url, id,
        // priority and params attributes, and a missing one throws. params is split as N,M,Z, e.g.
        // "3,10,5" gives intervalN 3, intervalM 10, intervalZ 5.
        foreach (XmlNode ele in doc.ChildNodes)
        {
            if (ele.Name == "result")
            {
                foreach (XmlNode child in ele.ChildNodes)
                {
                    if (child.Name == "banner")
                    {
                        string image = child.Attributes["image"].Value;
                        string url = child.Attributes["url"].Value;
                        string id = child.Attributes["id"].Value;

                        // Non-numeric text throws a FormatException.
                        int priority = int.Parse(child.Attributes["priority"].Value);

                        string param = child.Attributes["params"].Value;

                        string[] f = param.Split(',');
                        int interN = int.Parse(f[0]);
                        int interM = int.Parse(f[1]);
                        int interZ = int.Parse(f[2]);

                        elements.Add(new BannerItem(image, url, id,
                            priority, interN, interM, interZ));

                    }
                }
            }
        }

        return elements;
    }

    private List<IBannerItem> parseXmlBanner(string pathXml)
    {
        TextAsset myText = (TextAsset)Resources.Load(pathXml, typeof(TextAsset));
        return parseDocument(myText.text);

    }
    public int getCountBanners()
    {
        return bannerList.Count;
    }

    public IBannerItem getBanner(int index)
    {
        if (bannerList == null)
        {
            return null;
        }
        // An index outside the list throws.
        return bannerList[index];
    }

    public IBannerItem getBanner(string id)
    {
        if (bannerList == null)
        {
            return null;
        }
        foreach (IBannerItem item in this.bannerList)
        {
            if (item.getID() == id)
            {
                return item;
            }
        }
        return null;
    }
        

}
