/*
 * Fills a tutorial popup's text and binds its buttons: ok and the small close button both run
 * okAction, and skip runs skipAction. The skip button is rebound only when a skip action is given,
 * and every handler checks its action for null before calling it.
 */
using UnityEngine;
using System;
using Framework;

public class TutorialWindow : MonoBehaviour
{
    public SpriteText tutorialText;
    public UIButton okButton;
    public UIButton skipButton;
    public UIButton closeSmallButton;
  
    public void SetupText(string msg, Action okAction, Action skipAction)
    {
        if (tutorialText)
            tutorialText.Text = msg;
        if (okButton)
            okButton.SetValueChangedDelegate((obj) => {
                if (okAction!=null)
                    okAction();
            });
        if (closeSmallButton)
            closeSmallButton.SetValueChangedDelegate((btn3) => { if (okAction != null) okAction(); });
        if (skipAction != null)
            skipButton.SetValueChangedDelegate((obj) => {
                if (skipAction != null)
                    skipAction();
            });

        
    }
}
