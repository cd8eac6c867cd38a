/*
 * Tap target on the map crypt whose inspector-set criptState picks the dialog to open. When broken
 * it shows CriptPanel to gather items; when opened it shows the crypt entry panel for CriptEnter's
 * room. Taps are ignored in the tutorial, while the tree update flag is set, when the tapped
 * object's name differs from this one, or while a dialog is active.
 */
using UnityEngine;

[AddComponentMenu("ZENLANIX/Cript/Map cript side")]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(TapReceiver))]
public class MapCriptSide : MonoBehaviour
{
    public MapCript.CriptState criptState;
    
    /// <summary>
    /// The tap action is registered only if the tree update flag is clear at the moment this object
    /// becomes enabled.
    /// </summary>
    void OnEnable()
    {
        if(!TreeUpdateController.updTree)
        this.SafeTapReceiver().SetTapAction(onTouch);
    }
    
    private void onTouch(Vector2 position)
    {
        if(!TutorialController.TutorialEnabled())
        {
            if(criptState == MapCript.CriptState.brokened)
            {
                if(!TreeUpdateController.updTree && (Utility.MCObjName(position) == this.name && !Utility.ExistActiveDialog))
                {
                    GameObject cirptPanelPrefab = PrefabsHolder.getCriptPanelPrefab();
                    GameObject panel = (GameObject)Instantiate(cirptPanelPrefab, new Vector3(0, 0, -25), Quaternion.identity);
                    panel.GetComponent<CriptPanel>().show();
                }
            }
            else if(criptState == MapCript.CriptState.opened)
            {
                // The opened case also requires that no modal dialog is showing.
                if(!TreeUpdateController.updTree && Utility.MCObjName(position) == this.name && !Utility.ExistActiveDialog && !Utility.ExistModalDialog)
                {
                    // Adds the crypt room to the player's rooms if it is absent, so the entry
                    // panel can read its room data.
                    if(!PlayerRoomsAPI.containRoom(Singleton<CriptEnter>.GetSingleton().roomId))
                    {
                        PlayerRoomsAPI.addRoom(Singleton<CriptEnter>.GetSingleton().roomId);
                    }
                    GameObject criptPanelPrefab = PrefabsHolder.getEnterCriptPanel();
                    GameObject panel = (GameObject)Instantiate(criptPanelPrefab, new Vector3(0, 0, -25), Quaternion.identity);
                    panel.GetComponent<EnterCriptPanel>().show(Singleton<CriptEnter>.GetSingleton().roomId);
                }
            }
        }
    }
}
