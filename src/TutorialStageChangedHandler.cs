/*
 * Passes each new tutorial stage to the stored callback; calls are ignored when no callback is
 * set.
 */
using UnityEngine;

[AddComponentMenu("FC/Handlers/TutorialStageChangedHandler")]
public class TutorialStageChangedHandler : BaseHandler<TutorialStageChangedAction>
{
	public void OnTutorialStageChanged(TutorialStages stage)
	{
		if(mAction!=null)
		{
			mAction(stage);
		}
	}
}
