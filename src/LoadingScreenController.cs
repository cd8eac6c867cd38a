/*
 * Exposes static calls that create one loading-screen object on demand from a Resources prefab,
 * pass progress to its LoadingScreen component and destroy it on Hide. Start keeps the first
 * controller across scene loads and destroys any later copy.
 */
using UnityEngine;

public class LoadingScreenController : MonoBehaviour
{		
	static LoadingScreenController _inst;
	static GameObject goInst;
	
	static bool started = false;
	public static LoadingScreenController Instance
	{
		get
		{
			if(!_inst)
			{
                _inst = GS.FindObj<LoadingScreenController>();
			}
			return _inst;
		}
	}
	
	void Start ()
	{
		if(!started){
			started = true;
			DontDestroyOnLoad(gameObject);
		}
		else{Destroy(gameObject);return;}
	}
		
	public static void Show()
	{
		// An existing screen is reused and only its progress is reset to 0.
		if(!goInst)
		{
			GameObject pref = Resources.Load ("LoadingScreen", typeof(GameObject)) as GameObject;
			goInst = Instantiate(pref, new Vector3(0, 0, -490), Quaternion.identity) as GameObject;
			if(!DeviceManager.isScreenHD())goInst.transform.localScale = Vector3.one * 0.5f;

		}
		
		LoadingScreen ld = goInst.GetComponent<LoadingScreen>();
		ld.SetProgress(0);	
	}
	
	public static void Hide()
	{
		if(goInst)
		{
			Destroy(goInst);
			// Clearing the reference means the next Show creates a fresh screen.
			goInst = null;
		}
	}
	
	public static bool LoadingScreenExist()
	{
		if(goInst)
		{
			return true;
		}
		return false;
	}
	
	public static void SetProgress(int per)
	{
		// Does nothing when no screen is shown. Increment below behaves the same way.
		if(goInst)
		{
			LoadingScreen ld = goInst.GetComponent<LoadingScreen>();
			if(ld)
			{
				ld.SetProgress(per);	
			}
		}
	}
	
	public static void Increment()
	{
		if(goInst)
		{
			LoadingScreen ld = goInst.GetComponent<LoadingScreen>();
			if(ld)
			{
				ld.Increment();
			}
		}
	}
	
	public static bool ExistScreen()
	{
		return (goInst != null);
	}
}
