/*
 * Brings a panel in with a transition, pulses its child for five seconds, then plays a dismiss
 * transition and destroys the object. Each delegate is added before the StartTransition it belongs
 * to.
 */
using UnityEngine;

public class QuestArrowPanel : MonoBehaviour 
{
	public void StartPanel()
	{
		// This matches StartPanelWithText, except that the label is left empty.
		var panel = GetComponent<UIPanel>();
		var textLabel = panel.GetComponentInChildren<SpriteText>();
		textLabel.Text = string.Empty;
		
		panel.AddTempTransitionDelegate( delegate(UIPanelBase p, EZTransition t) 
		{
			print("temp transition deleagte");
			var pulser = GetComponentInChildren<PulseScaleObject>();
			// The scale pulses between 0.5 and 0.8 in x and y, keeping z at 1, for 5 seconds.
			pulser.StartPulse(new Vector3(0.5f, 0.5f, 1f),
				new Vector3(0.8f, 0.8f, 1f), 5f, () =>
					{
						// The destroy delegate is added before Dismiss Forward starts, so it is in
						// place for that transition.
						panel.AddTempTransitionDelegate(delegate(UIPanelBase p2, EZTransition t2) 
						{
							Destroy(gameObject);
						});
						
						panel.StartTransition("Dismiss Forward");
					});
		});
		
		
		panel.StartTransition("Bring In Forward");
	}
	
	public void StartPanelWithText(string text)
	{
		var panel = GetComponent<UIPanel>();
		var textLabel = panel.GetComponentInChildren<SpriteText>();
		textLabel.Text = text;
		
		panel.AddTempTransitionDelegate( delegate(UIPanelBase p, EZTransition t) 
		{
			print("temp transition deleagte");
			var pulser = GetComponentInChildren<PulseScaleObject>();
			pulser.StartPulse(new Vector3(0.5f, 0.5f, 1f),
				new Vector3(0.8f, 0.8f, 1f), 5f, () =>
					{
						panel.AddTempTransitionDelegate(delegate(UIPanelBase p2, EZTransition t2) 
						{
							Destroy(gameObject);
						});
						
						panel.StartTransition("Dismiss Forward");
					});
		});
		
		
		panel.StartTransition("Bring In Forward");
	}
}
