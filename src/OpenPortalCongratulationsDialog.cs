/*
 * Modal congratulations dialog: show() sets the modal state, places a dark backdrop 0.2 units
 * further along z, and animates the panel in, wiring the close button only once that transition
 * finishes. close() plays the dismiss transition and, when it ends, destroys the backdrop, clears
 * the modal state and destroys the dialog.
 */
using UnityEngine;

[AddComponentMenu ("FC/Dialogs/Open Portal Congratulations Dialog")]
public class OpenPortalCongratulationsDialog : MonoBehaviour 
{
	public UIButton closeButton;

	GameObject dark;

	public void show()
	{
		Utility.SetModalDialog();
			
		dark = Utility.CreateObject(
                PrefabsHolder.getDarkTexturePrefab()
			);
		dark.transform.position = transform.position + Vector3.forward * 0.2f;

		GetComponent<UIPanel>().AddTempTransitionDelegate (
			delegate (UIPanelBase p, EZTransition t) {
				closeButton.SetValueChangedDelegate (onClose);
			}
		);
		GetComponent<UIPanel>().StartTransition ("Bring In Forward");
	}
	
	void onClose( IUIObject btn )
	{
		close();
	}

	void  close()
	{
		GetComponent<UIPanel>().AddTempTransitionDelegate (
			delegate (UIPanelBase p, EZTransition t) {
				if( dark )
				{
					Destroy( dark );
					dark = null;
				}
				
				Utility.DisableModalDialog();
				Destroy (gameObject);
			}
		);
		GetComponent<UIPanel>().StartTransition ("Dismiss Forward");
	}
}
