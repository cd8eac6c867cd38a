/*
 * Waits three seconds, shows the sprite, waits one more second, then loads the scene named Loader.
 */
using System.Collections;
using UnityEngine;

public class LoadNextLvl : MonoBehaviour 
{
	public GameObject sprite;
	
	private IEnumerator Start()
	{
		print("before");
		yield return  new WaitForSeconds(3);
		sprite.SetActive(true);
		yield return  new WaitForSeconds(1);
		
		print("after");
		Application.LoadLevel("Loader");
	}
}
