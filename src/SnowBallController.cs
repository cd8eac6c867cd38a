/*
 * Opens the snowball room entry panel when this object is tapped, adding the room to the player's
 * rooms first if absent.
 */
using UnityEngine;

public class SnowballController : MonoBehaviour 
{
    public string roomId = "r19";
    private void OnEnable()
    {
        // The tap handler is only registered while TreeUpdateController.updTree is false.
        if(!TreeUpdateController.updTree)
            this.SafeTapReceiver().SetTapAction(onTouch);
    }

    private void onTouch(Vector2 position)
    {
        // Taps do nothing while the tutorial runs, when they hit another object, or while any
        // dialog is open.
        if(!TutorialController.TutorialEnabled())
        {
            if(Utility.MCObjName(position) == name)
            {
                if(!(Utility.ExistActiveDialog || Utility.ExistModalDialog))
                {
                    if(!PlayerRoomsAPI.containRoom(roomId))
                    {
                        PlayerRoomsAPI.addRoom(roomId);
                    }
                    
                    GameObject spoveshatelObj = Resources.Load("EnterSnowballPanelHD", typeof(GameObject)) as GameObject;
                    GameObject spoveshatel = Instantiate(spoveshatelObj, new Vector3(0, 0, -25), Quaternion.identity) as GameObject;
                    // Non-HD screens get the panel at half scale.
                    if (!DeviceManager.isScreenHD())
                        spoveshatel.transform.localScale = Vector3.one * 0.5f;
                    else
                        spoveshatel.transform.localScale = Vector3.one;
                    
                    spoveshatel.GetComponent<EnterSnowboll>().show(roomId);
                }
            }
        }
    }
}
