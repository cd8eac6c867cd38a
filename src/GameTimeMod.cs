/*
 * Drives the time machine control, which switches the player between the present main room and its
 * old-game version. Start hides the control below level 3 or while a tree update runs; otherwise
 * it titles the control from the current mode. A press opens the time machine window after a
 * one-second pause. TimeMachineStart sets the new mode, shows a waiting overlay and loads the
 * matching scene two seconds later.
 */
using UnityEngine;
using System.Collections;

public class GameTimeMod : Singleton<GameTimeMod>
{
    public UIButton TimeMachineButton;
    public UIButton AnimationButton;
    public SpriteText Mode;
    // Use this for initialization
    void Start()
    {
        TimeMachineButton.SetValueChangedDelegate(TimeButton);
        // Disabling the whole object hides the button and the title together. A missing player is
        // treated the same as a low level.
        if (GS.Player == null || GS.Player.GetLevel() < 3 || TreeUpdateController.updTree)
        {
            this.gameObject.SetActiveRecursively(false);
        }
        else
        {
            this.gameObject.SetActiveRecursively(true);
            if (TimeMachineController.GetSingleton().timeMachineModState == TimeMachineMod.OldGame)
            {
                Mode.Text = Localizator.getText("TimeMachineTitlePast");
            }
            else
            {
                Mode.Text = Localizator.getText("TimeMachineTitleReal");
            }
        }


    }
    void TimeButton(IUIObject btn)
    {
        AnimationButton.SetState(2);
        StartCoroutine(cor_pauseForAnimation());
    }

    IEnumerator cor_pauseForAnimation()
    {
        yield return new WaitForSeconds(1);
        openWindow();

    }
    private void openWindow()
    {
        Utility.SetActiveDialog();
        GameObject window = (GameObject)Resources.Load("TimeMachineRichardWindow", typeof(GameObject));
        if (!DeviceManager.isScreenHD())
        {
            // The scale is written to the loaded prefab before it is instantiated, so the clone at
            // z -50 starts at half size on non-HD screens.
            window.transform.localScale = Vector3.one / 2f;
        }
        else
        {
            window.transform.localScale = Vector3.one;
        }
        GameObject window1 = (GameObject)Instantiate(window, new Vector3(0, 0, -50), Quaternion.identity);
        window1.GetComponent<UIPanel>().StartTransition("Bring In Forward");
    }

    public void TimeMachineStart()
    {
        // The target scene uses the HD or non-HD variant chosen by the device, not by the current
        // scene name. For example, MainRoomHD_OldGame on an HD screen loads MainRoomHD with mode
        // NewGame. From any other scene nothing happens.
        if (((Application.loadedLevelName == "MainRoomHD_OldGame") || (Application.loadedLevelName == "MainRoom_OldGame")))
        {
            if (!DeviceManager.isScreenHD())
            {
                StartCoroutine(RoomModReset("MainRoom", false));

            }
            else
            {
                StartCoroutine(RoomModReset("MainRoomHD", false));

            }
        }
        // The level loads only after the coroutine's wait, so the scene name is still unchanged
        // here. An old-game name cannot also match this test.
        if (((Application.loadedLevelName == "MainRoom") || (Application.loadedLevelName == "MainRoomHD")))
        {
            if (!DeviceManager.isScreenHD())
            {
                StartCoroutine(RoomModReset("MainRoom_OldGame", true));

            }
            else
            {
                StartCoroutine(RoomModReset("MainRoomHD_OldGame", true));
            }
        }
    }
    private IEnumerator RoomModReset(string levelName, bool oldMod)
    {
        CreateTexture(true);
        if (oldMod)
        {
            // The mode is stored before the level loads so that Start in the next scene reads it
            // for the title.
            TimeMachineController.GetSingleton().timeMachineModState = TimeMachineMod.OldGame;
        }
        else
        {
            TimeMachineController.GetSingleton().timeMachineModState = TimeMachineMod.NewGame;
        }
        yield return new WaitForSeconds(2f);
        Application.LoadLevel(levelName);
    }

    private void CreateTexture(bool pCreateClockSprite)
    {

        GameObject WhiteTexture = Resources.Load("WaitTexture", typeof(GameObject)) as GameObject;
        if (WhiteTexture)
        {
            GameObject WhiteTextureObject;
            // The overlay sits at z -495 and is doubled on HD screens after the clock is attached,
            // so the clock scales with it.
            WhiteTextureObject = Instantiate(WhiteTexture, new Vector3(0f, 0f, -495f), Quaternion.identity) as GameObject;
            if (pCreateClockSprite) CreateClockSprite(WhiteTextureObject.transform);
            if (DeviceManager.isScreenHD())
            {
                WhiteTextureObject.transform.localScale = (Vector3.one * 2f);
            }
        }
    }

    private void CreateClockSprite(Transform parent)
    {
        GameObject prefabClock = Resources.Load("ClockSprite", typeof(GameObject)) as GameObject;
        if (prefabClock)
        {
            GameObject ClockSprite;
            ClockSprite = Instantiate(prefabClock) as GameObject;
            ClockSprite.transform.parent = parent;
            ClockSprite.transform.localPosition = new Vector3(0f, 0f, -0.2f);
        }
    }
}
