/*
 * Shows a five-slot daily reward strip and handles its accept button. Setup marks slots one
 * through the given day as active, with the gold slot fifth, and hooks Accept. Accept plays a
 * silver or gold effect once, then dismisses the panel, clears the dialog flags, runs the callback
 * and destroys itself. The static Show is separate: it spawns a roulette window from resources and
 * hands it the close callback.
 */
using UnityEngine;
using Framework;


/*
 * DIALOG WINDOW ROULETTE REWORD :)
 */

public class DailyBonusPanel : MonoBehaviour 
{
	public DailyBonusView silver1;
	public DailyBonusView silver2;
    public DailyBonusView silver3;
	public DailyBonusView silver4;
	public DailyBonusView gold;
	
	public UIButton acceptButton;
	private int currentDay;

	
	System.Action whenAccepted;
	bool clicked = false;
	
	public void Setup(int day, System.Action actionWhenAccepted)
	{
		currentDay = day;
		whenAccepted = actionWhenAccepted;
		
		// Day N activates the first N slots; a day outside 1 to 5 matches no case, so the slots
		// keep whatever view they had.
		switch (day) 
		{
		case 1:
			silver1.SetActiveView();
            silver2.SetNotActiveView();
            silver3.SetNotActiveView();
			silver4.SetNotActiveView();
			gold.SetNotActiveView();
			break;

		case 2:
			silver1.SetActiveView();
			silver2.SetActiveView();
            silver3.SetNotActiveView();
			silver4.SetNotActiveView();
			gold.SetNotActiveView();
			break;

		case 3:
			silver1.SetActiveView();
            silver2.SetActiveView();
            silver3.SetActiveView();
			silver4.SetNotActiveView();
			gold.SetNotActiveView();
			break;

        case 4:
            silver1.SetActiveView();
            silver2.SetActiveView();
            silver3.SetActiveView();
			silver4.SetActiveView();
			gold.SetNotActiveView();
            break;
		case 5:
			silver1.SetActiveView();
			silver2.SetActiveView();
			silver3.SetActiveView();
			silver4.SetActiveView();
			gold.SetActiveView();
			break;
		}
		
		acceptButton.SetValueChangedDelegate(Accept);
	}
	
	void Accept(IUIObject obj)
	{
		// clicked makes Accept one-shot, so repeated presses during the dismiss transition emit no
		// second effect and queue no second delegate.
		if(!clicked)
		{
			clicked = true;	
			
			// Effect
			switch (currentDay)
			{
			case 1:
				Singleton<EffectsController>.GetSingleton().EmitMoney(new Vector3(0,0,-1), 500, 5);
				break;
			case 2:
				Singleton<EffectsController>.GetSingleton().EmitMoney(new Vector3(0,0,-1), 500, 5);
				break;
			case 3:
				Singleton<EffectsController>.GetSingleton().EmitMoney(new Vector3(0,0,-1), 500, 5);
				break;
			case 4:
				Singleton<EffectsController>.GetSingleton().EmitMoney(new Vector3(0,0,-1), 500, 5);
				break;
			case 5:
				Singleton<EffectsController>.GetSingleton().EmitGold(new Vector3(0,0,-1), 1, 5);
				break;
			}
			
			// The callback and Destroy run only after the dismiss transition ends, so the panel
			// stays visible while it animates.
			GetComponent<UIPanel>().AddTempTransitionDelegate(
                delegate(UIPanelBase p, EZTransition t) 
                    {
                        Utility.DisableActiveDialog();
                        Utility.DisableModalDialog();
                        
                        if (whenAccepted!=null)
                            whenAccepted();
                        Destroy(gameObject);
                    }
                );
			GetComponent<UIPanel>().StartTransition("Dismiss Forward");
		}
	}
	
	public static void Show(int day, System.Action actionWhenHided)
	{
		GameObject go = GameObject.Instantiate(Resources.Load("RouletteDayWindowHD")) as GameObject;
		go.GetComponent<RouletteDay>().whenClosed = actionWhenHided;
	}
}
