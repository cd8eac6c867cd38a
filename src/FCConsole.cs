/*
 * Shows a debug overlay with two action buttons and a growing text log beneath them, kept as one
 * instance across scene loads. Each OnGUI pass resets a layout cursor, then asks getNextRect for
 * button rectangles that move the cursor down a row. It then draws the log at the cursor's final
 * position. Other code feeds the log through the static AddTextLine.
 */
using System;
using UnityEngine;
/// <summary>
/// Для отладки - выводит на экран строки
/// </summary>
[AddComponentMenu("FC/Test/FCConsole")]
public class FCConsole : Singleton<FCConsole>
{
    /// <summary>
    /// These form the layout cursor (sx, sy) and its step sizes (dx, dy); dx and dy also serve as
    /// each button's width and height.
    /// </summary>
    private float sx = 10;
    private float sy = 10;
    private float dx = 170;
    private float dy = 70;

    private static bool mStarted = false;

    private string mText = string.Empty;

    private void Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    private void resetCoords()
    {
        sx = 10;
        sy = 10;
    }

    private void addY()
    {
        sy += dy;
    }

    private void addX()
    {
        sx += dx;
    }

    /// <summary>
    /// The cursor moves before the rect is built, so the flags place this button to the right of or
    /// below the previous position. After a reset, (false, true) gives the rect (10, 80, 170, 70).
    /// </summary>
    private Rect getNextRect(bool pAddX, bool pAddY)
    {
        if (pAddX)
        {
            addX();
        }

        if (pAddY)
        {
            addY();
        }

        return new Rect(sx, sy, dx, dy);
    }

    private void OnGUI()
    {
        // The reset is needed because OnGUI runs several times per frame, and without it each pass
        // would push the buttons further down.
        resetCoords();

        if (GUI.Button(getNextRect(false, false), "Add exp") && GS.Player != null)
        {
            GS.Player.AddExp(200, true);
        }

        if (GUI.Button(getNextRect(false, true), "Generate room mode"))
        {
            RoomsController.Instance.RegenerateRoomModes();
        }
        
        // Moves down one more row, so the log label starts below the second button at y 150.
        addY();

        GUI.Label(new Rect(sx, sy, Screen.width - 20, Screen.height), mText);
    }

    public void AddLine(string txt)
    {
        mText = mText + Environment.NewLine + txt;
    }

    public static void AddTextLine(string txt)
    {
        // The line is forwarded only when this singleton check passes.
        if (Singleton<FCConsole>.GetSingleton())
        {
            Singleton<FCConsole>.GetSingleton().AddLine(txt);
        }
    }
}
