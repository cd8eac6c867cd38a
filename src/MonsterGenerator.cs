/*
 * Spawns and tracks the monsters that walk on the map. Start (outside the tutorial) or
 * GenerateMonstres destroys the old monsters. It then runs a coroutine that waits for resource
 * data, the player and user initialization before creating 10 monsters. Each monster is a quest
 * target when a kill-mob quest is running and fewer than 5 of its type exist. Otherwise it is a
 * random NPC drawn against the per-type quotas in IndexMonster. Each monster is parented under
 * MoveMap and given a randomly chosen line to walk. ReleaseMonsters clears generatorEnabled, which
 * blocks all creation until onGenerate sets it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterGenerator : MonoBehaviour
{
    public GameObject[] linePrefabs;

    /// <summary>
    /// Spawned monsters in creation order; the list count right after adding a monster becomes that
    /// monster's view index.
    /// </summary>
    private List<GameObject> monsterList = new List<GameObject>();

	/// <summary>
	/// Remaining spawn quota per entry of GS.resourceParser.NPCs, read by the same index, so it
	/// needs at least as many entries as there are NPCs.
	/// </summary>
	public int[] IndexMonster;

	/// <summary>
	/// Static generator used to pick both monster types and line prefabs.
	/// </summary>
	private static System.Random rnd = new System.Random();

	private static MonsterGenerator _inst = null;

    private bool generatorEnabled = true;

    private void Start()
	{
        if(!TutorialController.TutorialEnabled())
        {
            GenerateMonstres();
        }
	}

    public void onGenerate()
    {
        generatorEnabled = true;
    }

    /// <summary>
    /// Destroys the previous monsters before starting a new spawn, so repeated calls replace the
    /// set rather than add to it.
    /// </summary>
    public void GenerateMonstres()
    {
        if(monsterList != null)
        {
            foreach (GameObject go in monsterList)
            {
                Destroy(go);
            }

            monsterList = new List<GameObject>();
        }
        
        StartCoroutine(_generate());
    }

    private IEnumerator _generate()
    {
        if(generatorEnabled)
        {
            while (GS.resourceParser == null)
                yield return new WaitForSeconds(0.1f);
        
            while (GS.resourceParser.NPCs == null)
                yield return new WaitForSeconds(0.1f);
        
            while (GS.Player == null)
                yield return new WaitForSeconds(0.1f);
        
            while ( !GS.userInitialized )
                yield return new WaitForSeconds(0.1f);
        
            // Checked again after the waits because ReleaseMonsters may clear the flag while the
            // coroutine is polling.
            if(generatorEnabled)
            {
                for (int i = 0; i < 10; i++)
                {
                    CreateMonster();
                }
            }
        }
        
        yield break;
    }

	public static MonsterGenerator Instance
	{
		get{
			if(_inst == null)_inst = GS.FindObj<MonsterGenerator>();
			return _inst;
		}
	}

	/// <summary>
	/// Matches by NPCCharacter id against each live entry; the first null entry reached ends the
	/// scan and is the one removed. The monster object is destroyed either way.
	/// </summary>
	public void RemoveMonster(GameObject monster)
	{
		if(monster == null) return;
        print ("Remove monster: " + monster.GetComponent<NPCCharacter>().id);

		int index = -1;
		for(int i = 0; i < monsterList.Count; i++)
		{
			if(monsterList[i] != null)
			{
				if(monsterList[i].GetComponent<NPCCharacter>().id == monster.GetComponent<NPCCharacter>().id)
				{
					index = i;
					break;
				}
			}
			else
			{
				index = i;
				break;
			}
		}
		if(index >= 0){
			monsterList.RemoveAt(index);

		}
		if(monster != null){
			Destroy(monster);
			monster = null;
		}
    }

	/// <summary>
	/// Spawns a specific NPC by id, loading its prefab from Resources under NPC/ plus its PrefabId
	/// and placing it at the MoveMap origin.
	/// </summary>
	private void CreateMonster(string pMonsterId)
	{
		if(!generatorEnabled) return;
		InventoryObjectInfo t = GS.resourceParser.GetNPC(pMonsterId);
		string prefabName = "NPC/" + t.PrefabId;
		GameObject prefab = Resources.Load (prefabName, typeof(GameObject)) as GameObject;
		GameObject monster = Instantiate (prefab) as GameObject;
		
		monsterList.Add (monster);
		
		GameObject lineObj = GetLineInstance();
		monster.transform.parent = MoveMap.Instance.transform;
		monster.transform.localPosition = Vector3.zero;
		
		if (DeviceManager.isScreenHD())
		{
			monster.transform.localScale=Vector3.one*1.7f;
		}
		
		// The view index is the new monster's list position; for example, the fourth monster gets
		// 3. MoveAlongLine uses it for depth offset.
		monster.GetComponent<NPCCharacter>().Setup(t, lineObj.GetComponent<Line>(), monsterList.Count - 1);
		
	}
	
	/// <summary>
	/// Picks a prefab by modulo; for example, a random 17 with 3 prefabs gives index 2.
	/// </summary>
	private GameObject GetLineInstance()
	{
		int ran = rnd.Next ();
		int lineIndex = ran % linePrefabs.Length;
		GameObject lineObj = Instantiate (linePrefabs [lineIndex]) as GameObject;
		lineObj.transform.parent = MoveMap.Instance.transform;
		lineObj.transform.localPosition = Vector3.zero;
		return lineObj;
	}

	/// <summary>
	/// Returns true only when it actually spawned a quest monster, which lets CreateMonster skip
	/// its random pick.
	/// </summary>
	private bool CreateQuestMonster()
	{
        if (PlayerQuestAPI.hasStartedKillMobQuest())
        {
            var quest = PlayerQuestAPI.getStartedKillMobQuest();

            if (quest == null)
                return false;
            
            // The quest icon name is compared with each NPC's PrefabId; spawning stops once 5 of
            // that type are on the map.
            if (GetNumberNPCOfType(quest.getQuestData().getIconName()) < 5)
            {
                CreateMonster(quest.getQuestData().getIconName());
                return true;
            }
        }
        return false;
	}

    private int GetNumberNPCOfType(string pMonsterId)
    {
        int counter = 0;
        foreach (var item in monsterList)
        {
            if (item.GetComponent<NPCCharacter>().Info.PrefabId == pMonsterId)
            {
                counter++;
            }
        }
        
        return counter;
    }

	private void CreateMonster()
	{
        if(!generatorEnabled) return;
		if(CreateQuestMonster()) return;

		var doit = true;	
		// Draws are repeated until an index with positive quota comes up, and that quota drops by
		// one; for example, quotas [0, 2] drawing 0 then 1 leave [0, 1].
		var ran = rnd.Next ();
		var index = ran % GS.resourceParser.NPCs.Count;
		while (doit) {
			if (IndexMonster [index] > 0) {
				IndexMonster [index] = IndexMonster [index] - 1;
				doit = false;
			}
			else
			{
				ran = rnd.Next ();
				index = ran % GS.resourceParser.NPCs.Count;
			}
		}

		var foundInfo = GS.resourceParser.NPCs [index];
		var prefabName = "NPC/" + foundInfo.PrefabId;
		var prefab = Resources.Load (prefabName, typeof(GameObject)) as GameObject;
		var monster = Instantiate (prefab) as GameObject;
		
        monsterList.Add (monster);

        int ran1 = rnd.Next ();
        int lineIndex = ran1 % linePrefabs.Length;
        // This line is not parented here; MoveAlongLine.SetLine parents it under the monster's
        // foot during Setup.
        var lineObj = Instantiate (linePrefabs [lineIndex]) as GameObject;

		monster.transform.parent = MoveMap.Instance.transform;
		monster.transform.localPosition = Vector3.zero;
		
		if (DeviceManager.isScreenHD())
		{
			monster.transform.localScale=Vector3.one*1.7f;
		}
		
		monster.GetComponent<NPCCharacter>().Setup(foundInfo, lineObj.GetComponent<Line>(), monsterList.Count - 1);
	}

    /// <summary>
    /// Tops up to 10 monsters; with 7 in the list it creates 3.
    /// </summary>
    private void RecreateMonsters()
    {
        int count = monsterList.Count;
        for (int i = count; i < 10; i++)
        {
            CreateMonster();
        }
    }

    /// <summary>
    /// Drops the references without destroying the monsters.
    /// </summary>
    private void OnDisable()
    {
        monsterList = new List<GameObject>();
    }

    /// <summary>
    /// Clearing the flag first stops a pending spawn coroutine and any later CreateMonster call
    /// from adding monsters.
    /// </summary>
    public void ReleaseMonsters()
    {
        generatorEnabled = false;
		for(int i = 0; i < monsterList.Count; i++)
		{
			if(monsterList[i] != null)
				Destroy(monsterList[i]);
		}
        monsterList = new List<GameObject>();
    }
}
