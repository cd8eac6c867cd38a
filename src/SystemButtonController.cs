using UnityEngine;

public class SystemButtonController : MonoBehaviour {
	
	private bool show;
	
	void Start () {
		show = false;
		DontDestroyOnLoad (gameObject);
	}

	public void Hide(){
		show = false;
	}

	public void onShow(){
	}
	
	public void createQuitWindow(){
		GameObject quitWindowPanelPrefab = PrefabHolderAndroid.getAndroidPrefab ("Android/Menu/QuitWindowPanel", DeviceManager.isScreenHD());
		
		Utility.SetActiveDialog();
		
		GameObject quitWindowPanelObject = Instantiate(quitWindowPanelPrefab, new Vector3 (10000, -10000, 100), Quaternion.identity) as GameObject;
		
		QuitWindowPanel qwpComponent = quitWindowPanelObject.GetComponent<QuitWindowPanel> ();
		qwpComponent.setupQuitPanel();

		UIPanel panel = quitWindowPanelObject.GetComponent<UIPanel>();
		panel.StartTransition("Bring In Forward");
	}	
	
	void Update () {
#if !UNITY_STANDALONE_WIN
		if (Input.GetKey (KeyCode.Escape) && !show && !Utility.ExistActiveDialog) {

			if(Application.loadedLevelName=="PromoScene"){
				Application.Quit();
			}
			
			if(Application.loadedLevelName == "MainRoomHD" || Application.loadedLevelName == "MainRoom"){
				
				createQuitWindow();
				show = true;
				
				return;
			}
			
		}
#endif
	}
}
