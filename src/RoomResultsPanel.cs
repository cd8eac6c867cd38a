/*
 * Shows the outcome of the room the player just left and applies its rewards when the panel is
 * dismissed. Setup runs right after the panel is instantiated: it saves player data, updates room
 * progress, fills the texts, rolls which findable objects were obtained into needGeneratedObjects,
 * plays a sound and places the room icon. Either button runs OkButtonClickHandler, which advances
 * tutorial stages and spawns the obtained objects, animating them toward the room's LockRoom. On
 * success it also emits weapon, charger, experience and money effects, and it destroys the panel
 * once its dismiss transition ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RoomResultsPanel : MonoBehaviour
{
    /// <summary>
    /// Local position of the room icon inside the panel; OnDrawGizmos marks it with a red sphere of
    /// radius 5.
    /// </summary>
    public Vector3 iconPosition = new Vector3(290f, 256f, -0.2f);

    public SpriteText roomNameText;
    public SpriteText successFailText;
    public SpriteText foundedNumberText;
    public SpriteText roomLevelText;
    public UIProgressBar roomProgressBar;
    public SpriteText experienceText;
    public SpriteText moneyText;

    public UIScrollList foundedItemsList;
    public UIButton okButton;
    public UIButton closeSmallButton;
    public SpriteText timeText;
    public SpriteText minTimeText;

    /// <summary>
    /// Objects obtained on this visit: filled by AddItemsToList on success, null on failure, and
    /// read by OkButtonClickHandler to spawn prefabs.
    /// </summary>
    List<InventoryObjectInfo> needGeneratedObjects;

    GameObject iconInstance;

    /// <summary>
    /// Angle in degrees about the Z axis used for the icon's local rotation.
    /// </summary>
    float iconRotationZ;

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(iconPosition, 5f);
    }

    public void Setup()
    {
        // Does nothing unless the player has just come back from a room.
        if (!GS.wasLastRoom)
            return;

        // Saving player data and notes is skipped when the matching singleton is missing.
        if (Singleton<DbHandler>.GetSingleton())
            Singleton<DbHandler>.GetSingleton().writePlayer(GS.Player.getPlayerData());

        if (Singleton<RemoteNotificationHandler>.GetSingleton())
            Singleton<RemoteNotificationHandler>.GetSingleton().SaveNotesData();

        // Room progress is updated first, so the level text and progress bar below show values
        // that include this visit.
        GamePlay.updateRoomProgress();

        roomNameText.Text = GS.currentEnterWindowInfo.RoomName;

        successFailText.Text = GS.currentRoomResult.getResultStateLoc();

        if (GS.currentRoomResult != null && StatisticController.Instance)
            StatisticController.Instance.EndGameRequest(GS.currentRoomResult);

        // Match-3 results show no count; otherwise 7 of 10 items found reads as the localized
        // items label followed by 7/10.
        if (!GS.currentRoomResult.isMatch3)
            foundedNumberText.Text = Localizator.getText("static_items") + " " + GS.currentRoomResult.itemsFounded + "/" + GS.currentRoomResult.itemsAlways;
        else foundedNumberText.Text = string.Empty;

        roomLevelText.Text = PlayerRoomsAPI.getRoom(GS.GetLastRoom()).getRoomLevelLoc();
        roomProgressBar.Value = PlayerRoomsAPI.getRoomExp(GS.GetLastRoom()) / 100f;
        // The shown experience and money are the enter window's rewards on success and 0
        // otherwise.
        if (GS.currentRoomResult.resultState == RoomResultState.Success)
        {
            experienceText.Text = GS.currentEnterWindowInfo.ResultExpValue.ToString();
            moneyText.Text = GS.currentEnterWindowInfo.ResultMoneyValue.ToString();
        }
        else
        {
            experienceText.Text = 0.ToString();
            moneyText.Text = 0.ToString();
        }

        foundedItemsList.LateUpdate();
        // Only a successful visit rolls for items; a failure leaves nothing to spawn.
        if (GS.currentRoomResult.resultState == RoomResultState.Success)
            AddItemsToList();
        else needGeneratedObjects = null;

        setCurTimeText(GS.currentRoomResult.roomSearchTime);
        // The record line is set only when the result asks for record timing; otherwise
        // minTimeText keeps its existing text.
        if (GS.currentRoomResult.needCountRecordTime)
            setMinTimeText(GS.currentEnterWindowInfo.RoomId.Trim(), GS.currentEnterWindowInfo.RoomTimeMode, GS.currentRoomResult.roomSearchTime);

        if (GS.currentRoomResult.resultState == RoomResultState.Success)
        {
            if (SoundController.Instance)
                SoundController.Instance.RoomSuccess();
        }
        else
        {
            if (SoundController.Instance)
                SoundController.Instance.RoomFail();
        }


        // Both buttons dismiss the panel the same way.
        okButton.SetValueChangedDelegate(OkButtonClickHandler);
        closeSmallButton.SetValueChangedDelegate(OkButtonClickHandler);

        GameObject icon = null;

        // Rooms r1 to r19 each load their own icon from RoomIcons; any other id falls back to the
        // r1 icon.
        switch (GS.currentEnterWindowInfo.RoomId.Trim())
        {
            case "r1": icon = Utility.CreateObject("RoomIcons/R1Icon_HD"); break;
            case "r2": icon = Utility.CreateObject("RoomIcons/R2Icon_HD"); break;
            case "r3": icon = Utility.CreateObject("RoomIcons/R3Icon_HD"); break;
            case "r4": icon = Utility.CreateObject("RoomIcons/R4Icon_HD"); break;
            case "r5": icon = Utility.CreateObject("RoomIcons/R5Icon_HD"); break;
            case "r6": icon = Utility.CreateObject("RoomIcons/R6Icon_HD"); break;
            case "r7": icon = Utility.CreateObject("RoomIcons/R7Icon_HD"); break;
            case "r8": icon = Utility.CreateObject("RoomIcons/R8Icon_HD"); break;
            case "r9": icon = Utility.CreateObject("RoomIcons/R9Icon_HD"); break;
            case "r10": icon = Utility.CreateObject("RoomIcons/R10Icon_HD"); break;
            case "r11": icon = Utility.CreateObject("RoomIcons/R11Icon_HD"); break;
            case "r12": icon = Utility.CreateObject("RoomIcons/R12Icon_HD"); break;
            case "r13": icon = Utility.CreateObject("RoomIcons/R13Icon_HD"); break;
            case "r14": icon = Utility.CreateObject("RoomIcons/R14Icon_HD"); break;
            case "r15": icon = Utility.CreateObject("RoomIcons/R15Icon_HD"); break;
            case "r16": icon = Utility.CreateObject("RoomIcons/R16Icon_HD"); break;
            case "r17": icon = Utility.CreateObject("RoomIcons/R17Icon_HD"); break;
            case "r18": icon = Utility.CreateObject("RoomIcons/R18Icon_HD"); break;
            case "r19": icon = Utility.CreateObject("RoomIcons/R19Icon_HD"); break;

            default: icon = Utility.CreateObject("RoomIcons/R1Icon_HD"); break;
        }

        // The icon is parented to the panel and placed in its local space, so iconPosition is
        // relative to the panel.
        if (icon)
        {
            icon.transform.parent = transform;
            icon.transform.localScale = Vector3.one;

            icon.transform.localPosition = iconPosition;
            icon.transform.localRotation = Quaternion.AngleAxis(iconRotationZ, Vector3.forward);
        }
    }

    void setCurTimeText(int time)
    {
        string resString = Localizator.getText("static_current_time");
        resString = TextUtils.replaceVars(resString, "%time%", Utility.getHMSString(time));
        timeText.Text = resString;
    }

    void setMinTimeText(string room_id, RoomModeState mode, int time)
    {
        // A new minimum is shown in red as the record; otherwise an existing record is shown, and
        // int.MaxValue from getMinTime means no record yet, which clears the text.
        if (PlayerRoomsAPI.isMinTime(room_id, mode, time) == true)
        {
            string resString = Localizator.getText("static_record_time");
            resString = TextUtils.replaceVars(resString, "%time%", Utility.getHMSString(time));
            minTimeText.Text = resString;
            minTimeText.SetColor(Color.red);
        }
        else
            if (PlayerRoomsAPI.getMinTime(room_id, mode) != int.MaxValue)
            {
                string resString = Localizator.getText("static_record_time");
                resString = TextUtils.replaceVars(resString, "%time%", Utility.getHMSString(PlayerRoomsAPI.getMinTime(room_id, mode)));
                minTimeText.Text = resString;
            }
            else
                minTimeText.Text = "";
    }

    private void OkButtonClickHandler(IUIObject obj)
    {
        Resources.UnloadUnusedAssets();
        
        // At most one tutorial step fires per call, because the first check moves the stage away
        // from SEARCH_IN_LIVINGROOM and the second then cannot match.
        if (TutorialController.TutorialEnabled() && Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.SEARCH_IN_LIVINGROOM)
        {
            Singleton<TutorialController>.GetSingleton(false).SetStage(TutorialStages.SHOW_TUTORIAL7_WINDOW);
        }

        if (TutorialController.TutorialEnabled() && Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.SEARCH_IN_BUTLERS_ROOM)
        {
            PlayerQuestAPI.setQuestCompleteButNotRewarded("G00-4");
            Singleton<TutorialController>.GetSingleton(false).SetStage(TutorialStages.SHOW_QUEST_COMPLETED_ICONS);
        }

        

        // Created prefab instances animation
        if (needGeneratedObjects != null)
        {
            foreach (InventoryObjectInfo iInfo in needGeneratedObjects)
            {
                GameObject inpref =  iInfo.GetGamePrefab();


                // Each obtained prefab is created at z = -30 and tinted half grey when it has a
                // renderer.
                GameObject o = (GameObject)Instantiate(inpref, new Vector3(0, 0, -30), Quaternion.identity);

                if (o.renderer)
                    o.renderer.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 1));

                if (iInfo.ObjectType == InventoryObjectType.CollectionsItem)
                {
                    // Collection items (the room's drops) get a collider, a tap receiver and
                    // collection logic, which adds them to the inventory.
                    BoxCollider bc = o.AddComponent<BoxCollider>();
                    SpriteBase o_sb = o.GetComponent<SpriteBase>();
                    Vector3 size = new Vector3(o_sb.width, o_sb.height, 0);
                    TapReceiver tapReceiver = o.AddComponent<TapReceiver>();
                    CollectionObject collObject = o.AddComponent<CollectionObject>();


                    collObject.StartObject(iInfo);
                }

                // The target is the matching LockRoom's position, or the origin when no such room
                // exists in the loaded scene.
                Vector3 endPosition = LockRoom.GetLockRoomPosition(GS.currentEnterWindowInfo.RoomId);

                Vector3[] animPos =
                    GenerateAnimPositionsForGeneratedItems(o.transform.position, endPosition);

                Vector3[] animScales = GenerateAnimScalesForGeneratedItems();

                float[] animTimes = GenerateAnimTimesForGeneratedItems();
                AnimationController.Instance.MoveAndScaleBySequence(o.transform, animPos, animScales, animTimes, null);
            }
        }

        if (GS.currentRoomResult.resultState == RoomResultState.Success)
        {
            // Picks one weapon by remainder and emits it with probability weapProb; the Weapons
            // list must not be empty, or the remainder throws.
            int r = GS.rndGen.Next() % GS.resourceParser.Weapons.Count;
            InventoryObjectInfo w = GS.resourceParser.Weapons[r];
            if (UnityEngine.Random.value < w.weapProb)
                Singleton<EffectsController>.GetSingleton().EmitWeapon(w.PrefabId, Vector3.zero);

            // Quest objects appear 3 units in front of the panel along z.
            PlayerQuestAPI.emitQuestObjects(new Vector3(transform.position.x, transform.position.y, transform.position.z - 3));
            PlayerQuestAPI.setGenericQuestsToComplete();

            // additional drop
            for (int i = 1; i <= 6;i++ )
            {
                // Stuff ids CHi001 to CHi006 are checked in turn; one drops only when its drop
                // probability is strictly between 1 and 10, used as a percent chance, so a value
                // of 5 gives about 5%.
                string id = "CHi00" + i.ToString();
                Framework.StuffData stf = GS.resourceParser.getStuffData(id);
                if((stf.getDropProb() < 10) && (stf.getDropProb() > 1) && ((UnityEngine.Random.value*100f) <= stf.getDropProb()))
                {
                    Singleton<EffectsController>.GetSingleton().EmitCahrger(id, Vector3.zero);
                }
            }
        }
        
        if (GS.currentRoomResult.resultState == RoomResultState.Success && Singleton<EffectsController>.GetSingleton())
        {
            Singleton<EffectsController>.GetSingleton().EmitExp(transform.position - Vector3.forward, GS.currentEnterWindowInfo.ResultExpValue, 5);

            Singleton<EffectsController>.GetSingleton().EmitMoney(transform.position - Vector3.forward, GS.currentEnterWindowInfo.ResultMoneyValue, 5);
        }

        // The delegate runs when the panel's transition ends, resetting room variables and
        // destroying the panel; it is added before StartTransition below.
        GetComponent<UIPanel>().AddTempTransitionDelegate((p, t) =>
        {
            GS.ResetRoomsVariables();

            Destroy(this.gameObject);
        });

        if (Utility.ExistActiveDialog)
            Utility.DisableActiveDialog();

        StartCoroutine(Singleton<QuestController>.GetSingleton().CheckPassedQuests(0f));

        GetComponent<UIPanel>().StartTransition("Dismiss Forward");
    }

    IEnumerator PlayHevenGameLaunch(string placement)
    {
        Debug.Log("PlayHevenGameLaunch = " + placement);
        yield return new WaitForSeconds(5f);
        Debug.Log("PlayHevenGameLaunch = " + placement);

    }
   
    void AddItemsToList()
    {
        if (TutorialController.TutorialEnabled() && Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.SEARCH_IN_LIVINGROOM)
        {
            // In the tutorial living-room step every findable object is obtained without a roll,
            // and the method returns before the list is scrolled and repositioned.
            needGeneratedObjects = GS.currentEnterWindowInfo.YouCanFindObjects;

            if (needGeneratedObjects.Count > 0)
            {
                for (int i = 0; i < needGeneratedObjects.Count; i++)
                {
                    foundedItemsList.CreateItem(needGeneratedObjects[i].GetListItemPrefab());
                }
            }
            return;
        }
        else
        if (GameState.getLastRoomId() != "r8")
        {
            // For any last room except r8, each findable object is rolled; for r8 the else branch
            // keeps every findable object.
            needGeneratedObjects = new List<InventoryObjectInfo>();

            for (int i = 0; i < GS.currentEnterWindowInfo.YouCanFindObjects.Count; i++)
            {
                InventoryObjectInfo invObjInfo = GS.currentEnterWindowInfo.YouCanFindObjects[i];

                // An object is kept when a random value falls below its probability plus bonus,
                // clamped to 0..1; for example, 0.3 with a bonus of 0.1 gives about a 40% chance.
                float rnd = UnityEngine.Random.value;
                float pValue = invObjInfo.Probability;

                UpdateCollectionItemProbabilityByBonuses(ref pValue);

                bool needAdd = rnd < pValue;

                if (needAdd)
                    needGeneratedObjects.Add(invObjInfo);
            }
        }
        else needGeneratedObjects = GS.currentEnterWindowInfo.YouCanFindObjects;


        if (needGeneratedObjects.Count > 0)
        {
            for (int i = 0; i < needGeneratedObjects.Count; i++)
            {
                foundedItemsList.CreateItem(needGeneratedObjects[i].GetListItemPrefab());
            }
        }

        // The list is scrolled to the top and its items repositioned only after all items exist.
        foundedItemsList.ScrollListTo(0);
        foundedItemsList.RepositionItems();
    }

    public void UpdateCollectionItemProbabilityByBonuses(ref float p)
    {
        // Adds the GamePlay collection bonus and clamps the sum to 0..1, so 0.95 plus 0.1 becomes
        // 1.
        p = p + GamePlay.getBonusCollectionProbability();
        p = Mathf.Clamp01(p);
    }

    public Vector3[] GenerateAnimPositionsForGeneratedItems(Vector3 startPos, Vector3 endPos)
    {
        // The end point is shifted by Utility.GetRandomInRange2d(-100, 100), so items do not all
        // land on the same spot.
        endPos += Utility.GetRandomInRange2d(-100f, 100f);

        endPos = new Vector3(endPos.x, endPos.y, -2);

        // The middle keyframe is the midpoint raised 200 units, and both later keyframes keep the
        // start z; for example, start (0, 0, -30) and shifted end (400, 100) give (200, 250, -30)
        // and then (400, 100, -30).
        Vector3 pos1 = (startPos + endPos) * 0.5f + 200f * Vector3.up;

        pos1 = new Vector3(pos1.x, pos1.y, startPos.z);
        Vector3 pos2 = new Vector3(endPos.x, endPos.y, startPos.z);

        Vector3[] res = { startPos, pos1, pos2 };

        return res;
    }

    public Vector3[] GenerateAnimScalesForGeneratedItems()
    {
        // Items grow to 1.6 times their size in x and y at the middle keyframe and return to
        // normal size at the end.
        Vector3 scale1 = new Vector3(1f, 1f, 1f);
        Vector3 scale2 = new Vector3(1.6f, 1.6f, 1f);
        Vector3 scale3 = new Vector3(1f, 1f, 1f);

        Vector3[] res = { scale1, scale2, scale3 };

        return res;
    }

    public float[] GenerateAnimTimesForGeneratedItems()
    {

        // One time per keyframe, in the same order as the positions and scales.
        float t1 = 0;
        float t2 = 0.6f;
        float t3 = 0.9f;

        float[] res = { t1, t2, t3 };

        return res;
    }

    void ChargersDrop()
    {
    }
}
