/*
 * Persists the player's profile between sessions in Unity PlayerPrefs, one key per piece of state:
 * plain ints for counters and currencies, comma-joined strings for the wish and friend lists,
 * small hand-built XML documents for item lists, quests, bonuses, collections, killed monsters and
 * rooms, and an XmlSerializer dump for the game state. writePlayer pulls each value from
 * GS.Player, the monetary manager and the player APIs and writes its key. readPlayer builds a
 * fresh UserInfo from the same keys, falling back to defaults for anything missing. Each XML list
 * uses a pair of methods: a builder whose element and attribute names the matching parser must
 * repeat exactly. A guest GUID and an eight-letter code, checked against the database through
 * DbHandler, identify the player, and resetPlayer rewrites the keys to starting values and quits.
 */
using System.Text;
using Framework;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using System;
using System.Collections;


/// <summary>
/// Kept as a single instance across scene loads by Awake. The write methods read GS.Player and the
/// managers at call time, so these must be set up before writePlayer or save runs.
/// </summary>
[AddComponentMenu("FC/Controllers/Local Saver")]
public class LocalSaver : Singleton<LocalSaver>
{
	/// <summary>
	/// PlayerPrefs keys for the player's state. Changing any key string leaves values already
	/// stored on a device under the old name unread.
	/// </summary>
	private const string MC_DB_ID_KEY = "MC_DB_ID";
	private const string MC_FB_ID_KEY = "MC_FB_ID";
	private const string MC_PLAYER_LEVEL_KEY = "MC_PLAYER_LEVEL";
	private const string MC_PLAYER_EXP_KEY = "MC_PLAYER_EXP";
	private const string MC_PLAYER_SILVER_KEY = "MC_PLAYER_SILVER";
	private const string MC_PLAYER_GOLD_KEY = "MC_PLAYER_GOLD";
    private const string MC_PLAYER_REAL_SILVER_KEY = "MC_PLAYER_REAL_SILVER";
    private const string MC_PLAYER_REAL_GOLD_KEY = "MC_PLAYER_REAL_GOLD";
	private const string MC_PLAYER_ENERGY_KEY = "MC_PLAYER_ENERGY";
	private const string MC_PLAYER_NUMBER_DAYS_KEY = "MC_PLAYER_NUMBER_DAYS";
	private const string MC_PLAYER_QUESTS_KEY = "MC_PLAYER_QUESTS_KEY";
	private const string MC_PLAYER_INVENTORY_KEY = "MC_PLAYER_INVENTORY";
    private const string MC_PLAYER_BONUSES_KEY = "MC_PLAYER_BONUSES";
	private const string MC_PLAYER_COLLECTIONS_KEY = "MC_PLAYER_COLLECTIONS";
	private const string MC_PLAYER_WISHES_KEY = "MC_PLAYER_WISHES";
	private const string MC_PLAYER_FIRST_TIME_KEY = "MC_PLAYER_FIRST_TIME";
	private const string MC_PLAYER_MOB_KILLED_KEY = "MC_PLAYER_MOB_KILLED";
	private const string MC_PLAYER_LAST_ACCESS_KEY = "MC_PLAYER_LAST_ACCESS_KEY";
	private const string MC_LOCAL_SAVE_EXIST = "MC_LOCAL_SAVE_EXIST";
	private const string MC_GAMESTATE_KEY = "MC_GAMESTATE";
    private const string MC_GENERIC_QUESTS_KEY = "MC_GENERIC_QUESTS";
    private const string MC_STUFF_OBJECTS_KEY = "MC_STUFF_OBJECTS";
    private const string MC_CHEST_OBJECTS_KEY = "MC_CHEST_OBJECTS";
    private const string MC_PLAER_MAIL = "MC_PLAER_MAIL";

    /// <summary>
    /// Public keys, unlike the private MC_ ones, so they can be named outside this class. The guest
    /// pair backs GetPlayerId, and the small-id pair backs genSmallId and GetPlayerSmallId.
    /// </summary>
    public const string GUEST_ACCAUNT_EXIST_KEY = "GUEST_ACCAUNT_EXISTS";
    public const string GUEST_ID_KEY = "GUEST_ID";
	private const string  PLAYER_FRIENDS_LIST_KEY = "PLAYER_FRIENDS_LIST_KEY";
	
	
	public const string  SMALL_ID_EXIST_KEY = "SMALL_ID_EXIST_KEY";
	public const string   SMALL_ID_KEY = "SMALL_ID";
	public const string  PLAYER_NAME_KEY = "PLAYER_NAME_KEY";
	
	public const string  AVATAR_KEY = "AVATAR_KEY";
	
	private const string MC_PLAYER_ROOMS_INFO_KEY = "MC_PLAYER_ROOMS_INFO";
	
	/// <summary>
	/// Static, so it is shared by every LocalSaver instance and outlives scene reloads; the first
	/// Awake sets it.
	/// </summary>
	private static bool started = false;
	
	/// <summary>
	/// The first instance to wake marks the flag and keeps its GameObject across scene loads. Any
	/// later instance, such as one placed in another scene, destroys its own GameObject, so only
	/// one saver exists.
	/// </summary>
	void  Awake()
	{
		if (!started)
		{
			started = true;
			DontDestroyOnLoad(gameObject);		
		}
		else
		{
			Destroy(gameObject);
			return;
		}
	}
	
	/// <summary>
	/// Rewrites the stored profile to new-player values: level 1, 0 exp, 2000 silver, 10 gold, full
	/// level-1 energy, day 1, first-time flag 1, empty lists and XML, and last access set to now.
	/// It also clears the guest flag, so the next GetPlayerId issues a new GUID, and then quits.
	/// Apart from GS.Player's level, the in-memory profile is not reset; the next launch reads the
	/// cleared keys.
	/// </summary>
	public void resetPlayer()
	{
		GS.Player.SetLevel(1);
		ResetGuestAccaunt();
		
		PlayerPrefs.SetInt(MC_PLAYER_LEVEL_KEY, 1);
		PlayerPrefs.SetInt(MC_PLAYER_EXP_KEY, 0);
		PlayerPrefs.SetInt(MC_PLAYER_SILVER_KEY, 2000);
		PlayerPrefs.SetInt(MC_PLAYER_GOLD_KEY, 10);
		// Energy starts at the maximum UserInfo reports for level 1, matching the level stored
		// just above.
		PlayerPrefs.SetInt(MC_PLAYER_ENERGY_KEY, UserInfo.GetMaxEnergy(1));
		PlayerPrefs.SetInt(MC_PLAYER_NUMBER_DAYS_KEY, 1);
		PlayerPrefs.SetString(MC_PLAYER_QUESTS_KEY, string.Empty);
		PlayerPrefs.SetString(MC_PLAYER_INVENTORY_KEY, string.Empty);
        PlayerPrefs.SetString(MC_PLAYER_BONUSES_KEY, string.Empty);
		PlayerPrefs.SetString(MC_PLAYER_COLLECTIONS_KEY, string.Empty);
		PlayerPrefs.SetString(MC_PLAYER_WISHES_KEY, string.Empty);
		PlayerPrefs.SetInt(MC_PLAYER_FIRST_TIME_KEY, 1);
		PlayerPrefs.SetString(MC_PLAYER_ROOMS_INFO_KEY, string.Empty);
		PlayerPrefs.SetString(MC_PLAYER_MOB_KILLED_KEY, string.Empty);
        // Last access is kept as a decimal string rather than an int, because readLastAccess
        // parses it as a long epoch.
        PlayerPrefs.SetString(MC_PLAYER_LAST_ACCESS_KEY, Utility.GetCurrentEpoch().ToString());
		PlayerPrefs.SetInt(MC_LOCAL_SAVE_EXIST,0);
		PlayerPrefs.SetString(MC_GAMESTATE_KEY, string.Empty);

        PlayerPrefs.SetString(MC_GENERIC_QUESTS_KEY, string.Empty);

		PlayerPrefs.SetString( MC_STUFF_OBJECTS_KEY, string.Empty );
		PlayerPrefs.SetString( MC_CHEST_OBJECTS_KEY, string.Empty );
		
		PlayerPrefs.SetString( MC_GAMESTATE_KEY, string.Empty );		
		
		PlayerPrefs.SetString( SMALL_ID_EXIST_KEY, string.Empty );
		PlayerPrefs.SetString( SMALL_ID_KEY, string.Empty );
		PlayerPrefs.SetString( PLAYER_NAME_KEY,	string.Empty);
		
		PlayerPrefs.SetString( AVATAR_KEY,string.Empty  );		
		
		PlayerPrefs.SetInt( MC_PLAER_MAIL,0 );
		
		resetLocalSaveExist();
		
		// Application.Quit is ignored in the Unity editor. In a built player, nothing after
		// resetPlayer returns should be relied on to run.
		Application.Quit();
	}

    /// <summary>
    /// Stores GS.Player's mail value as an int. readPlayerMail returns 0 when the key was never
    /// written, which is also the value resetPlayer stores.
    /// </summary>
    public void writePlayerMail()
    {
        log(MC_PLAER_MAIL, GS.Player.GetPlayerMail());
        PlayerPrefs.SetInt(MC_PLAER_MAIL, GS.Player.GetPlayerMail());
    }

    public int readPlayerMail()
    {
        log(MC_PLAER_MAIL, PlayerPrefs.GetInt(MC_PLAER_MAIL, 0));
        return PlayerPrefs.GetInt(MC_PLAER_MAIL, 0);
    }

	
	/// <summary>
	/// Writes the stuff items as an items root holding one item element per entry, with id and
	/// count attributes. readStuffObjects parses exactly these names, so a rename here must be
	/// mirrored there. An empty list still stores an empty items root, which reads back as an empty
	/// list.
	/// </summary>
	public void writeStuffObjects()
	{
		List<PlayerStuffItem> items = GS.Player.getStuffItemManager().getItems();
		
		StringBuilder stringBuilder = new StringBuilder();
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        // The writer fills stringBuilder, but the text is complete only after Close, so ToString
        // must come after it.
        XmlWriter xmlWriter = XmlWriter.Create( stringBuilder, settings );
		
		xmlWriter.WriteStartElement( "items" );

        foreach (PlayerStuffItem item in items)
        {
            xmlWriter.WriteStartElement("item");
            xmlWriter.WriteAttributeString("id", item.getId());
            xmlWriter.WriteAttributeString("count", item.getCount().ToString());
            xmlWriter.WriteEndElement();
        }

		xmlWriter.WriteEndElement();
        xmlWriter.Close();

		string xmlStr = stringBuilder.ToString();
        PlayerPrefs.SetString(MC_STUFF_OBJECTS_KEY, xmlStr);
	}
	
	/// <summary>
	/// Returns an empty list when the key is missing or holds empty text. Malformed XML, a missing
	/// id or count attribute, or a non-numeric count throws here and is not caught.
	/// </summary>
	public List<PlayerStuffItem> readStuffObjects()
	{
		List<PlayerStuffItem> result = new List<PlayerStuffItem>();

        if (PlayerPrefs.HasKey(MC_STUFF_OBJECTS_KEY))
        {
			string text = PlayerPrefs.GetString(MC_STUFF_OBJECTS_KEY, string.Empty );
			
			if(! string.IsNullOrEmpty( text ) )
			{
	            XmlDocument xmlDocument = new XmlDocument();
	            // With no resolver set, the parser does not load external DTDs or entities that
	            // the stored text refers to.
	            xmlDocument.XmlResolver = null;
	            xmlDocument.LoadXml( text );
	            // The name check skips top-level nodes other than the items element, such as an
	            // XML declaration. Children with other names are skipped the same way.
	            foreach( XmlNode node in xmlDocument.ChildNodes )
	            {
	                if ( node.Name == "items" )
	                {
	                    foreach ( XmlNode child in node.ChildNodes )
	                    {
	                        if ( child.Name == "item" )
	                        {
	                            string prefabId = child.Attributes[ "id" ].Value;
	                            // int.Parse needs the plain integer text that writeStuffObjects
	                            // produced with ToString.
	                            int count = int.Parse( child.Attributes[ "count" ].Value );

	                            result.Add( new PlayerStuffItem( prefabId, count ) );
	                        }
	                    }
	                }
	            }
			}
        }
		
		return result;
	}

    /// <summary>
    /// Uses the same layout as writeStuffObjects, with chests and chest element names, stored under
    /// its own key. readChestObjects expects these names.
    /// </summary>
    public void writeChestObjects()
    {
        List<PlayerChestItem> items = GS.Player.getChestItemManager().getItems();

        StringBuilder stringBuilder = new StringBuilder();
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings);

        xmlWriter.WriteStartElement("chests");

        foreach (PlayerChestItem item in items)
        {
            xmlWriter.WriteStartElement("chest");
            xmlWriter.WriteAttributeString("id", item.getId());
            xmlWriter.WriteAttributeString("count", item.getCount().ToString());
            xmlWriter.WriteEndElement();
        }

        xmlWriter.WriteEndElement();
        xmlWriter.Close();

		string xmlStr = stringBuilder.ToString();
        PlayerPrefs.SetString(MC_CHEST_OBJECTS_KEY, xmlStr);
    }

    /// <summary>
    /// Mirrors readStuffObjects for chests: missing or empty text gives an empty list, and each
    /// chest element becomes a PlayerChestItem built from its id and count.
    /// </summary>
    public List<PlayerChestItem> readChestObjects()
    {
        List<PlayerChestItem> result = new List<PlayerChestItem>();

        if(PlayerPrefs.HasKey((MC_CHEST_OBJECTS_KEY)))
        {
			string text = PlayerPrefs.GetString(MC_CHEST_OBJECTS_KEY, string.Empty);
			
			if(!string.IsNullOrEmpty( text ))
			{
	            XmlDocument xmlDocument = new XmlDocument();
	            xmlDocument.XmlResolver = null;
	            xmlDocument.LoadXml(text); 
	            foreach (XmlNode node in xmlDocument.ChildNodes)
	            {
	                if (node.Name == "chests")
	                {
	                    foreach (XmlNode child in node.ChildNodes)
	                    {
	                        if (child.Name == "chest")
	                        {
	                            string prefabId = child.Attributes["id"].Value;
	                            int count = int.Parse(child.Attributes["count"].Value);
	
	                            result.Add(new PlayerChestItem(prefabId, count));
	                        }
	                    }
	                }
	            }
			}
        }

        return result;
    }
	
	/// <summary>
	/// Serializes GameState's snapshot with XmlSerializer, so the stored XML follows
	/// GameStateData's public fields and properties. Changing that type changes which older stored
	/// snapshots can be read back.
	/// </summary>
	public void serializeGameState()
	{
		GameStateData gameStateData = GameState.getSerializationData();
		
		 //on instantiation we specify the Type we will be dealing with
		XmlSerializer dataSer = new XmlSerializer( typeof(GameStateData) );
		
		StringBuilder stringBuilder = new StringBuilder();
		StringWriter sWriter = new StringWriter( stringBuilder );
		dataSer.Serialize( sWriter, gameStateData );
		sWriter.Close();
		
		
		string xmlString = stringBuilder.ToString();
		PlayerPrefs.SetString( MC_GAMESTATE_KEY, xmlString );
	}
	
	/// <summary>
	/// Loads the stored snapshot back into GameState. A missing or empty key leaves GameState
	/// untouched. Any failure, whether bad XML, a type mismatch or an exception from setGameState,
	/// is only logged, so a broken snapshot does not stop readPlayer.
	/// </summary>
	public void deserializeGameState()
	{
		try
		{
			if ( PlayerPrefs.HasKey( MC_GAMESTATE_KEY ) )			
			{
				string xmlString = PlayerPrefs.GetString( MC_GAMESTATE_KEY );
				
				if(!string.IsNullOrEmpty( xmlString ))
				{
					XmlSerializer string_ser = new XmlSerializer( typeof(GameStateData) );
					TextReader textReader = new StringReader( xmlString );
			
					
					GameStateData gameState = (GameStateData)string_ser.Deserialize( textReader );
					
					GameState.setGameState( gameState );
				}
			}
		}
		catch(Exception ex)
		{
			Debug.LogError( ex.Message );
		}
	}
	
	/// <summary>
	/// Any nonzero value counts as true. The default of 0 means a fresh install reports no local
	/// save; setLocalSaveExist stores 1 and resetLocalSaveExist stores 0.
	/// </summary>
	public bool isExistLocalSave()
	{
		return PlayerPrefs.GetInt( MC_LOCAL_SAVE_EXIST, 0) == 0 ? false : true;
	}
	
	public void setLocalSaveExist()
	{
		PlayerPrefs.SetInt( MC_LOCAL_SAVE_EXIST, 1);
	}
	
	public void resetLocalSaveExist()
	{
		PlayerPrefs.SetInt(MC_LOCAL_SAVE_EXIST,0);
	}

	
	/// <summary>
	/// A nonzero flag means a guest GUID has already been stored under GUEST_ID_KEY.
	/// </summary>
	private static bool GuestQuestAccauntExistExist()
	{
		return PlayerPrefs.GetInt( GUEST_ACCAUNT_EXIST_KEY, 0) == 0 ? false : true;
	}
	
	/// <summary>
	/// Clearing the flag makes the next GetPlayerId create and store a new GUID in place of the old
	/// guest identity; the old string stays until it is overwritten. The PlayerSession key is
	/// zeroed as well.
	/// </summary>
	public static void ResetGuestAccaunt()
	{
		PlayerPrefs.SetInt( GUEST_ACCAUNT_EXIST_KEY, 0);
		
		PlayerPrefs.SetInt("PlayerSession",0);
	}
	
	/// <summary>
	/// Returns the stored guest GUID, creating it on the first call. A new Guid string is saved and
	/// the flag set, so later calls, including getDbId, return the same value until
	/// ResetGuestAccaunt runs.
	/// </summary>
	public static string GetPlayerId()
	{
		if (GuestQuestAccauntExistExist())
			return PlayerPrefs.GetString(GUEST_ID_KEY);
		
		string playerId = Guid.NewGuid().ToString();	
		
		PlayerPrefs.SetString(GUEST_ID_KEY, playerId);
		
		PlayerPrefs.SetInt(GUEST_ACCAUNT_EXIST_KEY, 1);
		
		return playerId;
	}
	
	private static bool getSmallIDExist()
	{
		return PlayerPrefs.GetInt( SMALL_ID_EXIST_KEY, 0) == 0 ? false : true;
	}
	
	/// <summary>
	/// Returns an empty string until genSmallId has stored a code, because PlayerPrefs.GetString
	/// defaults to empty.
	/// </summary>
	public static string GetPlayerSmallId()
	{
		return PlayerPrefs.GetString(SMALL_ID_KEY);
		
	}
	
	/// <summary>
	/// Coroutine that gives the player an eight-letter code once per install and does nothing once
	/// the flag is set. It builds a random candidate and waits for DbHandler to count the players
	/// already using it. On a clash it starts a fresh attempt; otherwise it stores the code, sets
	/// the flag and hands the code to GS.Player.
	/// </summary>
	private IEnumerator genSmallId()
	{
		if (getSmallIDExist() == false)
		{
			
			System.Random rend = new System.Random();
			int i = 0;
			string playerSmallId = string.Empty;
			// Adds one letter per pass: i is checked from 0 through 7 before it is incremented, so
			// the code ends at length 8.
			while (i < 8)
			{
				i++;
				// Next receives 'A' and 'Z' as the ints 65 and 90 with an exclusive upper bound,
				// so each letter falls between 'A' and 'Y'.
				playerSmallId += ((char)rend.Next('A', 'Z')).ToString();
			}
			
			// Waits for the database check to finish. playerCountInSmallId is read only
			// afterwards, so this yield must stay ahead of the test below.
			yield return StartCoroutine(Singleton<DbHandler>.GetSingleton().getExistSmallIdCor(playerSmallId));
			
			if (Singleton<DbHandler>.GetSingleton().playerCountInSmallId >0)
			{
				// The retry is started rather than yielded, so this coroutine ends here and the
				// new attempt runs on its own with a fresh candidate. The flag is still unset, so
				// the retry passes its opening check.
				StartCoroutine(genSmallId());
			}
			else
			{
				PlayerPrefs.SetString(SMALL_ID_KEY, playerSmallId);
				PlayerPrefs.SetInt(SMALL_ID_EXIST_KEY, 1);
				// The player of a first start was made before the code existed.
				GS.Player.setSmallId(playerSmallId);
			}
			
			
		}
	} 
	

	
	/// <summary>
	/// Returns the stored avatar id. When the stored value is empty or missing, it stores and
	/// returns the default "AVA01", so the default is persisted on the first read. The setter
	/// writes the key directly.
	/// </summary>
	public string PlayerAvatar 
	{
		get
		{	
			string val = PlayerPrefs.GetString(AVATAR_KEY).Trim();
			
			if(PlayerPrefs.GetString(AVATAR_KEY) != string.Empty)
			{
				return PlayerPrefs.GetString(AVATAR_KEY);
			}
			
			val = "AVA01";
			
			PlayerPrefs.SetString(AVATAR_KEY, val);
			
			return val;
		}
		set
		{
			PlayerPrefs.SetString(AVATAR_KEY, value);
		}
	}
	
	/// <summary>
	/// Returns the stored name. When it is empty or missing, "Player" is stored and returned, so
	/// later reads find it.
	/// </summary>
	public string PlayerName 
	{
		get
		{
			
			if(PlayerPrefs.GetString(PLAYER_NAME_KEY) != string.Empty)
			{
				return PlayerPrefs.GetString(PLAYER_NAME_KEY);
			}
			
			
				string val = "Player";
				
				PlayerPrefs.SetString(PLAYER_NAME_KEY, val);
				
				return val;
				
		}
		set
		{
			PlayerPrefs.SetString(PLAYER_NAME_KEY, value);
		}
	}
	

	
	/// <summary>
	/// Stores the friends list as one comma-joined string, giving GS.Player an empty list if it had
	/// none. For ["AB","CD"], the loop builds "AB,CD," and the trailing comma is cut, giving
	/// "AB,CD"; an empty list stores an empty string. Entries must not contain commas, because
	/// readFriends splits on them.
	/// </summary>
	public void writeFriends()
	{
		string data = string.Empty;
		if (GS.Player.FriendsList == null)
			GS.Player.FriendsList = new List<string>();
		
		foreach (string friendSmallId in GS.Player.FriendsList)
		{
			data = data + friendSmallId + ",";
		}
		
		if (data.Length > 0)
			data = data.Substring(0,data.Length - 1);
		
		log(PLAYER_FRIENDS_LIST_KEY, data);
		
		PlayerPrefs.SetString(PLAYER_FRIENDS_LIST_KEY, data);
	}
	
	/// <summary>
	/// Splits on commas, dropping empty pieces and trimming each one, so "AB, CD,," reads back as
	/// ["AB","CD"]. A missing or empty key gives an empty list.
	/// </summary>
	public List<string> readFriends()
	{
		string data = PlayerPrefs.GetString(PLAYER_FRIENDS_LIST_KEY, string.Empty);
		
		log(PLAYER_FRIENDS_LIST_KEY, data);
		
		if (string.IsNullOrEmpty(data))
			return new List<string>();
		
		string[] friendMailList = data.Split(new char[] {','},StringSplitOptions.RemoveEmptyEntries);
		
		List<string> friendsList = new List<string>();
		
		foreach (string friendMail in friendMailList)
		{
			friendsList.Add(friendMail.Trim());
		}
		
		Debug.Log("result count = " + friendsList.Count);
		
		return friendsList;
	}
	
	/// <summary>
	/// The database id is the guest GUID from GetPlayerId, so calling this may create and store
	/// one.
	/// </summary>
	public string getDbId()
	{
		return GetPlayerId();
	}
	
	public void writeLastAccess()
	{
        log(MC_PLAYER_LAST_ACCESS_KEY, Utility.GetCurrentEpoch().ToString());
        PlayerPrefs.SetString(MC_PLAYER_LAST_ACCESS_KEY, Utility.GetCurrentEpoch().ToString());
	}
	
	/// <summary>
	/// Parses the stored epoch as a long. When the key is missing, the default is the current
	/// epoch, so the player looks as if they had just been here. Non-numeric stored text throws
	/// FormatException.
	/// </summary>
	public long readLastAccess()
	{
        log(MC_PLAYER_LAST_ACCESS_KEY, long.Parse(PlayerPrefs.GetString(MC_PLAYER_LAST_ACCESS_KEY, Utility.GetCurrentEpoch().ToString())));
        return long.Parse(PlayerPrefs.GetString(MC_PLAYER_LAST_ACCESS_KEY, Utility.GetCurrentEpoch().ToString()));
	}
	
	public void writeFbId()
	{
		PlayerPrefs.SetString(MC_FB_ID_KEY, GS.Player.getFbId());
	}
	
	public string readFbId()
	{
		log(MC_FB_ID_KEY, PlayerPrefs.GetString(MC_FB_ID_KEY, string.Empty));
		return PlayerPrefs.GetString(MC_FB_ID_KEY, string.Empty);
	}
	
	public void writeLevel()
	{
		log(MC_PLAYER_LEVEL_KEY,GS.Player.GetLevel());
		PlayerPrefs.SetInt ( MC_PLAYER_LEVEL_KEY, GS.Player.GetLevel());
	}
	
	/// <summary>
	/// Reconciles the stored level with the stored experience. If exp is below GetExpForLevel for
	/// the stored level, it walks down and returns the first level whose requirement exp strictly
	/// exceeds. Otherwise, or if no level qualifies, the stored level is returned. For example,
	/// with a stored level of 5 needing 400, exp of 300 and level 4 needing 250, the result is 4.
	/// readExp is read again at each step.
	/// </summary>
	public int readLevel()
	{
		log(MC_PLAYER_LEVEL_KEY,  PlayerPrefs.GetInt( MC_PLAYER_LEVEL_KEY, 1 ));
        int readLevel = PlayerPrefs.GetInt(MC_PLAYER_LEVEL_KEY, 1);
        if (readExp() < GS.resourceParser.GetExpForLevel(readLevel))
        {
            for (int i = readLevel; i > 0; i--)
            {
                if (readExp() > GS.resourceParser.GetExpForLevel(i))
                    return i;
            }
        }

        return PlayerPrefs.GetInt(MC_PLAYER_LEVEL_KEY, 1);
	}
	
	public void writeExp()
	{
		log(MC_PLAYER_EXP_KEY, GS.Player.GetExp());
		PlayerPrefs.SetInt ( MC_PLAYER_EXP_KEY, GS.Player.GetExp());
	}
	
	public int readExp()
	{
		log(MC_PLAYER_EXP_KEY, PlayerPrefs.GetInt( MC_PLAYER_EXP_KEY, 0));
		return PlayerPrefs.GetInt( MC_PLAYER_EXP_KEY, 0 );
	}
	
	/// <summary>
	/// Writes the two silver balances the monetary manager keeps, false and real, under separate
	/// keys; readFalseSilver and readRealSilver read them back.
	/// </summary>
	public void writeSilver()
	{
		PlayerPrefs.SetInt ( MC_PLAYER_SILVER_KEY, Game.getMonetaryManager().getFalseSilver() );
        PlayerPrefs.SetInt(MC_PLAYER_REAL_SILVER_KEY, Game.getMonetaryManager().getRealSilver());
	}
	
	/// <summary>
	/// When the key was never written, stores and returns 2000, the same starting amount
	/// resetPlayer uses, so later reads find the key.
	/// </summary>
	public int readFalseSilver()
	{
		
		if ( PlayerPrefs.HasKey (MC_PLAYER_SILVER_KEY ))
		{
			
			log(MC_PLAYER_SILVER_KEY, PlayerPrefs.GetInt( MC_PLAYER_SILVER_KEY, 0));
			return PlayerPrefs.GetInt( MC_PLAYER_SILVER_KEY, 0 );
		}
		else
		{
			PlayerPrefs.SetInt( MC_PLAYER_SILVER_KEY, 2000);
			
			log(MC_PLAYER_SILVER_KEY, PlayerPrefs.GetInt( MC_PLAYER_SILVER_KEY, 0));
			return 2000;
		}
	}

    /// <summary>
    /// Defaults to 0 and stores that default on the first read.
    /// </summary>
    public int readRealSilver()
    {
        if (PlayerPrefs.HasKey(MC_PLAYER_REAL_SILVER_KEY))
        {
            return PlayerPrefs.GetInt(MC_PLAYER_REAL_SILVER_KEY, 0);
        }
        else
        {
			PlayerPrefs.SetInt( MC_PLAYER_REAL_SILVER_KEY, 0 );
            return 0;
        }
    }
	
	/// <summary>
	/// Writes the false and real gold balances under separate keys, the same way writeSilver does
	/// for silver.
	/// </summary>
	public void writeGold()
	{
		PlayerPrefs.SetInt ( MC_PLAYER_GOLD_KEY, Game.getMonetaryManager().getFalseGold());
        PlayerPrefs.SetInt(MC_PLAYER_REAL_GOLD_KEY, Game.getMonetaryManager().getRealGold());
	}
	
	/// <summary>
	/// When the key was never written, stores and returns 10, matching resetPlayer's starting gold.
	/// </summary>
	public int readFalseGold()
	{
		
		if ( PlayerPrefs.HasKey (MC_PLAYER_GOLD_KEY ))
		{
			
			log(MC_PLAYER_GOLD_KEY,PlayerPrefs.GetInt( MC_PLAYER_GOLD_KEY, 0));
			return PlayerPrefs.GetInt( MC_PLAYER_GOLD_KEY, 0 );
		}
		else
		{
			PlayerPrefs.SetInt( MC_PLAYER_GOLD_KEY, 10);
			
			log(MC_PLAYER_GOLD_KEY,PlayerPrefs.GetInt( MC_PLAYER_GOLD_KEY, 0));
			return 10;
		}
	}

    /// <summary>
    /// Defaults to 0 and stores that default on the first read.
    /// </summary>
    public int readRealGold()
    {
        if (PlayerPrefs.HasKey(MC_PLAYER_REAL_GOLD_KEY))
        {
            return PlayerPrefs.GetInt(MC_PLAYER_REAL_GOLD_KEY, 0);
        }
        else
        {
			PlayerPrefs.SetInt( MC_PLAYER_REAL_GOLD_KEY, 0 );
            return 0;
        }
    }
	
	public void writeEnergy()
	{
		log(MC_PLAYER_ENERGY_KEY, GS.Player.GetEnergy());
		PlayerPrefs.SetInt ( MC_PLAYER_ENERGY_KEY, GS.Player.GetEnergy());
	}
	
	/// <summary>
	/// Defaults to 0 when the key was never written, whereas resetPlayer stores the level-1
	/// maximum.
	/// </summary>
	public int readEnergy()
	{
		log(MC_PLAYER_ENERGY_KEY, PlayerPrefs.GetInt( MC_PLAYER_ENERGY_KEY, 0 ));
		return PlayerPrefs.GetInt( MC_PLAYER_ENERGY_KEY, 0 );
	}
	
	public void writeNumberDays()
	{
		log(MC_PLAYER_NUMBER_DAYS_KEY,GS.Player.NumberDays);
		PlayerPrefs.SetInt ( MC_PLAYER_NUMBER_DAYS_KEY, GS.Player.NumberDays);
	}
	
	/// <summary>
	/// Defaults to 1 when the key was never written, the same day resetPlayer stores.
	/// </summary>
	public int readNumberDays()
	{
		log(MC_PLAYER_NUMBER_DAYS_KEY, PlayerPrefs.GetInt( MC_PLAYER_NUMBER_DAYS_KEY, 1 ));
		return PlayerPrefs.GetInt( MC_PLAYER_NUMBER_DAYS_KEY,  1);
	}

	/// <summary>
	/// Non-generic quests go to MC_PLAYER_QUESTS_KEY as flat quest elements. Generic quests are
	/// then written separately with their full quest data, so one call saves both kinds.
	/// </summary>
	public void writeQuests()
	{
        List<PlayerQuests.PlayerQuestInfo> quests = GS.Player.getPlayerQuestsObject().getNonGenericQuests();

        log(MC_PLAYER_QUESTS_KEY, getQuestsXml(quests));
        PlayerPrefs.SetString(MC_PLAYER_QUESTS_KEY, getQuestsXml(quests));

        writeGenericQuests();
	}

    /// <summary>
    /// Each quest becomes a quest element with id, state and rewarded attributes. state is the enum
    /// name and rewarded is "True" or "False", the forms that Enum.Parse and bool.Parse accept in
    /// getQuestsFromXml.
    /// </summary>
    private string getQuestsXml(List<PlayerQuests.PlayerQuestInfo> quests)
    {
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        StringBuilder stringBuilder = new StringBuilder();
        XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings);
        xmlWriter.WriteStartElement("quests");
        foreach (PlayerQuests.PlayerQuestInfo quest in quests)
        {
            xmlWriter.WriteStartElement("quest");
            xmlWriter.WriteAttributeString("id", quest.getId());
            xmlWriter.WriteAttributeString("state", quest.getState().ToString());
            xmlWriter.WriteAttributeString("rewarded", quest.isRewarded().ToString());
            xmlWriter.WriteEndElement();
        }

        xmlWriter.WriteEndElement();
        xmlWriter.Close();
        return stringBuilder.ToString();
    }

    public List<PlayerQuests.PlayerQuestInfo> readQuests()
    {
        string val = PlayerPrefs.GetString(MC_PLAYER_QUESTS_KEY, string.Empty);

        log(MC_PLAYER_QUESTS_KEY, val);

        if (string.IsNullOrEmpty(val))
            return new List<PlayerQuests.PlayerQuestInfo>();

        return getQuestsFromXml(val);
    }

    /// <summary>
    /// Rebuilds each quest from its id, state and rewarded flag. The quest type is not stored; it
    /// is looked up by id from GS.resourceParser, which must therefore be loaded before readQuests
    /// runs. An unknown state name makes Enum.Parse throw.
    /// </summary>
    private List<PlayerQuests.PlayerQuestInfo> getQuestsFromXml(string xml)
    {
        List<PlayerQuests.PlayerQuestInfo> result = new List<PlayerQuests.PlayerQuestInfo>();
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(xml);
        foreach (XmlNode node in xmlDocument.ChildNodes)
        {
            if (node.Name == "quests")
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Name == "quest")
                    {
                        string prefabId = child.Attributes["id"].Value;
                        PlayerQuests.PlayerQuestState state = (PlayerQuests.PlayerQuestState)Enum.Parse(typeof(PlayerQuests.PlayerQuestState), child.Attributes["state"].Value);
                        bool rewarded = bool.Parse(child.Attributes["rewarded"].Value);
                        PlayerQuests.PlayerQuestInfo playerQuestInfo = new PlayerQuests.PlayerQuestInfo(prefabId, state, GS.resourceParser.getQuestType(prefabId), rewarded);
                        result.Add(playerQuestInfo);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Uses the same shape as getQuestsXml with generic_quests and generic_quest names.
    /// Quest.writeGenericQuestToXml also writes the quest's own data inside each entry, and
    /// readGenericQuests looks for a child named quest there.
    /// </summary>
    public void writeGenericQuests()
    {
        List<PlayerQuests.PlayerQuestInfo> quests = GS.Player.getPlayerQuestsObject().getGenericQuests();
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        StringBuilder stringBuilder = new StringBuilder();
        XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings);
        xmlWriter.WriteStartElement("generic_quests");
        foreach (PlayerQuests.PlayerQuestInfo quest in quests)
        {
            xmlWriter.WriteStartElement("generic_quest");
            xmlWriter.WriteAttributeString("id", quest.getId());
            xmlWriter.WriteAttributeString("state", quest.getState().ToString());
            xmlWriter.WriteAttributeString("rewarded", quest.isRewarded().ToString());
            Quest.writeGenericQuestToXml(xmlWriter, quest.getQuestData());
            xmlWriter.WriteEndElement();
        }

        xmlWriter.WriteEndElement();
        xmlWriter.Close();

        PlayerPrefs.SetString(MC_GENERIC_QUESTS_KEY, stringBuilder.ToString());
    }

    /// <summary>
    /// An entry is kept only if a nested quest element was found, and if there are several, the
    /// last one wins. The type comes from the restored Quest rather than the resource parser, and
    /// that Quest is attached to the info.
    /// </summary>
    public List<PlayerQuests.PlayerQuestInfo> readGenericQuests()
    {
        List<PlayerQuests.PlayerQuestInfo> result = new List<PlayerQuests.PlayerQuestInfo>();
		
		string text = PlayerPrefs.GetString( MC_GENERIC_QUESTS_KEY, string.Empty );
		
		
		if(!string.IsNullOrEmpty( text ))
		{
	        XmlDocument xmlDocument = new XmlDocument();
	        xmlDocument.XmlResolver = null;
	        xmlDocument.LoadXml(text);
	        foreach (XmlNode node in xmlDocument.ChildNodes)
	        {
	            if (node.Name == "generic_quests")
	            {
	                foreach (XmlNode child in node.ChildNodes)
	                {
	                    if (child.Name == "generic_quest")
	                    {
	                        string prefabId = child.Attributes["id"].Value;
	                        PlayerQuests.PlayerQuestState state = (PlayerQuests.PlayerQuestState)Enum.Parse(typeof(PlayerQuests.PlayerQuestState), child.Attributes["state"].Value);
	                        bool rewarded = bool.Parse(child.Attributes["rewarded"].Value);
	                        Quest quest = null;
	                        foreach (XmlNode child2 in child.ChildNodes)
	                        {
	                            if (child2.Name == "quest")
	                            {
	                                quest = Quest.getFromXmlNode(child2);
	                            }
	                        }
	                        if (quest != null)
	                        {
	                            PlayerQuests.PlayerQuestInfo playerQuestInfo = new PlayerQuests.PlayerQuestInfo(prefabId, state, quest.getQuestType(), rewarded, quest);
	                            result.Add(playerQuestInfo);
	                        }
	                    }
	                }
	            }
	        }
		}

        return result;
    }

	/// <summary>
	/// A null inventory is saved as an empty inventory root, which reads back as an empty list.
	/// </summary>
	public void writeInventory()
	{
		List<InventoryItem> items = GS.Player.InventoryItems;
		
		if (items == null) 
			items = new List<InventoryItem>();
		
		log(MC_PLAYER_INVENTORY_KEY, getInventoryXml(items));
		
		PlayerPrefs.SetString(MC_PLAYER_INVENTORY_KEY, getInventoryXml(items));
		
		return;
	}
		
	/// <summary>
	/// Skips null items, items without objectInfo and counts of zero or less, so such items are not
	/// saved. The stored id is objectInfo.PrefabId.
	/// </summary>
	private string getInventoryXml(List<InventoryItem> items)
	{
		StringBuilder stringBuilder = new StringBuilder();
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings);
        xmlWriter.WriteStartElement("inventory");
        foreach (InventoryItem item in items)
        {
            if (item != null && item.objectInfo != null && item.Count > 0)
            {
                xmlWriter.WriteStartElement("item");
                xmlWriter.WriteAttributeString("id", item.objectInfo.PrefabId);
                xmlWriter.WriteAttributeString("count", item.Count.ToString());
                xmlWriter.WriteEndElement();
            }
        }

        xmlWriter.WriteEndElement();
        xmlWriter.Close();
        return stringBuilder.ToString();
	}
	
	public List<InventoryItem> readInventory()
	{
		string val = PlayerPrefs.GetString( MC_PLAYER_INVENTORY_KEY, string.Empty );
		
		log(MC_PLAYER_INVENTORY_KEY, val);
		
		if(string.IsNullOrEmpty( val ) )
			return new List<InventoryItem>();

		return getInventoryFromXml( val );
	}
		
	/// <summary>
	/// Resolves each id through ResourceAPI.getObject and drops items whose id no longer resolves.
	/// The rebuilt item takes its PrefabId from the resolved info, not from the stored text.
	/// </summary>
	private List<InventoryItem> getInventoryFromXml(string xml)
	{
		List<InventoryItem> result = new List<InventoryItem>();
		XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(xml);
        foreach (XmlNode node in xmlDocument.ChildNodes)
        {
            if (node.Name == "inventory")
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Name == "item")
                    {
                        string prefabId = child.Attributes["id"].Value;
                        int count = int.Parse(child.Attributes["count"].Value);
						
						InventoryObjectInfo objectInfo = ResourceAPI.getObject( prefabId );
						
						if( objectInfo != null)
						{
							InventoryItem item = new InventoryItem
							{
								PrefabId = objectInfo.PrefabId,
								Count = count,
								objectInfo = objectInfo
							};
							
							result.Add( item );
						}
                    }
                }
            }
        }
		
		return result;
	}
		
	/// <summary>
	/// Saves each active bonus id with its remaining time. On load, the remainder is counted from
	/// the stored last-access time, which writePlayer writes in the same pass through
	/// writeLastAccess, so the two belong together.
	/// </summary>
	public void writeBonuses()
	{
        List<DBBonus> bonuses = GS.Player.getActiveBonusesObject().getBonuses();
		
		if(bonuses == null) 
			bonuses = new List<DBBonus>();
		
		log(MC_PLAYER_BONUSES_KEY, getBonusesXml(bonuses));
		
		PlayerPrefs.SetString (MC_PLAYER_BONUSES_KEY, getBonusesXml(bonuses));
		
		return;
	}
		
	private string getBonusesXml(List<DBBonus> bonuses)
	{
        StringBuilder stringBuilder = new StringBuilder();
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings);
        xmlWriter.WriteStartElement("bonuses");

        foreach (DBBonus bonus in bonuses)
        {
            xmlWriter.WriteStartElement("bonus");
            xmlWriter.WriteAttributeString("id", bonus.bonusId);
            xmlWriter.WriteAttributeString("remain", bonus.remainder.ToString());
            xmlWriter.WriteEndElement();
        }

        xmlWriter.WriteEndElement();
        xmlWriter.Close();
        return stringBuilder.ToString();
	}

    public List<DBBonus> readBonuses()
    {
		string val = PlayerPrefs.GetString(MC_PLAYER_BONUSES_KEY, string.Empty);
		
		log(MC_PLAYER_BONUSES_KEY, val);
		
		if( string.IsNullOrEmpty ( val ) )
			return new List<DBBonus>();

        return getBonusesFromXml(val);
    }

    /// <summary>
    /// Converts each saved remainder into the time left now: remain becomes lastAccess + remain -
    /// now, and bonuses with nothing left are dropped. For example, with last access 1000, remain
    /// 600 and now 1300, 300 is kept; from now = 1600 on, the bonus is dropped. Each kept bonus
    /// loads its prefab and object info before it is returned.
    /// </summary>
    private List<DBBonus> getBonusesFromXml(string xml)
    {
        List<DBBonus> result = new List<DBBonus>();
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(xml);
        foreach (XmlNode node in xmlDocument.ChildNodes)
        {
            if (node.Name == "bonuses")
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Name == "bonus")
                    {
                        string prefabId = child.Attributes["id"].Value;
                        int remain = int.Parse(child.Attributes["remain"].Value);
                        if (Utility.GetCurrentEpoch() < readLastAccess() + remain)
                        {
                            remain = (int)(readLastAccess() + remain - Utility.GetCurrentEpoch());
                            DBBonus dbBonus = new DBBonus();
                            dbBonus.bonusId = prefabId;
                            dbBonus.remainder = remain;
                            dbBonus.LoadGamePrefab();
                            dbBonus.InitObjectInfo();
                            result.Add(dbBonus);
                        }
                    }
                }
            }
        }
        return result;
    }
		
	/// <summary>
	/// A null collection list is saved as an empty collections root.
	/// </summary>
	public void writeCollections()
	{
		List<Collection> collections = GS.Player.userCollections;
		
		if( collections == null)
			collections = new List<Collection>();
		
		log(MC_PLAYER_COLLECTIONS_KEY, getCollectionsXml ( collections ));
		
		PlayerPrefs.SetString( MC_PLAYER_COLLECTIONS_KEY, getCollectionsXml ( collections ) );
		
		return;
	}
		
	/// <summary>
	/// Skips null collections and counts of zero or less, so such collections read back as absent.
	/// </summary>
	private string getCollectionsXml(List<Collection> collections)
	{
		StringBuilder stringBuilder = new StringBuilder();
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings);
        xmlWriter.WriteStartElement("collections");
        foreach (Collection collection in collections)
        {
            if (collection != null && collection.Count > 0)
            {
                xmlWriter.WriteStartElement("collection");
                xmlWriter.WriteAttributeString("id", collection.Id);
                xmlWriter.WriteAttributeString("count", collection.Count.ToString());
                xmlWriter.WriteEndElement();
            }
        }

        xmlWriter.WriteEndElement();
        xmlWriter.Close();
        return stringBuilder.ToString();
	}
		
	public List<Collection> readCollections()
	{
		string val = PlayerPrefs.GetString(MC_PLAYER_COLLECTIONS_KEY, string.Empty);
		
		log(MC_PLAYER_COLLECTIONS_KEY, val);
		
		if(string.IsNullOrEmpty(val) )
			return new List<Collection>();
		
        return getCollectionsFromXml(val);
	}
		
	/// <summary>
	/// Resolves each id with ResourceAPI.getCollection and sets the stored count on the returned
	/// Collection. Ids that do not resolve are dropped.
	/// </summary>
	private List<Collection> getCollectionsFromXml(string xml)
	{
		List<Collection> result = new List<Collection>();
		XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(xml);
        foreach (XmlNode node in xmlDocument.ChildNodes)
        {
            if (node.Name == "collections")
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Name == "collection")
                    {
                        string prefabId = child.Attributes["id"].Value;
                        int count = int.Parse(child.Attributes["count"].Value);
						
						Collection collection = ResourceAPI.getCollection( prefabId );
						
						if( collection != null)
						{
							collection.Count = count;
							
							result.Add( collection );
						}
                    }
                }
            }
        }
		
		return result;
	}
	
	/// <summary>
	/// Stores the wish list with the same comma-join scheme as writeFriends, giving GS.Player an
	/// empty list if it had none. Prefab ids must not contain commas.
	/// </summary>
	public void writeWishes()
	{
		string data = string.Empty;
		if (GS.Player.WishList == null)
			GS.Player.WishList = new List<string>();
		
		
		foreach (string wishPrefabId in GS.Player.WishList)
		{
			data = data + wishPrefabId + ",";
		}
		
		if (data.Length > 0)
			data = data.Substring(0,data.Length - 1);
		
		log(MC_PLAYER_WISHES_KEY, data);
		
		PlayerPrefs.SetString(MC_PLAYER_WISHES_KEY, data);
	}
	
	/// <summary>
	/// Splits on commas, dropping empty pieces and trimming each one; a missing or empty key gives
	/// an empty list.
	/// </summary>
	public List<string> readWishes()
	{
		string data = PlayerPrefs.GetString(MC_PLAYER_WISHES_KEY, string.Empty);
		
		log(MC_PLAYER_WISHES_KEY, data);
		
		if (string.IsNullOrEmpty(data))
			return new List<string>();
		
		string[] wishes = data.Split(new char[] {','},StringSplitOptions.RemoveEmptyEntries);
		
		List<string> resultList = new List<string>();
		
		foreach (string wish in wishes)
		{
			resultList.Add(wish.Trim());
		}
		
		return resultList;
	}
	
	/// <summary>
	/// FirstTime is stored as an int. readFirstTime defaults to 1 when it is absent, the same value
	/// resetPlayer stores.
	/// </summary>
	public void writeFirstTime()
	{
		
		log(MC_PLAYER_FIRST_TIME_KEY, GS.Player.FirstTime);
		
		PlayerPrefs.SetInt( MC_PLAYER_FIRST_TIME_KEY, GS.Player.FirstTime);
	}
	
	public int readFirstTime()
	{
		log(MC_PLAYER_FIRST_TIME_KEY,  PlayerPrefs.GetInt ( MC_PLAYER_FIRST_TIME_KEY,  1 ));
		
		return PlayerPrefs.GetInt ( MC_PLAYER_FIRST_TIME_KEY,  1 );
	}
		
	/// <summary>
	/// Takes the list from PlayerMobsAPI rather than GS.Player. A null list is saved as an empty
	/// monsters root.
	/// </summary>
	public void writeKilledMonsters()
	{
		
		List<KilledMonster> mobs = PlayerMobsAPI.getMobs();
		
		if (mobs == null) 
			mobs = new List<KilledMonster>();
		
		log(MC_PLAYER_MOB_KILLED_KEY, getKilledMonstrersXml(mobs));
		
		PlayerPrefs.SetString ( MC_PLAYER_MOB_KILLED_KEY, getKilledMonstrersXml(mobs) );
		
		return;
	}
		
	/// <summary>
	/// Unlike the inventory and collection writers, this writes every monster whatever its count.
	/// </summary>
	private string getKilledMonstrersXml(List<KilledMonster> mobs)
	{
		StringBuilder stringBuilder = new StringBuilder();
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings);
        xmlWriter.WriteStartElement("monsters");
        foreach (KilledMonster mob in mobs)
        {
           
            xmlWriter.WriteStartElement("monster");
            xmlWriter.WriteAttributeString("id", mob.MonsterId);
            xmlWriter.WriteAttributeString("count", mob.Count.ToString());
            xmlWriter.WriteEndElement();
        }

        xmlWriter.WriteEndElement();
        xmlWriter.Close();
        return stringBuilder.ToString();
	}
			
	public List<KilledMonster> readKilledMonstrers()
	{
		string val = PlayerPrefs.GetString(MC_PLAYER_MOB_KILLED_KEY, string.Empty);
		
		log(MC_PLAYER_MOB_KILLED_KEY, val);
		
		if(string.IsNullOrEmpty( val ))
			return new List<KilledMonster>();
		
        return getKilledMonstersFromXml(val);
	}
		
		/// <summary>
		/// Ids are not checked against resources, so every monster element becomes a KilledMonster
		/// with its parsed count.
		/// </summary>
		private List<KilledMonster> getKilledMonstersFromXml(string xml)
	{
		List<KilledMonster> result = new List<KilledMonster>();
		XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(xml);
        foreach (XmlNode node in xmlDocument.ChildNodes)
        {
            if (node.Name == "monsters")
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Name == "monster")
                    {
                        string prefabId = child.Attributes["id"].Value;
                        
						int count = int.Parse(child.Attributes["count"].Value);
						
						KilledMonster mob = new KilledMonster
						{
							MonsterId = prefabId,
							
							
							Count = count
						};
							
						result.Add( mob );
						
                    }
                }
            }
        }
		
		return result;
	}
		
		/// <summary>
		/// Writes six attributes per room. level is the RoomLevel enum name, which
		/// getRoomInfoFromXml parses back with Enum.Parse.
		/// </summary>
		private string getRoomInfoXml(List<RoomInfo> rooms)
		{
		
		StringBuilder stringBuilder = new StringBuilder();
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings);
        xmlWriter.WriteStartElement("rooms");
        foreach (RoomInfo room in rooms)
        {
            xmlWriter.WriteStartElement("room");
            xmlWriter.WriteAttributeString("id", room.getRoomId());
            xmlWriter.WriteAttributeString("min_night_time", room.getMinNightTime().ToString());
            xmlWriter.WriteAttributeString("min_day_time", room.getMinDayTime().ToString());
            xmlWriter.WriteAttributeString("min_shadow_time", room.getMinShadowTime().ToString());
            xmlWriter.WriteAttributeString("level", room.getRoomLevel().ToString());
            xmlWriter.WriteAttributeString("exp", room.getRoomExp().ToString());
            xmlWriter.WriteEndElement();
        }

        xmlWriter.WriteEndElement();
        xmlWriter.Close();
        return stringBuilder.ToString();
		}
		
		/// <summary>
		/// Rooms come from PlayerRoomsAPI, and the whole list replaces the stored XML.
		/// </summary>
		public void writeRoomInfo()
		{
			PlayerPrefs.SetString( MC_PLAYER_ROOMS_INFO_KEY, getRoomInfoXml(PlayerRoomsAPI.getRooms()) );
		}
		/// <summary>
		/// Unlike the other parsers, this does not filter the children of rooms by name, so each
		/// child element is read as a room and must carry all six attributes. The RoomInfo
		/// constructor takes id, exp, level, day, night and shadow, an order different from the
		/// attribute order.
		/// </summary>
		private List<RoomInfo> getRoomInfoFromXml(string xml)
	{
		
		
		List<RoomInfo> result = new List<RoomInfo>();
		XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(xml);
        foreach (XmlNode node in xmlDocument.ChildNodes)
        {
            if (node.Name == "rooms")
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    
						string id = child.Attributes["id"].Value;
						int minNightTime = int.Parse(child.Attributes["min_night_time"].Value);
						int minDayTime = int.Parse(child.Attributes["min_day_time"].Value);
						int minShadowTime = int.Parse(child.Attributes["min_shadow_time"].Value);
						RoomLevel roomLevel = (RoomLevel)Enum.Parse(typeof(RoomLevel), child.Attributes["level"].Value);
						int exp = int.Parse(child.Attributes["exp"].Value);
                        
						RoomInfo ri = new RoomInfo(id, exp, roomLevel, minDayTime, minNightTime, minShadowTime);
						
							result.Add( ri );
						
                    
                }
            }
        }
		
		return result;
	}
		
	public List<RoomInfo> readRoomInfo()
	{
		string val = PlayerPrefs.GetString ( MC_PLAYER_ROOMS_INFO_KEY, string.Empty );
		
		log(MC_PLAYER_ROOMS_INFO_KEY,val);
		
		if(string.IsNullOrEmpty(val ) )
			return new List<RoomInfo>();
		
		return getRoomInfoFromXml( val );
	}
	
	/// <summary>
	/// Every log call in this class ends here. The body is empty, so nothing is output, though
	/// callers still evaluate the arguments they pass.
	/// </summary>
	public void log( string key, object obj )
	{
	}
	
	/// <summary>
	/// Builds a new UserInfo from the stored keys and leaves GS.Player unchanged. Monsters, friend
	/// monsters and gifts start empty, and the avatar texture is the default. The small id set here
	/// is whatever is stored at this moment, which is empty on a first run.
	/// </summary>
	public UserInfo readPlayer()
	{
		UserInfo result = new UserInfo();
		
		// Not awaited. On a first run the code may not be stored yet; genSmallId gives it to the
		// player once it is.
		StartCoroutine(genSmallId());
		
		result.getKilledMobsObject().setKilledMobs( readKilledMonstrers() );
		
		result.Monsters = new List<Monster>();
		
		result.FriendsMonsters = new List<FriendMonster>();
		
		result.getPlayerQuestsObject().setQuests( readQuests() );
		// Generic quests are added one by one after setQuests has installed the non-generic ones.
		List<PlayerQuests.PlayerQuestInfo> genericQuests = readGenericQuests();
		foreach (PlayerQuests.PlayerQuestInfo qi in genericQuests)
		{
			result.getPlayerQuestsObject().addGenericQuestInfo(qi);
		}
		
		result.InventoryItems = readInventory();

        result.getActiveBonusesObject().setBonuses(readBonuses());

		result.userCollections =  readCollections();
		
		result.SetWishList(readWishes());
		
		result.SetFriendList(readFriends());
				
		result.setName(PlayerName);
		
		result.setAvatar(PlayerAvatar);
		
		result.setSmallId(GetPlayerSmallId());
		
		result.setDbId(getDbId());
		
		result.setFbId(readFbId());
		
		// The level is set before the exp, but readLevel already consults the stored exp on its
		// own.
		result.SetLevel(readLevel());
		
		result.SetExp(readExp());
		
		result.getMonetaryManager().setRealSilver(readRealSilver(), false);
		
		result.getMonetaryManager().setFalseSilver(readFalseSilver(), false);
		
		result.getMonetaryManager().setRealGold(readRealGold(), false);
		
		result.getMonetaryManager().setFalseGold(readFalseGold(), false);

		result.SetEnergy(readEnergy());
		
		result.LastAccess= readLastAccess();
		
		result.CurTime = Utility.GetCurrentEpoch();
		
		result.NumberDays = readNumberDays();
		
		result.FirstTime = readFirstTime();
		
		result.SetGifts(new List<UserInfo.GiftInfo>());

		result.getStuffItemManager().setItems( readStuffObjects() );
		
		result.getChestItemManager().setItems( readChestObjects() );
		
		result.setAvatarTex(Utility.getDefaultAvatarTexture());
		
		result.SetPlayerMail( readPlayerMail() );
		
		List<RoomInfo> rooms = readRoomInfo();
			foreach (RoomInfo ri in rooms)
			{
				result.getRoomManager().addRoomInfo( ri );
			}
		
		// Game state is restored only after every UserInfo field is set, and a failure there is
		// only logged, so the profile is still returned. removeEmptyQuests runs once both generic
		// and non-generic quests are in place.
		deserializeGameState();
		
		result.getPlayerQuestsObject().removeEmptyQuests();
		
		return result;
	}
	
	/// <summary>
	/// Writes every stored part of GS.Player, the managers and the player APIs in one pass, so
	/// readPlayer sees keys that all come from the same moment. writeBonuses runs shortly before
	/// writeLastAccess, which keeps the saved remainders and the saved access time consistent for
	/// getBonusesFromXml.
	/// </summary>
	public void writePlayer()
	{
			
		writeFbId();
	
		// Not awaited, so the code may be stored after writePlayer returns; the coroutine does
		// nothing if a code already exists.
		StartCoroutine(genSmallId());
		
		// Assigning these properties writes the avatar and name keys through their setters.
		PlayerAvatar = GS.Player.getAvatar();
		
		PlayerName = GS.Player.getName();

		writeKilledMonsters();
		
		writeQuests();
		
		writeInventory();
		
		writeBonuses();
		
		writeCollections();
		
		writeWishes();
		
		writeFriends();
		
		writeLevel();
		
		writeExp();
		
		writeSilver();
		
		writeGold();

		writeEnergy();
		
		writeLastAccess();
		
		writeNumberDays();
		
		writeFirstTime();
			
			writeRoomInfo();
		
		serializeGameState();
		
		writeStuffObjects();
		
		writeChestObjects();
		
		writePlayerMail();
	}

    /// <summary>
    /// Static entry point that writes the whole player through the instance that the Singleton base
    /// returns.
    /// </summary>
    public static void save()
    {
        GetSingleton().writePlayer();
    }		
}
