/*
 * Shows the loaded scene's name in a GUIText, kept as one instance across scene loads and
 * refreshed on every level load.
 */
using UnityEngine;
/// <summary>
/// Выводит имя комнаты на экран (для отладки)
/// </summary>
[AddComponentMenu("FC/Test/PrintRoomName")]
[RequireComponent(typeof(GUIText))]
public class PrintRoomName : MonoBehaviour
{
	static bool mStarted = false;
	
	void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			DontDestroyOnLoad (gameObject);
		}
		else {
			Destroy (gameObject);
			return;
		}
		
		// This is reached only by the surviving instance, after the duplicate check.
		guiText.text = Application.loadedLevelName;
	}
	
	void OnLevelWasLoaded(int lvl)
	{
		guiText.text = Application.loadedLevelName;
	}
}
