using UnityEngine;

/// <summary>
/// The monster chest on the map, the scene object "MonsterChestController". Each chest level
/// (PlayerPrefs "CHEST_LVL", 1 to 30) asks for a number of kills of one monster and holds its
/// rewards. MonsterWindow counts the kills ("KILL_MOB") and lights the chest when the goal is met;
/// a tap opens ProgresChestWindow, which grants the rewards and moves to the next level.
/// </summary>
[AddComponentMenu("MysteryManor/Chest Controller")]
public class ChestController : MonoBehaviour
{
	/// <summary>
	/// Glow shown while the chest can be opened.
	/// </summary>
	public GameObject ParticaleChest;
	public GameObject progresChestWindowPrefab;

	/// <summary>
	/// One entry per chest level; level n reads entry n-1, and levels past the end start again
	/// from the first entry. chestNames are localization keys, npcIds the first five characters
	/// of the monster's id, and each rewards entry is a comma-separated list of item ids with a
	/// two-digit count appended (e.g. "T000103" is three T0001).
	/// </summary>
	public string[] chestNames;
	public string[] npcIds;
	public int[] amountsKillMob;
	public string[] rewards;

	[HideInInspector]
	public string inName = string.Empty;
	[HideInInspector]
	public string inpcId = string.Empty;
	[HideInInspector]
	public int inAmountKillMob;
	[HideInInspector]
	public string[] inReward = new string[0];

	void Start()
	{
		LoadChest();
		this.SafeTapReceiver().SetTapHandler(OnTap);
	}

	/// <summary>
	/// Reads the current chest level's goal and rewards, and lights the chest only when the kills
	/// already reach the goal. A level with no data asks for nothing and gives nothing.
	/// </summary>
	public void LoadChest()
	{
		// GS.GetLvlChest writes level 1 for a new player; no kills until GS.CurentKillMob sets them.
		GS.GetSingleton().GetLvlChest();
		int index = PlayerPrefs.GetInt("CHEST_LVL", 1) - 1;
		if(index < 0)
			index = 0;

		inName = GetEntry(chestNames, index, string.Empty);
		inpcId = GetEntry(npcIds, index, string.Empty);
		inAmountKillMob = amountsKillMob != null && amountsKillMob.Length > 0 ? amountsKillMob[index % amountsKillMob.Length] : 0;
		string reward = GetEntry(rewards, index, string.Empty);
		inReward = reward.Length > 0 ? reward.Split(',') : new string[0];
		for(int i = 0; i < inReward.Length; i++)
			inReward[i] = inReward[i].Trim();

		if(ParticaleChest)
			ParticaleChest.SetActive(inAmountKillMob > 0 && PlayerPrefs.GetInt("KILL_MOB", 0) >= inAmountKillMob);
	}

	static string GetEntry(string[] entries, int index, string missing)
	{
		if(entries == null || entries.Length == 0)
			return missing;
		return entries[index % entries.Length];
	}

	/// <summary>
	/// Opens the progress window on a tap on the chest, only on the castle map with no dialog open
	/// and outside the tutorial.
	/// </summary>
	void OnTap(Vector2 pos)
	{
		if(Utility.MCObjName(pos) != name)
			return;
		if(TutorialController.TutorialEnabled() || Utility.gm != GameMode.Common || GS.Player == null)
			return;
		if(Utility.ExistActiveDialog || Utility.ExistModalDialog || Utility.ToolsDialogVisible)
			return;
		if(GameObject.FindObjectOfType(typeof(ProgresChestWindow)))
			return;

		U.LoadPrefabIfNeeded(ref progresChestWindowPrefab, DeviceManager.isScreenHD() ? "Dialogs/ProgresChestWindowHD" : "Dialogs/ProgresChestWindow");
		if(progresChestWindowPrefab)
		{
			Instantiate(progresChestWindowPrefab, new Vector3(0f, 0f, -30f), Quaternion.identity);
		}
	}
}
