/*
 * Tapping this icon opens the stock item window from Resources, provided no dialog, tools dialog
 * or modal is open and a player is loaded.
 */
using UnityEngine;

public class StockSearchItemIconTap : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		GetComponent<TapReceiver>().tapAction = Click;
	}
	
	private void Click(Vector2 pos)
	{
		if(ConditionsForIcon(pos))
		{
	        GameObject pref = (GameObject)Resources.Load("StockSearchItemWindow", typeof(GameObject));
	        // The window is created at x 2000 and scaled to half on non-HD screens, and the
	        // active-dialog flag is set; the window clears it when it closes.
	        GameObject go = (GameObject)Instantiate(pref, new Vector3(2000, 0, -40), Quaternion.identity);
			
			if(!DeviceManager.isScreenHD())
			{
				go.transform.localScale = Vector3.one * 0.5f;
			}
			else
			{
				go.transform.localScale = Vector3.one;
			}
			
			Utility.SetActiveDialog();
			UIPanel panel = go.GetComponent(typeof(UIPanel)) as UIPanel;
			panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
		}
	}
	
	private bool ConditionsForIcon(Vector2 pos)
	{
		return 
		(
	    	(Utility.MCObjName(pos) == this.name) && 
	    	(!Utility.ExistActiveDialog) &&
	    	(!Utility.ToolsDialogVisible) &&
	    	(!Utility.ExistModalDialog && GS.Player != null) 	
		);
	}
}
