using UnityEngine;

// <summary>
// Component-class for object parts on the scene. (For example picture for target)
// </summary>

public class SearchGroupObject : MonoBehaviour
{
    /// <summary>
    /// Public, so Unity serializes it and it can be set in the inspector.
    /// </summary>
    public string groupId;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
