/*
 * Shows a one-shot message panel. The text goes to the child SpriteText, then a coroutine plays
 * the bring-in transition. It waits until that transition finishes, holds for 2 seconds, plays the
 * dismiss transition, and destroys the whole GameObject.
 */
using UnityEngine;
using System.Collections;

public class Toast : MonoBehaviour
{
    bool in_visible = false;

    bool out_visible = false;
    
    public void Show(string text)
    {
        GetComponentInChildren<SpriteText>().Text = text;
        
        StartCoroutine(_show());
    }
    
    IEnumerator _show()
    {
        UIPanel panel = GetComponent<UIPanel>();
        
        // The fixed position is set before the transition starts.
        gameObject.transform.position = new Vector3(218, -260, -400);

        // The callback sets the flag that the following loop polls once per frame, so the
        // coroutine waits until the transition reports completion.
        panel.AddTempTransitionDelegate(delegate(UIPanelBase p0, EZTransition t0)
                {
                    in_visible = true;
                }
        );

        panel.StartTransition("Bring In Forward");

        while(!in_visible) yield return new WaitForEndOfFrame();
        
        yield return new WaitForSeconds(2);
        
         panel.AddTempTransitionDelegate(delegate(UIPanelBase p1, EZTransition t1)
                {
                    out_visible = true;
                }
        );

        panel.StartTransition("Dismiss Forward");

        while(!out_visible) yield return new WaitForEndOfFrame();
        
        Destroy(gameObject);
    }
    
}
