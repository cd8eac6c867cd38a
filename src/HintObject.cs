/*
 * Pairs a localization key with a resource path, translating the text on every call and loading
 * the prefab only once, then caching it.
 */
using UnityEngine;

public class HintObject
{
	private string text;
	
	private string prefabPath;
	
	private GameObject iconPrefab;
	
	public HintObject (string text_id, string prefab_path)
	{
		text = text_id;
		prefabPath = prefab_path;
	}
	
	public string getText()
	{
		return Localizator.getText(text);
	}
	
	public GameObject getPrefab()
	{
		if (string.IsNullOrEmpty(prefabPath))
		{
			return null;
		}
		
		// Unity's bool test is also false for destroyed objects.
		if (!iconPrefab)
		{
			iconPrefab = (GameObject) Resources.Load(prefabPath, typeof(GameObject));
		}
		
		return iconPrefab;
	}
}
