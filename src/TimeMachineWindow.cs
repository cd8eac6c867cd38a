/*
 * Confirmation dialog for the time machine: Start picks the texts by scene, and each button closes
 * the dialog, OK after starting the time machine and close after resetting the time machine
 * button.
 */
using UnityEngine;

public class TimeMachineWindow : MonoBehaviour {
	public UIButton closeButton;
	public UIButton okButton;
    public SpriteText titleText;
	public SpriteText windowText;
	
	private string statisticmasage;
	void Start (){
		titleText.Text = Localizator.getText("TimeMachineTitlePortal");
		
        // Both main-room scenes get the old-text variant and the tm_go statistic; every other
        // scene gets tm_back.
        if(Application.loadedLevelName == "MainRoomHD" || Application.loadedLevelName == "MainRoom"){
            windowText.Text = Localizator.getText("TimeMachineTextWindowOld");
			statisticmasage = "tm_go";
        }
        else{
            windowText.Text = Localizator.getText("TimeMachineTextWindowNew");
			statisticmasage = "tm_back";
        }
	}
	
	void OnEnable()
	{
		closeButton.SetValueChangedDelegate(OnCloseButton);
		okButton.SetValueChangedDelegate(OnOkButton);
	}
	
	void OnOkButton(IUIObject btn)
	{
		Singleton<GS>.GetSingleton().SendStatisticInfo(statisticmasage);
		Utility.DisableActiveDialog();
		Singleton<GameTimeMod>.GetSingleton().TimeMachineStart();
		// A temporary transition delegate destroys the window once the Dismiss Forward transition
		// calls it.
		gameObject.GetComponent<UIPanel>().AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t) 
				{ 
					Destroy(gameObject);
		        }
			);	
        gameObject.GetComponent<UIPanel>().StartTransition("Dismiss Forward");    
	}
	
	void OnCloseButton(IUIObject btn)
	{
		// Resets the time machine button's state before the dialog closes.
		Singleton<GameTimeMod>.GetSingleton().AnimationButton.SetState(0);
		Utility.DisableActiveDialog();
		gameObject.GetComponent<UIPanel>().AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t) 
				{ 
					Destroy(gameObject);
		        }
			);
		gameObject.GetComponent<UIPanel>().StartTransition("Dismiss Forward");	
	}
}
