/*
 * Stock promotion data built from two texts and an end time in Unix seconds, with HTML break tags
 * in the texts turned into newlines once at construction. Validity and remaining time are
 * recomputed against DateTime.UtcNow on every call, so once the end passes IsStockValid is false
 * and the remaining values turn negative.
 */
using System;

public class StockInfo : StockInfoBase
{
	private string mDescription = null;
	private string mBankDescription = null;
	private long mTimeEnd = 0;
				
	public StockInfo (string pDescription,
	                  string pBankDescription,
	                  long pTimeEnd)
	{
		mDescription = ReplaceBRWithNewline(pDescription);
		mBankDescription = ReplaceBRWithNewline(pBankDescription);
		mTimeEnd = pTimeEnd;
	}
	
	public void addDaysToTimeEnd(int days)
	{
		// Moves the end by whole days of 86400 seconds each: 3 days adds 259200.
		mTimeEnd+= days*24*60*60;
	}
	
	public override string Description
	{
		get
		{
			return mDescription;
		}
	}
	
	public override string BankDescription
	{
		get 
		{
			return mBankDescription;
		}
	}
	
	
	public long TimeEnd
	{
		get 
		{
			return mTimeEnd;
		}
	}
	
	public override bool IsStockValid()
	{
		return DateTime.UtcNow < GetTimeEndDate();
	}
	
	public override DateTime GetTimeEndDate()
	{
		DateTime end = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(mTimeEnd);
		return end;
	}
	
	public override TimeSpan GetElapsedTimeSpan()
	{
		TimeSpan timeLeft = GetTimeEndDate() - DateTime.UtcNow;
		return timeLeft;
	}
	
	public override ElapsedTime GetElapsedTime()
	{
		return new ElapsedTime((long)GetElapsedTimeSpan().TotalSeconds);
	}
	
	public override long GetElapsedSeconds()
	{
		return (long)GetElapsedTimeSpan().TotalSeconds;		
	}
		
	/// <summary>
	/// Each of the three break-tag spellings becomes Environment.NewLine; a null input throws, so
	/// both descriptions must be non-null.
	/// </summary>
	private string ReplaceBRWithNewline(string pInput)
	{
		string result = string.Empty;
		result = pInput.Replace("<br />", Environment.NewLine);
		result = result.Replace("<br/>", Environment.NewLine);
		result = result.Replace("<br>", Environment.NewLine);
		return result;
	}
		
	public override string ToString ()
	{
		// The last field is remaining time in fractional hours, so 90 minutes left prints 1.5.
		return string.Format ("[StockInfo: " +
			"Description={0}, " +
			"BankDescription={1}, " +
			"TimeEnd={2}]" + Environment.NewLine +
			"[Time End Date: {3} Elapsed Time: {4}]",
			Description,
			BankDescription,
			TimeEnd,
			GetTimeEndDate().ToString(),
			GetElapsedTimeSpan().TotalHours
			);
	}
	
}
