using UnityEngine;
using System.Collections;
using static Framework.PlayerQuests;

/// <summary>
/// Toggles the pause window. Input is ignored while the tutorial runs.
/// </summary>
public class PauseButton : Singleton<PauseButton>
{
    UIButton btnPause;
    bool oldTimerState;
    bool oldMatch3TimerState;
    public GameObject pauseWindow;
    [HideInInspector]
    public bool paused = false;
    GameObject pauseWindowPrefab;
    bool show = false;

    Vector3 PAUSE_WINDOW_POSITION = new Vector3(0, 0, -12);

    public PauseButton()
    {
        
    }

	// Use this for initialization
	void Start ()
    {
        btnPause = GetComponent<UIButton>();
        btnPause.SetValueChangedDelegate(Pause);
    }

    static bool started = false;

    public void Pause(IUIObject obj)
    {
        if (TutorialController.TutorialEnabled())
            return;
        // The second press unpauses by tapping the existing pause window, which is set when the
        // window is shown.
        paused = !paused;
        if (paused)
        {
            StartCoroutine(ShowPauseWindow());
        }
        else
        {
            pauseWindow.GetComponent<PauseWindow>().Tap(Vector2.zero);
        }
    }
    
    IEnumerator ShowPauseWindow()
    {
        // Short delay before the window opens. In the main room the instance is kept in
        // pauseWindow but not on the stack.
        yield return new WaitForSeconds(0.2f);

        if (Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame"))
        {
            if (!pauseWindowPrefab)
            {
                if (!DeviceManager.isScreenHD())
                {
                    pauseWindowPrefab = Resources.Load("PauseWindow", typeof(GameObject)) as GameObject;
                }
                else
                {
                    pauseWindowPrefab = Resources.Load("PauseWindowHD", typeof(GameObject)) as GameObject;
                }
            }
            pauseWindow = Instantiate(pauseWindowPrefab, PAUSE_WINDOW_POSITION, Quaternion.identity) as GameObject;
        }
        else
        {
            // Outside the main room, pausing only works when a search timer exists. Otherwise the
            // flag is cleared and no window is shown.
            if (!Singleton<SearchRoomTimer>.GetSingleton(false))
            {
                paused = false;
                yield break;
            }
            if (!pauseWindowPrefab)
            {
                if (!DeviceManager.isScreenHD())
                {
                    pauseWindowPrefab = Resources.Load("PauseWindow", typeof(GameObject)) as GameObject;
                }
                else
                {
                    pauseWindowPrefab = Resources.Load("PauseWindowHD", typeof(GameObject)) as GameObject;
                }
            }
            pauseWindow = Instantiate(pauseWindowPrefab, PAUSE_WINDOW_POSITION, Quaternion.identity) as GameObject;
            U.AddToStack(pauseWindow);
        }
    }

    public void Resume()
    {
        paused = false;
    }
}
