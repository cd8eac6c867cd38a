/*
 * Shows a one-button message: Setup fills in the text if a label is set and makes OK run the
 * optional callback, then destroy the box.
 */
using UnityEngine;
using System;

public class MsgBox : MonoBehaviour
{
	public UIButton okButton;
	public SpriteText msgText;
	
	System.Action okAction;
	
	public void Setup( string text, Action okAction )
	{
		if( msgText )
		{
			msgText.Text = text; 
		}
		
		if( okButton )
		{
			okButton.SetValueChangedDelegate(
				delegate ( IUIObject btn )
				{
					if( okAction != null )
					{
						okAction();
					}
					Destroy( gameObject );
				}
			);
		}
	}
}
