/*
 * Drives the bank panel: the close button hides the bank through BankController and destroys the
 * panel once its closing transition finishes, and ActivateTab switches to the gold or silver tab.
 */
using UnityEngine;

public class MBank : MonoBehaviour
{
    public UIButton closeButton;
    public UIPanelTab goldTab, silverTab;
    
    private bool initialized = false;
	
    public void OnEnable()
	{
		closeButton.SetValueChangedDelegate(OnCloseButton);
	}
	
	private void OnCloseButton (IUIObject obj) 
	{
		// Closing is ignored while a modal dialog is open; during the tutorial it also sets the
		// SHOW_TUTORIAL13_WINDOW stage.
		if (!Utility.ExistModalDialog)
		{
            BankController.GetSingleton(false).HideBank();
            GetComponent<UIPanel>().AddTempTransitionDelegate( (p,t) => Object.Destroy(gameObject) );
			
            if (TutorialController.TutorialEnabled())
            {
	            TutorialController.GetSingleton().SetStage(TutorialStages.SHOW_TUTORIAL13_WINDOW);
            }	
        }
	}
    
	public void Fix()
	{	
		if (!initialized)
        {
	        initialized = true;
        }
	}
	
	public void ActivateTab(BankTabType pBankTabType)
	{
	    switch (pBankTabType)
        {
            case BankTabType.GoldTab:
                goldTab.Value = true;
                break;
            case BankTabType.SilverTab:
                silverTab.Value = true;
                break;
            // Any other tab type opens the gold tab.
            default:
                goldTab.Value = true;
                break;
        }
	}
}
