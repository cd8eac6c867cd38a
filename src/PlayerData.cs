/*
 * Holds data for a player profile, a gift and a wish list. PlayerData is built either with
 * defaults for a new local player (the device id as db id, level 1, zero currencies, the current
 * Unix timestamp) or from a full list of values. It offers only getters, apart from the wish list,
 * which has a setter. GiftData pairs a small_id with an item. WishlistData splits a
 * comma-separated string into a list of wishes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PlayerData {

	private string db_id;
	private string fb_id;
	private string small_id;
	private string avatar;
	private string name;
	private int level;
	private int exp;
	private int silver;
	private int gold;
    private long time;
    private int realSilver;
    private int falseSilver;
    private int realGold;
    private int falseGold;

    /// <summary>
    /// Neither constructor sets this, so it stays null until setWishList is called.
    /// </summary>
    private List<string> wish_list; // only id list

	public PlayerData () {
		db_id = SystemInfo.deviceUniqueIdentifier;
		fb_id = string.Empty;
		small_id = string.Empty;
		avatar = "AVA01";
		name = "Player";
		level = 1;
		exp = 0;
		silver = 0;
		gold = 0;
        time = (long)HelperWWW.ConvertToUnixTimestamp();
        realSilver = 0;
        falseSilver = 0;
        realGold = 0;
        falseGold = 0;
	}

	/// <summary>
	/// Arguments are positional, and the totals silver and gold are stored as given, not summed
	/// from the real and false amounts.
	/// </summary>
	public PlayerData (string pDbId, string pFbId, string pSmallId, string pAvatar, string pName, int pLevel, int pExp, int pSilver, int pGold, long pTime, int real_silver, int false_silver, int real_gold, int false_gold) {
		db_id = pDbId;
		fb_id = pFbId;
		small_id = pSmallId;
		avatar = pAvatar;
		name = pName;
		level = pLevel;
		exp = pExp;
		silver = pSilver;
		gold = pGold;
        time = pTime;
        realSilver = real_silver;
        falseSilver = false_silver;
        realGold = real_gold;
        falseGold = false_gold;
	}

	public string getDbId () {
		return db_id;
	}
	public string getFbId () {
		return fb_id;
	}
	public string getSmallId () {
		return small_id;
	}
	public string getAvatar () {
		return avatar;
	}
	public string getName () {
		return name;
	}
	public int getLevel () {
		return level;
	}
	public int getExp () {
		return exp;
	}
	public int getTotalSilver () {
		return silver;
	}
	public int getTotalGold () {
		return gold;
	}
	public int getRealSilver () {
		return realSilver;
	}
	public int getFalseSilver()
	{
		return falseSilver;
	}
	public int getRealGold()
	{
		return realGold;
	}
	public int getFalseGold()
	{
		return falseGold;
	}
	public long getTime()
	{
		return time;
	}
	public void setWishList(List<string> wishes) {
		wish_list = wishes;
	}
	
	public List<string> getWishList() {
		return wish_list;
	}
	
	/// <summary>
	/// Leaves out the real and false currency split and the wish list.
	/// </summary>
	public override string ToString()
	{
		return string.Format ("db_id: {0}  fb_id: {1} small_id: {2} avatar: {3} name: {4}  level: {5} exp: {6} silver: {7} gold: {8} time: {9}", db_id, fb_id, small_id, avatar, name, level, exp, silver, gold, time);
	}
}

public class GiftData {

	private string small_id;
	private string item;

	public GiftData (string pSmall_id, string pItem) {
		small_id = pSmall_id;
		item = pItem;
	}

	public string getSmall_id () {
		return small_id;
	}
	public string getItem () {
		return item;
	}

	public override string ToString()
	{
		return string.Format ("small_id: {0}  item: {1}", small_id, item);
	}
}


public class WishlistData
{
	private string small_id;
	private List<string> wishes;
	
	/// <summary>
	/// Empty pieces are dropped and items are not trimmed: "a,, b," gives "a" and " b", and an
	/// empty string gives an empty list.
	/// </summary>
	public WishlistData(string smallId, string wishlist_string)
	{
		small_id = smallId;
		string[] strings = wishlist_string.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		wishes = new List<string>(strings);
	}
	
	public string getSmallId()
	{
		return small_id;
	}
	
	public List<string> getWishes()
	{
		return wishes;
	}
	
	public override string ToString()
	{
		return string.Format ("small_id: {0}  wishes: {1}", small_id, wishes.asString());
	}
}
