/*
 * Fetches the promo banner list and images over the network for PromoBannerController. Start
 * checks connectivity and, on success, registers with the controller, which then drives this
 * object through setState. Update runs a small state machine around countDownload: -1 starts the
 * work for the current state, a positive value counts requests still outstanding, and 0 triggers
 * CompleteDownload, which reports back and returns to SLEEP. Downloaded images are cached in
 * PlayerPrefs as Base64, with width and height stored under extra keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Downloader : MonoBehaviour
{
    public enum STATE_DOWNLOADER
    {
        INIT,
        DOWNLOAD,
        SLEEP
    }

    private STATE_DOWNLOADER state;
    private List<string> listImage;
    private List<Texture2D> listTexture;

    private string stat_url;
    private bool connection;
    private string mainBannersXml;

    private int countDownload = -1;

	// Use this for initialization
	void Start () {
        // The object survives scene loads, so downloads continue across scenes.
        DontDestroyOnLoad(gameObject); 
        state = STATE_DOWNLOADER.SLEEP;
        countDownload = -1;
        StartCoroutine(cor_getConnection());
	}

    /// <summary>
    /// listImage is null for INIT; for DOWNLOAD it holds one URL per banner, in the controller's
    /// list order.
    /// </summary>
    public void setState(STATE_DOWNLOADER _state, List<string> _listImage)
    {
        this.state = _state;
        this.listImage = _listImage;
    }

   
    // Update is called once per frame
	void Update () {
        if (state == STATE_DOWNLOADER.INIT)
        {
            if (countDownload == 0)
            {
                CompleteDownload();
            }
            else if (countDownload == -1)
            {
                Init();
            }
        }
        if (state == STATE_DOWNLOADER.DOWNLOAD)
        {
            if (countDownload == 0)
            {
                CompleteDownload();
            }
            else if (countDownload == -1)
            {
                downloadBanners();
            }
        }
	   
	}

    private IEnumerator cor_getConnection()
    {
        // Any error on this request reports -1, which resets the controller's stage counter, and
        // removes this object.
        WWW www = new WWW("http://www.google.com");
        yield return www;
        if (www.error != null)
        {
            Debug.Log("No connection!");
            PromoBannerController.getInstance().errorDownload(-1);
            Destroy(this.gameObject);
        }
        else
        {
            PromoBannerController.getInstance().setDownloader(this);
        }
    }

    private void Init()
    {
        // One request is outstanding; a successful list download brings the count to 0.
        countDownload = 1;
        StartCoroutine(downloadListBanners());
    }

    private IEnumerator downloadListBanners()
    {
        stat_url = HelperWWW.CreateStatUrl();
        Debug.Log(stat_url);
        WWW www = new WWW(stat_url);
        yield return www;
        if (www.error == null && www.text != string.Empty)
        {
            mainBannersXml = www.text;
            countDownload--;
        }
        else
        {
            Debug.LogError("ERROR download list banners");
            PromoBannerController.getInstance().errorDownload(-1);
            // The count is not decremented here; the object is destroyed and no completion is
            // reported.
            Destroy(this.gameObject);
        }
    }

    private IEnumerator downloadBanner(int i, string url_image)
    {
        WWW www = new WWW(url_image);
        yield return www;
        if (www.error == null)
        {
            // The image goes into the slot at index i, so textures keep the order of the
            // controller's banner list.
            www.LoadImageIntoTexture(listTexture[i]);
            Texture2D texSave = www.texture;
            SaveTextureInCache(texSave, url_image);
        }
        else
        {
            Debug.LogError("!ERROR Download Image = " + url_image);
            // The failed banner is removed from the controller's list, where it stands lower by the
            // slots already dropped before it, and its texture slot is cleared so it is dropped
            // before the list is sent.
            Destroy(listTexture[i]);
            listTexture[i] = null;
            // Example: if slot 1 has already failed, a failure at i = 3 finds one null before it
            // and removes index 2 from the controller's list.
            PromoBannerController.getInstance().errorDownload(i - listTexture.GetRange(0, i).FindAll(t => t == null).Count);
        }
        countDownload--;
    }

    private void downloadBanners()
    {
        // Each URL counts once: cache hits decrement inside loadTextureFromCache, downloads in
        // their coroutine, whether they succeed or fail.
        countDownload = listImage.Count;
        listTexture = new List<Texture2D>();
        for (int i = 0; i < listImage.Count; i++)
        {
            // Placeholders give each download a fixed slot to load into; loading an image replaces
            // their size and contents.
            listTexture.Add(new Texture2D(4, 4));
        }

        int i1 = 0;
        foreach (string urlImage in listImage)
        {
            if (isTextureFromCache(urlImage))
            {
                listTexture[i1] = loadTextureFromCache(urlImage);
            }
            else
            {
                StartCoroutine(downloadBanner(i1, urlImage));
            }
            i1++;
        }
    }

    public bool isTextureFromCache(string urlImage)
    {
        return PlayerPrefs.HasKey(urlImage);
    }

    private string getTypeImage(string imageName)
    {
        return imageName.Substring(imageName.Length - 3);
       
    }

    public Texture2D loadTextureFromCache(string urlImage)
    {
        string encodeTexture = PlayerPrefs.GetString(urlImage);

        int width = PlayerPrefs.GetInt(urlImage + "_w");
        int height = PlayerPrefs.GetInt(urlImage + "_h");

        byte[] data_bytes = System.Convert.FromBase64String(encodeTexture);
        Texture2D tex = new Texture2D(width, height);
        // LoadImage replaces the size given to the constructor with the decoded image's size.
        tex.LoadImage(data_bytes);


        countDownload--;
        return tex;
    }

    public void SaveTextureInCache(Texture2D tex, string saveAs)
    {
        byte[] byteArray;
        string typeImage = getTypeImage(saveAs);
        if (typeImage == "png")
        {
            byteArray = tex.EncodeToPNG();
        }
        else
        {
            byteArray = tex.EncodeToJPG();
        }
        string encodeTexture = System.Convert.ToBase64String(byteArray);

        PlayerPrefs.SetString(saveAs, encodeTexture);
        PlayerPrefs.SetInt(saveAs + "_w", tex.width);
        PlayerPrefs.SetInt(saveAs + "_h", tex.height);
    }


    private void CompleteDownload()
    {
        countDownload = -1;
        // The state is saved and set to SLEEP before reporting, because the controller may call
        // setState from inside sendMessageController, and that new state must not be overwritten.
        STATE_DOWNLOADER temp_state = state;
        state = STATE_DOWNLOADER.SLEEP;
        sendMessageController(temp_state);

    }

    private void sendMessageController(STATE_DOWNLOADER t_state)
    {
        if (t_state == STATE_DOWNLOADER.INIT)
        {
            PromoBannerController.getInstance().setListComplete(mainBannersXml);
        }
        else
        {
            // Dropping failed slots keeps the textures aligned with the controller's list, from
            // which the same banners were removed.
            listTexture.RemoveAll(t => t == null);
            PromoBannerController.getInstance().setDonwloadComplete(listTexture);
        }


    }


}
