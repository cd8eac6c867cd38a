/*
 * Turns the object about z to the line's angle, converted from radians.
 */
using UnityEngine;

    public class RotateToLine : MonoBehaviour
    {
	    public void Rotate(Line line)
	    {
		    transform.rotation = Quaternion.Euler (0f, 0f, line.GetAngle () * Mathf.Rad2Deg);
	    }
    }
