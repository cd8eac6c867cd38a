/*
 * Shows download progress for an asset bundle, reloads the current scene once progress reaches 1,
 * and closes on its button.
 */
using UnityEngine;

public class WPDassetBundle : MonoBehaviour {
	public UIProgressBar progresDowload;
	public UIButton close;
	public float pr;
	// Use this for initialization
	void Start () {
		close.SetValueChangedDelegate(CloseWin);
	}

	void Update () {
		// pr is written from outside each frame, by LoadPrefForAssets.
		progresDowload.Value=pr;
		if(pr==1)
			Application.LoadLevel(Application.loadedLevel);
	}

	void CloseWin(IUIObject btn){
		Destroy(gameObject);
	}
}
