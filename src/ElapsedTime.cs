/// <summary>
/// Splits a second count into hours, minutes and seconds through Utility.GetHMSFromSeconds, after
/// narrowing the long to int, and offers each part as a number or as padded text. Padding adds one
/// leading zero only when the text is a single character, so 7 gives "07" while 12, 100 or -5 stay
/// unchanged.
/// </summary>
public class ElapsedTime
{
	private int mHours = 0;
	private int mMinutes = 0;
	private int mSeconds = 0;
	
	public ElapsedTime (long pTotalSeconds)
	{
		Utility.GetHMSFromSeconds((int)pTotalSeconds, out mHours, out mMinutes, out mSeconds);
	}
	
	public int Hours
	{
		get 
		{
			return mHours;
		}
	}
	
	public int Minutes
	{
		get 
		{
			return mMinutes;
		}
	}
	
	public int Seconds
	{
		get 
		{
			return mSeconds;
		}
	}
	
	public string TwoDigitHoursString
	{
		get 
		{
			if (mHours.ToString().Length < 2)
			{
				return "0" + mHours.ToString();
			}
			else
			{
				return mHours.ToString();
			}
		}
	}
	
	public string TwoDigitMinutesString
	{
		get 
		{
			if (mMinutes.ToString().Length < 2)
			{
				return "0" + mMinutes.ToString();
			}
			else
			{
				return mMinutes.ToString();
			}
		}
	}
	
	public string TwoDigitSecondsString
	{
		get 
		{
			if (mSeconds.ToString().Length < 2)
			{
				return "0" + mSeconds.ToString();
			}
			else
			{
				return mSeconds.ToString();
			}
		}		
	}
}
