/*
 * Base for tool buttons whose subclasses override Execute and OnTouch; RegisterToolChangedHandler
 * keeps toolCountText in step with count changes reported for this toolId.
 */
using UnityEngine;

public class BaseToolObject : MonoBehaviour
{	
	public string toolId;
	public SpriteText toolCountText;
	
	
	public virtual void Execute(){ }
	public virtual void OnTouch(Vector2 pos){ }
	
	public void RegisterToolChangedHandler()
	{
		PlayerToolsItemsCountChangedHandler eventHandler = GetComponent<PlayerToolsItemsCountChangedHandler>();
		// Without the handler component, nothing is subscribed.
		if(eventHandler)
		{		
			eventHandler.RegisterAction( 
				(string pToolId, int pCount) => {
					if(toolCountText && toolId == pToolId)
					{
						if(toolCountText)
						{
							toolCountText.Text = pCount.ToString();
						}
					}
				});
		}
	}
}
