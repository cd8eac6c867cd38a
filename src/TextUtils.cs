/*
 * Static text helpers: placeholder replacement, a room-name lookup known only for r8, and
 * localized names for room time modes.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;

public class TextUtils 
{
	public static string getRoomNameforRoomId(string roomId)
	{
		if(roomId == "r8")
			return Localizator.getText("static_sorceress_room");
		
		return string.Empty;
	}

	public static string replaceVars(string source, Dictionary<string, string> dict)
	{
		// Keys are replaced one after another, so text brought in by one value can still be
		// matched by a later key.
		foreach (KeyValuePair<string, string> vVariable in dict)
		{
			source = source.Replace(vVariable.Key, vVariable.Value);
		}
		return source;
	}

	public static string replaceVars(string source, string keyVar, string val)
	{
		return source.Replace(keyVar, val);
	}

	public static string getTimeModeStringLoc(RoomModeState mode){

		if(mode == RoomModeState.DayText) return Localizator.getText("static_text");
		if(mode == RoomModeState.DayFigure) return Localizator.getText("static_shadow");
		if(mode == RoomModeState.NightText) return Localizator.getText("static_night");

		// Any other mode falls back to static_text.
		return Localizator.getText("static_text");
	}
}
