/*
 * Places a spot effect by turning a position into shader coordinates _U and _V on its material.
 * Static helpers create the spot from a prefab and may give it an id.
 */
using UnityEngine;

public class Spot : MonoBehaviour
{
	#region Implementation
	private int spotId;
	
    /// <summary>
    /// X in -2048 to 2048 maps to u in 0 to 1. Y in -1536 to 1536 maps to v in 1 to 2. For example,
    /// (0, 0) gives (0.5, 1.5).
    /// </summary>
    private Vector2 TransformCoord(Vector2 pos){
        float u = (pos.x+2048.0f)/4096.0f;
        float v = (pos.y+1536.0f)/3072.0f+1.0f;
        return new Vector2(u,v);
    }
	
    public void SetSpot(Vector2 pos){
        Vector2 newPos = TransformCoord(pos);
        // This sets the values on this renderer's own material instance.
        renderer.material.SetFloat("_U", newPos.x);
        renderer.material.SetFloat("_V", newPos.y);
    }
	
	public int GetId()
	{
		return spotId;
	}
	
	public void SetId(int sid)
	{
		spotId = sid;
	}
	
	public static void CreateSpot(float spotZ, Transform parent, Vector2 spotPos)
	{
		// The prefab is loaded by resource path each time a spot is created.
		GameObject go=(GameObject)Resources.Load("Prefabs/Spot",typeof(GameObject));
		GameObject go2=(GameObject)Instantiate(go,new Vector3(0,0,0),Quaternion.identity);
		
		if(parent)
		{
			go2.transform.parent = parent;
		}
		// Only local z is set. Local x and y are kept as they were after parenting.
		go2.transform.localPosition = new Vector3(go2.transform.localPosition.x,go2.transform.localPosition.y,spotZ);
		go2.GetComponent<Spot>().SetSpot(spotPos);
	}
	
	/// <summary>
	/// This matches the overload above, and also stores the id and returns the new object.
	/// </summary>
	public static GameObject CreateSpot(int sid, float spotZ, Transform parent, Vector2 spotPos)
	{
		GameObject go=(GameObject)Resources.Load("Prefabs/Spot",typeof(GameObject));
		GameObject go2=(GameObject)Instantiate(go,new Vector3(0,0,0),Quaternion.identity);
		
		if(parent)
		{
			go2.transform.parent = parent;
		}
		go2.transform.localPosition = new Vector3(go2.transform.localPosition.x,
			go2.transform.localPosition.y, spotZ);
		go2.GetComponent<Spot>().SetSpot(spotPos);
		go2.GetComponent<Spot>().SetId(sid);
		
		return go2;
	}
	#endregion
}
