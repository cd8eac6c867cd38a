/*
 * Help panel behaviour: sets the localized title and, on close, clears the active-dialog flag and
 * destroys the panel once its dismiss transition ends.
 */
using UnityEngine;

public class HelpPref : MonoBehaviour
{
	public UIScrollList helpTextList;
	public UIButton closeButton;
		
	public SpriteText titleText;
	
	// Use this for initialization
	void Start ()
	{
		titleText.Text = Localizator.getText("Help_Title");
	}
	
	void OnEnable()
	{
		closeButton.SetValueChangedDelegate(OnCloseButton);
	}
	
	void OnCloseButton(IUIObject btn)
	{
		Utility.DisableActiveDialog();
		
        UIPanel panel = GetComponent<UIPanel>() as UIPanel;
		
		// Destroying inside the transition delegate lets the dismiss animation finish first.
		panel.AddTempTransitionDelegate(
			delegate(UIPanelBase p, EZTransition t) 
			{
				Destroy(this.gameObject);
			}
		);
		
		panel.StartTransition("Dismiss Forward");
	}
}
