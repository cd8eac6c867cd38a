/*
 * Turns a short touch into a tap. Only the first touch is tracked: if it ends within 50 pixels of
 * where it began and in under 0.5 seconds, every TapReceiver gets Click with the end position. A
 * cancelled touch stops tracking without a tap.
 */
using UnityEngine;
public class TapController : MonoBehaviour 
{
	
	bool touchStarted;
	Vector2 touchStartPos, touchEndPos;
	/// <summary>
	/// Grows by the frame time on every frame while a touch is tracked, including the frame it
	/// ends.
	/// </summary>
	float touchTimer;
	float maxDistance = 50;
	float maxTime = 0.5f;

	public void Update()
	{
		if (touchStarted)
		{
			touchTimer += Time.deltaTime;
		}

		if(Input.touchCount > 0)
		{
			
			Touch touch = Input.GetTouch(0);
			if (!touchStarted && touch.phase == TouchPhase.Began)
			{
				touchStarted = true;
				touchStartPos = touch.position;
				touchTimer = 0;
			}
			else if (touchStarted)
			{
				if (touch.phase == TouchPhase.Ended)
				{
					touchStarted = false;
					touchEndPos = touch.position;

					// For example, a touch that moves 30 px in 0.3 s counts as a tap, while 60 px
					// or 0.6 s does not.
					if (Vector2.Distance(touchEndPos, touchStartPos) < maxDistance && touchTimer < maxTime)
					{
						TapReceiver[] taps = GS.FindObjs<TapReceiver>();
						for (int i = 0; i < taps.Length; ++i)
						{
							taps[i].Click(touch.position);
						}
						touchTimer = 0;
					}			
				}
				if (touch.phase == TouchPhase.Canceled)
				{
					touchStarted = false;
					touchTimer = 0;
				}
			}
		}
	}
}
