/*
 * Static facade over GS.Player's quest object. Every method forwards directly and reads the player
 * at call time, so GS.Player must be set first. The calls cover adding, generating and removing
 * quests, querying quest state, moving quests through started, completed but not rewarded,
 * rewarded and completed, and marking whole categories ready to complete. Several wrappers use
 * names that differ from the method they call, so search by the target name when tracing behavior.
 */
using System.Collections.Generic;using Framework;using UnityEngine;using static Framework.PlayerQuests;

public class PlayerQuestAPI {

    public PlayerQuestAPI(){
    }

    public static bool questIsCompleted( string questId )  {
        return GS.Player.getPlayerQuestsObject().isQuestCompleted( questId );
    }
    
    public static void resetQuests()  {
        GS.Player.getPlayerQuestsObject().resetQuests();
    }
    
    /// <summary>
    /// Forwards to generateQuest.
    /// </summary>
    public static void generateNewQuests()  {
        GS.Player.getPlayerQuestsObject().generateQuest();
    }
    
    public static List<PlayerQuestInfo> getReadyToCompleteQuests() {
        return GS.Player.getPlayerQuestsObject().getQuestsReadyToComplete();
    }
    
    public static void setQuestCompleted( string id ) {
        GS.Player.getPlayerQuestsObject().setQuestCompleted( id );
    }
    
    public static void setQuestAvailable( string questId ) {
        GS.Player.getPlayerQuestsObject().setQuestAvailable( questId );
    }
    
    public static List<PlayerQuestInfo> getActiveQuests() {
        return GS.Player.getPlayerQuestsObject().getActiveQuests();
    }

    /// <summary>
    /// Forwards to completeValidQuests, which is a separate call from the category setters below
    /// and from setStartedQuestsToComplete.
    /// </summary>
    public static void completeValidQuests() {
        GS.Player.getPlayerQuestsObject().completeValidQuests();
    }

    /// <summary>
    /// Forwards to setQuestsToComplete.
    /// </summary>
    public static void setStartedQuestsToComplete() {
        GS.Player.getPlayerQuestsObject().setQuestsToComplete();
    }
    
    /// <summary>
    /// This and setQuestRewarded record the two stages after completion, and
    /// isQuestCompletedButNotRewarded reads the first one.
    /// </summary>
    public static void setQuestCompleteButNotRewarded( string questId ) {
        GS.Player.getPlayerQuestsObject().setQuestCompleteButNotRewarded( questId );
    }

    public static void setQuestRewarded( string questId ) {
        GS.Player.getPlayerQuestsObject().setQuestRewarded( questId );
    }

    public static bool isQuestCompletedButNotRewarded( string questId ) {
        return GS.Player.getPlayerQuestsObject().isQuestCompletedButNotRewarded( questId );
    }
    
    public static bool isQuestStarted( string questId ) {
        return GS.Player.getPlayerQuestsObject().isQuestStarted( questId );
    }

    public static void setQuestStarted( string questId ) {
        GS.Player.getPlayerQuestsObject().setQuestStarted( questId );
    }
    
    public static PlayerQuestInfo getQuest( string questId ) {
        return GS.Player.getPlayerQuestsObject().getQuest( questId );
    }

    /// <summary>
    /// Passes the world position unchanged to the quest object.
    /// </summary>
    public static void emitQuestObjects( Vector3 position ) {
        GS.Player.getPlayerQuestsObject().emitQuestObjects(  position );
    }

    public static PlayerQuestInfo getStartedKillMobQuest() {
        return GS.Player.getPlayerQuestsObject().getStartedKillMobQuest();
    }
    
    public static bool hasStartedKillMobQuest() {
        return GS.Player.getPlayerQuestsObject().hasStartedKillMobQuest();
    }
    
    public static void addQuest( string questId ) {
        GS.Player.getPlayerQuestsObject().addQuest( questId );
    }

    /// <summary>
    /// Forwards to setCollectonsQuestsToComplete, spelled that way in the target.
    /// </summary>
    public static void setCollectionsQuestsToComplete() {
        GS.Player.getPlayerQuestsObject().setCollectonsQuestsToComplete();
    }

    public static void setMobsQuestsToComplete() {
        GS.Player.getPlayerQuestsObject().setMobsQuestsToComplete();
    }

    public static void setOpenRoomQuestsToComplete() {
        GS.Player.getPlayerQuestsObject().setOpenRoomQuestsToComplete();
    }

    public static void setGenericQuestsToComplete() {
        GS.Player.getPlayerQuestsObject().setGenericQuestsToComplete();
    }

    /// <summary>
    /// Forwards to the singular setOpenPortalQuestToComplete; the crypt wrapper below does the same
    /// with setOpenCriptQuestToComplete.
    /// </summary>
    public static void setOpenPortalQuestsToComplete() {
        GS.Player.getPlayerQuestsObject().setOpenPortalQuestToComplete();
    }

    public static void setOpenCriptQuestsToComplete() {
        GS.Player.getPlayerQuestsObject().setOpenCriptQuestToComplete();
    }

    public static bool hasQuest( string questId ) {
        return GS.Player.getPlayerQuestsObject().hasQuest( questId );
    }
    
    public static PlayerQuestState getQuestState( string questId ) {
        return GS.Player.getPlayerQuestsObject().getQuestState( questId );
    }
    
    /// <summary>
    /// The portal and crypt removals are separate calls from removeEmptyQuests and from removing a
    /// single quest by id.
    /// </summary>
    public static void removePortalQuests() {
        GS.Player.getPlayerQuestsObject().removePortalQuests();
    }
    
    public static void removeCriptQuests() {
        GS.Player.getPlayerQuestsObject().removeCriptQuests();
    }
    
    public static void removeEmptyQuests() {
        GS.Player.getPlayerQuestsObject().removeEmptyQuests();
    }

    public static void printStartedSearchQuests() {
        GS.Player.getPlayerQuestsObject().printStartedSearchQuests();
    }

    public static void removeQuest( string questId ) {
        GS.Player.getPlayerQuestsObject().removeQuest( questId );
    }
    
}
