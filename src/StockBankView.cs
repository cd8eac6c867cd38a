/*
 * Shows the current stock's remaining hours, minutes and seconds and its bank text, taken from the
 * BankStockController singleton. After SetupView fills the texts once, Update refreshes them about
 * once a second while the controller reports the action valid.
 */
using UnityEngine;

public class StockBankView : MonoBehaviour
{
	public SpriteText hourText;
	public SpriteText minutesText;
	public SpriteText secondsText;
	public SpriteText descriptionText;
	
	private bool mStockTimerStarted = false;
	private float mStockTimer = 1.0f;
				
	public void SetupView()
	{
		UpdateText();
		mStockTimerStarted = true;
	}
	
	private void UpdateText()
	{
		BankStockController lController = Singleton<BankStockController>.GetSingleton();
		StockInfoBase info = lController.GetInfo();
		
		if (info != null)
		{
			ElapsedTime lTimeLeft = info.GetElapsedTime();
			hourText.Text = lTimeLeft.TwoDigitHoursString;
			minutesText.Text = lTimeLeft.TwoDigitMinutesString;
			secondsText.Text = lTimeLeft.TwoDigitSecondsString;
			descriptionText.Text = info.BankDescription;		
		}
	}

	private void Update()
	{
		if (mStockTimerStarted)
		{
			mStockTimer -= Time.deltaTime;
			if (mStockTimer <= 0)
			{
				// Resetting to a full second drops any overshoot, so refreshes run slightly later
				// than once per real second.
				mStockTimer = 1.0f;

				BankStockController lController = Singleton<BankStockController>.GetSingleton();
				if (lController.IsActionValid())
				{
					UpdateText();
				}
			}
		}
	}
}
