/*
 * Holds one collection entry's id, name key, effect, page placement and count, and lazily loads
 * its prefab from Resources by id.
 */
using UnityEngine;

public class Collection
{
	public string Id;
	
	string Name = string.Empty;
	
	public CollectionEffect Effect;
	
	public int Page;
	
	public int PagePos;
	
	public int Count;
	
	private GameObject objPrefab;
	
	public string getNameLoc(){
		return Localizator.getText(Name);
	}
	
	public void setNameLoc(string nm){
		Name = nm;
	}
	
	public override string ToString ()
	{
		return string.Format ("id: {0}, Name: {1}, Effect: {2}, Page: {3}, PagePos: {4}, Count: {5}", Id, Name, Effect, Page, PagePos, Count);
	}
	
	public Collection GetCopy(){
		// The copy leaves objPrefab unset, so it loads its own prefab on first GetPrefab.
		return new Collection () { Id = Id, Name = Name, Effect = Effect, Page = Page, PagePos = PagePos, Count = Count };
	}
	
	public GameObject GetPrefab ()
	{
		// Unity's bool check is false for null or destroyed objects, so either case reloads.
		if (!objPrefab) {
			objPrefab = (GameObject)Resources.Load ("Items/" + Id, typeof(GameObject));
		}

		return objPrefab;
	}
	
}
