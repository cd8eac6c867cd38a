/*
 * Downloads the banner picture into this object's material; a download error closes the banner
 * instead. A tap that hits this object opens the site URL and then closes the banner.
 */
using System.Collections;
using UnityEngine;
using System.Xml.Serialization;


public class BannerImage : MonoBehaviour
{
    string urlImage;
    string urlSite;


    public void InitImage(string urlI, string urlS)
    {
        urlImage = urlI;
        urlSite = urlS;
        StartCoroutine(LoadwwwImage());

    }

    IEnumerator LoadwwwImage()
    {
        WWW www = new WWW(urlImage);
        yield return www;
        if (www.error != null)
        {
            Singleton<BannerForJB>.GetSingleton().close();
        }
        else
        {
            renderer.material.mainTexture = www.texture;
        }

    }

    void Start()
    {
        GetComponent<TapReceiver>().tapAction = new TapAction(Click);

    }

    void Click(Vector2 pos)
    {
        if (ConditionsForRoom(pos))
        {
            Application.OpenURL(urlSite);
            Singleton<BannerForJB>.GetSingleton().close();
        }

        
    }

    bool ConditionsForRoom(Vector2 pos)
    {
        // The match is by name, so another object with the same name would also open the link.
        return Utility.MCObjName(pos) == name;
    }

}
