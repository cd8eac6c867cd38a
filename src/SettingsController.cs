/*
 * Opens the settings window when its button is pressed and no active or modal dialog exists. The
 * window prefab comes from PrefabsHolder and is cached; each press fetches it again only if the
 * cache is still empty.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour {
	public UIButton		settingsButton;
	
	GameObject settingsPanelPrefab;

	void Start () {
		this.settingsButton.SetValueChangedDelegate(OnSettingsButton);
		
		this.LoadSettingsPanelPrefab();
	}
	
	void OnSettingsButton(IUIObject btn)
	{
		
        if (!Utility.ExistActiveDialog && !Utility.ExistModalDialog)
		{
			this.LoadSettingsPanelPrefab();
			this.ShowSettingsPanel();
		}
	
	}
	
	void LoadSettingsPanelPrefab()
	{
		if (!this.settingsPanelPrefab)
		{
			this.settingsPanelPrefab = PrefabsHolder.GetSettingsWindowPrefab();
		}
	}
	
	/// <summary>
	/// Marks a dialog as active, creates the window far from the view, sets it up, then starts its
	/// "Bring In Forward" transition.
	/// </summary>
	void ShowSettingsPanel()
	{
        Utility.SetActiveDialog();

        GameObject settingsWindowInst = (GameObject)Instantiate(
                        this.settingsPanelPrefab,
                        new Vector3(10000.0f, 10000.0f, 100.0f),
                        Quaternion.identity
		                      );

        settingsWindowInst.GetComponent<SettingsWindow>().SetupSettingsPanel();

        settingsWindowInst.GetComponent<UIPanel>().StartTransition("Bring In Forward");
	}	
}
