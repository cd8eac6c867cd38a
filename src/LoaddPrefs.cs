/*
 * Instantiates the assigned kit prefab once when this object starts.
 */
using UnityEngine;

public class LoaddPrefs : MonoBehaviour {
	public GameObject kit;
	void Start () {
		Instantiate(kit);
	}
}
