/*
 * Sends player, gift and wish-list requests to one server script as POST forms and turns its XML
 * replies into PlayerData, GiftData and WishlistData. Each public entry point starts a coroutine
 * that builds a WWWForm with an action field and yields until the WWW finishes. It then logs the
 * reply, stores the result in a public field, or hands it to every matching handler component.
 * Callers that need a stored result must yield on the public ...Cor coroutine before reading
 * getPlayer, giftList, wishlist or playerCountInSmallId, because those fields are shared and the
 * last request to finish wins. One instance survives scene loads, and later copies destroy
 * themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Db handler.
/// </summary>
[AddComponentMenu("FC/PHP/Db Handler")]
public class DbHandler : Singleton<DbHandler>
{
	/// <summary>
	/// Last wish list parsed by getWishListCor. It is null after a failed request and left
	/// unchanged when a reply has no wish_list element.
	/// </summary>
	public WishlistData wishlist;
	/// <summary>
	/// Player found by getPlayerOnSmallIdCor, or null when the request failed or the reply held no
	/// player element.
	/// </summary>
	public PlayerData getPlayer;
	/// <summary>
	/// Gifts from the last getGiftsCor call; replaced by a new list on success and emptied in place
	/// on error.
	/// </summary>
	public List<GiftData> giftList = new List<GiftData>();
	/// <summary>
	/// The number the server returned for get_exist_small_id, or 0 after a failed request.
	/// </summary>
	public int playerCountInSmallId = 0;

	/// <summary>
	/// Static, so every DbHandler shares it; the first instance to wake sets it and every later one
	/// checks it.
	/// </summary>
	static bool started = false;

	/// <summary>
	/// Keeps the first instance alive across scene loads and destroys the whole GameObject of any
	/// later instance, so stored results and running requests are not split between copies.
	/// </summary>
	void Awake()
	{
		if(!started)
		{
			started = true;
			DontDestroyOnLoad (gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void readPlayer(string db_id)
	{
		Debug.Log("Read player from server");
		StartCoroutine(readPlayerCor(db_id));
	}

	/// <summary>
	/// Posts get_player for one db_id and then notifies the PlayerDataReceivedHandler components,
	/// unless parsing throws first.
	/// </summary>
	System.Collections.IEnumerator readPlayerCor(string db_id)
	{
		WWWForm form = new WWWForm();
		form.AddField("action", "get_player");
		form.AddField("db_id", db_id);
		WWW www = new WWW(UrlPath.get_db_handler_path(), form);

		yield return www;

		PlayerData playerData = null;

		// On a network error handlers get a default-constructed PlayerData rather than null; on
		// success they get null if no top-level player element is found.
		if(www.error != null)
		{
			Debug.LogError("error of reading user");
			playerData = new PlayerData();
		}
		else
		{
			Debug.Log("player = " + www.text);
			XmlDocument document = new XmlDocument();
			// With XmlResolver set to null, LoadXml does not fetch external DTDs or entities named
			// in the reply.
			document.XmlResolver = null;
			// A reply that is not well-formed XML makes LoadXml throw, which ends the coroutine
			// before any handler is notified.
			document.LoadXml(www.text);
			
			foreach(XmlNode player in document.ChildNodes)
			{
				if(player.Name == "player")
				{
					// A missing attribute yields a null XmlAttribute and a NullReferenceException,
					// and non-numeric text makes int.Parse or long.Parse throw; either one stops
					// the coroutine.
					string dbId = (player.Attributes["db_id"].Value);
					string fb_id = (player.Attributes["fb_id"].Value);
					string small_id = (player.Attributes["small_id"].Value);
					string avatar = (player.Attributes["avatar"].Value);
					string name = (player.Attributes["name"].Value);
					int level = int.Parse(player.Attributes["level"].Value);
					int exp = int.Parse(player.Attributes["exp"].Value);
					int silver = int.Parse(player.Attributes["silver"].Value);
					int gold = int.Parse(player.Attributes["gold"].Value);
					long time = long.Parse(player.Attributes["time"].Value);
					int realSilver = int.Parse(player.Attributes["real_silver"].Value);
					int falseSilver = int.Parse(player.Attributes["false_silver"].Value);
					int realGold = int.Parse(player.Attributes["real_gold"].Value);
					int falseGold = int.Parse(player.Attributes["false_gold"].Value);
					
					// Arguments are positional; readPlayersCor passes the same order, with the
					// four real and false values set to 0.
					playerData = new PlayerData(dbId, fb_id, small_id, avatar, name, level, exp, silver, gold, 
					                            time, realSilver, falseSilver, realGold, falseGold);
				}
			}
		}

		// Each PlayerDataReceivedHandler in the array from U.FindObjectsOfType is called in turn;
		// a handler with no registered action does nothing.
		PlayerDataReceivedHandler[] handlers = U.FindObjectsOfType<PlayerDataReceivedHandler>();
		foreach(PlayerDataReceivedHandler h in handlers)
		{
			h.onPlayerDataReceived(playerData);
		}
	}

	public void insertPlayer(PlayerData playerData)
	{
		StartCoroutine(insertPlayerCor(playerData));
	}

	/// <summary>
	/// Posts insert_player_with_params with every PlayerData field except time; silver and gold are
	/// sent as the totals, next to their real and false parts.
	/// </summary>
	System.Collections.IEnumerator insertPlayerCor(PlayerData playerData)
	{
		WWWForm form = new WWWForm();
		form.AddField("action", "insert_player_with_params");
		form.AddField("db_id", playerData.getDbId());
		form.AddField("fb_id", playerData.getFbId());
		form.AddField("small_id", playerData.getSmallId());
		form.AddField("avatar", playerData.getAvatar());
		form.AddField("name", playerData.getName());
		form.AddField("level", playerData.getLevel());
		form.AddField("exp", playerData.getExp());
		form.AddField("silver", playerData.getTotalSilver());
		form.AddField("gold", playerData.getTotalGold());
		form.AddField("real_silver", playerData.getRealSilver());
		form.AddField("false_silver", playerData.getFalseSilver());
		form.AddField("real_gold", playerData.getRealGold());
		form.AddField("false_gold", playerData.getFalseGold());
		WWW www = new WWW(UrlPath.get_db_handler_path(), form);

		yield return www;

		// A failure is only logged, and the caller gets no signal either way.
		if(www.error != null)
		{
			Debug.LogError("error of reading user");
		}
		else
		{
			Debug.Log("insert player = " + www.text);
		}
	}

	public void getPlayerOnSmallId(string small_id)
	{
		StartCoroutine(getPlayerOnSmallIdCor(small_id));
	}

	/// <summary>
	/// Public so a caller can yield on it and then read getPlayer; getPlayerOnSmallId starts it
	/// without waiting.
	/// </summary>
	public IEnumerator getPlayerOnSmallIdCor(string small_id)
	{
		WWWForm form = new WWWForm();
		form.AddField("action", "get_player_on_small_id");
		form.AddField("small_id", small_id);
		WWW www = new WWW(UrlPath.get_db_handler_path(), form);
		
		yield return www;

		if(www.error != null)
		{
			getPlayer = null;
			Debug.LogError("error of reading user");
		}
		else
		{
			// Cleared before parsing, so a reply with no player element leaves null rather than an
			// earlier result.
			getPlayer = null;
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.LoadXml(www.text);
			
			foreach(XmlNode player in document.ChildNodes)
			{
				if(player.Name == "player")
				{
					string dbId = (player.Attributes["db_id"].Value);
					string fb_id = (player.Attributes["fb_id"].Value);
					string smallId = (player.Attributes["small_id"].Value);
					string avatar = (player.Attributes["avatar"].Value);
					string name = (player.Attributes["name"].Value);
					int level = int.Parse(player.Attributes["level"].Value);
					int exp = int.Parse(player.Attributes["exp"].Value);
					int silver = int.Parse(player.Attributes["silver"].Value);
					int gold = int.Parse(player.Attributes["gold"].Value);
					long time = long.Parse(player.Attributes["time"].Value);
					int realSilver = int.Parse(player.Attributes["real_silver"].Value);
					int falseSilver = int.Parse(player.Attributes["false_silver"].Value);
					int realGold = int.Parse(player.Attributes["real_gold"].Value);
					int falseGold = int.Parse(player.Attributes["false_gold"].Value);
	
					PlayerData playerData = new PlayerData(dbId, fb_id, smallId, avatar, name, level, exp, silver, gold, 
					                                       time, realSilver, falseSilver, realGold, falseGold);

					getPlayer = playerData;
				}
			}
		}
	}

	public void removeGiftsOnSmallId(string small_id)
	{
		StartCoroutine(removeGiftsOnSmallIdCor(small_id));
	}

	/// <summary>
	/// Posts action remove_wishes for the small_id and only logs the reply or the error.
	/// </summary>
	IEnumerator removeGiftsOnSmallIdCor(string small_id)
	{
		WWWForm form = new WWWForm();
		form.AddField("action", "remove_wishes");
		form.AddField("small_id", small_id);
		WWW www = new WWW(UrlPath.get_db_handler_path(), form);
		
		yield return www;
		
		if(www.error != null)
		{
			Debug.LogError("error of reading user");
		}
		else
		{
			Debug.Log("player = " + www.text);
		}
	}

	public void writePlayer(PlayerData playerData)
	{
		StartCoroutine(writePlayerCor(playerData));
	}

	/// <summary>
	/// Sends the same fields as insertPlayerCor under action set_player; the reply is checked only
	/// for an error to log.
	/// </summary>
	System.Collections.IEnumerator writePlayerCor(PlayerData playerData)
	{
		WWWForm form = new WWWForm();
		form.AddField("action", "set_player");
		form.AddField("db_id", playerData.getDbId());
		form.AddField("fb_id", playerData.getFbId());
		form.AddField("small_id", playerData.getSmallId());
		form.AddField("avatar", playerData.getAvatar());
		form.AddField("name", playerData.getName());
		form.AddField("level", playerData.getLevel());
		form.AddField("exp", playerData.getExp());
		form.AddField("silver", playerData.getTotalSilver());
		form.AddField("gold", playerData.getTotalGold());
		form.AddField("real_silver", playerData.getRealSilver());
		form.AddField("false_silver", playerData.getFalseSilver());
		form.AddField("real_gold", playerData.getRealGold());
		form.AddField("false_gold", playerData.getFalseGold());
		WWW www = new WWW(UrlPath.get_db_handler_path(), form);
		
		yield return www;
		
		if(www.error != null)
		{
			Debug.LogError("error of reading user");
		}
	}

	public void readPlayers(List<string> fb_ids_list)
	{
		StartCoroutine(readPlayersCor(fb_ids_list));
	}

	/// <summary>
	/// Parses a players element that holds many player elements and sends the whole list to each
	/// PlayerDataListReceivedHandler.
	/// </summary>
	IEnumerator readPlayersCor(List<string> fb_ids_list)
	{
		// All ids travel in one fb_ids field, built by the asString extension on the list.
		string fb_ids = fb_ids_list.asString();
		WWWForm form = new WWWForm();
		form.AddField("action", "get_fb_players");
		form.AddField("fb_ids", fb_ids);
		WWW www = new WWW(UrlPath.get_db_handler_path(), form);

		yield return www;

		// Unlike readPlayerCor, a failed request here notifies no handler.
		if(www.error != null)
		{
			Debug.LogError(" error of reading player: " + www.error);
		}
		else
		{
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.LoadXml(www.text);

			List<PlayerData> playerList = new List<PlayerData>();
			foreach(XmlNode players in document.ChildNodes)
			{
				if(players.Name == "players")
				{
					foreach(XmlNode player in players.ChildNodes)
					{
						if(player.Name == "player")
						{
							string db_id = (player.Attributes["db_id"].Value);
							string fb_id = (player.Attributes["fb_id"].Value);
							string small_id = (player.Attributes["small_id"].Value);
							string avatar = (player.Attributes["avatar"].Value);
							string name = (player.Attributes["name"].Value);
							int level = int.Parse(player.Attributes["level"].Value);
							int exp = int.Parse(player.Attributes["exp"].Value);
							int silver = int.Parse(player.Attributes["silver"].Value);
							int gold = int.Parse(player.Attributes["gold"].Value);
							long time = long.Parse(player.Attributes["time"].Value);
							
							// Only the ten attributes above are read, so real and false silver and
							// gold are 0 in each entry.
							PlayerData playerData = new PlayerData(db_id, fb_id, small_id, avatar, name, level, exp, silver, gold, time, 0, 0, 0, 0);
							playerList.Add(playerData);
						}
					}
				}
			}

			// If the reply has no players element, handlers still receive an empty list.
			PlayerDataListReceivedHandler[] handlers = U.FindObjectsOfType<PlayerDataListReceivedHandler>();
			foreach(PlayerDataListReceivedHandler h in handlers)
			{
				h.onPlayerDataListReceived(playerList);
			}
		}
	}

	public void setGift(string small_id, string item)
	{
		StartCoroutine(setGiftCor(small_id, item));
	}

	/// <summary>
	/// The reply and any error are ignored after the yield.
	/// </summary>
	public IEnumerator setGiftCor(string small_id, string item)
	{
		WWWForm form = new WWWForm();
		form.AddField("action", "set_gift");
		form.AddField("small_id", small_id);
		form.AddField("item", item);
		WWW www = new WWW(UrlPath.get_db_handler_path(), form);
		
		yield return www;
	}

	/// <summary>
	/// Reads the gifts and hands them to every GiftDataListReceivedHandler; callers that wait for
	/// getGiftsCor read giftList instead.
	/// </summary>
	public void getGifts(string small_id)
	{
		StartCoroutine(getGiftsAndNotifyCor(small_id));
	}

	/// <summary>
	/// Waits for getGiftsCor to finish so giftList is current, then passes that same list object to
	/// each GiftDataListReceivedHandler.
	/// </summary>
	IEnumerator getGiftsAndNotifyCor(string small_id)
	{
		yield return StartCoroutine(getGiftsCor(small_id));

		GiftDataListReceivedHandler[] handlers = U.FindObjectsOfType<GiftDataListReceivedHandler>();
		foreach(GiftDataListReceivedHandler h in handlers)
		{
			h.onDataListReceived(giftList);
		}
	}

	public IEnumerator getGiftsCor(string small_id)
	{
		WWWForm form = new WWWForm();
		form.AddField("action", "get_gifts");
		form.AddField("small_id", small_id);
		WWW www = new WWW(UrlPath.get_db_handler_path(), form);

		yield return www;

		if(www.error != null)
		{
			// Cleared in place, so a handler that kept the list from an earlier notification also
			// sees it empty.
			giftList.Clear();
			Debug.LogError("error of reading gifts: " + www.error);
		}
		else
		{
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			// The parsed gifts go into a separate list that is swapped in at the end, so a parse
			// exception leaves the previous giftList untouched.
			List<GiftData> giftDataList = new List<GiftData>();
			document.LoadXml(www.text);
			
			foreach(XmlNode gifts in document.ChildNodes)
			{
				if(gifts.Name == "gifts")
				{
					foreach(XmlNode gift in gifts.ChildNodes)
					{
						if(gift.Name == "gift")
						{
							string smallId = gift.Attributes["small_id"].Value;
							string item = gift.Attributes["item"].Value;
							GiftData data = new GiftData(smallId, item);
							giftDataList.Add(data);
						}
					}
				}
			}
			// Replacing the reference means lists handed out earlier keep their old contents.
			giftList = giftDataList;
		}
		
	}

	public void setWishList(string small_id, List<string> wishes)
	{
		StartCoroutine(setWishListCor(small_id, wishes));
	}

	/// <summary>
	/// The wishes are joined into one field by asString, and the reply is not checked.
	/// </summary>
	IEnumerator setWishListCor(string small_id, List<string> wishes)
	{
		string wish_string = wishes.asString();
		WWWForm form = new WWWForm();
		form.AddField("action", "set_wishes");
		form.AddField("small_id", small_id);
		form.AddField("wishes", wish_string);
		WWW www = new WWW(UrlPath.get_db_handler_path(), form);
		
		yield return www;
	}

	/// <summary>
	/// Reads the wish list and hands it to every WishlistReceivedHandler; callers that wait for
	/// getWishListCor read wishlist instead.
	/// </summary>
	public void getWishList(string small_id)
	{
		StartCoroutine(getWishListAndNotifyCor(small_id));
	}

	/// <summary>
	/// Uses the same wait-then-notify pattern as getGiftsAndNotifyCor; handlers receive null after
	/// a failed request.
	/// </summary>
	IEnumerator getWishListAndNotifyCor(string small_id)
	{
		yield return StartCoroutine(getWishListCor(small_id));

		WishlistReceivedHandler[] handlers = U.FindObjectsOfType<WishlistReceivedHandler>();
		foreach(WishlistReceivedHandler h in handlers)
		{
			h.onWishlistReceived(wishlist);
		}
	}

	public IEnumerator getWishListCor(string small_id)
	{
		WWWForm form = new WWWForm();
		form.AddField("action", "get_wishes");
		form.AddField("small_id", small_id);
		WWW www = new WWW(UrlPath.get_db_handler_path(), form);

		yield return www;

		if(www.error != null)
		{
			wishlist = null;
			Debug.LogError("error of reading wishes: " + www.error);
		}
		else
		{
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.LoadXml(www.text);
			
			// With no top-level wish_list element, wishlist is not reset and keeps the value from
			// an earlier call.
			foreach(XmlNode wish_list in document.ChildNodes)
			{
				if(wish_list.Name == "wish_list")
				{
					string smallId = wish_list.Attributes["small_id"].Value;
					string wish_string = wish_list.Attributes["wishes"].Value;
					WishlistData data = new WishlistData(smallId, wish_string);

					wishlist = data;
				}
			}
		}
	}

	public void getExistSmallId(string small_id)
	{
		StartCoroutine(getExistSmallIdCor(small_id));
	}

	/// <summary>
	/// Public so a caller can yield on it and then read playerCountInSmallId.
	/// </summary>
	public IEnumerator getExistSmallIdCor(string small_id)
	{
		WWWForm form = new WWWForm();
		form.AddField("action", "get_exist_small_id");
		form.AddField("small_id", small_id);
		WWW www = new WWW(UrlPath.get_db_handler_path(), form);
		
		yield return www;
		
		if(www.error != null)
		{
			playerCountInSmallId = 0;
			Debug.LogError("error of reading wishes: " + www.error);
		}
		else
		{
			// The whole reply must be an integer string: a body of "3" sets the count to 3, while
			// any other text makes Convert.ToInt32 throw and leaves the count as it was.
			playerCountInSmallId = Convert.ToInt32(www.text);
		}
		
	}

}
