/*
 * Closes a tutorial window on its first tap that hits this object, advancing the tutorial if it
 * sits at the pinch stage.
 */
using UnityEngine;

public class FingerWindow : MonoBehaviour 
{
	TapReceiver tapReceiver;
	bool tapped = false;

	void OnEnable()
	{
		tapReceiver = GetComponent<TapReceiver>();
		tapReceiver.tapAction = TapAction;
	}
	
	void TapAction(Vector2 pos)
	{
		if(Utility.MCObjName(pos) == name && !tapped) 
		{
			// Guards against a second tap.
			tapped = true;

			if (Singleton<TutorialController>.GetSingleton().GetStage() == TutorialStages.SHOW_PINCH_TUTORIAL_WINDOW)
			{
				Singleton<TutorialController>.GetSingleton().SetStage(TutorialStages.SHOW_TUTORIAL4_WINDOW);
			}

			Destroy(gameObject);
		}
	}
}
