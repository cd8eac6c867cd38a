/*
 * Provides a debug panel for push notifications, drawn as buttons with Unity's immediate-mode GUI.
 * Two buttons start WWW coroutines: one fetches a test page and prints each line, and the other
 * posts the stored key with this device's hex token from RemoteNotificationHandler. The other two
 * print a fresh GUID and ask RemoteNotificationHandler to save its notes data.
 */
using System;
using UnityEngine;
using System.Collections;
/// <summary>
/// Скрипт для отладки PushNotification
/// </summary>
[AddComponentMenu("FC/Test/PN_test")]
public class PN_test : MonoBehaviour
{
    private string url = "http://push.example/mc/push_notes/pntest.php";
    private string notes_daemon = "http://push.example/mc/push_notes/notes_daemon.php";
    private string key = "YOUR_PUSH_NOTES_KEY";
	
	void Start ()
    {
	}
	
	void Update () 
    {
	}

    void OnGUI()
    {
        if (GUI.Button(getButtonRect(0, 0), "Request pntest.php"))
        {
            StartCoroutine(c_request1());
        }

        if (GUI.Button(getButtonRect(1, 0), "Get key"))
        {
            print(Guid.NewGuid().ToString());
        }

        if (GUI.Button(getButtonRect(2, 0), "Send to this device"))
        {
            StartCoroutine(c_request2());
        }
        
        if (GUI.Button(getButtonRect(3, 0), "Save notes data"))
        {
            Singleton<RemoteNotificationHandler>.GetSingleton().SaveNotesData();
        }
    }

    /// <summary>
    /// Buttons are 150x50 on a 160 by 60 grid offset by 10, so row 2, column 0 lands at (10, 130).
    /// </summary>
    private Rect getButtonRect(int buttonRow, int buttonColumn)
    {
        return new Rect(10 + buttonColumn * 160, 10 + buttonRow * 60, 150, 50);
    }

    private IEnumerator c_request1()
    {
        WWW www = new WWW(url);
        yield return www;

        // An error is printed, but the body is still split and printed afterward.
        if (www.error != null)
        {
            print("error: " + www.error);
        }

        // Splits on newline and drops empty entries, so "a\n\nb\n" prints a and b.
        string[] results = www.text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        foreach(string s in results)
        {
            print (s);
        }
    }

    private IEnumerator c_request2()
    {
        WWWForm form = new WWWForm();
        
        form.AddField("key", key);
        form.AddField("token", Singleton<RemoteNotificationHandler>.GetSingleton().getHexToken());

        WWW www = new WWW(notes_daemon, form);
        yield return www;
    }
}
