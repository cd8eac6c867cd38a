/*
 * Wires the attached UIButton, outside the tutorial, to leave the enter window through
 * RoomsController once; the clicked flag blocks repeats, and outside MainRoom and MainRoomHD the
 * active dialog is also cleared.
 */
using UnityEngine;

public class ERWExitButton : MonoBehaviour {
	
	private bool clicked;
	
	public void OnEnable() {
		
		if(TutorialController.TutorialEnabled()) return;
		GetComponent<UIButton>().SetValueChangedDelegate(delegate(IUIObject obj) {
			if(RoomsController.Instance && !clicked) {
				if( Application.loadedLevelName != "MainRoomHD" && Application.loadedLevelName != "MainRoom") Utility.DisableActiveDialog();
				clicked = true;
				if( Application.loadedLevelName != "MainRoomHD" && Application.loadedLevelName != "MainRoom") Utility.DisableActiveDialog();
				RoomsController.Instance.ExitEnterWindow();
			}
		});
		
	}
	
}
