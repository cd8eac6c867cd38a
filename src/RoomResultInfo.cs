/*
 * Plain holder for one room attempt's outcome, filled by field assignment; getResultStateLoc gives
 * the success text only for Success and the fail text for every other state.
 */
using UnityEngine;

public class RoomResultInfo
{
    public RoomResultState resultState;
    public string          roomName = string.Empty;
    public int             itemsFounded;
    public int             itemsAlways;
    public int             roomSearchTime;
    public bool            needCountRecordTime;
    public bool            isMatch3;
	public float           remainSeconds;
	
    public RoomResultInfo() 
    {
    }

    public string getResultStateLoc()
    {
       return resultState == RoomResultState.Success ? Localizator.getText("static_success") : Localizator.getText("static_fail");
    }
}
