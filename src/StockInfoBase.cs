/*
 * Contract shared by StockInfo and BonusStockInfo: two display texts, an end time and
 * remaining-time queries for the views.
 */
using System;

public abstract class StockInfoBase
{	
	public abstract string BankDescription
	{
		get;
	}
	
	public abstract string Description
	{
		get;
	}
	
	public abstract bool IsStockValid();
	public abstract DateTime GetTimeEndDate();
	public abstract TimeSpan GetElapsedTimeSpan();
	
	public abstract ElapsedTime GetElapsedTime();
	public abstract long GetElapsedSeconds();

}
