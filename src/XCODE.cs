/*
 * Persistent singleton that, on its first start, credits energy for a stored interval and counts
 * sessions; later instances destroy themselves.
 */
using UnityEngine;
using System.Collections;

public class XCODE : Singleton<XCODE>
{	
	static bool started = false;
	
	void Awake()
	{						
		if(!started)
		{
			started = true;			
			
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
			return;
		}		
		
		// The stored float is turned into text because onEnergyInterval takes a string and parses
		// it back.
		float tempEnergy = PlayerPrefs.GetFloat("energy_interval", 0);
		onEnergyInterval(tempEnergy.ToString());
		onIncreaseSession(null);
	}
		
	// public	
	public void onEnergyInterval(string obj)
	{		
		if(obj != null)
		{		
			float temp = 0;
			
			if(float.TryParse(obj.ToString(), out temp))
			{
				StartCoroutine(corAddEnergy(temp));
			}
		}
	}
	
	private IEnumerator corAddEnergy(float secs)
	{
		while(Game.getPlayer() == null) yield return new WaitForSeconds(0.2f);
		
		// One energy is credited per full 180 seconds, truncated: 540 gives 3, and 500 gives 2.
		Game.getPlayer().AddEnergy((int)(secs / 180f));
	}
	
	public void onIncreaseSession(string obj)
	{
		int value = PlayerPrefs.GetInt("PlayerSession", 0) + 1;
		PlayerPrefs.SetInt("PlayerSession", value);
	}	
	
	// events
	void OnApplicationPause(bool state)
	{
		// Saves on both pause and resume, and only once a player exists.
		if(Game.getPlayer() != null)
		{								
			LocalSaver.save();				
		}
	}
}
