using UnityEngine;

public class LoadingScreen : MonoBehaviour
{

    public UIProgressBar progressBar;
    private int curProgress;

    /// <summary>
    /// Maps a percentage onto the bar as 50 + percent/50, e.g. 100 gives 52 and 0 gives 50; the raw
    /// percent is what GetProgress returns.
    /// </summary>
    public void SetProgress(int percent)
    {
        curProgress = percent;
        float newpercent = 50 + (float)percent / 50;
        progressBar.Value = newpercent;
    }

    public int GetProgress()
    {
        return curProgress;
    }

    public void Increment()
    {
        SetProgress(GetProgress() + 1);
    }
}
