/*
 * Tap target on the map portal whose inspector-set portalState decides what a tap opens. When
 * broken it shows PortalPanel; when opened it shows the portal room entry panel. Taps are ignored
 * in the tutorial, when another object's name is hit, or while a dialog is active. Unlike the
 * crypt side, the tree update flag is checked only when enabling.
 */
using UnityEngine;

using Framework;

[AddComponentMenu("ZENLANIX/Portal/Map portal side")]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(TapReceiver))]
public class MapPortalSide : MonoBehaviour
{
    public MapPortal.PortalState portalState;
    
    /// <summary>
    /// The tap action is set only if the tree update flag is clear when the object becomes enabled.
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
            if(portalState == MapPortal.PortalState.brokened)
            {
                if(Utility.MCObjName(position) == this.name && !Utility.ExistActiveDialog)
                {
                    GameObject portalPanelPrefab = PrefabsHolder.getPortalPanelPrefab();
                    GameObject panel = (GameObject)Instantiate(portalPanelPrefab, new Vector3(0, 0, -25), Quaternion.identity);
                    panel.GetComponent<PortalPanel>().show();
                }
            }
            else if(portalState == MapPortal.PortalState.opened)
            {
                // Entering the opened portal also requires that no modal dialog is showing.
                if(Utility.MCObjName(position) == this.name && !Utility.ExistActiveDialog && !Utility.ExistModalDialog)
                {
                    // The portal room is added to the player's rooms first if missing, before its
                    // entry panel is shown.
                    if(!PlayerRoomsAPI.containRoom(Singleton<PortalRoomController>.GetSingleton().roomId))
                    {
                        PlayerRoomsAPI.addRoom(Singleton<PortalRoomController>.GetSingleton().roomId);
                    }
                    GameObject criptPanelPrefab = PrefabsHolder.getEnterPortalRoomPanel();
                    GameObject panel = (GameObject)Instantiate(criptPanelPrefab, new Vector3(0, 0, -25), Quaternion.identity);
                    panel.GetComponent<EnterPortalRoomPanel>().show(Singleton<PortalRoomController>.GetSingleton().roomId);
                }
            }
        }
    }
}
