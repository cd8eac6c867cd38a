/*
 * Loads prefabs from Resources, preferring a path with an HD suffix, and returns a default prefab,
 * loaded in Start, when the requested one is missing.
 */
using UnityEngine;

public class PrefabHolderAndroid : MonoBehaviour 
{
	
		
	static GameObject mPrefab = null;
	/// <summary>
	/// This is static and stays null until an instance runs Start, so a fallback before then
	/// returns null.
	/// </summary>
	static GameObject defaultPrefab = null;
	
	// Use this for initialization
	void Start ()
	{
		Debug.Log("Create default Prefab");
        defaultPrefab = Resources.Load("Android/default") as GameObject;
	}
	
	
	public static GameObject getAndroidPrefab(string resourcePath, bool isHD=true)
	{
		// With isHD, only the suffixed path is tried and the plain path is never used.
		if(isHD){
		mPrefab = Resources.Load(resourcePath + "HD", typeof(GameObject)) as GameObject;
		
		if(mPrefab == null) {
			return defaultPrefab;
		}
		}else{
			mPrefab = Resources.Load(resourcePath, typeof(GameObject)) as GameObject;
			if(mPrefab == null){
				return defaultPrefab;
			}
		}
		return mPrefab;
	}

}
