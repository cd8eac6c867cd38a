/*
 * Opens the help panel from helpButton when no dialog or tutorial is active, marking a dialog as
 * active before instantiating the prefab and playing its bring-in transition.
 */
using UnityEngine;

public class HelpController : MonoBehaviour
{
	public UIButton helpButton;
	
	GameObject HelpPrefab = null;
	
	// Use this for initialization
	void Start ()
	{
		helpButton.SetValueChangedDelegate(OnHelpButton);
		
		LoadHelpPrefab();
	}
	
	void OnHelpButton(IUIObject btn)
	{
		if(!Utility.ExistActiveDialog && !Utility.ExistModalDialog && !TutorialController.TutorialEnabled())
		{
			// Reloading here covers a failed load at Start, since LoadHelpPrefab returns early
			// once the prefab is cached.
			LoadHelpPrefab();
		
			ShowHelp();
		}
	}
	
	void LoadHelpPrefab()
	{
		// The prefab is loaded once and cached; the HD variant is picked on HD screens.
		if(!HelpPrefab)
		{
			if(!DeviceManager.isScreenHD())
			{
				HelpPrefab = (GameObject)Resources.Load("Help/HelpPrefab", typeof(GameObject));
			}
			else
			{
				HelpPrefab = (GameObject)Resources.Load("Help/HelpPrefab_HD", typeof(GameObject));
			}
		}
	}
		
	void ShowHelp()
	{
		Utility.SetActiveDialog();
		
		GameObject helpPanel = Instantiate(HelpPrefab, new Vector3(0.0f, 0.0f, -30.0f), Quaternion.identity) as GameObject;
        UIPanel panel = helpPanel.GetComponent(typeof(UIPanel)) as UIPanel;
        panel.StartTransition("Bring In Forward");
	}
}
