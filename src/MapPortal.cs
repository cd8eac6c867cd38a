/*
 * Keeps the map portal's two visuals in step with quest "G0300". The portal is hidden before the
 * quest exists, shown broken while it is available or started, and shown opened once it is
 * completed. Quest-started and quest-completed events update the state as they happen. A coroutine
 * sets the initial state after the user is initialized. setPortalState alone toggles the opened
 * and broken transforms and writes the opened flag to GameState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;
using static Framework.PlayerQuests;

[AddComponentMenu("ZENLANIX/Controllers/Map Portal")]
[RequireComponent(typeof(QuestStartedHandler))]
[RequireComponent(typeof(QuestCompletedHandler))]
public class MapPortal : Singleton<MapPortal>
{
    public enum PortalState
    {
        not_stared,
        brokened,
        opened
    }
    
    /// <summary>
    /// Quest id compared in both event handlers and in the startup check.
    /// </summary>
    private const string portalQuestId = "G0300";
    
    public Transform openedPortal;
    public Transform brokenPortal;
    
    private PortalState portalState;
    
    void Start()
    {
        this.GetComponent<QuestStartedHandler>().RegisterAction(onQuestStarted);
        this.GetComponent<QuestCompletedHandler>().RegisterAction(onQuestCompleted);
        
        StartCoroutine(verifyStartedStateCor());
    }
    
    private void onQuestStarted(string questId, Framework.QuestType questType)
    {
        if(questId == portalQuestId)
        {
            setPortalState(PortalState.brokened);
        }
    }
    
    private void onQuestCompleted(string questId, Framework.QuestType questType)
    {
        if(questId == portalQuestId)
        {
            setPortalState(PortalState.opened);
        }
    }
    
    /// <summary>
    /// Waits in 0.1 second steps for GS.userInitialized before reading quest state. A quest in a
    /// state other than Started, Available or Completed leaves the portal as it was.
    /// </summary>
    private IEnumerator verifyStartedStateCor()
    {
        while(!GS.userInitialized)
        {
            yield return new WaitForSeconds(0.1f);
        }
        
        if(PlayerQuestAPI.hasQuest(portalQuestId))
        {
            PlayerQuestState state = PlayerQuestAPI.getQuestState(portalQuestId);
            if(state == PlayerQuestState.Started || state == PlayerQuestState.Available)
            {
                setPortalState(PortalState.brokened);
            }
            else if(state == PlayerQuestState.Completed)
            {
                setPortalState(PortalState.opened);
            }
        }
        else
        {
            setPortalState(PortalState.not_stared);
        }
    }
    
    /// <summary>
    /// Only opened sets the GameState portal flag true; the other two states clear it. Any other
    /// value changes nothing.
    /// </summary>
    public void setPortalState(PortalState state)
    {
        if(state == PortalState.not_stared)
        {
            openedPortal.gameObject.SetActiveRecursively(false);
            brokenPortal.gameObject.SetActiveRecursively(false);
            portalState = state;
            GameState.setPortalOpened(false);
        }
        else if(state == PortalState.brokened)
        {
            openedPortal.gameObject.SetActiveRecursively(false);
            brokenPortal.gameObject.SetActiveRecursively(true);
            portalState = state;
            GameState.setPortalOpened(false);
        }
        else if(state == PortalState.opened)
        {
            openedPortal.gameObject.SetActiveRecursively(true);
            brokenPortal.gameObject.SetActiveRecursively(false);
            portalState = state;
            GameState.setPortalOpened(true);
        }
    }
}
