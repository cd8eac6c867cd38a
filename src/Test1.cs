/*
 * Holds a size and a bar object; Start and Update are empty.
 */
using UnityEngine;
public class Test1 : MonoBehaviour 
{
	public float size;
	public GameObject bar;
	
	void Start () 
	{
	
	}
	
	void Update () {
	
	}
}
