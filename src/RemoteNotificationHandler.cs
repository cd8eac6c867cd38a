using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

[AddComponentMenu("FC/Controllers/RemoteNotificationHandler")]
public class RemoteNotificationHandler : Singleton<RemoteNotificationHandler>
{
    static bool tokenSent = false;
    static bool mStarted = false;

    private string hexToken;
    public string getHexToken()
    {
        return hexToken;
    }

    private bool mEnergyNotificationsEnabled = true;
    private bool mLeaveNotificationsEnabled = true;

    public bool GetEnergyNotificationsEnabled()
    {
        return mEnergyNotificationsEnabled;
    }

    public void SetEnergyNotificationsEnabled(bool b)
    {
        mEnergyNotificationsEnabled = b;
        SaveNotesData();
    }

    public bool GetLeaveNotificationsEnabled()
    {
        return mLeaveNotificationsEnabled;
    }

    public void SetLeaveNotificationsEnabled(bool b)
    {
        mLeaveNotificationsEnabled = b;
        SaveNotesData();
    }

    void Start()
    {

#if UNITY_IPHONE && !UNITY_EDITOR
		NotificationServices.RegisterForNotifications(
			NotificationType.Alert |
			NotificationType.Badge |
			NotificationType.Sound,
			true);
#endif



        if (!mStarted)
        {
            mStarted = true;
            DontDestroyOnLoad(gameObject);
            StartCoroutine(corReadNotesEnabled());
            return;
        }

        Destroy(gameObject);
    }

    void Update()
    {
        if (!tokenSent)
        {
            byte[] token = null;

#if UNITY_IPHONE && !UNITY_EDITOR
			token=NotificationServices.deviceToken;
#endif

            if (token != null)
            {
                hexToken = "%" + BitConverter.ToString(token).Replace('-', '%');
                hexToken = hexToken.Replace("%", string.Empty);
                tokenSent = true;
            }
        }
    }

    public void SaveNotesData()
    {
        StartCoroutine(corSaveNotesData());
    }

    IEnumerator corSaveNotesData()
    {
        if (tokenSent && GS.Player != null)
        {
            if (GS.GetSingleton() != null && GS.GetSingleton().PlayerStarted())
            {
                string id = GS.UDID;
                string token = hexToken;
                int energy_notes_enabled = Utility.BoolToInt(mEnergyNotificationsEnabled);
                int leave_notes_enabled = Utility.BoolToInt(mLeaveNotificationsEnabled);
                int energyDiff = GS.Player.GetMaxEnergy() - GS.Player.GetEnergy();

                if (energyDiff < 0)
                {
                    energyDiff = 0;
                }

                int energy_full_time = energyDiff * 180;

                WWWForm form = new WWWForm();
                form.AddField("id", id);
                form.AddField("token", token);
                form.AddField("energy_full_time", energy_full_time);
                form.AddField("energy_notes_enabled", energy_notes_enabled);
                form.AddField("leave_notes_enabled", leave_notes_enabled);
                form.AddField("action", "write_data"); //< "read_data", "write_data"
                WWW www = new WWW(UrlPath.get_update_push_notes_path(), form);
                yield return www;
            }
        }
    }

    IEnumerator corReadNotesEnabled()
    {
        WWWForm form = new WWWForm();
        form.AddField("action", "read_data");
        form.AddField("id", GS.UDID);
        WWW www = new WWW(UrlPath.get_update_push_notes_path(), form);
        yield return www;

        if (www.error == null)
        {
            parseData(www.text);
        }
    }

    /// <summary>
    /// Reads the player's push_note from the reply; a player the server has no note for gets both off.
    /// </summary>
    void parseData(string xmlText)
    {
        mEnergyNotificationsEnabled = false;
        mLeaveNotificationsEnabled = false;
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(xmlText);
        XmlNode note = xml.SelectSingleNode("push_notes/push_note");
        if (note != null)
        {
            mEnergyNotificationsEnabled = note.Attributes["energy_notes_enabled"].Value == "1";
            mLeaveNotificationsEnabled = note.Attributes["leave_notes_enabled"].Value == "1";
        }
    }
}
