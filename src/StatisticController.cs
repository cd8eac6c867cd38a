/*
 * Sends gameplay statistics as HTTP GET requests. Each of the five request methods starts a
 * coroutine that asks a private builder for a query string, with a cmd of start_game, purchases,
 * payments, new_level or end_game. The coroutine sends that string with WWW and logs any error. A
 * builder returns an empty string when there is no GS.Player (and, for end_game, when there is no
 * room result), and the coroutine then sends nothing. The private fields cache the last values
 * read by whichever builder ran most recently.
 */
using System.Collections;
using System;
using UnityEngine;

public class StatisticController : MonoBehaviour
{
	/// <summary>
	/// Every builder overwrites this with FCBinding.GetDeviceType() before use.
	/// </summary>
	private int platform = 1;
	private string user_id = string.Empty;
	private int game_money;
	private int real_money;
	private int user_level;
	private int user_session;
	/// <summary>
	/// No method assigns this field: GetStartStatisticsString builds its date in a local variable
	/// of the same name.
	/// </summary>
	private string last_login = string.Empty; //yyyy-mm-dd
	
	private static StatisticController _inst;
	/// <summary>
	/// Found lazily through GS.FindObj on first access, and again whenever the cached instance has
	/// been destroyed.
	/// </summary>
	public static StatisticController Instance
	{
		get
		{
			if (!_inst)
			{
				_inst = GS.FindObj<StatisticController>();
			}
			return _inst;
		}
	}
	
	private static bool statStarted = false;
	/// <summary>
	/// The first instance to wake survives scene loads; any later copy destroys itself, so one
	/// collector persists.
	/// </summary>
	void Awake()
	{
		if (!statStarted)
		{
			DontDestroyOnLoad(gameObject);
			statStarted = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	string GetStartStatisticsString()
	{
        if (GS.Player != null)
        {
            platform = FCBinding.GetDeviceType();
            user_id = GS.UDID;
            game_money = Game.getMonetaryManager().TotalSilver;
            real_money = Game.getMonetaryManager().TotalGold;
            user_level = GS.Player.GetLevel();
            // Defaults to 1 when the PlayerSession key has never been saved.
            user_session = PlayerPrefs.GetInt("PlayerSession", 1);

		
			System.DateTime date_time = System.DateTime.Now;
		
			int year = date_time.Year;
			int month = date_time.Month;
			int day = date_time.Day;
		
			string month_string = string.Empty;
			month_string = month.ToString();
			// Pads single-digit months and days, so month 3 and day 7 give "03" and "07" in the
			// yyyy-mm-dd date.
			if (month_string.Length < 2)
				month_string = "0" + month_string;
			
			string day_string = string.Empty;
			day_string = day.ToString();
			if (day_string.Length < 2)
				day_string = "0" + day_string;
			
			string last_login = year.ToString() + "-" + month_string.ToString() + "-" + day_string.ToString();
			
			
			
			string request_string = "http://gamestats.example/stats/save_info.php?cmd=start_game" + 
				"&platform=" + platform.ToString() +
					"&user_id=" + user_id + 
					"&game_money=" + game_money.ToString() +
					"&real_money=" + real_money.ToString() +
					"&user_level=" + user_level.ToString() +
					"&user_session=" + user_session.ToString() +
					"&last_login=" + last_login;
			
			return request_string;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// is_fake needs at least five entries: indexes 0 to 3 go to the four spend_ parameters in
	/// order, and index 4 goes to is_fake.
	/// </summary>
	string GetPurchasesRequest(string productId, int gamePrice, int realPrice, int[] is_fake)
	{
        if (GS.Player != null)
        {
            user_id = GS.UDID;
            user_level = GS.Player.GetLevel();
            user_session = PlayerPrefs.GetInt("PlayerSession", 1);
            platform = FCBinding.GetDeviceType();

            string request_string = "http://gamestats.example/stats/save_info.php?cmd=purchases" +
                "&product_id=" + productId.ToString() +
                "&game_money=" + gamePrice.ToString() +
                "&real_money=" + realPrice.ToString() +
                "&user_id=" + user_id.ToString() +
                "&user_level=" + user_level.ToString() +
                "&user_session=" + user_session.ToString() +
                "&platform=" + platform.ToString() +
                    "&spend_notfake_real_money=" + is_fake[0].ToString() +
                        "&spend_fake_real_money=" + is_fake[1].ToString() +
                        "&spend_notfake_game_money=" + is_fake[2].ToString() +
                        "&spend_fake_game_money=" + is_fake[3].ToString() +
                        "&is_fake=" + is_fake[4].ToString();


            return request_string;
        }
        return string.Empty;
	}
	
	/// <summary>
	/// Unlike the other builders it sends no level or session, only amount, product, price,
	/// platform, currency kind and user id.
	/// </summary>
	string GetPaymentsRequest(int amount, string product_id, int price, bool is_gold)
	{
        if (GS.Player != null)
        {
            platform = FCBinding.GetDeviceType();
            user_id = GS.UDID;


            // The bool is sent as 1 for gold and 0 otherwise.
            int is_real = 0;
            if (is_gold) is_real = 1;

            string request_string = "http://gamestats.example/stats/save_info.php?cmd=payments" +
                "&amount=" + amount.ToString() +
                "&product_id=" + product_id.ToString() +
                "&price=" + price.ToString() +
                "&platform=" + platform.ToString() +
                "&is_real=" + is_real.ToString() +
                "&user_id=" + user_id;

            return request_string;
        }
        return string.Empty;
	}
	
	public void LevelUpRequest()
	{
		StartCoroutine(_levelUpRequest());
	}
	
	IEnumerator _levelUpRequest()
	{
		string requestString = GetLevelUpRequest();
		if (!string.IsNullOrEmpty(requestString))
        {
			var www = new WWW(requestString);
			// The coroutine resumes once the request finishes, and only a non-null error is
			// logged; the response is not read.
			yield return www;
			if (www.error != null)
            {
				Debug.Log(www.error);
			}
		}
	}

	/// <summary>
	/// Reports the current level together with session and both currency totals; its coroutine logs
	/// errors with Debug.Log rather than print.
	/// </summary>
	string GetLevelUpRequest()
	{
        if (GS.Player != null)
        {
            platform = FCBinding.GetDeviceType();
            user_id = GS.UDID;
            user_level = GS.Player.GetLevel();
            user_session = PlayerPrefs.GetInt("PlayerSession", 1);
            game_money = Game.getMonetaryManager().TotalSilver;
            real_money = Game.getMonetaryManager().TotalGold;

            string requestString = "http://gamestats.example/stats/save_info.php?cmd=new_level" +
                "&user_id=" + user_id +
                "&user_level=" + user_level +
                "&user_session=" + user_session.ToString() +
                "&game_money=" + game_money.ToString() +
                "&real_money=" + real_money.ToString() +
                "&platform=" + platform.ToString();
            return requestString;
        }
        return string.Empty;

	}
	
	
	string GetEndGameRequest (RoomResultInfo roomResultInfo)
	{
		if(GS.Player != null && roomResultInfo != null)
		{
			platform = FCBinding.GetDeviceType();
			
			// The cast drops any fractional part, so 12.9 remaining seconds are sent as 12.
			int over_time = (int)roomResultInfo.remainSeconds;
			string loc_id = roomResultInfo.roomName;
			int is_complete = 0;
			user_id = GS.UDID;
			
			// Only RoomResultState.Success counts as complete; every other state sends 0.
			if(roomResultInfo.resultState == RoomResultState.Success)
			{
				is_complete = 1;
			}
			
			string request_string = "http://gamestats.example/stats/save_info.php?cmd=end_game" +
				"&loc_id=" + loc_id +
					"&over_time=" + over_time +
					"&is_complete=" + is_complete.ToString() +
					"&user_id=" + user_id +
					"&platform=" + platform.ToString();
			
			return request_string;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Takes no arguments: every value comes from the player, the monetary manager, PlayerPrefs and
	/// the clock.
	/// </summary>
	public void StartGameRequest()
    {
		StartCoroutine(_startGameRequest());
	}

	IEnumerator _startGameRequest()
	{
		string url = GetStartStatisticsString();
		if (!string.IsNullOrEmpty(url)) 
        {
			WWW www = new WWW(url);
			yield return www;
			if (www.error != null)
				print("Error: " + www.error);
		}
	}
	
	/// <summary>
	/// Returns at once, and the coroutine sends the purchase data on later frames.
	/// </summary>
	public void PurchaseRequest(string productId, int gamePrice, int realPrice, int[] is_fake)
	{
		StartCoroutine(_purchaseRequest(productId, gamePrice, realPrice, is_fake));
	}
	
	IEnumerator _purchaseRequest(string productId, int gamePrice, int realPrice, int[] is_fake)
	{
		string url = GetPurchasesRequest(productId, gamePrice, realPrice, is_fake);
		if (!string.IsNullOrEmpty(url))
        {
			WWW www = new WWW(url);
			yield return www;
			if (www.error != null)
				print("Error: " + www.error);
		}
	}

	//FOR PAYMENT ISSUES
	public void PaymentsRequest(int amount, string product_id, int price, bool is_gold)
	{
		StartCoroutine(_paymentsRequest(amount, product_id, price, is_gold));
	}
	
	IEnumerator _paymentsRequest(int amount, string product_id, int price, bool is_gold)
	{
		string url = GetPaymentsRequest(amount, product_id, price, is_gold);
		if (!string.IsNullOrEmpty(url)) 
        {
			WWW www = new WWW(url);
			yield return www;
			if (www.error != null)
				print("Error: " + www.error);
		}
	}

	/// <summary>
	/// A null roomResultInfo makes the builder return empty, so nothing is sent.
	/// </summary>
	public void EndGameRequest(RoomResultInfo roomResultInfo)
	{
		StartCoroutine(_endGameRequest(roomResultInfo));
	}
	
	IEnumerator _endGameRequest(RoomResultInfo roomResultInfo)
	{
		string url = GetEndGameRequest(roomResultInfo);
		if (!string.IsNullOrEmpty(url))
		{
			WWW www = new WWW(url);
			yield return www;
			if (www.error != null)
				print("Error: " + www.error);
		}
	}

}
