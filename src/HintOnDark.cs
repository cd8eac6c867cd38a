/*
 * Each time the object is enabled, it shows a random hint text and replaces the owner image with a
 * random prefab placed at localPositionOfImage. With no hint, the text is empty and no image is
 * shown.
 */
using UnityEngine;

public class HintOnDark : MonoBehaviour
{
	private void init()
	{
		HintObject hint = GS.resourceParser.getRandomHintObject();
		hintText.Text = string.Empty;
		if(ownerGO) Destroy(ownerGO);
		if(hint != null)
		{
			hintText.Text = hint.getText();
			GameObject ownerPrefab = getRandomOwnerPrefab();
			if(ownerPrefab)
			{
				ownerGO = (GameObject)Instantiate(ownerPrefab);
				ownerGO.transform.parent = this.transform;
				ownerGO.transform.localPosition = localPositionOfImage;
				ownerGO.transform.localScale *= 1.0f;
			}
		}
	}

	void OnEnable()
	{
		init();
	}
	
	public SpriteText hintText;
	private GameObject ownerGO;
	public Vector3 localPositionOfImage = new Vector3(0,0,-2.2f);

	private Vector3 localPositionOfClock =new Vector3(0,-200,-2.2f);

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(this.transform.TransformPoint(localPositionOfImage), 3f);
	}
	
	private GameObject getRandomOwnerPrefab()
	{
		int count = 0;
		
		// Next() is non-negative, so count falls in 1 to 10; for example, 37 gives 37 % 10 + 1 = 8
		// and the path owners/8.
		count = GS.rndGen.Next()%10+1;
				
		string path = "owners/"+count.ToString();
		return (GameObject)Resources.Load(path, typeof(GameObject));
	}

	
}
