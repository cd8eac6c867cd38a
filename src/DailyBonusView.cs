/*
 * Toggles a reward slot between its active and inactive sprites; each setter shows one sprite tree
 * and hides the other, so only one is visible.
 */
using UnityEngine;

public class DailyBonusView : MonoBehaviour 
{
	public SpriteBase activeView;
	public SpriteBase notActiveView;
	
	public void SetActiveView()
	{
		activeView.gameObject.SetActiveRecursively(true);
		notActiveView.gameObject.SetActiveRecursively(false);
	}
	
	public void SetNotActiveView()
	{
		activeView.gameObject.SetActiveRecursively(false);
		notActiveView.gameObject.SetActiveRecursively(true);
	}
}
