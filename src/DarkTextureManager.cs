/*
 * Holds a reference to one dark-texture instance made from a PrefabsHolder prefab and destroys it
 * on request.
 */
using UnityEngine;

public class DarkTextureManager  {
    private GameObject darkTexture;
    public void createTexture(Vector3 position)
	{
        darkTexture = ( GameObject )Object.Instantiate( PrefabsHolder.getDarkTexturePrefab(), position, Quaternion.identity);
    }
    public void destroyTexture() {
        // The null check and reset make a repeated destroy call do nothing.
        if(darkTexture != null) {
            Object.Destroy( darkTexture );
            darkTexture = null;
        }
    }
}
