/*
 * Describes a time-limited promotion with two texts, an end time in Unix seconds and a list of
 * Offer entries looked up by id. Validity and the remaining-time values all derive from the end
 * time compared with DateTime.UtcNow, so they change on every call.
 */
using System;
using System.Collections.Generic;

public class BonusStockInfo : StockInfoBase
{
	private string description;
	private string description_bank;
	private long time_end;
	private List<Offer> offers;
	
	public BonusStockInfo (string pDescription,
	                    string pDescriptionBank,
	                    long pTimeEnd,
	                    List<Offer> pOffers)
	{
		description = pDescription;
		description_bank = pDescriptionBank;
		time_end = pTimeEnd;
		offers = pOffers;
	}
	
	public void addDaysToTimeEnd(int days)
	{
		// Shifts the end by whole days: 2 days adds 2*24*60*60 = 172800 seconds.
		time_end+= days*24*60*60;
	}
	
	public Offer getOffer(string of_id)
	{
		// Returns the first offer whose id matches by string value, or null when the list is null
		// or nothing matches.
		if(offers!=null)
		foreach (Offer of in offers)
		{
			if(of.getOfferId() == of_id)
			return of;
		}
		return null;
	}
	public override string BankDescription
	{
		get {
			return description_bank;
		}
	}

	public override string Description
	{
		get {
			return description;
		}
	}
	public override bool IsStockValid()
	{
		return DateTime.UtcNow < GetTimeEndDate();
	}
	
	public override DateTime GetTimeEndDate()
	{
		// time_end counts seconds from the 1970 epoch built here, and the result is compared with
		// UtcNow; adding 86400 moves the end one day later.
		DateTime end = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(time_end);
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
	
	private string ReplaceBRWithNewline(string pInput)
	{
		string result = string.Empty;
		result = pInput.Replace("<br />", Environment.NewLine);
		result = result.Replace("<br/>", Environment.NewLine);
		result = result.Replace("<br>", Environment.NewLine);
		return result;
	}
}
