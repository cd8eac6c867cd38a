/*
 * Opens the main window when the player taps this castle object. Start wires the tap handler and,
 * when no window instance is set, creates one closed, using the HD prefab on HD screens. Click
 * shows that window only when the tutorial allows it and no dialog blocks the tap.
 */
using UnityEngine;

public class CastleTap : MonoBehaviour 
{
    public GameObject MainWindowPrefab;
    public GameObject instance;

    // Use this for initialization
    void Start() 
    {
		// While TreeUpdateController.updTree is set, Start never attaches Click, so this object
		// ignores taps.
		if (!TreeUpdateController.updTree) 
		{
        	GetComponent<TapReceiver>().tapAction = Click; 
        }
        if (instance == null)
        {
            if(!DeviceManager.isScreenHD())
            {
            MainWindowPrefab =(GameObject)Resources.Load("Main/mainWindow",typeof(GameObject));
            }
            else
            {
            MainWindowPrefab =(GameObject)Resources.Load("Main/mainWindowHD",typeof(GameObject));
            }
            // The window is spawned at z -26 and closed at once, so it exists hidden and later
            // taps only call ShowWindow on it.
            instance = (GameObject)Instantiate(MainWindowPrefab,new Vector3 (0f, 0f, -26f),Quaternion.identity);
            instance.GetComponent<MainWindow>().close(true);
        }
    }
	
	bool ConditionsForRoom(Vector2 pos)
	{
		return Utility.gm == GameMode.Common && Utility.MCObjName(pos) == name && !Utility.ExistActiveDialog && !Utility.ToolsDialogVisible && !Utility.ExistModalDialog && GS.Player != null;
	}

    void Click(Vector2 pos)
    {
        // Outside the tutorial any tap counts; inside it, only the two castle-click stages let the
        // window open.
        if (!TutorialController.TutorialEnabled() ||
            Singleton<TutorialController>.GetSingleton().GetStage() == TutorialStages.CLICK_ON_CASTLE_1 ||
            Singleton<TutorialController>.GetSingleton().GetStage() == TutorialStages.CLICK_ON_CASTLE_2)
        {
            if(ConditionsForRoom(pos))
            {
                 instance.GetComponent<MainWindow>().ShowWindow();
            }
        }
    }
}
