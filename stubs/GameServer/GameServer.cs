// Stands in for the game's PHP server: a small HTTP server on 127.0.0.1 that answers every request
// the game's code makes (games/test_db/DbHandler.php, stats/save_info.php, save_mc.php, block_mc.php,
// stocks/getStock.php, the banner list and images, games/review.php, push notes, translator.php and
// the connection checks), in the form the code parses, from what was sent to it while it runs.
// Requests are routed by the file name of the path only, since the engine stand-in's WWW drops the host.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;

public class GameServer
{
	public const string DEFAULT_URL = "http://127.0.0.1:8765/";

	// The player fields DbHandler sends and reads, in the order they are answered.
	private static readonly string[] PLAYER_FIELDS = { "db_id", "fb_id", "small_id", "avatar", "name", "level", "exp", "silver", "gold", "time", "real_silver", "false_silver", "real_gold", "false_gold" };
	private static readonly string[] PUSH_NOTE_FIELDS = { "db_id", "device_token", "last_access", "energy_notes_enabled", "leave_notes_enabled", "energy_full_time" };

	// A white 1x1 PNG, answered for every banner image.
	private static readonly byte[] BANNER_IMAGE = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

	/// <summary>
	/// One bonus stock offer; its id is offer_1, offer_2 or offer_3 by its place in Offers.
	/// </summary>
	public class StockOffer
	{
		public int Count;
		public string Type;
		public Dictionary<string, int> Items = new Dictionary<string, int>();
	}

	// Everything below is kept in memory while the server runs; read it when no request is in flight.
	/// <summary>"METHOD /path?query body" of every request, in the order they came.</summary>
	public List<string> Requests = new List<string>();
	/// <summary>Players by db_id, each the fields as last sent (time set by the server).</summary>
	public Dictionary<string, Dictionary<string, string>> Players = new Dictionary<string, Dictionary<string, string>>();
	/// <summary>Gifts waiting for a receiver: receiver's small id and item id.</summary>
	public List<KeyValuePair<string, string>> Gifts = new List<KeyValuePair<string, string>>();
	/// <summary>Wish lists by small id, as the comma string the game sends.</summary>
	public Dictionary<string, string> Wishes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	public HashSet<string> BlockedUsers = new HashSet<string>();
	public Dictionary<string, int> ReviewStatuses = new Dictionary<string, int>();
	/// <summary>Push note settings by player id, with PUSH_NOTE_FIELDS as keys.</summary>
	public Dictionary<string, Dictionary<string, string>> PushNotes = new Dictionary<string, Dictionary<string, string>>();

	/// <summary>End of the double money stock (Unix seconds); 0 or a past time means none runs.</summary>
	public long StockTimeEnd = 0;
	/// <summary>End of the bonus stock that carries Offers; a week from the server's start.</summary>
	public long BonusStockTimeEnd = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 7 * 24 * 60 * 60;
	public List<StockOffer> Offers = new List<StockOffer>();
	/// <summary>How many banners the banner list names.</summary>
	public int BannerCount = 1;
	/// <summary>Ad network weights for the commerce list: key, then show and part.</summary>
	public Dictionary<string, int[]> Commerce = new Dictionary<string, int[]>();

	private readonly string mPrefix;
	private readonly object mLock = new object();
	private HttpListener mListener;

	public GameServer(string prefix)
	{
		mPrefix = prefix.EndsWith("/") ? prefix : prefix + "/";

		Commerce.Add("ad_applovin", new int[] { 1, 1 });
		Commerce.Add("ad_chartboost", new int[] { 1, 1 });
	}

	/// <summary>Held while a request is answered: lock it to read the lists above while the game runs.</summary>
	public object SyncRoot
	{
		get { return mLock; }
	}

	public string getPrefix()
	{
		return mPrefix;
	}

	public void Start()
	{
		mListener = new HttpListener();
		mListener.Prefixes.Add(mPrefix);
		mListener.Start();
		HttpListener listener = mListener;
		Thread thread = new Thread(delegate() { listen(listener); });
		thread.IsBackground = true;
		thread.Start();
	}

	public void Stop()
	{
		if (mListener != null)
		{
			mListener.Close();
			mListener = null;
		}
	}

	private void listen(HttpListener listener)
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				// Stop closed the listener.
				return;
			}
			ThreadPool.QueueUserWorkItem(delegate { handle(context); });
		}
	}

	private void handle(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		HttpListenerResponse response = context.Response;
		try
		{
			string body = string.Empty;
			if (request.HasEntityBody)
			{
				using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				{
					body = reader.ReadToEnd();
				}
			}
			// A WWW without a form sends its fields in the query, one with a WWWForm in the body.
			NameValueCollection fields = HttpUtility.ParseQueryString(request.Url.Query);
			fields.Add(HttpUtility.ParseQueryString(body));

			string path = request.Url.AbsolutePath;
			string file = path.Substring(path.LastIndexOf('/') + 1);
			string host = request.Url.GetLeftPart(UriPartial.Authority);

			byte[] reply;
			lock (mLock)
			{
				Requests.Add(request.HttpMethod + " " + request.Url.PathAndQuery + (body.Length > 0 ? " " + body : string.Empty));
				if (file.EndsWith(".png"))
				{
					response.ContentType = "image/png";
					reply = BANNER_IMAGE;
				}
				else
				{
					string text = answer(file, fields, host);
					if (text == null)
					{
						response.StatusCode = 404;
						text = "unknown request: " + request.Url.PathAndQuery;
					}
					response.ContentType = text.StartsWith("<") ? "text/xml; charset=utf-8" : text.StartsWith("{") ? "application/json" : "text/plain; charset=utf-8";
					reply = Encoding.UTF8.GetBytes(text);
				}
			}
			response.ContentLength64 = reply.Length;
			response.OutputStream.Write(reply, 0, reply.Length);
		}
		catch (Exception e)
		{
			try
			{
				response.StatusCode = 500;
				byte[] error = Encoding.UTF8.GetBytes(e.Message);
				response.OutputStream.Write(error, 0, error.Length);
			}
			catch (Exception)
			{
			}
		}
		finally
		{
			try { response.Close(); } catch (Exception) { }
		}
	}

	/// <summary>
	/// The reply text for one request, or null for a request the game never makes.
	/// </summary>
	private string answer(string file, NameValueCollection f, string host)
	{
		switch (file)
		{
			case "DbHandler.php":
				return dbHandler(f);
			case "save_info.php":
			case "save_mc.php":
				// Statistics: only recorded (Requests).
				return "ok";
			case "block_mc.php":
				return blockMc(f);
			case "getStock.php":
				return stock(f);
			case "checkBanner.php":
				return banners(host);
			case "banner_out.php":
				return "ok";
			case "commerce.php":
				StringBuilder lines = new StringBuilder();
				foreach (KeyValuePair<string, int[]> pair in Commerce)
				{
					lines.Append(pair.Key + " {\"show\":" + pair.Value[0] + ", \"part\":" + pair.Value[1] + "}\n");
				}
				return lines.ToString();
			case "review.php":
				return review(f);
			case "update_push_notes.php":
				return pushNotes(f);
			case "read_users_data.php":
				return f["action"] == "read_push_notes" ? pushNotesXml(null) : null;
			case "translator.php":
				// No translation service stands behind it: the text comes back as sent.
				return f["text"] ?? string.Empty;
			case "":
			case "index.php":
				// Connection checks only look at the error.
				return "ok";
		}
		return null;
	}

	private string dbHandler(NameValueCollection f)
	{
		string smallId = f["small_id"] ?? string.Empty;
		switch (f["action"])
		{
			case "get_player":
				return playerXml(getOrCreatePlayer(f["db_id"]));
			case "get_player_on_small_id":
				Dictionary<string, string> found = findPlayerOnSmallId(smallId);
				return found != null ? playerXml(found) : "<no_player small_id=\"" + esc(smallId) + "\"/>";
			case "set_player":
			case "insert_player_with_params":
				Dictionary<string, string> player = getOrCreatePlayer(f["db_id"]);
				foreach (string key in PLAYER_FIELDS)
				{
					if (key != "db_id" && f[key] != null)
					{
						player[key] = f[key];
					}
				}
				player["time"] = now();
				return playerXml(player);
			case "get_fb_players":
				List<string> fbIds = new List<string>((f["fb_ids"] ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
				StringBuilder players = new StringBuilder("<players>");
				foreach (Dictionary<string, string> p in Players.Values)
				{
					if (p["fb_id"] != string.Empty && fbIds.Contains(p["fb_id"]))
					{
						players.Append(playerXml(p));
					}
				}
				return players.Append("</players>").ToString();
			case "set_gift":
				Gifts.Add(new KeyValuePair<string, string>(smallId, f["item"] ?? string.Empty));
				return giftsXml(smallId);
			case "get_gifts":
				return giftsXml(smallId);
			// The game's action for removing a player's gifts (DbHandler.removeGiftsOnSmallId).
			case "remove_wishes":
				Gifts.RemoveAll(delegate(KeyValuePair<string, string> g) { return sameSmallId(g.Key, smallId); });
				return giftsXml(smallId);
			case "set_wishes":
				Wishes[smallId] = f["wishes"] ?? string.Empty;
				return wishesXml(smallId);
			case "get_wishes":
				return wishesXml(smallId);
			case "get_exist_small_id":
				int count = 0;
				foreach (Dictionary<string, string> p in Players.Values)
				{
					if (smallId != string.Empty && sameSmallId(p["small_id"], smallId))
					{
						count++;
					}
				}
				return count.ToString();
			case "write_push_note":
				return setPushNote(f["id"], f["device_token"], f["last_access"], f);
		}
		return null;
	}

	/// <summary>
	/// A db_id the server does not know yet gets a new player (PlayerData's first-start values), since
	/// the game's first start reads its player from here. Its small id stays empty: the game makes its
	/// friend code itself (LocalSaver.genSmallId, checked with get_exist_small_id) and sends it with
	/// set_player.
	/// </summary>
	private Dictionary<string, string> getOrCreatePlayer(string dbId)
	{
		if (string.IsNullOrEmpty(dbId))
		{
			dbId = Guid.NewGuid().ToString();
		}
		Dictionary<string, string> player;
		if (!Players.TryGetValue(dbId, out player))
		{
			player = new Dictionary<string, string>();
			foreach (string key in PLAYER_FIELDS)
			{
				player[key] = "0";
			}
			player["db_id"] = dbId;
			player["fb_id"] = string.Empty;
			player["small_id"] = string.Empty;
			player["avatar"] = "AVA01";
			player["name"] = "Player";
			player["level"] = "1";
			player["time"] = now();
			Players.Add(dbId, player);
		}
		return player;
	}

	private Dictionary<string, string> findPlayerOnSmallId(string smallId)
	{
		foreach (Dictionary<string, string> p in Players.Values)
		{
			if (smallId != string.Empty && sameSmallId(p["small_id"], smallId))
			{
				return p;
			}
		}
		return null;
	}

	// Small ids match without regard to case, as the game's codes are typed by hand.
	private static bool sameSmallId(string a, string b)
	{
		return string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
	}

	private string playerXml(Dictionary<string, string> player)
	{
		StringBuilder xml = new StringBuilder("<player");
		foreach (string key in PLAYER_FIELDS)
		{
			xml.Append(" " + key + "=\"" + esc(player[key]) + "\"");
		}
		return xml.Append("/>").ToString();
	}

	private string giftsXml(string smallId)
	{
		StringBuilder xml = new StringBuilder("<gifts>");
		foreach (KeyValuePair<string, string> gift in Gifts)
		{
			if (sameSmallId(gift.Key, smallId))
			{
				xml.Append("<gift small_id=\"" + esc(gift.Key) + "\" item=\"" + esc(gift.Value) + "\"/>");
			}
		}
		return xml.Append("</gifts>").ToString();
	}

	private string wishesXml(string smallId)
	{
		string wishes;
		Wishes.TryGetValue(smallId, out wishes);
		return "<wish_list small_id=\"" + esc(smallId) + "\" wishes=\"" + esc(wishes ?? string.Empty) + "\"/>";
	}

	private string blockMc(NameValueCollection f)
	{
		string userId = f["user_id"] ?? string.Empty;
		switch (f["cmd"])
		{
			case "block_user":
				BlockedUsers.Add(userId);
				return "user blockedsuccess!";
			case "check_user":
				return BlockedUsers.Contains(userId) ? "user blockedsuccess!" : "user not blocked success!";
		}
		// Roulette statistics (db, roul): only recorded.
		return "ok";
	}

	/// <summary>
	/// A POST may set the stock first: time_end, bonus_time_end (Unix seconds), and one offer from
	/// offer_count, offer_type and offer_items ("T0001:2,T0002:1").
	/// </summary>
	private string stock(NameValueCollection f)
	{
		long time;
		if (long.TryParse(f["time_end"], out time)) StockTimeEnd = time;
		if (long.TryParse(f["bonus_time_end"], out time)) BonusStockTimeEnd = time;
		int count;
		if (int.TryParse(f["offer_count"], out count))
		{
			StockOffer offer = new StockOffer();
			offer.Count = count;
			offer.Type = f["offer_type"] ?? "gold";
			foreach (string pair in (f["offer_items"] ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = pair.Split(':');
				offer.Items[parts[0]] = parts.Length > 1 ? int.Parse(parts[1]) : 1;
			}
			Offers.Clear();
			Offers.Add(offer);
		}

		// Numbers go as strings: the parser reads every value through ToString().
		StringBuilder bonus = new StringBuilder();
		bonus.Append("{\"desc\":" + json("Bonus offers: " + Offers.Count) + ",\"desc_bank\":" + json("Bonus offers on purchases") + ",\"time_end\":\"" + BonusStockTimeEnd + "\"");
		for (int i = 0; i < Offers.Count && i < 3; i++)
		{
			StockOffer offer = Offers[i];
			bonus.Append(",\"offer_" + (i + 1) + "\":{\"count\":\"" + offer.Count + "\",\"type\":" + json(offer.Type));
			bonus.Append(",\"tooltip_eng\":" + json("+" + offer.Count + " " + offer.Type) + ",\"after_message_eng\":" + json("You got " + offer.Count + " " + offer.Type + " more"));
			bonus.Append(",\"tooltip_rus\":" + json("+" + offer.Count + " " + offer.Type) + ",\"after_message_rus\":" + json("Вы получили ещё " + offer.Count + " " + offer.Type));
			bonus.Append(",\"bonus_items_ary\":[");
			int n = 0;
			foreach (KeyValuePair<string, int> item in offer.Items)
			{
				bonus.Append((n++ > 0 ? "," : string.Empty) + "[" + json(item.Key) + ",\"" + item.Value + "\"]");
			}
			bonus.Append("]}");
		}
		bonus.Append("}");
		return "{\"desc\":" + json("Double money") + ",\"desc_bank\":" + json("Double money on every purchase") + ",\"time_end\":\"" + StockTimeEnd + "\",\"bonus_stock\":" + bonus + "}";
	}

	private string banners(string host)
	{
		StringBuilder xml = new StringBuilder("<result>");
		for (int i = 1; i <= BannerCount; i++)
		{
			// The game downloads image minus ".png" plus "@1x.png", ".png" and "@2x.png".
			xml.Append("<banner id=\"" + i + "\" image=\"" + esc(host + "/news/banners/banner" + i + ".png") + "\" url=\"" + esc(host + "/news/banner" + i) + "\" priority=\"" + i + "\" params=\"3,10,5\"/>");
		}
		return xml.Append("</result>").ToString();
	}

	private string review(NameValueCollection f)
	{
		string id = f["id"] ?? string.Empty;
		int status;
		if (f["action"] == "set_reviewed" && int.TryParse(f["reviewed"], out status))
		{
			ReviewStatuses[id] = status;
		}
		// 0 is the game's "not set".
		ReviewStatuses.TryGetValue(id, out status);
		return status.ToString();
	}

	private string pushNotes(NameValueCollection f)
	{
		string id = f["id"] ?? string.Empty;
		if (f["action"] == "write_data")
		{
			setPushNote(id, f["token"], now(), f);
		}
		return pushNotesXml(id);
	}

	private string setPushNote(string id, string token, string lastAccess, NameValueCollection f)
	{
		Dictionary<string, string> note = new Dictionary<string, string>();
		note["db_id"] = id ?? string.Empty;
		note["device_token"] = token ?? string.Empty;
		note["last_access"] = lastAccess ?? now();
		note["energy_notes_enabled"] = f["energy_notes_enabled"] ?? "0";
		note["leave_notes_enabled"] = f["leave_notes_enabled"] ?? "0";
		note["energy_full_time"] = f["energy_full_time"] ?? "0";
		PushNotes[note["db_id"]] = note;
		return pushNotesXml(note["db_id"]);
	}

	/// <summary>
	/// The push notes of one player, or of all players for a null id.
	/// </summary>
	private string pushNotesXml(string id)
	{
		StringBuilder xml = new StringBuilder("<push_notes>");
		foreach (Dictionary<string, string> note in PushNotes.Values)
		{
			if (id == null || note["db_id"] == id)
			{
				xml.Append("<push_note");
				foreach (string key in PUSH_NOTE_FIELDS)
				{
					xml.Append(" " + key + "=\"" + esc(note[key]) + "\"");
				}
				xml.Append("/>");
			}
		}
		return xml.Append("</push_notes>").ToString();
	}

	private static string now()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
	}

	private static string esc(string value)
	{
		return SecurityElement.Escape(value ?? string.Empty);
	}

	private static string json(string value)
	{
		StringBuilder s = new StringBuilder("\"");
		foreach (char c in value ?? string.Empty)
		{
			if (c == '"' || c == '\\') s.Append('\\').Append(c);
			else if (c < ' ') s.Append("\\u" + ((int)c).ToString("x4"));
			else s.Append(c);
		}
		return s.Append('"').ToString();
	}

	public static void Main(string[] args)
	{
		ManualResetEvent quit = new ManualResetEvent(false);
		Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
		{
			e.Cancel = true;
			quit.Set();
		};

		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		GameServer server = new GameServer(string.IsNullOrEmpty(url) ? DEFAULT_URL : url);
		server.Start();
		Console.WriteLine("GameServer (stand-in for the game's PHP server) listening on " + server.getPrefix());
		quit.WaitOne();
		server.Stop();
	}
}
