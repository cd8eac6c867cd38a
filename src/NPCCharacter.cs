/*
 * Root component of a spawned monster. Setup stores the monster's info and gives it a fresh GUID
 * id, which the generator matches on removal. It also hands the line to the foot's MoveAlongLine
 * and starts the monster walking. A tap on the view, when no dialog is open and the tutorial
 * allows it, stops the monster and opens a MonsterWindow for it.
 */
using UnityEngine;

public class NPCCharacter : Singleton<NPCCharacter>
{

	private InventoryObjectInfo objectInfo;

    private GameObject monsterWindowPrefab;
    public GameObject view;
    public GameObject foot;
    public SpriteText nameText;

	[HideInInspector]
	public string	id;
		
	private int mViewIndex;

	public void Setup(InventoryObjectInfo info, Line line, int pViewIndex)
	{
        objectInfo = info;
        id = System.Guid.NewGuid().ToString();
        view.GetComponent<TapReceiver>().tapAction = Tap;
        foot.GetComponentInChildren<MoveAlongLine>().SetLine(line);
        foot.GetComponentInChildren<MoveAlongLine>().EnableMoving();
        
        // A unique suffix is added because Tap compares the hit object's name with view.name, so
        // monsters sharing a prefab must still differ.
        view.name = view.name + System.Guid.NewGuid().ToString();
        
        nameText.Text = objectInfo.getNameLoc();
        
        mViewIndex = pViewIndex;
        
        // During the KILL_MONSTER tutorial stage, a new monster stands still.
        if (Singleton<TutorialController>.GetSingleton().GetStage() == TutorialStages.KILL_MONSTER)
        {
            StopMoving();
        }
	}

	public int ViewIndex{
		get{
			return mViewIndex;

		}
	}


    public void StartMoving()
    {
        // Uses GetComponent on foot itself, while Setup searches foot's children, so MoveAlongLine
        // is expected directly on foot.
        foot.GetComponent<MoveAlongLine>().EnableMoving();
    }
    
    public void StopMoving()
    {
        foot.GetComponent<MoveAlongLine>().DisableMoving();
    }
    
	public InventoryObjectInfo Info{
		get{
			return objectInfo;
		}
	}
    
    private void Tap(Vector2 pos)
    {
        if ((!TutorialController.TutorialEnabled()) || TutorialController.GetSingleton().GetStage() == TutorialStages.KILL_MONSTER)
            if (!Utility.ExistActiveDialog && !Utility.ExistModalDialog && !Utility.ToolsDialogVisible)
            {
                if (Utility.MCObjName(pos) == view.name)
                {
                    Utility.SetModalDialog();
                    
                    StopMoving();
                    
                    // The window prefab is fetched on the first tap and kept for later ones.
                    if (monsterWindowPrefab == null)
                    {
                        monsterWindowPrefab = PrefabsHolder.GetMonsterWindowPrefab();
                    }
                    var go = Instantiate (monsterWindowPrefab, new Vector3(0, 0, -50), Quaternion.identity) as GameObject;
                    go.GetComponent<MonsterWindow>().Setup (objectInfo, gameObject);
                    
                    if (TutorialController.TutorialEnabled())
                    {
                        TutorialController.GetSingleton().DestroyAllArrows();
                    }
                    
                }
            }
    }
}
