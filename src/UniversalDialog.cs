/*
 * Runs a two-button modal dialog. Setup places a dark backdrop behind the dialog, marks a modal
 * dialog as open, fills title and message, adopts an optional object as a child and binds both
 * buttons. Either button plays a click sound, clears the modal flag, runs its action, removes the
 * backdrop and destroys the dialog; the positive button also advances the tutorial from
 * CLICK_ON_GLOVE and may send a purchase statistic.
 */
using System;
using UnityEngine;


[AddComponentMenu("FC/Other/Unversal Dialog")]
public class UniversalDialog : MonoBehaviour
{
    //fields
    public SpriteText dialogTitleText;
    public SpriteText dialogMessageText;
    public GameObject dialogObjectInstance;
    GameObject darkTex;

    public UIButton positiveButton;
    public UIButton negativeButton;
    public Action positiveButtonAction;
    public Action negativeButtonAction;

    //settings
    public Vector3 localPositionOfDialogObjectInstance = new Vector3(0, 0, -1);

    public void Setup(string dialogTitle, string dialogMessage, GameObject dialogObject, Action positiveButtonAction, Action negativeButtonAction)
    {
        // The backdrop sits one unit further along z than the dialog.
        darkTex = Utility.CreateDarkTexture(new Vector3(0,0,base.transform.position.z+1));

        Utility.SetModalDialog();
        if (dialogTitleText)
        {
            this.dialogTitleText.Text = dialogTitle;
        }

        if (dialogMessageText)
        {
            this.dialogMessageText.Text = dialogMessage;
        }

        if (dialogObject)
        {
            dialogObjectInstance = dialogObject;
            if (dialogObjectInstance)
            {
                dialogObjectInstance.transform.parent = this.transform;
                dialogObjectInstance.transform.localPosition = localPositionOfDialogObjectInstance;
            }
        }

        // Kept in public fields and read at click time, so they can be replaced after Setup.
        this.positiveButtonAction = positiveButtonAction;
        this.negativeButtonAction = negativeButtonAction;

        //positive button
        this.positiveButton.SetValueChangedDelegate((IUIObject btn) =>
        {
            SoundController.Instance.PlayButtonSound1();
            if (Singleton<TutorialController>.GetSingleton().GetStage() == TutorialStages.CLICK_ON_GLOVE)
            {
                Singleton<TutorialController>.GetSingleton().SetStage(TutorialStages.CLICK_ON_INVENTORY);
            }
            // The modal flag is cleared before the action runs, so an action may open another
            // dialog.
            Utility.DisableModalDialog();
            if (this.positiveButtonAction != null)
                this.positiveButtonAction();
            if (darkTex)
            {
                UnityEngine.Object.Destroy(darkTex);
                darkTex = null;
            }


            // Purchase statistics are sent only when one of these named objects exists in the
            // scene, the tutorial is off and a dialog object was given.
            if (  GameObject.Find("StorePapir") != null || GameObject.Find("you need") != null 
                || GameObject.Find("AHildegard") != null || GameObject.Find("mSorceress") != null ) {

                if (  !TutorialController.TutorialEnabled() && dialogObjectInstance != null ) {

                    // Drops the last seven characters, the length of the "(Clone)" suffix Unity
                    // adds to instantiated copies; "GOLD4(Clone)" becomes "GOLD4".
                    string name = dialogObjectInstance.name.ToString().Substring( 0, dialogObjectInstance.name.ToString().Length - 7 );
                    // Bank currencies are only logged; other items are reported as
                    // buy_item_search_ while a tools panel exists, otherwise as buy_item_.
                    if ( name == "SILVER_SPRITE" || name == "GOLD4" ) {
                        Debug.LogError("Buy in Bank " + name);
                    }
                    else if ( GameObject.Find("ToolsPanelHD") != null || GameObject.Find("ToolsPanel") != null) {
                        Singleton<GS>.GetSingleton().SendStatisticInfo("buy_item_search_" + name);
                    } else {
                        Singleton<GS>.GetSingleton().SendStatisticInfo("buy_item_" + name);
                    }
                }
            }
            UnityEngine.Object.Destroy(this.gameObject);
        });

        this.negativeButton.SetValueChangedDelegate((IUIObject btn) =>
        {
            SoundController.Instance.PlayButtonSound1();
            Utility.DisableModalDialog();
            if (this.negativeButtonAction != null)
                this.negativeButtonAction();
            if (darkTex)
            {
                UnityEngine.Object.Destroy(darkTex);
                darkTex = null;
            }
            UnityEngine.Object.Destroy(this.gameObject);
        });
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.TransformPoint(localPositionOfDialogObjectInstance), 3f);
    }
}
