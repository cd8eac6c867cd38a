/*
 * Runs a modal window that hands off to the bank controller: its start button opens the bank, its
 * close button destroys the window, and Start spawns a dark backdrop as a child.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ActionBankWindow : MonoBehaviour
{
    public UIButton startbutton;
    public UIButton closeButton;
    GameObject darkTexture;

    void Start()
    {
        startbutton.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnStartButton));
        closeButton.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnCloseWindow));
        createDarkTexture();
    }

    void OnStartButton(IUIObject btn)
    {
        Singleton<BankController>.GetSingleton(false).ShowBank();
    }

    void OnCloseWindow(IUIObject btn)
    {
        Destroy(this.gameObject);
    }

    void createDarkTexture() {
        GameObject go = PrefabsHolder.getDarkTexturePrefab();
        if (go)
        {
            darkTexture = (GameObject)Instantiate(go);
            // As a child the backdrop goes away when OnCloseWindow destroys the window; the 0.2
            // local z offset keeps it apart from the window's own content.
            darkTexture.transform.parent = transform;
            darkTexture.transform.localPosition = new Vector3(0, 0, 0.2f);
        }
        
    }
}
