/*
 * On enable, hooks a tap handler into this object's TapReceiver that tests tutorial state, the hit
 * object's name and the game mode.
 */
using UnityEngine;

public class LevelProgressBarHint : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<TapReceiver>().tapAction = Tap;
    }

    void Tap(Vector2 pos)
    {
        if (!TutorialController.TutorialEnabled() && Utility.MCObjName(pos) == name && Utility.gm == GameMode.Common)
        {
        }
    }
}
