// The project's FCBinding, which no file held: the game's own iOS plugin (device
// type, rating, alerts), called in the form of SKBinding only where it exists.
using UnityEngine;
using System.Runtime.InteropServices;

public class FCBinding
{
	// 1 for iPhone, 2 for iPad (MainRoomLoader.IPHONE, IPAD)
	[DllImport("__Internal", EntryPoint = "_getDeviceType")]
	private static extern int _getDeviceType();

	// opens the app's page for a review
	[DllImport("__Internal", EntryPoint = "_rateApp")]
	private static extern void _rateApp();

	// tells a newer version is out; its button leads to GameVersionController.OpenUpdateLink
	[DllImport("__Internal", EntryPoint = "_showUpdateAlert")]
	private static extern void _showUpdateAlert();

	// thanks for the review
	[DllImport("__Internal", EntryPoint = "_showThankAlert")]
	private static extern void _showThankAlert();

	/// <summary>
	/// 0 off iOS, where no device type is known.
	/// </summary>
	public static int GetDeviceType()
	{
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			return _getDeviceType();
		}
		return 0;
	}

	public static void RateApp()
	{
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			_rateApp();
		}
	}

	public static void ShowUpdateAlert()
	{
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			_showUpdateAlert();
		}
	}

	public static void showThankAlert()
	{
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			_showThankAlert();
		}
	}
}
