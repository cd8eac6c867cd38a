/*
 * Handles the magnifier tool button in a search scene. A press spends one tool from inventory, or
 * sends the player to the tool panel or bank, and then launches particle effects that fly from the
 * button toward active search objects. OnClick chooses between the normal path and the tutorial
 * stages, while Execute and ExecuteOnObjectWithName share the same effect setup through
 * mMagnifierParticlesPrefab. Start wires the button and the inventory-count handler and shows the
 * current count. Update starts the blink coroutine once during the tutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class MagnifierToolObject : BaseToolObject
{
    /// <summary>
    /// This prefab is passed by ref to U.LoadPrefabIfNeeded before each effect is spawned, and the
    /// same field is reused by both effect methods.
    /// </summary>
    private GameObject mMagnifierParticlesPrefab;

    /// <summary>
    /// Set in Start and cleared when the blink coroutine starts, so Update launches that coroutine
    /// at most once per object.
    /// </summary>
    private bool StarTuturialImg;
    //how much objects shows
    public int numberShowedObjects = 1;

    private void Start()
    {
		// The GUID suffix gives each tool object a distinct name.
		name += System.Guid.NewGuid().ToString();

        gameObject.GetComponent<UIButton>().SetValueChangedDelegate(OnClick);
        gameObject.GetComponent<PlayerToolsItemsCountChangedHandler>().RegisterAction(OnToolsCountChanged);

		if(GS.Player != null){
			toolCountText.Text = GS.Player.GetItemsCount(toolId).ToString();			
		}
		
		// During the tutorial a single-object magnifier always shows a count of 1, overwriting the
		// inventory value set just above.
		if(numberShowedObjects == 1 && TutorialController.TutorialEnabled()){
			toolCountText.Text = "1";
		}
        StarTuturialImg = true;
	}

    
    private void Update()
    {
        // GameObject.Find runs every frame until this passes. The blink starts only once no object
        // named PointCheck exists.
        if (TutorialController.TutorialEnabled() && StarTuturialImg && numberShowedObjects == 1 && GameObject.Find("PointCheck") == null)
        {
            StarTuturialImg = false;
            StartCoroutine(Blinck());
        }
    }

	public override void Execute()
    {
        // The first numberShowedObjects entries, in the order FindActiveSearchObjects returns
        // them, each get an effect.
        List<SearchObject> active_object_list = Singleton<SearchController>.GetSingleton(false).FindActiveSearchObjects();
        // Math.Min keeps the index inside the list. With 3 requested and 2 active, two effects are
        // spawned; an empty list spawns none.
        for (int i = 0; i < Math.Min(numberShowedObjects, active_object_list.Count); ++i)
        {
            if (PinchController.Instance) PinchController.Instance.DisablePinch();
            SearchObject active_object = active_object_list[i];
            // Each entry is tested as a Unity object, and entries that fail the test are skipped.
            if (active_object)
            {
                if (PinchController.Instance) PinchController.Instance.DisablePinch();
                U.LoadPrefabIfNeeded(ref mMagnifierParticlesPrefab, "Effects/Magnifier");
                // The start point is the button position converted by U.MC2PC, shifted 50 to the
                // left, with z fixed at -51.
                Vector3 pcStartPos = U.MC2PC(this.transform.position);
                pcStartPos = new Vector3(pcStartPos.x - 50f, pcStartPos.y, -51.0f);
                Vector3 pcEndPos = new Vector3(active_object.transform.position.x, active_object.transform.position.y, -51.0f);


                // The particles spawn a further 50 left of pcStartPos, 100 left of the converted
                // button position, and StartMoving is given pcStartPos as the start.
                GameObject particles = Instantiate(mMagnifierParticlesPrefab, new Vector3(pcStartPos.x - 50f, pcStartPos.y, -51.0f), Quaternion.identity) as GameObject;

                MagnifierParticlesEffect eff = particles.GetComponent<MagnifierParticlesEffect>();

                // All three branches pass the same arguments, so the room time mode leaves the
                // effect unchanged.
                if (GS.currentEnterWindowInfo != null)
                {
                    if (GS.currentEnterWindowInfo.RoomTimeMode == RoomModeState.NightText)
                        eff.StartMoving(pcStartPos, pcEndPos, active_object.gameObject, true);
                    else
                        eff.StartMoving(pcStartPos, pcEndPos, active_object.gameObject, true);
                }
                else
                    eff.StartMoving(pcStartPos, pcEndPos, active_object.gameObject, true);
            }
        }
    }

    private void ExecuteOnObjectWithName(string pSearchObjectStartName)
    {
        // Targets the active search object whose name starts with the given prefix, using the same
        // effect setup as Execute.
        SearchObject active_object = Singleton<SearchController>.GetSingleton(false).FindActiveSearchObjectWichNameStartsWith(pSearchObjectStartName);
        if (PinchController.Instance) PinchController.Instance.DisablePinch();
        U.LoadPrefabIfNeeded(ref mMagnifierParticlesPrefab, "Effects/Magnifier");
        Vector3 pcStartPos = U.MC2PC(this.transform.position);
        pcStartPos = new Vector3(pcStartPos.x - 50f, pcStartPos.y, -51.0f);
        Vector3 pcEndPos = new Vector3(active_object.transform.position.x, active_object.transform.position.y, -51.0f);

        GameObject particles = Instantiate(mMagnifierParticlesPrefab, new Vector3(pcStartPos.x - 50f, pcStartPos.y, -51.0f), Quaternion.identity) as GameObject;

        MagnifierParticlesEffect eff = particles.GetComponent<MagnifierParticlesEffect>();
        eff.StartMoving(pcStartPos, pcEndPos, active_object.gameObject, true);
    }

    private void OnClick(IUIObject btn)
    {
		// Outside the tutorial, presses are ignored while any active or modal dialog is open.
		if(!TutorialController.TutorialEnabled()) 
        {
            if (!Utility.ExistActiveDialog && !Utility.ExistModalDialog)
            {
                if (GS.Player != null)
                {
                    if (GS.Player.ContainsInventoryItem(toolId))
                    {
                        // With the tool in stock, one is removed before Execute runs, and
                        // afterwards a usage statistic named after toolId is sent.
                        GS.Player.ModifyInventoryItemCount(toolId, -1);
						this.Execute();

						Singleton<GS>.GetSingleton().SendStatisticInfo("use_item_tool_" + toolId);
                    }
                    else
                    {
                        // Without stock, the tool's price and currency decide what opens. Money1
                        // is compared with silver and Money2 with gold; enough of either opens the
                        // tool search panel, otherwise the bank opens unless it is already
                        // visible. Any other money type does nothing.
                        InventoryObjectInfo objptr = GS.resourceParser.GetObjectInfoForPrefabId(toolId);
                        switch (objptr.GetMoneyType())
                        {
                            case InventoryObjectInfo.ConsumableMoneyType.Money1:
                                if (Game.getMonetaryManager().TotalSilver >= objptr.GetPrice())
                                {
                                    if (!Utility.ExistActiveDialog && !Utility.ExistModalDialog && StoreInventoryController.Instance.IsNoActiveWindow())
                                    {
                                        StoreInventoryController.Instance.ShowToolSearchPanel();
                                    }
                                }
                                else
                                {
                                    if (!Singleton<BankController>.GetSingleton(false).IsVisible)
                                        Singleton<BankController>.GetSingleton(false).ShowBank();
                                }
                                break;
                            case InventoryObjectInfo.ConsumableMoneyType.Money2:
                                // Unlike the silver case, this branch opens the panel without
                                // rechecking dialogs or IsNoActiveWindow.
                                if (Game.getMonetaryManager().TotalGold >= objptr.GetPrice())
                                {
                                    StoreInventoryController.Instance.ShowToolSearchPanel();
                                }
                                else
                                {
                                    if (!Singleton<BankController>.GetSingleton(false).IsVisible)
                                        Singleton<BankController>.GetSingleton(false).ShowBank();
                                }
                                break;
                        };
                    }
                }
                else
                {
					// With no player loaded, the effect runs without spending anything.
					this.Execute();
                }
            }
        }
        else //если идет обучение
        {
            // The tutorial stages are checked in three separate ifs. Once CLICK_ON_TOOL moves the
            // stage to TOOL_CLICKED, the later checks compare against that new stage, and any
            // other stage does nothing.
            if (Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.CLICK_ON_TOOL)
            {
                // Если обучение на первом этапе
                if (numberShowedObjects == 1&& !Utility.ExistActiveDialog && !Utility.ExistModalDialog)
                {
                    // The first tutorial stage always targets a fixed name prefix, then removes
                    // the tutorial arrows and advances the stage.
                    this.ExecuteOnObjectWithName("lrg1000004");

                    Singleton<TutorialController>.GetSingleton(false).DestroyAllArrows();
                    Singleton<TutorialController>.GetSingleton(false).SetStage(TutorialStages.TOOL_CLICKED);
                }
            }
            if (Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.SEARCH_IN_LIVINGROOM)
            {
                if (numberShowedObjects == 1 && !Utility.ExistActiveDialog && !Utility.ExistModalDialog)
                {
                    this.Execute();
                }
            }
            if (Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.SEARCH_IN_BUTLERS_ROOM)
            {
                if (numberShowedObjects == 1 && !Utility.ExistActiveDialog && !Utility.ExistModalDialog)
                {
                    this.Execute();
                }
            }
        }
    }

	public override void OnTouch (Vector2 pos)
	{
    }
	
	/// <summary>
	/// Keeps the count label in step with inventory and ignores changes for other tool ids.
	/// </summary>
	void OnToolsCountChanged(string pToolId, int pCount)
	{
		if(pToolId == toolId)
		{
			toolCountText.Text = pCount.ToString();	
		}
	}

    /// <summary>
    /// Waits 10.1 seconds, then flashes any child named T0001 five times between two greys at
    /// 0.3-second steps, about 3 seconds in all, and leaves it at a middle grey. After a further
    /// 0.1 seconds it starts itself again, so the cycle repeats.
    /// </summary>
    IEnumerator Blinck()
    {
        yield return new WaitForSeconds(10.1f);

        foreach (Transform child in transform)
        {
            if (child.name == "T0001")
            {
                int q = 0;
                while (q < 5)
                {
                    q++;
                    yield return new WaitForSeconds(0.3f);
                    child.GetComponent<Renderer>().material.color = new Color(0.755f, 0.755f, 0.755f, 1.0f);
                    yield return new WaitForSeconds(0.3f);
                    child.GetComponent<Renderer>().material.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
                }
                child.GetComponent<Renderer>().material.color = new Color(0.553f, 0.553f, 0.553f, 1.0f);
            }
           
        }
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(Blinck());
    }
	
}
