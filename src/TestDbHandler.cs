/*
 * A debug panel for the database layer. Start adds four receiver components to this GameObject and
 * registers a print callback on each. The OnGUI buttons call the DbHandler singleton to write,
 * read and update players, and to fetch a player list, gifts and a wishlist; results that reach
 * the receivers are printed by the matching callback. Another button copies push-note records from
 * one server script into the DbHandler endpoint, one record at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;
using System.Xml;



[AddComponentMenu("ZENLANIX/Test/Test Db Handler")]
public class TestDbHandler : MonoBehaviour {

	void Start () {
		PlayerDataReceivedHandler onPlayerDataReceived = gameObject.AddComponent<PlayerDataReceivedHandler>();
		onPlayerDataReceived.RegisterAction( this.onPlayerDataReceived );

		PlayerDataListReceivedHandler onPlayerDataListReceived = gameObject.AddComponent<PlayerDataListReceivedHandler>();
		onPlayerDataListReceived.RegisterAction( this.onPlayerDataListReceived );

		GiftDataListReceivedHandler onGifts = gameObject.AddComponent<GiftDataListReceivedHandler>();
		onGifts.RegisterAction( onGiftDataListReceived );

		WishlistReceivedHandler onWishlistReceived = gameObject.AddComponent<WishlistReceivedHandler>();
		onWishlistReceived.RegisterAction( onWishlistDataReceived);
	}
	
	void OnGUI(){
		if ( GUI.Button ( new Rect(10,10,150,30), "Write Data") ){
			PlayerData data = new PlayerData("abcd", "fb_abcd", "asd", "AVA01", "Player", 19, 123, 10, 3, 0, 0, 0 , 0, 0 );
			Singleton<DbHandler>.GetSingleton().writePlayer( data );
			PlayerData data2 = new PlayerData("qwert", "fb_qwert", "sdd", "AVA01", "Player", 23, 4636, 1000, 20, 10, 0, 0 , 0, 0 );
			Singleton<DbHandler>.GetSingleton().writePlayer( data2 );
		}
		
		if ( GUI.Button ( new Rect(10,50,150,30), "Read Player Data ") ){
			Singleton<DbHandler>.GetSingleton().readPlayer( "abcd" );
			Singleton<DbHandler>.GetSingleton().readPlayer( "qwert" );
		}
		
		// Writes again under the id of the first write, but with different values.
		if ( GUI.Button ( new Rect(10,90,150,30), "Update Player Data ") ){
			PlayerData data = new PlayerData("abcd", "fb_abcd", "awda", "AVA01", "Player", 25, 2500, 25, 2, 0, 0, 0, 0, 0);
			Singleton<DbHandler>.GetSingleton().writePlayer( data );	
		}
		
		if ( GUI.Button (new Rect(10,130,150,30), "Receive players") ){
			Singleton<DbHandler>.GetSingleton().readPlayers( new List<string>(){ "fb_444", "fb_555", "fb_666" });
		}
		
		if ( GUI.Button (new Rect(10,170,150,30), "Set Gift") ){
		}
		
		if ( GUI.Button (new Rect(10,210,150,30), "Get Gifts") ){
			Singleton<DbHandler>.GetSingleton().getGifts( "222" );
		}
		
		if ( GUI.Button (new Rect(10,250,150,30), "Set wishlist ") ){
			List<string> l = new List<string>();
			l.Add("CL00001");
			l.Add("CL00002");
			l.Add("CL00003");
			l.Add("CL00004");			
			
			Singleton<DbHandler>.GetSingleton().setWishList( "111", l );
		}
		
		if ( GUI.Button (new Rect(10,290,150,30), "Get wish list ") ){
			Singleton<DbHandler>.GetSingleton().getWishList( "111" );
		}
		
		if ( GUI.Button (new Rect(10,330,150,30), "write players from xml") ){
			StartCoroutine( write_players_from_xml() );	
			}
	}
	
	/// <summary>
	/// Fetches the XML, walks the push_notes/push_note nodes and posts each one as a
	/// write_push_note form. It waits for each post to finish before sending the next, so records
	/// go out in document order.
	/// </summary>
	IEnumerator write_players_from_xml(){
		string url = "http://game-server.example/mc/read_users_data.php?action=read_push_notes";
		WWW www1 = new WWW(url);
		yield return www1;		
		
		XmlDocument doc = new XmlDocument();
		// LoadXml throws on empty or malformed text, such as the body of a failed request, and the
		// coroutine ends at that point.
		doc.LoadXml(www1.text);
		
		// Only top-level push_notes elements are read. Other root-level nodes, such as the XML
		// declaration, are skipped.
		foreach( XmlNode root in doc.ChildNodes){
			if ( root.Name == "push_notes" ){
				foreach( XmlNode child in root.ChildNodes){
					if ( child.Name == "push_note") {
						
						WWWForm form = new WWWForm();
						form.AddField("action" ,"write_push_note");
						// If a push_note lacks any of these attributes, the indexer returns null,
						// .Value throws, and none of the remaining records are sent.
						form.AddField("id" ,child.Attributes["db_id"].Value);
						form.AddField("device_token", child.Attributes["device_token"].Value);
						form.AddField("last_access", child.Attributes["last_access"].Value);
						form.AddField("energy_notes_enabled", child.Attributes["energy_notes_enabled"].Value);
						form.AddField("leave_notes_enabled", child.Attributes["leave_notes_enabled"].Value);
						form.AddField("energy_full_time", child.Attributes["energy_full_time"].Value);
						
						WWW w = new WWW( UrlPath.get_db_handler_path() , form);
						yield return w;
												
						print("recorder to: " + child.Attributes["db_id"].Value);
					}	
				}
			}	
		}
		
	}
	
	void onPlayerDataReceived( PlayerData playerData ){
		print( playerData.ToString() );
	}
	
	/// <summary>
	/// Each entry is printed through its own ToString.
	/// </summary>
	void onPlayerDataListReceived( List<PlayerData> playerDataList ){
		foreach(PlayerData data in playerDataList){
			print( data );
		}
	}
	
	void onGiftDataListReceived(List<GiftData> giftDataList){
		foreach(GiftData data in giftDataList){
			print( data );	
		}
	}
	
	void onWishlistDataReceived( WishlistData data ){
		print( data );	
	}

}
