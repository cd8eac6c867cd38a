/*
 * Finds its BoxCollider once on the first Update and then sets the collider's size every frame, so
 * edits to size apply on the next frame.
 */
using UnityEngine;

public class ColliderChanger : MonoBehaviour 
{
    bool initialized = false;
    public Vector3 size = new Vector3(100f,100f,0f);
    BoxCollider boxCollider;

    void Update()
    {
        if (!initialized)
        {
            initialized = true;
            boxCollider = GetComponent<BoxCollider>();
        }
        if(boxCollider)
        {
            boxCollider.size = size;
        }
    }
}
