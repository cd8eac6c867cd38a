/*
 * Scrolls the main texture each frame by moving its offset at the given speeds per second.
 */
using UnityEngine;

public class ScrolMatirial : MonoBehaviour {
	public float scrollSpeedX;
	public float scrollSpeedY;
	private float tamerX;
	private float tamerY;
	void Start () {
	
	}
	

	void Update () {
		// Reset happens before adding, so an offset can sit just above 1 for one frame.
		if(tamerY>1)
			tamerY=0;
		if(tamerX>1)
			tamerX=0;

		tamerY+=Time.deltaTime * scrollSpeedY;
		tamerX+=Time.deltaTime * scrollSpeedX;
		renderer.material.SetTextureOffset ("_MainTex",new Vector2(tamerX,tamerY));
	}
}
