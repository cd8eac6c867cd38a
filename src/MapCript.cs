/*
 * Keeps the map crypt's two visuals in step with quest "G0500". The crypt is hidden before the
 * quest exists, shown broken while the quest is available or started, and shown opened once it is
 * completed. Quest-started and quest-completed events switch the state live, and a coroutine sets
 * the initial state once the user is initialized. setCriptState is the one place that toggles the
 * two transforms and writes the opened flag to GameState; CriptPanel also calls it directly when
 * the player opens the crypt.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("ZENLANIX/Controllers/Map Cript")]
[RequireComponent(typeof(QuestStartedHandler))]
[RequireComponent(typeof(QuestCompletedHandler))]
public class MapCript : Singleton<MapCript>
{
    public enum CriptState
    {
        not_stared,
        brokened,
        opened
    }
    
    /// <summary>
    /// Quest id checked by both event handlers and the startup coroutine.
    /// </summary>
    private const string criptQuestId = "G0500";
    
    public Transform openedCript;
    public Transform brokenCript;
    
    private CriptState criptState;
    
    void Start()
    {
        this.GetComponent<QuestStartedHandler>().RegisterAction(onQuestStarted);
        this.GetComponent<QuestCompletedHandler>().RegisterAction(onQuestCompleted);
        
        StartCoroutine(verifyStartedStateCor());
    }
    
    private void onQuestStarted(string questId, Framework.QuestType questType)
    {
        if(questId == criptQuestId)
        {
            setCriptState(CriptState.brokened);
        }
    }
    
    private void onQuestCompleted(string questId, Framework.QuestType questType)
    {
        if(questId == criptQuestId)
        {
            setCriptState(CriptState.opened);
        }
    }
    
    /// <summary>
    /// Polls every 0.1 seconds until GS.userInitialized, because quest data is read only
    /// afterwards. A quest in any state other than Started, Available or Completed leaves the crypt
    /// unchanged.
    /// </summary>
    private IEnumerator verifyStartedStateCor()
    {
        while(!GS.userInitialized)
        {
            yield return new WaitForSeconds(0.1f);
        }
        
        if(PlayerQuestAPI.hasQuest(criptQuestId))
        {
            Framework.PlayerQuests.PlayerQuestState state = PlayerQuestAPI.getQuestState(criptQuestId);
            if(state == Framework.PlayerQuests.PlayerQuestState.Started || state == Framework.PlayerQuests.PlayerQuestState.Available)
            {
                setCriptState(CriptState.brokened);
            }
            else if(state == Framework.PlayerQuests.PlayerQuestState.Completed)
            {
                setCriptState(CriptState.opened);
            }
        }
        else
        {
            setCriptState(CriptState.not_stared);
        }
    }
    
    /// <summary>
    /// Only opened sets the GameState flag true; not_stared and brokened both clear it. A value
    /// outside the three enum members changes nothing.
    /// </summary>
    public void setCriptState(CriptState state)
    {
        if(state == CriptState.not_stared)
        {
            openedCript.gameObject.SetActiveRecursively(false);
            brokenCript.gameObject.SetActiveRecursively(false);
            criptState = state;
            GameState.setCriptOpened(false);
        }
        else if(state == CriptState.brokened)
        {
            openedCript.gameObject.SetActiveRecursively(false);
            brokenCript.gameObject.SetActiveRecursively(true);
            criptState = state;
            GameState.setCriptOpened(false);
        }
        else if(state == CriptState.opened)
        {
            openedCript.gameObject.SetActiveRecursively(true);
            brokenCript.gameObject.SetActiveRecursively(false);
            criptState = state;
            GameState.setCriptOpened(true);
        }
    }
}
