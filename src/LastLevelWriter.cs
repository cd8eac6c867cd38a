/*
 * On Awake in any scene other than the four main-room scenes, records the trimmed id of the
 * scene's SearchRoomInfo as the last room, or an empty string when there is none.
 */
using UnityEngine;

public class LastLevelWriter : MonoBehaviour
{
    public void Awake()
    {
        if(!Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame"))
        {
            SearchRoomInfo info = GS.FindObj<SearchRoomInfo>();

            if (info)
            {
                GS.SetLastRoom(info.id.Trim());
            }
            else
            {
                GS.SetLastRoom(string.Empty);
            }
        }
    }
}
