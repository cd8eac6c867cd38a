/*
 * Runs when a scene starts. After a room visit (GS.wasLastRoom) it opens the room results panel
 * and marks a dialog active. On any of the four main room scenes it then re-applies the lock state
 * of every LockRoom and tells RoomsController the game has started.
 */
using UnityEngine;

/// <summary>
/// проверяет наличие объекта созданного игроком после комнаты.
/// создает его при первом входе в игру.
/// </summary>
public class RoomResultVerifier : MonoBehaviour
{
    public void Start()
    {
        if(GS.wasLastRoom)
        {
            GameObject prefab = PrefabsHolder.GetResultRoomWindowPrefab();
            GameObject roomResultsWindowInstance = (GameObject)Object.Instantiate(prefab);
            roomResultsWindowInstance.GetComponent<RoomResultsPanel>().Setup();
            roomResultsWindowInstance.GetComponent<UIPanel>().StartTransition("Bring In Forward");

            Utility.SetActiveDialog();
            if(Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame","MainRoom_OldGame"))
            {
                LockRoom[] lockRooms = GS.FindObjs<LockRoom>();
                // Index i follows the order GS.FindObjs returns, so RoomCheck pairs r(i+1) with
                // r(i+10) by position, not by this room's id; RoomCheck returns true on each path,
                // so containRoom alone decides between unlock and lock.
                for(int i=0;i<lockRooms.Length;i++)
                {
                    //Перепроверка
                    if (Singleton<OldNewRoomCheck>.GetSingleton().RoomCheck(i) && PlayerRoomsAPI.containRoom(lockRooms[i].id))
                        lockRooms[i].Unlock();
                    else lockRooms[i].Lock();
                }
                RoomsController.Instance.GameStarted();
            }
        }
        else if(Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame"))
        {
            LockRoom[] lockRooms = GS.FindObjs<LockRoom>();
            for (int i = 0; i < lockRooms.Length; i++)
            {
                //Перепроверка
                if (Singleton<OldNewRoomCheck>.GetSingleton().RoomCheck(i) && PlayerRoomsAPI.containRoom(lockRooms[i].id))
                    lockRooms[i].Unlock();
                else lockRooms[i].Lock();
            }

            // At the first start the player is not in yet on MainRoom and MainRoomHD; GS then calls
            // GameStarted itself.
            if (GS.userInitialized || (Application.loadedLevelName != "MainRoomHD" && Application.loadedLevelName != "MainRoom"))
            {
                RoomsController.Instance.GameStarted();
            }
        }
    }
 
}
