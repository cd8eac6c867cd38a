/*
 * Exposes fixed build settings through static getters, plus one session flag. The current_* values
 * come only from their initializers, and no method here changes them.
 */
using UnityEngine;
public class DeviceManager : MonoBehaviour {

	private static string current_platform = "ANDROID_TABLET";
	private static string current_screen = "TABLET";
	private static string current_paid_type="PAID";
	private static string current_game_id ="CastleSecrets";
	private static string current_store="GOOGLE";
	private static string current_version="1.0.0";
	
	public const string IPHONE="1";
	public const string IPAD="2";
	public const string ANDROID_TABLET="ANDROID_TABLET";
	public const string ANDROID_PHONE="ANDROID_PHONE";
	public const string WP8="WP8";
	
	public const string HD_TYPE="TABLET";
	public const string NORMAL_TYPE="PHONE";
	public const string TOPDESK_TYPE="WINDOWS";
	
	public const string APP_FREE = "FREE";
	public const string APP_PAID = "PAID";
	
	public const string GOOGLE_PLAY = "GOOGLE";
	public const string AMAZON="AMAZON";
	public const string NOOK="NOOK";
	public const string APP_STORE="APPLE";
	public const string WP8_STORE="WIN8_WELVEVEL";
	
	public const string CASTLE_ID="CastleSecrets";
	public const string GP_VERSION="1.0.0";
	public const string AMAZON_VERSION="1.0.0";
	public const string NOOK_VERSION="1.0.0";
	public const string WP8_VERSION="1.0.0";

	public static string getCurrentPlatform()
	{
		return current_platform;
	}
	
	public static string getCurrentScreen()
	{
		return current_screen;
	}
	
	public static string getCurrentPaidType()
	{
		return current_paid_type;
	}
	
	public static string getCurrentGameId()
	{
		return current_game_id;
	}
	
	public static string getCurrentStore()
	{
		return current_store;
	}
	
	public static string getCurrentVersion()
	{
		return current_version;
	}

	public static bool isScreenHD()
	{
		// TABLET and WINDOWS both count as HD, so with current_screen set to TABLET this returns
		// true.
		return current_screen==HD_TYPE || current_screen==TOPDESK_TYPE;
	}

	public static bool isPrem()
	{
		// True only for PAID, which is the initial value of current_paid_type.
		return current_paid_type==APP_PAID;
	}

	/// <summary>
	/// One-way flag: setDownloaderNext sets it, and no method here clears it.
	/// </summary>
	private static bool downloaderNext=false;	

	public static void setDownloaderNext()
	{
		downloaderNext = true;
	}
	
	public static bool isDownloaderNext()
	{
		return downloaderNext;
	}
}
