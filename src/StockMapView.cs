/*
 * Map widget with the stock countdown that opens the bank when tapped. It has no per-frame update,
 * so its texts change only when something calls UpdateTime.
 */
using UnityEngine;

public class StockMapView : Singleton<StockMapView>
{
	public SpriteText hourText;
	public SpriteText minutesText;
	public SpriteText secondsText;
	
	private GameObject mStockInfoDialogPrefab;
	
	public void SetupView()
	{
		this.SetTapAction (OnTouch);
		UpdateTime();
	}
	
	private void OnTouch(Vector2 pos)
	{
		if (U.MainCameraHitName(pos) == name)
		{
			// The bank opens only with no active or modal dialog and the tutorial off; otherwise
			// the tap is ignored.
			if (!Utility.ExistActiveDialog && !Utility.ExistModalDialog && !TutorialController.TutorialEnabled())	
			{
				BankController lController = Singleton<BankController>.GetSingleton();
				lController.ShowBank();
			}
				
		}
	}
		
	public void UpdateTime()
	{
		BankStockController lController = Singleton<BankStockController>.GetSingleton();
				
		// When the action is not valid the texts keep their previous values.
		if (lController.IsActionValid())
		{
			StockInfoBase info = lController.GetInfo();
				
			if (info != null)
			{
				ElapsedTime lTimeLeft = info.GetElapsedTime();
				hourText.Text = lTimeLeft.TwoDigitHoursString;
				minutesText.Text = lTimeLeft.TwoDigitMinutesString;
				secondsText.Text = lTimeLeft.TwoDigitSecondsString;	
			}
			else
			{
                print ("info null");
			}
		}
		
		
	}
}
