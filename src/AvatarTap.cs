/*
 * Opens the avatar picker when this object is tapped, but only in common game mode, only when the
 * tap hits this object by name and only when a player is loaded.
 */
using UnityEngine;

public class AvatarTap : MonoBehaviour {

	void Start () {	
		GetComponent<TapReceiver>().tapAction = new TapAction(Click);
	}

    #region ActionMethods

    private bool ConditionsForAvatar(Vector2 pos){
        return Utility.gm == GameMode.Common && Utility.MCObjName(pos)==name && GS.Player != null;
    }

	private void Click(Vector2 pos)
	{
		if(ConditionsForAvatar(pos)){
			GameObject AvatrsPrefab = (GameObject)Resources.Load("Social/Avatrs", typeof(GameObject));
			// The instance is not stored here.
			GameObject instance = (GameObject)Instantiate(AvatrsPrefab,new Vector3(0f,0f,-55f),Quaternion.identity);
		}
    }
    #endregion
}
