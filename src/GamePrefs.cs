/*
 * Reads and writes the TapPoints count in PlayerPrefs, returning 0 when it was never saved.
 */
using UnityEngine;
/// <summary>
/// Сохранения данных игры
/// </summary>
public static class GamePrefs
{
	public static int GetTapPoints()
	{
		return PlayerPrefs.GetInt("TapPoints", 0);
	}

	public static void SetTapPoints(int count)
	{
		PlayerPrefs.SetInt("TapPoints", count);
	}

}
