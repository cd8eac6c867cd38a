/*
 * Dialog showing the stock countdown and its Description text, refreshed about once a second while
 * BankStockController reports the action valid. Get Now opens the bank and Close just closes; both
 * release the active-dialog state before destroying the dialog's GameObject.
 */
using UnityEngine;

public class StockInfoViewDialog : Singleton<StockInfoViewDialog>
{
	public SpriteText hoursText;
	public SpriteText minutesText;
	public SpriteText descriptionText;
	public SpriteText secondsText;
	public UIButton getNowButton;
	public UIButton closeButton;
	
	private bool mTimerStarted = false;
	private float mUpdateTimer = 1.0f;
	
	public void SetupDialog()
	{
		// Marks this as the active dialog; both button handlers undo it with
		// DisableActiveDialogWithoutDark before destroying the object.
		Utility.SetActiveDialogWithoutDark();
		UpdateTime();
		getNowButton.SetValueChangedDelegate(OnGetNowButton);
		closeButton.SetValueChangedDelegate(OnCloseButton);
		mTimerStarted = true;
	}
	
	private void UpdateTime()
	{
		BankStockController lController = Singleton<BankStockController>.GetSingleton();
		StockInfoBase info = lController.GetInfo();
		if (info != null)
		{
			ElapsedTime lTimeLeft = info.GetElapsedTime();
			hoursText.Text = lTimeLeft.TwoDigitHoursString;
			minutesText.Text = lTimeLeft.TwoDigitMinutesString;
			secondsText.Text = lTimeLeft.TwoDigitSecondsString;
			descriptionText.Text = info.Description;
		}
	}

	private void OnGetNowButton(IUIObject btn)
	{
		Utility.DisableActiveDialogWithoutDark();				
		BankController bankController = Singleton<BankController>.GetSingleton();
		
		
		bankController.ShowBank();		
		
		// Unity destroys the object at the end of the frame, after ShowBank has already run.
		Destroy(gameObject);
	}
	
	private void OnCloseButton(IUIObject btn)
	{
		Utility.DisableActiveDialogWithoutDark();		
		Destroy(gameObject);
	}
	
	private void Update()
	{
		if (mTimerStarted)
		{
			mUpdateTimer -= Time.deltaTime;
			if (mUpdateTimer <= 0)
			{
				mUpdateTimer = 1.0f;

				BankStockController lController = Singleton<BankStockController>.GetSingleton();
				if (lController.IsActionValid())
				{
					UpdateTime();
				}
			}
		}
	}
}
