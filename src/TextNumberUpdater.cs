/*
 * Animates a SpriteText counting from one integer to another over a set time. UpdateFromTo stores
 * the range, and Update shows the linear value each frame, finishing on the exact end value.
 */
using UnityEngine;

public class TextNumberUpdater : MonoBehaviour
{
    private bool mInUpdate = false;
	private float mTimer;
	private float mDuration;
	private float mOldValue;
	private float mNewValue;
	private float mSpeed;
	
	public void UpdateFromTo(int pOldValue, int pNewValue, float pDuration)
	{
		// A run already in progress is cut off, and the text jumps to the new start value.
		if (mInUpdate)
		{
			mInUpdate = false;
			SetTextToNumber(pOldValue);
		}
		
		mDuration = pDuration;
		mTimer = 0f;
		mOldValue = pOldValue;
		mNewValue = pNewValue;
		mSpeed = ((mNewValue - mOldValue) / mDuration);
		mInUpdate = true;
	}
	
	private void SetTextToNumber(float val)
	{
		GetComponent<SpriteText>().Text = ((int)val).ToString();
	}
	
	void Update()
	{
		if (mInUpdate)
		{
			mTimer += Time.deltaTime;	
			// From 100 to 200 over 2 s, the speed is 50 per second, so at 0.5 s the text shows
			// 125. Shown values are truncated toward zero.
			float n = mSpeed*mTimer;
			SetTextToNumber(mOldValue+n);
			
			if (mTimer >= mDuration)
			{
				mInUpdate = false;
				SetTextToNumber(mNewValue);
			}
		}
	}
}
