/*
 * Exit-button-closable panel that keeps its visibility in a static flag. InitPanel sets the flag.
 * ClosePanel, wired to the exit button in OnEnable, clears it and destroys the panel's GameObject.
 */
using UnityEngine;

public class ToolsSearchPanel : MonoBehaviour
{
    static ToolsSearchPanel _inst = null;

    /// <summary>
    /// Static, so the value outlives the panel object and is shared by all instances.
    /// </summary>
    static bool mToolSearchPanelVisible = false;

    public UIButton exitButton;

    void OnEnable()
    {
        exitButton.SetValueChangedDelegate((IUIObject eb) => ClosePanel());
    }

    public static ToolsSearchPanel Instance 
    {
        get 
        {
            if( !_inst)
            {
                _inst = GS.FindObj<ToolsSearchPanel>();
            }
            return _inst;
        }
    }

    public static bool IsToolSearchPanelVisible 
    {
        get { return mToolSearchPanelVisible; }
    }

    public static void SetVisible()
    {
        mToolSearchPanelVisible = true;
    }

    public void InitPanel()
    {
        SetVisible();
    }

    public void ClosePanel()
    {
        mToolSearchPanelVisible = false;
        Destroy(gameObject);
    }

    public void UpdateCountTexts()
    {
        
    }
}
