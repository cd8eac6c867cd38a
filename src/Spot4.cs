/*
 * Passes four positions to one material as shader pairs _U1/_V1 to _U4/_V4, using the same mapping
 * as Spot.
 */
using UnityEngine;

public class Spot4 : MonoBehaviour
{
    private Vector2 TransformCoord(Vector2 pos){
        // U is (x + 2048) / 4096 and v is (y + 1536) / 3072 + 1. For example, (2048, 0) gives (1,
        // 1.5).
        float u = (pos.x+2048.0f)/4096.0f;
        float v = (pos.y+1536.0f)/3072.0f+1.0f;
        return new Vector2(u,v);
    }
	
    /// <summary>
    /// Only the first four entries are used, so the array must hold at least four.
    /// </summary>
    public void SetSpot(Vector2[] pos)
	{
        Vector2 newPos1 = TransformCoord(pos[0]);
        Vector2 newPos2 = TransformCoord(pos[1]);
        Vector2 newPos3 = TransformCoord(pos[2]);
        Vector2 newPos4 = TransformCoord(pos[3]);
        renderer.material.SetFloat("_U1", newPos1.x);
        renderer.material.SetFloat("_V1", newPos1.y);
        renderer.material.SetFloat("_U2", newPos2.x);
        renderer.material.SetFloat("_V2", newPos2.y);
        renderer.material.SetFloat("_U3", newPos3.x);
        renderer.material.SetFloat("_V3", newPos3.y);
        renderer.material.SetFloat("_U4", newPos4.x);
        renderer.material.SetFloat("_V4", newPos4.y);
    }
	
	public static void CreateSpot(float spotZ, Transform parent, Vector2[] spotPos)
	{
		// This loads the Prefabs/Spot prefab, and then needs a Spot4 component on it for the
		// SetSpot call below.
		GameObject go=(GameObject)Resources.Load("Prefabs/Spot",typeof(GameObject));
		GameObject go2=(GameObject)Instantiate(go,new Vector3(0,0,0),Quaternion.identity);
		
		if(parent)
		{
			go2.transform.parent = parent;
		}
		go2.transform.localPosition = new Vector3(go2.transform.localPosition.x,go2.transform.localPosition.y,spotZ);
		go2.GetComponent<Spot4>().SetSpot(spotPos);
	}
}
