/*
 * Tags a spawned wait-texture object with a name, so a texture is created once per name and later
 * destroyed by that name. CreateTexture scans all WaitTexture components and instantiates the
 * prefab from PrefabsHolder only when none carries the name. DestroyTexture destroys the game
 * object of each match.
 */
using UnityEngine;

/// <summary>
/// Компоненент - просто маркер (мне лень было ввести в скрипт дополнительное поле, и создавать класс - хранилище)
/// </summary>
[AddComponentMenu("FC/Other/Wait Texture")]
public class WaitTexture : MonoBehaviour
{
    /// <summary>
    /// Stays null until SetName is called, which CreateTexture does right after instantiating.
    /// </summary>
    private string mWaiTextureName = null;

    public void SetName(string pName)
    {
        mWaiTextureName = pName;
    }

    public string GetName()
    {
        return mWaiTextureName;
    }

    private static bool ExistWaitTexture(string pName)
    {
        // Scans every WaitTexture found, and a null pName matches any copy whose name was never
        // set.
        WaitTexture[] waitTextures = U.FindObjectsOfType<WaitTexture>();
        for (int i = 0; i < waitTextures.Length; i++)
        {
            if (waitTextures[i].GetName() == pName)
            {
                return true;
            }
        }
        return false;
    }

    public static void CreateTexture(string pName, Vector3 position)
    {
        if (!ExistWaitTexture(pName))
        {
            GameObject go_temp_prefab = PrefabsHolder.GetWaitTexturePrefab();

            GameObject go_part = (GameObject)Instantiate(go_temp_prefab, position, Quaternion.identity);
            WaitTexture wTex = go_part.GetComponent<WaitTexture>();
            // If the prefab has no WaitTexture component, the instance stays unnamed, and a later
            // call with the same name creates another copy.
            if (wTex)
            {
                wTex.SetName(pName);
            }
        }
    }

    public static void DestroyTexture(string pName)
    {
        WaitTexture[] waitTextures = U.FindObjectsOfType<WaitTexture>();
        for (int i = 0; i < waitTextures.Length; i++)
        {
            if (waitTextures[i].GetName() == pName)
            {
                // Every match is destroyed, not just the first, so duplicates with one name are
                // all removed.
                Destroy(waitTextures[i].gameObject);
            }
        }
    }
}
