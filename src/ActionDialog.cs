/*
 * Shows a modal confirmation dialog with text, optional prefab objects and OK/Cancel buttons, then
 * runs the chosen callback. The static show builds the dialog only when no modal dialog exists and
 * calls init, which marks the dialog modal, places a dark backdrop and starts the intro
 * transition. Either button goes through closeWithAction, which plays the dismiss transition and
 * then clears the modal flag, removes the backdrop, runs the stored action and destroys the
 * dialog.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("FC/Dialogs/Action Dialog")]
public class ActionDialog : MonoBehaviour 
{
	public Vector3 startLocalPositionOfObjects = Vector3.zero;	
	/// <summary>
	/// Local spots for the spawned prefabs, matched by index; it must hold at least as many entries
	/// as the prefab list passed to init.
	/// </summary>
	public Vector3[] localPositionsOfObjects;
	public SpriteText dialogText;
	public UIButton okButton;
	public UIButton cancelButton;
	
    System.Action okAction;
    System.Action cancelAction;
	
    GameObject darkTexture;
	
    public void init( string pDialogText, List<GameObject> lPrefabs, System.Action pOkAction, System.Action pCancelAction )
	{
		Utility.SetModalDialog();
		
        GameObject dT = PrefabsHolder.getDarkTexturePrefab();
        // The backdrop is offset 0.2 units along the world forward axis from the dialog.
        Vector3 position = this.transform.position + Vector3.forward * 0.2f;
        darkTexture = Utility.CreateObject(dT);
        darkTexture.transform.position = position;
		
        okAction = pOkAction;
        cancelAction = pCancelAction;
		
        UIPanel panel = this.GetComponent<UIPanel>();
		
        // Text, objects and button handlers are set only inside this delegate, which is registered
        // before the transition starts, so the buttons do nothing until the delegate has run.
        panel.AddTempTransitionDelegate(delegate (UIPanelBase p, EZTransition t)
                                {
                                    dialogText.Text = pDialogText;

                                    if ( lPrefabs != null && lPrefabs.Count > 0 )
                                    {
                                        for( int i = 0; i < lPrefabs.Count; i++ )
                                        {
                                            GameObject go = Utility.CreateObject( lPrefabs[i] );
                                            go.transform.parent = this.transform;
                                            go.transform.localPosition = localPositionsOfObjects[i];
                                            
                                            // Each spawned object must carry a SpriteBase, and its
                                            // size is capped at 60.
                                            go.GetComponent<SpriteBase>().setMaxSize(60);
                                        }
                                    }

                                    okButton.SetValueChangedDelegate( onOk );
                                    cancelButton.SetValueChangedDelegate( onCancel );
                                });

        panel.StartTransition("Bring In Forward");
    }
	
    void closeWithAction( System.Action action )
	{
		UIPanel panel = this.GetComponent<UIPanel>();
		
		// Cleanup and the callback wait for the dismiss transition, and the action runs before the
		// dialog object is destroyed.
		panel.AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t) 
		{				
			Utility.DisableModalDialog();
			
            if ( darkTexture )
			{
                Destroy(darkTexture);
                darkTexture = null;
			}
			
            if ( action != null )
			{
                action();
			}				
			
			Destroy(gameObject);				
		});
			
		panel.StartTransition("Dismiss Forward");	
	}

    // pressed okButton
    void onOk(IUIObject btn)
    {
		closeWithAction(okAction);
    }
    
    // pressed cancelButton
    void onCancel(IUIObject btn)
    {
		closeWithAction(cancelAction);
    }
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		
		foreach (Vector3 point in localPositionsOfObjects)
		{
			Gizmos.DrawSphere(transform.TransformPoint( point ), 3);
		}
	}
	
    public static void show( Vector3 position, string text, List<GameObject> prefabs, System.Action okAction, System.Action cancelAction )
    {
        if (!Utility.ExistModalDialog)
		{
            GameObject newDialog = PrefabsHolder.getActionDialogPrefab();
            GameObject instanceDialog = (GameObject)Instantiate(newDialog, position, Quaternion.identity);
            instanceDialog.GetComponent<ActionDialog>().init(text, prefabs, okAction, cancelAction);
		}
    }
}
