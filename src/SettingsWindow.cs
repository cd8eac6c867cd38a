/*
 * Settings panel that shows sound, music and two notification options as toggle buttons and writes
 * changes back. SetupSettingsPanel clears the delegates, sets each toggle from the current state,
 * then reattaches the handlers, so any change notification raised while the states are set reaches
 * no handler. Each handler treats the state name "Pressed" as enabled and any other state as
 * disabled. Closing clears the active dialog and destroys the panel after its dismiss transition.
 */
using UnityEngine;

public class SettingsWindow : MonoBehaviour 
{
	public UIStateToggleBtn soundToggle;
    public UIStateToggleBtn musicToggle;
    public UIStateToggleBtn energyNotesToggle;
    public UIStateToggleBtn leaveNotesToggle;
    public SpriteText Version;
    
    public UIButton closeButton;
    
    void Start () 
    {
    	// The label is written only when it is assigned.
    	if( Version != null )
    	{
			Version.text = "Version 2.1.7";
		}
    }
    
    public void SetupSettingsPanel()
    {
        soundToggle.SetValueChangedDelegate(null);
        musicToggle.SetValueChangedDelegate(null);
        energyNotesToggle.SetValueChangedDelegate(null);
        leaveNotesToggle.SetValueChangedDelegate(null);
        
        if (SoundController.soundEnabled)
            soundToggle.SetToggleState("Pressed");
        else
            soundToggle.SetToggleState("Released");

        if (MusicController.musicEnabled)
            musicToggle.SetToggleState("Pressed");
        else
            musicToggle.SetToggleState("Released");

        // With no notification handler, both notification toggles keep whatever state they already
        // had.
        if (Singleton<RemoteNotificationHandler>.GetSingleton() != null)
        {
            if (Singleton<RemoteNotificationHandler>.GetSingleton().GetEnergyNotificationsEnabled())
                energyNotesToggle.SetToggleState("Pressed");
            else
                energyNotesToggle.SetToggleState("Released");

            if (Singleton<RemoteNotificationHandler>.GetSingleton().GetLeaveNotificationsEnabled())
                leaveNotesToggle.SetToggleState("Pressed");
            else
                leaveNotesToggle.SetToggleState("Released");
        }

        soundToggle.SetValueChangedDelegate(OnSoundToggle);
        musicToggle.SetValueChangedDelegate(OnMusicToggle);
        energyNotesToggle.SetValueChangedDelegate(OnEnergyToggle);
        leaveNotesToggle.SetValueChangedDelegate(OnLeaveToggle);
        closeButton.SetValueChangedDelegate(OnCloseButton);
    }

    private void OnEnergyToggle(IUIObject toggle)
    {
        // With no handler present, neither branch stores anything.
        if (energyNotesToggle.StateName == "Pressed")
        {
            if (Singleton<RemoteNotificationHandler>.GetSingleton() != null)
                Singleton<RemoteNotificationHandler>.GetSingleton().SetEnergyNotificationsEnabled(true);
        }
        else
        {
            if (Singleton<RemoteNotificationHandler>.GetSingleton() != null)
                Singleton<RemoteNotificationHandler>.GetSingleton().SetEnergyNotificationsEnabled(false);
        }
    }

    private void OnLeaveToggle(IUIObject toggle)
    {
        if (leaveNotesToggle.StateName == "Pressed")
        {
            if (Singleton<RemoteNotificationHandler>.GetSingleton() != null)
                Singleton<RemoteNotificationHandler>.GetSingleton().SetLeaveNotificationsEnabled(true);
        }
        else
        {
            if (Singleton<RemoteNotificationHandler>.GetSingleton() != null)
                Singleton<RemoteNotificationHandler>.GetSingleton().SetLeaveNotificationsEnabled(false);
        }
    }

    /// <summary>
    /// Sound only sets the flag, while the music handler below also calls UpdateMusic to apply the
    /// change at once.
    /// </summary>
    private void OnSoundToggle(IUIObject toggle)
    {
        if (soundToggle.StateName == "Pressed")
            SoundController.soundEnabled = true;
        else
            SoundController.soundEnabled = false;
    }

    private void OnMusicToggle(IUIObject toggle)
    {
        if (musicToggle.StateName == "Pressed")
            MusicController.musicEnabled = true;
        else
            MusicController.musicEnabled = false;

        MusicController.Instance.UpdateMusic();
    }
    
    private void OnCloseButton(IUIObject btn)
    {
        // Destruction waits for the dismiss transition to finish.
        Utility.DisableActiveDialog();

        UIPanel thisPanel = GetComponent<UIPanel>();
        thisPanel.AddTempTransitionDelegate(
                                            (UIPanelBase p, EZTransition t) =>
                                            {
                                                Destroy(gameObject);
                                            });
        thisPanel.StartTransition("Dismiss Forward");
    }
}
