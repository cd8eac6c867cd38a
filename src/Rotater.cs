using UnityEngine;

public class Rotater : MonoBehaviour
{
	/// <summary>
	/// This is static, so only the first instance across scenes survives. Any later copy destroys
	/// itself.
	/// </summary>
	static bool started = false;
	
	void Start () 
	{
		if(!started)
		{
			started = true;
			DontDestroyOnLoad(gameObject);
		}
		else
		{	
			Destroy(gameObject);
		}
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
