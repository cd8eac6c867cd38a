/*
 * Builds the main window's room list once a player exists. Room descriptions marked "new" are
 * grouped three to a page, and each page is added to the scroll list as a RoomItemMainWindow item.
 * Next and previous buttons step the scroll position. Start polls until GS.Player is set, then
 * InitRooms fills the list and turns on paging and touch scrolling unless the tutorial is running.
 * The window is shown and hidden by moving its transform, and ShowWindow advances two tutorial
 * stages.
 */
using System.Collections;
using UnityEngine;

public class MainWindow : MonoBehaviour
{
    [SerializeField]
    public UIButton closeButton;
    [SerializeField]
    public UIScrollList roomScrollList;
    /// <summary>
    /// Number of slots filled in rooms for the page being built; it reaches 3 when the page is
    /// full.
    /// </summary>
    private int arrCount;
    private bool flag = false;
    [SerializeField]
    public UIButton nextButton;
    [SerializeField]
    public UIButton prevButton;

    /// <summary>
    /// Normalized scroll position shared by the button handlers and Update, kept between 0 and 1.
    /// </summary>
    private float scrollPos;
    /// <summary>
    /// Hidden by moving far above the view; -31+5 gives a depth of -26.
    /// </summary>
    Vector3 mainWindowHidePos = new Vector3(0f, 5000f, -31+5f);
    Vector3 mainWindowShowPos = new Vector3(0f, 0f, -31f);
    /// <summary>
    /// Room ids for the page being built, one per icon of a RoomItemMainWindow.
    /// </summary>
    private string[] rooms = new string[3];
    private GameObject darkTexture;
    private bool scrolflag = false;

    private void InitRooms()
    {
        CreadRooms();
        if(!TutorialController.TutorialEnabled())
        {
            nextButton.gameObject.SetActiveRecursively(true);
            prevButton.gameObject.SetActiveRecursively(true);
            roomScrollList.touchScroll = true;
        }
        else
        {
            nextButton.gameObject.SetActiveRecursively(false);
            prevButton.gameObject.SetActiveRecursively(false);
            roomScrollList.touchScroll = false;
        }
    }

    private void CreadRooms()
    {
        if(ResourceParser.RoomXmlDescriptinos == null)
            return;
        foreach (RoomXmlDescription rxd in ResourceParser.RoomXmlDescriptinos)
        {
            CheckRoom(rxd);
        }
        AddRoomItem();
    }

    /// <summary>
    /// Places a new room in the next slot. Example with new rooms A, B, C, D: A gives [A, soon,
    /// soon] and B and C fill slots 1 and 2. D then finds arrCount at 3, so the full page is added,
    /// the count resets and D starts [D, soon, soon].
    /// </summary>
    private void CheckRoom(RoomXmlDescription room)
    {
        if(room.TimeMachone != "new")
            return;
        switch (arrCount)
        {
            case 0:
                rooms[arrCount] = room.Id;
                rooms[arrCount + 1] = "soon";
                rooms[arrCount + 2] = "soon";
                arrCount += 1;
                break;
            case 1:
                rooms[arrCount] = room.Id;
                arrCount += 1;
                break;
            case 2:
                rooms[arrCount] = room.Id;
                arrCount += 1;
                break;
            default:
                arrCount = 0;
                AddRoomItem();
                CheckRoom(room);
                break;
        }
    }

    private void AddRoomItem()
    {
        // The prefab's icons are initialised with the current page before the list item is created
        // from it.
        GameObject prefab = (GameObject) Resources.Load("Main/RoomItemMainWindow", typeof(GameObject));
        prefab.GetComponent<RoomItemMainWindow>().Init(rooms);
        if (prefab)
        {
            IUIListObject slot = roomScrollList.CreateItem(prefab);
            roomScrollList.PositionItems();
        }

        roomScrollList.ScrollListTo(0);
        roomScrollList.RepositionItems();

        if (roomScrollList && roomScrollList.Count > 0)
        {
            // Each press moves a fifth of the list, so about five presses go from start to end;
            // the clamp keeps the position inside 0 to 1.
            nextButton.SetValueChangedDelegate(nb =>
            {
                scrollPos += 0.2f;
                if (scrollPos > 1)
                {
                    scrollPos = 1;
                }
                roomScrollList.ScrollListTo(scrollPos);
                roomScrollList.RepositionItems();
            });
            prevButton.SetValueChangedDelegate(pv =>
            {
                scrollPos -= 0.2f;
                if (scrollPos < 0)
                {
                    scrollPos = 0;
                }
                roomScrollList.ScrollListTo(scrollPos);
                roomScrollList.RepositionItems();
            });
        }
    }

    void Start()
    {
        StartCoroutine(cor_Init());
    }

    /// <summary>
    /// Retries every half second by starting a fresh coroutine until GS.Player is set, since room
    /// icons read the player's rooms to set their lock state.
    /// </summary>
    IEnumerator cor_Init()
    {
        if(GS.Player != null)
        {
            InitRooms();
            yield break;
        }else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(cor_Init());
        }
    }

    private void Update()
    {
        // With scrollPos at its initial 0 the step clamps back to 0, so on the first frame the
        // list is placed once at its start.
        if(!scrolflag)
        {
            scrollPos -= 0.2f;
            if (scrollPos < 0)
            {
                scrollPos = 0;
            }
            roomScrollList.ScrollListTo(scrollPos);
            roomScrollList.RepositionItems();
            scrolflag = true;
        }
    }

    private void OnEnable()
    {
        closeButton.SetValueChangedDelegate(OnCloseButton);
    }

    private void OnCloseButton(IUIObject btn)
    {
        // Closing is ignored while the tutorial runs.
        if(!TutorialController.TutorialEnabled())
            close();
    }

    public void ShowWindow()
    {
        // Opening the window moves the tutorial from a castle-click stage to the stage that waits
        // for a room click.
        if (Singleton<TutorialController>.GetSingleton().GetStage() == TutorialStages.CLICK_ON_CASTLE_1)
        {
            Singleton<TutorialController>.GetSingleton().SetStage(TutorialStages.WAIT_CLICK_ON_LIVING_ROOM);
        }
        if (Singleton<TutorialController>.GetSingleton().GetStage() == TutorialStages.CLICK_ON_CASTLE_2)
        {
            Singleton<TutorialController>.GetSingleton().SetStage(TutorialStages.CLICK_ON_BUTLERS_ROOM);
        }
        transform.localPosition = mainWindowShowPos;
        Utility.SetActiveDialog();
    }
	
	
    /// <summary>
    /// Pass true to hide without calling Utility.DisableActiveDialog, the counterpart of the
    /// SetActiveDialog call in ShowWindow.
    /// </summary>
    public void close(bool start=false)
    {
		if( !start)
		    Utility.DisableActiveDialog();
        transform.localPosition = mainWindowHidePos;
    }

}
