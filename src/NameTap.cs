/*
 * Opens the enter-name window when this object is tapped in common game mode while a player is
 * loaded.
 */
using UnityEngine;

public class NameTap : MonoBehaviour {

    void Start()
    {
        GetComponent<TapReceiver>().tapAction = Click;
    }

    private bool ConditionsForText(Vector2 pos)
    {
        // The tap counts only when the object found at the position has this object's name.
        return Utility.gm == GameMode.Common && Utility.MCObjName(pos) == this.name && GS.Player != null;
    }
    void Click(Vector2 pos)
    {
        if (ConditionsForText(pos))
        {
            GameObject resource = (GameObject)Resources.Load("Social/EnterNameWindow", typeof(GameObject));

            GameObject obj = (GameObject)Instantiate(resource, new Vector3(0f, 0f, -55f), Quaternion.identity);
        }
    }
}
