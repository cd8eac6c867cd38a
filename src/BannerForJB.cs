/*
 * Shows a web banner. Init hands both URLs to BannerImage, which downloads the picture, and after
 * a five-second delay the banner is moved to z -55 and a dark backdrop is attached to it. close
 * starts the panel's dismiss transition and destroys the backdrop and the banner only once that
 * transition completes. BannerImage also calls close when the download fails or after a tap opens
 * the site.
 */
using System.Collections;
using UnityEngine;
using System.Xml.Serialization;


public class BannerForJB : Singleton<BannerForJB>
{
    public UIButton closeBtn;
    public BannerImage bannerImage;
    public GameObject closeButton;
    GameObject darkTexture;


    public void Init(string urlImage, string urlSite)
    {
        bannerImage.InitImage(urlImage, urlSite);
        StartCoroutine(ShowBanner());


    }

    IEnumerator ShowBanner()
    {
        
        yield return new WaitForSeconds(5);
        transform.localPosition = new Vector3(0, 0, -55);
        createDarkTexture();
    }

    bool flag = false;
    void OnEnable()
    {
        closeBtn.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnCloseButton));
    }

    void OnCloseButton(IUIObject btn)
    {
        close();
    }

    void createDarkTexture()
    {
        GameObject prefab = (GameObject)Resources.Load("DarkTexture", typeof(GameObject));
        GameObject go = (GameObject)Instantiate(prefab);
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(0, 0, 0.1f);
        darkTexture = go;
    }

    public void close()
    {
        if (darkTexture)
        {
            // Detaching first keeps the backdrop out of the panel's dismiss transition; the
            // completion delegate below destroys it.
            darkTexture.transform.parent = null;
        }
        Utility.DisableActiveDialog();
        GetComponent<UIPanel>().AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t) {
            if (darkTexture)
            {
                Destroy(darkTexture);
            }
             Destroy(gameObject);
             return;
         });

        GetComponent<UIPanel>().StartTransition("Dismiss Forward");
     }
}
