/*
 * Spawns the tutorial's monster: GenerateMonstres destroys tracked monsters, stops a running spawn
 * coroutine and starts a new one. The coroutine polls every 0.1 s until resource data, the NPC
 * list, the player and user initialization are all ready, then creates one NPC01 on a randomly
 * chosen line prefab under MoveMap. monsterList tracks spawned NPCs, and NPCCharacter.Setup
 * receives each one's index in it. ReleaseMonsters turns the generator off, which blocks later
 * spawns, and destroys them; OnDisable only forgets them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;
using static Framework.PlayerQuests;

public class TutorialMonsterGenerator : Singleton<TutorialMonsterGenerator>
{
    public GameObject[] linePrefabs;
    static MonsterGenerator _inst;
    /// <summary>
    /// Shared by all instances; picks random line prefabs and NPC types.
    /// </summary>
    static System.Random rnd = new System.Random();
    private List<GameObject> monsterList = new List<GameObject>();
    bool generatorEnabled = true;
    Coroutine generateRoutine;

    public void GenerateMonstres()
    {
        if (monsterList != null)
        {
            foreach (GameObject gj in monsterList)
            {
                GameObject.Destroy(gj);
            }
            monsterList = new List<GameObject>();
        }
        if (generateRoutine != null)
            StopCoroutine(generateRoutine);
        generateRoutine = StartCoroutine(_generate());
    }


    IEnumerator _generate()
    {
        // The flag is checked again after the waits, since ReleaseMonsters may run while the
        // coroutine is polling.
        if (!generatorEnabled)
            yield break;
        while (GS.resourceParser == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        while (GS.resourceParser.NPCs == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        while (GS.Player == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        while (!GS.userInitialized)
        {
            yield return new WaitForSeconds(0.1f);
        }
        if (generatorEnabled)
        {
            for (int i = 0; i < 1; i++)
            {
                CreateMonster("NPC01");
            }
        }
    }

    /// <summary>
    /// Looks up a MonsterGenerator, not this class, and caches it in the static field; it is
    /// searched again only while the cached reference reads as missing.
    /// </summary>
    public static MonsterGenerator Instance
    {
        get
        {
            if (!_inst)
                _inst = GS.FindObj<MonsterGenerator>();
            return _inst;
        }
    }

    /// <summary>
    /// Removes the first list entry with the same NPCCharacter id or the first destroyed entry,
    /// whichever comes first, then destroys the monster; a monster not in the list is still
    /// destroyed.
    /// </summary>
    public void RemoveMonster(GameObject monster)
    {
        if (monster)
        {
            print("Remove monster: " + monster.GetComponent<NPCCharacter>().id);
            int index = -1;
            for (int i = 0; i < monsterList.Count; i++)
            {
                if (monsterList[i])
                {
                    if (monsterList[i].GetComponent<NPCCharacter>().id == monster.GetComponent<NPCCharacter>().id)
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
            if (index >= 0)
                monsterList.RemoveAt(index);
            if (monster)
            {
                Destroy(monster);
                monster = null;
            }
        }
    }

    void CreateMonster(string pMonsterId)
    {
        if (generatorEnabled)
        {
            InventoryObjectInfo monsterInfo = (GS.resourceParser.GetNPC(pMonsterId));
            // Prefabs are loaded from Resources under "NPC/" plus the info's PrefabId.
            string resourceMonsterName = "NPC/" + monsterInfo.PrefabId;
            GameObject prefabNPC = Resources.Load(resourceMonsterName, typeof(GameObject)) as GameObject;
            GameObject _NPC = Instantiate(prefabNPC) as GameObject;
            monsterList.Add(_NPC);

            GameObject lineObj = GetLineInstance();

            _NPC.transform.parent = MoveMap.Instance.transform;

            // Fixed spawn positions in MoveMap's local space; HD screens also double the scale.
            if (!DeviceManager.isScreenHD())
            {
                _NPC.transform.localPosition = new Vector3(-20, -130, 0);
            }
            else
            {
                _NPC.transform.localScale = Vector3.one*2f;
                _NPC.transform.localPosition = new Vector3(-20, -150, 0);
            }
            // The index is the NPC's position in monsterList just after being added, e.g. 0 for
            // the first.
            _NPC.GetComponent<NPCCharacter>().Setup(monsterInfo, lineObj.GetComponent<Line>(), monsterList.Count - 1);
        }
    }

    GameObject GetLineInstance()
    {
        // Next() is non-negative, so the modulo gives a valid index into linePrefabs.
        int randomLine = rnd.Next() % linePrefabs.Length;
        GameObject lineObj = Instantiate(linePrefabs[randomLine]) as GameObject;
        lineObj.transform.parent = MoveMap.Instance.transform;
        lineObj.transform.localPosition = Vector3.zero;
        return lineObj;
    }


    /// <summary>
    /// Spawns a quest target only when a kill-mob quest is started and fewer than five NPCs with
    /// its icon name exist; false tells the caller to spawn a random NPC instead.
    /// </summary>
    bool CreateQuestMonster()
    {
        if (PlayerQuestAPI.hasStartedKillMobQuest())
        {
            PlayerQuestInfo info = PlayerQuestAPI.getStartedKillMobQuest();
            if (info == null)
                return false;
            if (GetNumberNPCOfType(info.getQuestData().getIconName())<5)
            {
                CreateMonster(info.getQuestData().getIconName());
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts tracked NPCs whose info PrefabId equals the id.
    /// </summary>
    int GetNumberNPCOfType(string pMonsterId)
    {
        int res = 0;
        foreach (GameObject go in monsterList)
        {
            if (go.GetComponent<NPCCharacter>().Info.PrefabId == pMonsterId)
            {
                res++;
            }
        }
        return res;
    }


    void CreateMonster()
    {
        if (generatorEnabled)
        {
            if (!CreateQuestMonster())
            {
                // Random NPC type; unlike CreateMonster(string), the NPC sits at MoveMap's origin,
                // is not scaled for HD, and its line is not parented to MoveMap.
                int countOfTypeMonstre = rnd.Next() % GS.resourceParser.NPCs.Count;
                InventoryObjectInfo monsterInfo = GS.resourceParser.NPCs[countOfTypeMonstre];
                string resourceMonsterName = "NPC/" + monsterInfo.PrefabId;
                GameObject prefabNPC = Resources.Load(resourceMonsterName, typeof(GameObject)) as GameObject;
                GameObject _NPC = Instantiate(prefabNPC) as GameObject;
                monsterList.Add(_NPC);

                int randomLine = rnd.Next() % linePrefabs.Length;
                GameObject lineObj = Instantiate(linePrefabs[randomLine]) as GameObject;

                _NPC.transform.parent = MoveMap.Instance.transform;
                _NPC.transform.localPosition = Vector3.zero;

                _NPC.GetComponent<NPCCharacter>().Setup(monsterInfo, lineObj.GetComponent<Line>(), monsterList.Count - 1);
            }
        }
    }

    void RecreateMonsters()
    {
        int monsterCount = monsterList.Count;
        for (int i = monsterCount; i < 1; i++)
        {
        }
    }

    /// <summary>
    /// Drops references without destroying the objects.
    /// </summary>
    void OnDisable()
    {
        monsterList = new List<GameObject>();
    }

    public void ReleaseMonsters()
    {
        generatorEnabled = false;
        for (int i = 0; i < monsterList.Count; i++)
        {
            if (monsterList[i])
                GameObject.Destroy(monsterList[i]);
        }
        monsterList = new List<GameObject>();
    }
}
