/*
 * Rating prompt window: CreateWindow loads the prefab once, instantiates it at z -120, wires its
 * buttons through Setup and animates it in. OK opens a store URL after the dismiss transition
 * ends; cancel only dismisses. Both destroy the window once the transition has finished.
 */
using UnityEngine;

public class RatingWindow : MonoBehaviour 
{
    public UIButton okButton;
    public UIButton cancelButton;

    /// <summary>
    /// Cached across calls and loaded from Resources on the first CreateWindow.
    /// </summary>
    static GameObject ratingWindowPrefab;

    public void Setup()
    {
        // Each button is optional; a missing one gets no handler.
        if (okButton)
        {
            okButton.SetValueChangedDelegate((IUIObject ob) =>
            {
                GetComponent<UIPanel>().AddTempTransitionDelegate(
                    delegate (UIPanelBase p, EZTransition t)
                    {
                        Application.OpenURL("http://itunes.apple.com/us/app/forgotten-castle/idYOUR_APP_ID?mt=8#");
                        Destroy(gameObject);
                    }
                 );
                GetComponent<UIPanel>().StartTransition("Dismiss Forward");
            });
        }

        if (cancelButton)
        {
            cancelButton.SetValueChangedDelegate((IUIObject cb) =>
            {
                GetComponent<UIPanel>().AddTempTransitionDelegate(
                    delegate(UIPanelBase p, EZTransition t)
                    {
                        Destroy(gameObject);
                    }
                 );
                GetComponent<UIPanel>().StartTransition("Dismiss Forward");
            });
        }
    }

    public static void CreateWindow()
    {
        if (!ratingWindowPrefab)
        {
            ratingWindowPrefab = Resources.Load("RatingWindow", typeof(GameObject)) as GameObject;            
        }
        GameObject ratingWindow = Instantiate(ratingWindowPrefab, new Vector3(0, 0, -120), Quaternion.identity) as GameObject;

        if (ratingWindow)
        {
            ratingWindow.GetComponent<RatingWindow>().Setup();
            ratingWindow.GetComponent<UIPanel>().StartTransition("Bring In Forward");
        }     
    }
}
