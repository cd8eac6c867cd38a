/*
 * A debug button that starts three coroutines stored in a delegate array. Each coroutine prints
 * one line and ends immediately, so all three print during the click, in order 1, 2, 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[AddComponentMenu("ZENLANIX/Test/TestCorArray")]
public class TestCorArray: MonoBehaviour {
	public delegate IEnumerator test();
	private test[] cors;
	
	void Start () {
		cors = new test[] { new test(cor1),  new test(cor2),  new test(cor3)   };
	}
	
	void OnGUI(){
		if ( GUI.Button ( new Rect(10,10,160,60),"Test Cors") ){
			for ( int i = 0 ; i < cors.Length; i++ )
				StartCoroutine ( cors[i]() );	
		}	
	}
	
	IEnumerator cor1(){
		print("coroutine 1");
		yield break;
	}
	
	IEnumerator cor2(){
		print("coroutine 2");
		yield break;
	}
	
	IEnumerator cor3(){
		print("coroutine 3");
		yield break;
	}
}
