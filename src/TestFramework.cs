/*
 * A debug button that builds an ExpReward of 150, casts it to Reward and prints the object's
 * runtime type name.
 */
using UnityEngine;
using Framework;

[AddComponentMenu("ZENLANIX/Test/Test Framework")]
public class TestFramework : MonoBehaviour {

	void OnGUI(){
		if( GUI.Button ( new Rect(10,10,150,50), "Print class name") ){
			ExpReward obj = new ExpReward( 150 );
			Reward reward = (Reward)obj;
			print ( reward.GetType().Name );
		}
	}
}
