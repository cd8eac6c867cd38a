/*
 * Passes a page's three room ids, in order, to its three room icons; the array needs at least
 * three entries.
 */
using UnityEngine;

public class RoomItemMainWindow : MonoBehaviour
{
    public RoomIcon roomIcon1,roomIcon2,roomIcon3;
    private GameObject iconInstance;

    public void Init(string[] roomId)
    {
        roomIcon1.InitRoom(roomId[0]);
        roomIcon2.InitRoom(roomId[1]);
        roomIcon3.InitRoom(roomId[2]);
    }
}
