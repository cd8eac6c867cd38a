/*
 * Quit confirmation panel: resume releases the active dialog, dismisses the panel and destroys it
 * once the transition ends; quit closes the application.
 */
using UnityEngine;

public class QuitWindowPanel : MonoBehaviour {

	public UIButton resumeButton;
	public UIButton quitButton;

	/// <summary>
	/// Must run after the panel is instantiated so its buttons respond.
	/// </summary>
	public void setupQuitPanel(){

		resumeButton.SetValueChangedDelegate(onResumeButton);
		quitButton.SetValueChangedDelegate(onQuitButton);
	}

	void onResumeButton(IUIObject btn){
		
		Utility.DisableActiveDialog();
		
		// Registered before the transition starts so the destroy runs when dismissal completes.
		this.GetComponent<UIPanel>().AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t) {
			Destroy(gameObject);
		});
		
		this.GetComponent<UIPanel>().StartTransition("Dismiss Forward");

		GameObject SBC = GameObject.Find("SystemButtonController");
		if(SBC){
			SBC.GetComponent<SystemButtonController>().Hide();	
		}
	}
	
	void onQuitButton(IUIObject btn){
		Debug.Log("EXIT");
		Application.Quit();
	}
}
