/*
 * Closes the pause overlay on tap: OnEnable routes the TapReceiver to Tap, which acts only when
 * the tapped object's name matches this one, resumes PauseButton if present, then destroys the
 * window.
 */
using UnityEngine;

public class PauseWindow : MonoBehaviour 
{
	void OnEnable()
	{
		TapReceiver tr = GetComponent<TapReceiver>() as TapReceiver;
		
		tr.tapAction = new TapAction(Tap);		
	}
	
	public void Tap(Vector2 pos)
	{
		string name = Utility.MCObjName(pos);
		if (name == gameObject.name)
		{
			if (Utility.gm == Utility.GameMode.DEFAULT)
			{
				U.RemoveFromStack();
			}
            if (Singleton<PauseButton>.GetSingleton(false))
            {
                Singleton<PauseButton>.GetSingleton(false).Resume();
            }
			Destroy(gameObject);
		}
	}
}
