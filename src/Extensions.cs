/*
 * Extension helpers for Unity components, transforms and string collections. The component helpers
 * fetch a component or add one when it is missing, and the rest format collections as text or set
 * vectors from three floats.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Text;

public static class Extensions
{
	public static Animation SafeAnimation ( this Component c )
	{
		Animation a = c.GetComponent<Animation>();
		// Unity's bool conversion treats a missing or destroyed component as false, so in either
		// case a fresh Animation is added.
		if ( ! a )
		{
			a = c.gameObject.AddComponent<Animation>();
		}
		
		return a;
	}
	
	public static TapReceiver SafeTapReceiver ( this Component c )
	{
		TapReceiver a = c.GetComponent<TapReceiver>();
		if ( ! a )
		{
			a = c.gameObject.AddComponent<TapReceiver>();
		}
		
		return a;
	}
	
	public static void SetTapAction ( this Component c, TapAction pTapAction )
	{
		TapReceiver a = c.GetComponent<TapReceiver>();
		if ( ! a )
		{
			a = c.gameObject.AddComponent<TapReceiver>();
		}

		a.SetTapHandler(pTapAction);
	}

	/// <summary>
	/// Joins items with commas and no trailing separator: ["a","b","c"] gives "a,b,c", and an empty
	/// list gives an empty string.
	/// </summary>
	public static string ConvertToString(this List<string> lst) {
		StringBuilder sb = new StringBuilder ();
		for (int i=0; i<lst.Count; ++i) {
			if (i!=lst.Count-1)
				sb.Append(lst[i]+",");
			else
				sb.Append(lst[i]);
		}

		return sb.ToString();
	}

	/// <summary>
	/// Writes one "key = value" line per pair, each ended by a newline, in the dictionary's
	/// enumeration order.
	/// </summary>
	public static string ConvertToString(this Dictionary<string,string> dict) {
		StringBuilder sb = new StringBuilder();
		foreach( KeyValuePair<string,string> pair in dict) {
			sb.AppendLine(pair.Key+" = "+pair.Value);
		}
		return sb.ToString();
	}

	public static void setMaxSize(this SpriteBase sb, float maxSize) {
		// Fits the sprite into a maxSize square and keeps its aspect. Width 200 and height 100
		// give aspect 2, so the size becomes maxSize by maxSize/2; a tall sprite keeps maxSize as
		// its height instead.
		float aspect = sb.width/sb.height;
		if (aspect >= 1) {
			sb.SetSize(maxSize, maxSize/aspect);
		} else {
			sb.SetSize(maxSize*aspect, maxSize);
		}
	}

	/// <summary>
	/// Gives the same output as ConvertToString on a list, but builds it by concatenation and then
	/// trims the last comma; an empty list stays empty.
	/// </summary>
	public static string asString(this List<string> list) {
		string str = string.Empty;
		foreach( string val in list)
			str += val + ",";
		if (str.Length > 0) {
			str = str.Substring(0,str.Length-1);
		}
		return str;

	}

	/// <summary>
	/// A new instance of the prefab, where the prefab stands; Utility.CreateObject forwards here.
	/// </summary>
	public static GameObject CreateObject(this GameObject prefab) {
		return Object.Instantiate(prefab) as GameObject;
	}

	/// <summary>
	/// Name of the object the main camera sees at this screen point, or string.Empty when the ray
	/// hits nothing; Utility.MCObjName forwards here.
	/// </summary>
	public static string MCObjName(this Vector2 position) {
		return U.MainCameraHitName(position);
	}

	public static void setLocalPosition(this Transform t, float x, float y, float z) {
		t.localPosition = new Vector3(x,y,z);
	}
	public static void setLocalScale(this Transform t, float x, float y, float z) {
		t.localScale = new Vector3(x,y,z);
	}
}
