/*
 * Holds one collection's need for two charger items, A and B: how many of each are needed and
 * which collections page to return to. It loads each charger's prefab from Resources the first
 * time that prefab is requested.
 */
using UnityEngine;

public class ChargersCollections  {
    
	public string 	CollectionId;
	public string 	ChargersA;
	public string	ChargersB;
	public int		NeedChargersA;
	public int		NeedChargersB;
	public int   	PageColl;
	
  	private GameObject objPrefabA = null;
	private GameObject objPrefabB = null;
	
	 public override string ToString() 
    {
        return string.Format("collectionid: {0}, chargersA: {1}, chargersB: {2}, needChargersA: {3}, needChargersB: {4}, pageColl{5}",
			CollectionId, ChargersA, ChargersB, NeedChargersA, NeedChargersB, PageColl);
    }
	/// <summary>
	/// Copies only the six public fields. The cached prefabs are not carried over, so the copy
	/// loads its own on first use.
	/// </summary>
	public ChargersCollections GetCopy()
    {
       ChargersCollections copy = new ChargersCollections();
       copy.CollectionId = this.CollectionId;
       copy.ChargersA = this.ChargersA;
	   copy.ChargersB = this.ChargersB;
	   copy.NeedChargersA = this.NeedChargersA;
	   copy.NeedChargersB = this.NeedChargersB;
       copy.PageColl = this.PageColl;
	  
	   return copy;
    }
	
	public GameObject GetPrefabA()
    {
        // Unity's null test also treats a destroyed prefab as missing. A failed load stays null,
        // so the load is tried again on every call.
        if (!objPrefabA)
        {
            objPrefabA = (GameObject)Resources.Load("Items/" + ChargersA, typeof(GameObject));
        }
        return objPrefabA;
    }
	
	public GameObject GetPrefabB()
    {
        if (!objPrefabB)
        {
            objPrefabB = (GameObject)Resources.Load("Items/" + ChargersB, typeof(GameObject));
        }
        return objPrefabB;
    }
}
