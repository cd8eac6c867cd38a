/*
 * Holds one room's id, experience, level and three stored times, with a localized name for the
 * level.
 */
using System;
using UnityEngine;


public class RoomInfo 
{
	private string _roomId;
	private int _minNightTime;
	private int _minDayTime;
	private int _minFigureTime;
	private RoomLevel _roomLevel; 
	private int _roomExp;
	
	public RoomInfo(string roomId)
	{
		_roomId = roomId;
		_roomExp = 0;
		_roomLevel = RoomLevel.Beginner; 
		// Int32.MaxValue marks a time with no value yet; the getters turn any value of 0 or below
		// into it as well.
		_minDayTime = _minNightTime = _minFigureTime = Int32.MaxValue;
	}

	public RoomInfo(string room_id, int exp, RoomLevel level, int day_time, int night_time, int shadow_time)
	{
		// Values are stored as given; a non-positive time is replaced only when its getter is
		// read.
		_roomId = room_id;
		_roomExp = exp;
		_roomLevel = level;
		_minDayTime = day_time;
		_minNightTime = night_time;
		_minFigureTime = shadow_time;
	}


   
    public void setRoomId(string id)
    {
        _roomId = id;
    }

	public string getRoomId()
    {
        return _roomId;
    }

	public void setMinNightTime(int t)
    {
        _minNightTime = t;
    }

	/// <summary>
	/// The getter writes MaxValue back into the field, so setMinNightTime(0) followed by
	/// getMinNightTime() returns 2147483647, and a later ToString shows that value too.
	/// </summary>
	public int getMinNightTime()
    {
        if (_minNightTime <= 0)
		{
			_minNightTime = System.Int32.MaxValue;
		}
		
		return _minNightTime;
    }

	
	public void setMinDayTime(int t)
    {
        _minDayTime = t;
    }

	public int getMinDayTime()
    {
        if (_minDayTime <= 0)
		{
			_minDayTime = System.Int32.MaxValue;
		}
		
		return _minDayTime;
    }

	
	public void setMinShadowTime(int t)
    {
        // Shadow time is stored in _minFigureTime; the two names refer to one field.
        _minFigureTime = t;
    }

	public int getMinShadowTime()
    {
        if (_minFigureTime <= 0)
		{
			_minFigureTime = System.Int32.MaxValue;
		}
		
		return _minFigureTime;
    }
	
	
	public RoomLevel getRoomLevel()
    {
        return _roomLevel;
    }

	public void setRoomLevel(RoomLevel lvl)
    {
		_roomLevel = lvl;
		
	}
	
	public string getRoomLevelLoc()
	{
		// Maps each level to its localization key; any other value falls back to the beginner
		// text.
		switch(_roomLevel)
		{
			case RoomLevel.Beginner:
				return Localizator.getText("rl_beginner");
			case RoomLevel.Advanced:
				return Localizator.getText("rl_advanced");
			case RoomLevel.Detective:
				return Localizator.getText("rl_detective");
			case RoomLevel.Explorer:
				return Localizator.getText("rl_explorer");
			case RoomLevel.Hunter:
				return Localizator.getText("rl_hunter");
			default:
				return Localizator.getText("rl_beginner");
		}
	}

	public int getRoomExp()
    {
        return _roomExp;
    }

	public void setRoomExp(int exp) 
	{
		_roomExp = exp;
	}
	
	
	/// <summary>
	/// Prints the raw fields, so a time not yet read through its getter may still show 0 or a
	/// negative number.
	/// </summary>
	public override string ToString ()
	{
		return string.Format("[RoomsInfo] id={0}, exp={1}, level={2}, min day time = {3}, min night time = {4}, min shadow time = {5}", 
		                     _roomId, 
		                     _roomExp, 
		                     _roomLevel, 
		                     _minDayTime, 
		                     _minNightTime, 
		                     _minFigureTime);
	}
}
