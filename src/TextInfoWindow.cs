/*
 * Shows a text panel that slides in forward and, when its button is pressed, optionally runs a
 * callback and then slides out and destroys itself.
 */
using System;
using UnityEngine;

[AddComponentMenu("FC/Other/TextInfoWindow")]
public class TextInfoWindow : MonoBehaviour
{
    public SpriteText sText;
    public UIButton closeButton;

    public void initWithText(string text)
    {
        sText.Text = text;
        closeButton.SetValueChangedDelegate((btn) =>
            {
                this.dismiss();
            }
        );
        forward();
    }

    public void initWithText(string text, Action action)
    {
        sText.Text = text;
        closeButton.SetValueChangedDelegate((btn) =>
            {
                // A null action just dismisses the window.
                if (action != null)
                {
                    action();
                }
                this.dismiss();
            }
        );
        forward();
    }

    public void setButtonText(String text)
    {
        this.closeButton.Text = text;
    }
    
    void forward()
    {   
        GetComponent<UIPanel>().StartTransition("Bring In Forward");
    }
    
    void dismiss()
    {
        // The delegate is added before the transition starts so the object is destroyed once the
        // dismiss transition ends.
        GetComponent<UIPanel>().AddTempTransitionDelegate((p,t) =>
            {
                Destroy(gameObject);
            }
        );
        GetComponent<UIPanel>().StartTransition("Dismiss Forward");
    }
}
