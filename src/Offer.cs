/*
 * Holds one promotional offer: id, count, type string, a map of bonus item keys to amounts, and
 * tooltip and after-message texts in English and Russian. BonusStockInfo finds offers by the id
 * that getOfferId returns.
 */
using System.Collections.Generic;
public class Offer
{
	private string offerId;
	private int count;
	private string tooltip_eng;
	private string after_message_eng;
	private string tooltip_rus;
	private string after_message_rus;
	private Dictionary<string, int> bonus_items_array;
	private string type;
	public Offer (string ofId, int pcount, string tt_eng, string am_eng, string tt_rus, string am_rus, string pType, Dictionary<string, int> bi_array)
	{
		offerId = ofId;
		count = pcount;
		tooltip_eng = tt_eng;
		after_message_eng = am_eng;
		tooltip_rus = tt_rus;
		after_message_rus = am_rus;
		type = pType;
		bonus_items_array = bi_array;
	}
	
	public string getToolTip()
	{
		// The game language is read on each call, so a language switch shows at once; Russian gets
		// the Russian text and every other language falls back to English.
		if (GameState.getGameLanguage()==GameLanguage.English)
		{
			return tooltip_eng;
		}
		else
		if (GameState.getGameLanguage()==GameLanguage.Russian)
		{
			return tooltip_rus;
		}
		else 
		return tooltip_eng;
	}
	
	public string getAfterMessage()
	{
		if (GameState.getGameLanguage()==GameLanguage.English)
		{
			return after_message_eng;
		}
		else
		if (GameState.getGameLanguage()==GameLanguage.Russian)
		{
			return after_message_rus;
		}
		else 
		return after_message_eng;
	}
	
	public string getOfferId()
	{
		return offerId;
	}
	
	public int getCount()
	{
		return count;
	}
	
	public string getType()
	{
		return type;
	}
	
	public Dictionary<string, int> getBonusItemsArray()
	{
		return bonus_items_array;
	}
}
