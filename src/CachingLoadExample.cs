/*
 * Fetches an asset bundle through Unity's cache by URL and version and exposes the request, the
 * loaded bundle and a busy flag that other scripts poll.
 */
using UnityEngine;
using System.Collections;

public class CachingLoadExample : MonoBehaviour {
    public string BundleURL;
    public int version; 
    public WWW www;
    public GameObject windowPorgesDowload;
    public bool dowloadBundle;
    public AssetBundle bundle;
    void Start(){
        DontDestroyOnLoad (gameObject);
    }
    IEnumerator DownloadAndCache (){
        // Waits frame by frame until the cache system is ready before asking it for the bundle.
        while (!Caching.ready)
            yield return null;
        using(www = WWW.LoadFromCacheOrDownload (BundleURL, version)) {
            dowloadBundle=true;
            yield return www;

            // The busy flag is cleared before throwing, so pollers stop treating the download as
            // running.
            if (www.error != null) {
                dowloadBundle=false;
                throw new System.Exception("WWW download had an error:" + www.error);
            }
            bundle = www.assetBundle;
            dowloadBundle=false;
        }
    }
    void Update () {
    }
}
