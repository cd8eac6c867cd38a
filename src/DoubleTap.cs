/*
 * Plays the PinchController zoom when the first touch begins as a double tap in Search mode and
 * Utility.MCObjName returns an empty name.
 */
using UnityEngine;

public class DoubleTap : MonoBehaviour
{
	void Update ()
	{
		if(Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch (0);

			if (touch.phase == TouchPhase.Began && touch.tapCount == 2 && PinchController.Instance
				&& Utility.gm == GameMode.Search
				&& Utility.MCObjName (touch.position) == string.Empty)
			{
				PinchController.Instance.ZoomAnimation ();
			}
		}
	}
}
