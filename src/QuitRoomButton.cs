/*
 * Turns the attached UIButton into a leave-room control for search rooms. A press is ignored
 * during the tutorial, a mini game, an open modal dialog, or while an earlier press is still
 * pending. For a non-match-3 room it pauses the search timer and shows a confirm dialog:
 * confirming fails the search, cancelling restores the timer and allows another press. For match-3
 * it undoes its own setup at once, and with no room info it fails the search directly.
 */
using UnityEngine;

public class QuitRoomButton : MonoBehaviour
{
    UIButton btn;
    bool searchTimerState;

    Vector3 DARK_TEXTURE_POSITION = new Vector3(0, 0, -101);
    
    
    /// <summary>
    /// Set on a handled press and cleared on cancel or match-3; after a confirmed exit it stays
    /// set.
    /// </summary>
    bool clicked = false;

    public QuitRoomButton()
    { 
    
    }

	void OnEnable ()
    {
        btn = GetComponent<UIButton>();
        btn.SetValueChangedDelegate(ExitFromRoom);
	}

    void ExitFromRoom(IUIObject b)
    {
        if (TutorialController.TutorialEnabled()) 
            return;

        if (!clicked && Utility.gm == Utility.MiniGameMode.NONE && !Utility.ExistModalDialog)
        {
            Utility.SetModalDialog();
            clicked = true;
            GameObject darkTex = Utility.CreateDarkTexture(DARK_TEXTURE_POSITION);
            if (GS.currentEnterWindowInfo != null)
            {
                if (!GS.currentEnterWindowInfo.IsMatch3)
                {
                    Singleton<SearchRoomTimer>.GetSingleton(false).DisableTimer();
                    GameObject universalWindow = Utility.ShowUniversalDialog(Localizator.getText("ExitFromSearchTitle"), Localizator.getText("ExitFromSearchBody"), null, () =>
                    {
                        Utility.DisableModalDialog();
                        Destroy(darkTex);
                        Singleton<SearchController>.GetSingleton(false).ExitSearchWithFail();
                        U.RemoveFromStack();
                    },
                    () =>
                    {
                        Utility.DisableModalDialog();
                        Singleton<SearchRoomTimer>.GetSingleton(true).EnableTimer();
                        Destroy(darkTex);
                        clicked = false;
                        U.RemoveFromStack();
                    });
                    U.AddToStack(universalWindow);
                }
                else
                {
                    Utility.DisableModalDialog();
                    Destroy(darkTex);
                    clicked = false;
                }
            }
            else
            {
                Singleton<SearchController>.GetSingleton(false).ExitSearchWithFail();
            }
            
        }
        
    }
}
