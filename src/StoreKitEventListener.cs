/*
 * Keeps only the first instance alive across scene loads, and later copies destroy themselves in
 * Start.
 */
using UnityEngine;

public class StoreKitEventListener : MonoBehaviour 
{
	static bool mStarted = false;
	
	void Start() 
	{
		if (!mStarted)
		{
			mStarted = true;
			DontDestroyOnLoad (gameObject);
		}
		else
		{	
			Destroy (gameObject);
			return;
		}
		
	}
}
