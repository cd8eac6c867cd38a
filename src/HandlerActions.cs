/*
 * Declares the delegate types that each handler event is raised with. A listener must match its
 * delegate's parameter list exactly, so changing one breaks every method subscribed to that event
 * and every call that raises it. Several of the changes in player state (energy, experience, gold,
 * silver) share a three-value shape, while level and maximum energy carry less.
 */
using System.Collections.Generic;
using UnityEngine;
using static Framework.PlayerQuests;

// The actions the *Handler components call (BaseHandler<T>.RegisterAction), one per handler,
// each with the arguments its On... method passes on.

public delegate void CollectionChanrgedAction (Collection pCollection);
public delegate void DbGameInfoReadedAction ();
public delegate void FlyParticlesCompletedAction (SearchObjectInfo pSearchObjectInfo);
public delegate void GameModeChangedAction (GameMode pOldGameMode, GameMode pNewGameMode);
public delegate void MacAddressReceivedAction (string pMacAddress);
public delegate void NumberFoundedItemsChangedAction (int pNumberFoundedItems, int pTotalItems);
public delegate void PlayerAvatarChangedAction (Texture2D pTexture);
/// <summary>
/// Energy, experience, gold and silver changes pass three ints in the order old, new, added. The
/// parameters share one type, so a swapped order would still compile and would only show up as
/// wrong values.
/// </summary>
public delegate void PlayerEnergyChangedAction (int pOldEnergy, int pNewEnergy, int pEnergyAdded);
public delegate void PlayerExpChangedAction (int pOldExp, int pNewExp, int pExpAdded);
public delegate void PlayerGameFriendsListUpdatedAction (List<UserInfo> pGameFriendsList);
public delegate void PlayerGoldChangedAction (int pOldGold, int pNewGold, int pGoldAdded);
/// <summary>
/// Level passes only the old and new values, and maximum energy passes only the new maximum.
/// Neither carries an amount added.
/// </summary>
public delegate void PlayerLevelChangedAction (int pOldLevel, int pNewLevel);
public delegate void PlayerMaxEnergyChangedAction (int pMaxEnergy);
public delegate void PlayerNameChangedAction (string pOldName, string pNewName);
public delegate void PlayerReceivedAction ();
public delegate void PlayerSilverChangedAction (int pOldSilver, int pNewSilver, int pSilverAdded);
public delegate void PlayerToolsItemsCountChangedAction (string pToolId, int pCount);
public delegate void ResourcesParsedAction ();
public delegate void RunningQuestListChangedAction (List<PlayerQuestInfo> pQuestList, QuestListChangedAction pQuestAction);
public delegate void SearchTimerCompletedAction ();
public delegate void StrikeLineCompletedAction (string pTextId);
