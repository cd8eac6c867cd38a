/*
 * A debug panel with three buttons. One prints the generic quests from GS.resourceParser, one
 * spawns a drop object for each stuff item, and one resets the player's quests through
 * PlayerQuestAPI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Framework;

[AddComponentMenu("ZENLANIX/Test/Test Generic Quests")]
public class TestGenericQuests : MonoBehaviour {
	Rect rect1 = new Rect(10,10,150,50);
	Rect rect2 = new Rect(10,70,150,50);
	Rect rect3 = new Rect(10,130,150,50);
	
	static AutoResetEvent evt = new AutoResetEvent(false);
	static bool flag = false;
	static bool flag2 = true;
	
	void OnGUI(){
		if ( GUI.Button ( rect1, "Print RP generic quests") ){
			printResourceParserGenericQuests();
		}
		
		if ( GUI.Button ( rect2, "Drop stuff objects test") ){
			dropStuffObjects();
		}
		
		if ( GUI.Button ( rect3, "delete open portal quest ") ){
			PlayerQuestAPI.resetQuests();
		}
	}
	
	/// <summary>
	/// Each quest is printed through its ToString.
	/// </summary>
	private void printResourceParserGenericQuests(){
		List<Framework.Quest> genQuestList = GS.resourceParser.getGenericQuests();
		foreach( Framework.Quest q in genQuestList ){
			print( q );	
		}	
	}
	
	/// <summary>
	/// Every stuff entry's icon prefab is spawned at the same point, z -10, and given a
	/// StuffDropObject started with that entry's id. All drops therefore start stacked on one spot.
	/// </summary>
	private void dropStuffObjects(){
		List<StuffData> stuffList = GS.resourceParser.getStuffDataList();
		foreach(StuffData data in stuffList){
			GameObject prefab = data.getIconPrefab();
			// If getIconPrefab returns null, Instantiate throws and the entries after it get no
			// drop.
			GameObject instance = (GameObject)Instantiate( prefab ,new Vector3(0,0,-10) , Quaternion.identity );
			instance.AddComponent<StuffDropObject>().startObject( data.getId () );
		}
	}
	
	private void addStuffItems(){
		PlayerStuffAPI.addItem("S00002710", 5);
		PlayerStuffAPI.addItem("S00002711", 5);
		PlayerStuffAPI.addItem("S00002713", 5);
		PlayerStuffAPI.addItem("S00002710", 5);
		LocalSaver.save();
	}
	
	private void openPortalPanel(){
		GameObject prefab = (GameObject)Resources.Load("PortalPanel", typeof(GameObject));
		GameObject instance = (GameObject)Instantiate( prefab, new Vector3(0,0,-25), Quaternion.identity );
		instance.GetComponent<PortalPanel>().show();
	}
	
	void startThread(){
		StartCoroutine( cor() );
	}
	
	public void createpp(){
		new GameObject("hello");	
	}
	
	IEnumerator cor(){
		for(int i = 0 ; i < 100 ; i++ ){
			GameObject prefab = (GameObject)Resources.Load("PortalPanel", typeof(GameObject));
			Instantiate( prefab, new Vector3(Random.value*200,Random.value*200,Random.value*20 - 5), Quaternion.identity );
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	void f(){
		for(int i = 0; i < 10 ; i++){
			print("thread");
			Thread.Sleep(1000);
			flag = true;
		}
		flag2 = false;
	}
		
}
