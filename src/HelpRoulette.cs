/*
 * Shows the roulette help window, halved on non-HD screens, with a dark backdrop parented to it.
 * The close button destroys the window, and the backdrop goes with it as a child.
 */
using UnityEngine;


public class HelpRoulette : MonoBehaviour {

    
    public UIButton CloseButton;

    private GameObject darkTexture;
	// Use this for initialization
	void Start () {

        if (!DeviceManager.isScreenHD())
        {
            gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        }


        CloseButton.SetValueChangedDelegate(OnCloseWindow);
        createDarkTexture();
	}

    private void OnCloseWindow(IUIObject btn)
    {
        Destroy(gameObject);
    }
	
	void createDarkTexture()
    {
        GameObject explosions = PrefabsHolder.getDarkTexturePrefab();
        if (explosions)
        {
            darkTexture = (GameObject)Instantiate(explosions);

            darkTexture.transform.parent = this.transform;

            // The backdrop is offset by 0.2 along the window's local z.
            darkTexture.transform.localPosition = new Vector3(0, 0, 0.2f);
        }
    }
}
