/*
 * Counts sessions in PlayerPrefs: the first instance in a run increments PlayerSession and
 * persists across scenes, and later instances destroy themselves.
 */
using System;
using UnityEngine;

[AddComponentMenu("FC/Controllers/PlayerSessionCounter")]
public class PlayerSessionCounter : Singleton<PlayerSessionCounter>
{
	private static bool mStarted = false;

	private void Awake()
	{
		if (!PlayerSessionCounter.mStarted)
		{
			PlayerSessionCounter.mStarted = true;
			int @int = PlayerPrefs.GetInt("PlayerSession", 0);
			PlayerPrefs.SetInt("PlayerSession", @int + 1);
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public int GetPlayerSession()
	{
		// Reads 1 if nothing has been stored yet.
		return PlayerPrefs.GetInt("PlayerSession", 1);
	}
}
