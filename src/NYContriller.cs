/*
 * Polls every 0.1 seconds until the user is initialized, then shows the Snowball object only for
 * players at level 3 or above.
 */
using UnityEngine;
using System.Collections;

public class NYContriller : MonoBehaviour {

	public Transform Snowball;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine( verifyStartedStateCor() );
	}
	
	
	private IEnumerator verifyStartedStateCor()
	{
		while( !GS.userInitialized )
		{
			yield return new WaitForSeconds(0.1f);	
		}
		
		if(GS.Player.GetLevel() < 3)
		{
			Snowball.gameObject.SetActiveRecursively(false);
		}else {
			Snowball.gameObject.SetActiveRecursively(true);
		}
	}
}
