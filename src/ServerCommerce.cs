/*
 * Checks network access by requesting a fixed external address, then downloads the ad
 * configuration and passes it to CommerceController. If the download fails, the controller falls
 * back to its built-in defaults. The object destroys itself when the network check fails or no
 * CommerceController exists; otherwise it persists across scenes.
 */
using System.Collections;
using UnityEngine;

public class ServerCommerce : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        StartCoroutine(cor_getConnection());
    }

    IEnumerator cor_getConnection()
    {
        WWW www = new WWW("http://www.google.com");
        yield return www;
        if (www.error != null)
        {
            Debug.Log(("error of reading actual banners: Could not resolve host: game-host.example; Host not found!"));
            Destroy(this.gameObject);
        }
        else
        {
            Init();
        }
    }

    void Init() {
        StartCoroutine(downloadListCommerce());
    }

    IEnumerator downloadListCommerce()
    {
        // Without a controller there is nothing to configure, so the download is skipped.
        if (CommerceController.getInstance() != null)
        {
			string commerce_url = HelperWWW.CreateCommerceUrl();
			Debug.Log(commerce_url);
			
            WWW www = new WWW(commerce_url);
            yield return www;
            if (www.error == null)
            {	
				string commerceXml = www.text;
                CommerceController.getInstance().setCommerceXML(commerceXml);
            }
            else
            {
                Debug.Log(("error of reading actual banners: Host not found! " + commerce_url));
                CommerceController.getInstance().setLocalCommerceXML();
            }
        }
        else { Destroy(this.gameObject); }
    }

}
