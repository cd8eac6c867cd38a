/*
 * Static wrappers around native functions for store setup, product requests, purchases and alerts.
 * Each public method calls its native entry only on the iPhone player, so on any other platform it
 * does nothing.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class SKBinding
{
	
    /// <summary>
    /// "__Internal" binds to functions linked into the app binary itself rather than to a separate
    /// library.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "_skInit")]
    private static extern void _skInit();

    // ask ios for product list
    [DllImport("__Internal", EntryPoint = "_skRequestProducts")]
    private static extern void _skRequestProducts();
	
	// purchase call.
    [DllImport("__Internal", EntryPoint = "_skPurchase")]
    private static extern void _skPurchase(string pid);

	// ios alert message
    [DllImport("__Internal", EntryPoint = "_showAlert")]
    private static extern void _showAlert(string msg);

    [DllImport("__Internal", EntryPoint = "_showAlertWithTitle")]
    private static extern void _showAlertWithTitle(string title, string msg);

    public static void StoreInit()
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            _skInit();
        }
    }

    public static void RequestProducts()
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            _skRequestProducts();
        }
    }

    /// <summary>
    /// The product id goes straight to the native call. No result is returned here.
    /// </summary>
    public static void Purchase(string pid)
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            _skPurchase(pid);
        }
    }

    public static void ShowAlert(string msg)
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            _showAlert(msg);
        }
    }

    /// <summary>
    /// Same platform check as the one-argument overload, but with a title.
    /// </summary>
    public static void ShowAlert(string title, string msg)
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            _showAlertWithTitle(title, msg);
        }
    }
}
