/*
 * Keeps paired player rooms consistent: index i pairs room r(i+1) with room r(i+10), for example i
 * = 2 pairs r3 with r12. When the player owns only one of the pair, the other is added, recorded
 * as last unlocked, saved locally, and every room's state is refreshed. Each path returns true.
 */
using UnityEngine;

public class OldNewRoomCheck : Singleton<OldNewRoomCheck>
{
    public bool RoomCheck(int i)
    {
        if (PlayerRoomsAPI.containRoom("r"+(i+1).ToString()))
        {
            if(! PlayerRoomsAPI.containRoom("r" + (i + 10).ToString()))
            {
                GameState.setLastUnlockedRoomId("r" + (i + 10).ToString());
                PlayerRoomsAPI.addRoom("r" + (i + 10).ToString());
                GameState.setLastUnlockedRoomId("r" + (i + 10).ToString());
                LocalSaver.save();
                RoomsController.Instance.UpdateRoomsStates();
                return true;
            }
        }

        if(!PlayerRoomsAPI.containRoom("r" + (i + 1).ToString()))
        {
            if (PlayerRoomsAPI.containRoom("r" + (i + 10).ToString()))
            {
                GameState.setLastUnlockedRoomId("r" + (i + 1).ToString());
                PlayerRoomsAPI.addRoom("r" + (i + 1).ToString());
                GameState.setLastUnlockedRoomId("r" + (i + 1).ToString());
                LocalSaver.save();
                RoomsController.Instance.UpdateRoomsStates();
                return true;
            }
        }
        return true;
    }
}
