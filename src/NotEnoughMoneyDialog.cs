/*
 * Modal not-enough-money prompt: enabling it sets the modal dialog state and wires both buttons,
 * each of which clears that state, logs a line and destroys the dialog.
 */
using UnityEngine;

public class NotEnoughMoneyDialog : MonoBehaviour 
{
    public UIButton bankButton;
    public UIButton cancelButton;

    void OnEnable()
    {
        Utility.SetModalDialog();
        bankButton.SetValueChangedDelegate((IUIObject obj1) =>
        {
			Utility.DisableModalDialog();
            print("go to bank");
            Destroy(gameObject);
        });

        cancelButton.SetValueChangedDelegate((IUIObject obj2) =>
            {
				Utility.DisableModalDialog();
                print("cancel not enough money dialog");
                Destroy(gameObject);
            });
    }
}
