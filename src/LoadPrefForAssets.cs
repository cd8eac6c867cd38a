/*
 * Places a named prefab from the shared cached asset bundle, or, while that bundle is still
 * downloading, opens a progress window and feeds it the request's progress each frame.
 */
using UnityEngine;

public class LoadPrefForAssets : MonoBehaviour {
	public string AssetName;
	GameObject ABcontroller;
	public GameObject WindowDaWload;
	public GameObject SearchList;
	public Transform OldTranform;
	GameObject Wind;
	void Start () {
		// Expects a scene object named AssetBundleController carrying CachingLoadExample.
		ABcontroller=GameObject.Find("AssetBundleController");
		if(ABcontroller.GetComponent<CachingLoadExample>().dowloadBundle==false){
			LoadPrefs();
		}else{
			Wind=Instantiate(WindowDaWload) as GameObject;
		}
	}
	void Update () {
		// Wind is set only when Start saw a download in progress.
		if(ABcontroller.GetComponent<CachingLoadExample>().dowloadBundle==true){
			Wind.GetComponent<WPDassetBundle>().pr=ABcontroller.GetComponent<CachingLoadExample>().www.progress;
		}
	}

	public void LoadPrefs(){
		GameObject s=Instantiate(ABcontroller.GetComponent<CachingLoadExample>().bundle.Load (AssetName)) as GameObject;
		// An optional placeholder transform supplies position and scale.
		if (OldTranform != null) {
			s.transform.position=OldTranform.position;
			s.transform.localScale=OldTranform.localScale;
		}
		SearchList.SetActive(true);
	}
}
