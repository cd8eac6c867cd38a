/*
 * Gives a draggable cheat window that a bottom-right button toggles, kept as one instance across
 * scene loads. While visible, OnGUI draws the window through GUI.Window, which calls callback to
 * lay out the gold, silver and collection-item buttons inside it.
 */
using UnityEngine;
/// <summary>
/// Для отладки - выводит окно с кнопками - добавить голды. Добавить серебра и т.д.
/// </summary>
[AddComponentMenu("FC/Test/Cheats window")]
public class HelpFuncWindow : MonoBehaviour
{
    private static bool started = false;
    private bool visisble;
    private Rect windowRect = new Rect(20, 20, 800, 600);

    void OnGUI()
    {
        if (visisble)
        {
            // The rectangle returned by GUI.Window is stored back, so the window keeps the
            // position it was dragged to.
            windowRect = GUI.Window(0, windowRect, callback, "Cheats");
        }

        if (GUI.Button(new Rect(Screen.width - 150, Screen.height - 30, 150, 30), "Toggle cheats"))
        {
            // Each press flips visibility, and the window appears or disappears from the next GUI
            // pass.
            visisble = !visisble;
        }
    }

    private void callback(int wndId)
    {
        // These rectangles are relative to the window's client area, not the screen.
        Rect addGoldRect = new Rect(10, 10, 130, 30);
        Rect addSilverRect = new Rect(10, 60, 130, 30);
        Rect addItemsRect = new Rect(10, 100, 130, 30);

        if (GUI.Button(addGoldRect, "Add gold"))
        {
            Game.getMonetaryManager().AddGold(100, false);
        }

        if (GUI.Button(addSilverRect, "Add silver"))
        {
            Game.getMonetaryManager().AddSilver(2000, false, false);
        }

        if (GUI.Button(addItemsRect, "Add collection it"))
        {
            ResourceAPI.addCollectionItems();
        }
    }

    void Start()
    {
        if (!started)
        {
            started = true;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }
}
