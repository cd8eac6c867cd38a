using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The energy wood: the trees Tree1 to Tree16 (objects with an EnergyTree component) whose level
/// and stored energy EnTree keeps in PlayerPrefs. A planted tree (level 1 to 3) grows one energy
/// every growSeconds up to its level's maximum; the player collects it in EnergyTreeWindow.
/// </summary>
[AddComponentMenu("MysteryManor/Energy Wood Controller")]
public class EnergyWoodController : Singleton<EnergyWoodController>
{
	public float growSeconds = 60f;

	private List<EnTree> mTrees = new List<EnTree>();

	void Start()
	{
		EnergyTree[] trees = GS.FindObjs<EnergyTree>();
		for(int i = 0; i < trees.Length; i++)
		{
			mTrees.Add(new EnTree(trees[i].gameObject));
		}
		StartCoroutine(cor_grow());
	}

	/// <summary>
	/// Grows only while this scene is open; time away from the wood does not count.
	/// </summary>
	IEnumerator cor_grow()
	{
		while(true)
		{
			yield return new WaitForSeconds(growSeconds);
			for(int i = 0; i < mTrees.Count; i++)
			{
				// TreeLevel and MaxEnergy are read first: they reload the level, which the window may
				// have raised, and the setter caps the energy at that level's maximum.
				if(mTrees[i].TreeObj && mTrees[i].TreeLevel > 0 && mTrees[i].MaxEnergy > 0)
				{
					mTrees[i].TreeEnergy = mTrees[i].TreeEnergy + 1f;
				}
			}
		}
	}

	/// <summary>
	/// Level, whole stored energy and maximum energy of the named tree, read from PlayerPrefs. A
	/// name with no tree in the scene gives zeros.
	/// </summary>
	public void GetTreeInfo(string treeName, out int treeLevel, out int treeEnergy, out int treeMaxEnergy)
	{
		treeLevel = 0;
		treeEnergy = 0;
		treeMaxEnergy = 0;

		GameObject treeObject = GameObject.Find(treeName);
		if(!treeObject)
			return;

		EnTree tree = new EnTree(treeObject);
		treeLevel = tree.TreeLevel;
		treeMaxEnergy = tree.MaxEnergy;
		treeEnergy = (int)tree.TreeEnergy;
	}
}
