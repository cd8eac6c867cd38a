/*
 * Starting from Start, prints Utility.GetCurrentEpoch() about once a second until its GameObject
 * is deactivated or destroyed.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("ZENLANIX/Test/Epoch")]
public class TestEpoch : MonoBehaviour {

	void Start () {
		StartCoroutine( testEpoch() );
	}
	
	void Update () {
	
	}
	
	IEnumerator testEpoch(){
		while (true){
			print( Utility.GetCurrentEpoch() );
			yield return new WaitForSeconds(1.0f);
		}
	}
}
