using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

public class ActionBankButton : Singleton<ActionBankButton>
{
    public UIButton startbutton;
    public GameObject ActionWindow;

    // Use this for initialization
    void Start()
    {
        startbutton.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnStartButton));
        StartCoroutine(Check());
        StartCoroutine(CheckExp());

    }

    void OnStartButton(IUIObject btn)
    {
        // On non-HD screens the window is scaled to 0.54 to match the smaller layout.
        GameObject go = Instantiate(ActionWindow) as GameObject;
        if (!DeviceManager.isScreenHD()) {
            go.transform.localScale = new Vector3(0.54f, 0.54f, 1);
        }
        go.transform.parent = transform;
    }


    /// <summary>
    /// Removes the button for players below 20 experience.
    /// </summary>
    IEnumerator CheckExp()
    {
        yield return new WaitForSeconds(0.2f);
        if (GS.Player.GetExp() < 20)
        {
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Waits, 0.2 s at a time, until the player is loaded, then shows the button only when the
    /// action bank is enabled.
    /// </summary>
    IEnumerator Check()
    {
        while (!GS.userInitialized)
            yield return new WaitForSeconds(0.2f);
        startbutton.gameObject.SetActive(Singleton<GS>.GetSingleton().GetActionBank);
    } 
}
