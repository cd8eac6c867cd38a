using UnityEngine;

public class LoadingScreen : MonoBehaviour
{

    public UIProgressBar progressBar;
    private int curProgress;

    /// <summary>
    /// Maps a percentage onto the second half of the bar (the loader scene filled the first), e.g.
    /// 0 gives 0.5 and 100 gives 1; the raw percent is what GetProgress returns.
    /// </summary>
    public void SetProgress(int percent)
    {
        curProgress = percent;
        float newpercent = (50 + (float)percent / 2) / 100;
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
