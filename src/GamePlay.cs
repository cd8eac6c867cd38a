/*
 * Turns player state into gameplay numbers: bonus additions and multipliers, generic quest limits
 * and rewards, room energy and experience, and the collection items a room can drop. The inputs
 * come from active bonuses through PlayerBonusAPI, the player's level through GS.Player.GetLevel,
 * room data through GS.resourceParser and owned rooms through PlayerRoomsAPI. All methods are
 * static and read that shared state when called, so results change as the player levels up, gains
 * bonuses or promotes rooms. updateRoomProgress is the only method here that writes player data:
 * it adds experience to the last room and promotes the room when the experience reaches 100.
 */
using System.Collections;using System.Collections.Generic;using System;using System.Security.Cryptography;using UnityEngine;using Framework;

public class GamePlay {

    /// <summary>
    /// These are ids looked up among the player's active bonuses, and each pair is read by one
    /// bonus method below. The amount applied comes from the bonus's own BonusValue, not from the
    /// id.
    /// </summary>
    private const string EXP10_BONUS_ID = "B00001";
    private const string EXP20_BONUS_ID = "B00002";
    private const string ENERGY85_BONUS_ID = "B00008";
    private const string ENERGY100_BONUS_ID = "B00009";
    private const string COLLECTION_PROB25_BONUS_ID = "B00006";
    private const string COLLECTION_PROB50_BONUS_ID = "B00007";
    private const string SILVER10_BONUS_ID = "B00004";
    private const string SILVER20_BONUS_ID = "B00005";

    public GamePlay()
    {
    }

    /// <summary>
    /// Returns only the extra experience, not val plus the extra. Each active bonus adds val *
    /// BonusValue / 100 as a float, and the sum is cut to an int at the end. For example, val 55
    /// with BonusValues 10 and 20 gives 5.5 + 11 = 16.5, which returns 16.
    /// </summary>
    public static int getBonusExpAddition( int val )
    {
        float retVal = 0;
        if( PlayerBonusAPI.hasActiveBonus(EXP10_BONUS_ID) )
        {
            var bonus = PlayerBonusAPI.getActiveBonus(EXP10_BONUS_ID);
            int addVal = bonus.objectInfo.BonusValue;
            float addFloat = ( (float)val) * ( ((float)addVal) / 100f );
            retVal += addFloat;
            Debug.Log( string.Format("Addition from bonus {0} is {1}", EXP10_BONUS_ID, addFloat ) );
        }

        if( PlayerBonusAPI.hasActiveBonus(EXP20_BONUS_ID) )
        {
            var bonus = PlayerBonusAPI.getActiveBonus(EXP20_BONUS_ID);
            int addVal = bonus.objectInfo.BonusValue;
            float addFloat = ( (float)val) * ( ((float)addVal) / 100f );
            retVal += addFloat;
            Debug.Log( string.Format("Addition from bonus {0} is {1}", EXP20_BONUS_ID, addFloat ) );
        }

        return (int)retVal;
    }

    /// <summary>
    /// Works the same way as getBonusExpAddition, using the two silver ids. For example, val 30
    /// with one active bonus of BonusValue 10 gives 3.0, which returns 3; with no active bonus it
    /// returns 0.
    /// </summary>
    public static int getBonusSilverAddition( int val )
    {
        float retVal = 0;
        if( PlayerBonusAPI.hasActiveBonus(SILVER10_BONUS_ID) ) {
            var bonus = PlayerBonusAPI.getActiveBonus(SILVER10_BONUS_ID);
            int addVal = bonus.objectInfo.BonusValue;
            float addFloat = ( (float)val) * ( ((float)addVal) / 100f );
            retVal += addFloat;

            Debug.Log( string.Format("Addition from bonus {0} is {1}", SILVER10_BONUS_ID, addFloat ) );
        }

        if( PlayerBonusAPI.hasActiveBonus(SILVER20_BONUS_ID) ) {
            var bonus = PlayerBonusAPI.getActiveBonus(SILVER20_BONUS_ID);
            int addVal = bonus.objectInfo.BonusValue;
            float addFloat = ( (float)val) * ( ((float)addVal) / 100f );
            retVal += addFloat;

            Debug.Log( string.Format("Addition from bonus {0} is {1}", SILVER20_BONUS_ID, addFloat ) );
        }

        return (int)retVal;
    }

    /// <summary>
    /// Multiplies 1 + BonusValue / 100 for each active energy bonus, then returns the reciprocal.
    /// With none active it returns 1. With BonusValues 85 and 100 the product is 1.85 * 2 = 3.7, so
    /// it returns about 0.27.
    /// </summary>
    public static float getBonusEnergyTimerMultiplier()
    {
        float retVal = 1;
        if( PlayerBonusAPI.hasActiveBonus(ENERGY85_BONUS_ID) )
        {
            var bonus = PlayerBonusAPI.getActiveBonus(ENERGY85_BONUS_ID);
            int addVal = bonus.objectInfo.BonusValue;
            float mult = 1 + ( ((float)addVal) / 100f ) ;

            retVal *= mult;
            Debug.Log( string.Format("Energy timer multiplier for bonus: {0} is {1} ", ENERGY85_BONUS_ID, mult ) );
        }

        if( PlayerBonusAPI.hasActiveBonus(ENERGY100_BONUS_ID) )
        {
            var bonus = PlayerBonusAPI.getActiveBonus(ENERGY100_BONUS_ID);
            int addVal = bonus.objectInfo.BonusValue;
            float mult = 1 + ( ((float)addVal) / 100f ) ;

            retVal *= mult;
            Debug.Log( string.Format("Energy timer multiplier for bonus: {0} is {1} ", ENERGY100_BONUS_ID, mult ) );
        }

        return 1 / retVal;
    }

    /// <summary>
    /// Sums BonusValue / 100 as a fraction, with no clamping. BonusValues 25 and 50 give 0.75, and
    /// no active bonus gives 0.
    /// </summary>
    public static float getBonusCollectionProbability()
    {
        float retVal = 0;
        if( PlayerBonusAPI.hasActiveBonus(COLLECTION_PROB25_BONUS_ID) )
        {
            var bonus = PlayerBonusAPI.getActiveBonus(COLLECTION_PROB25_BONUS_ID);
            int addVal = bonus.objectInfo.BonusValue;
            float addFloat =  ( ((float)addVal) / 100f ) ;

            retVal += addFloat;
            Debug.Log( string.Format("Addition for collection probability from bonus {0} is {1}", COLLECTION_PROB25_BONUS_ID, addFloat ) );
        }

        if( PlayerBonusAPI.hasActiveBonus(COLLECTION_PROB50_BONUS_ID) )
        {
            var bonus = PlayerBonusAPI.getActiveBonus(COLLECTION_PROB50_BONUS_ID);
            int addVal = bonus.objectInfo.BonusValue;
            float addFloat =  ( ((float)addVal) / 100f ) ;

            retVal += addFloat;

            Debug.Log( string.Format("Addition for collection probability from bonus {0} is {1}", COLLECTION_PROB50_BONUS_ID, addFloat ) );
        }

        return retVal;
    }

	/// <summary>
	/// Integer division makes the limit step up every 5 levels: level 4 gives 1, level 5 gives 2,
	/// level 12 gives 3.
	/// </summary>
	public static int getMaxNumberGenericQuests() {
        return 1 + GS.Player.GetLevel() / 5;
	}
	
	/// <summary>
	/// The reward grows linearly with level, for example level 10 gives 10 + 20 = 30.
	/// </summary>
	public static int getExpRewardForGenericQuest() {
        return 10 + GS.Player.GetLevel() * 2;	
	}
	
	/// <summary>
	/// Same linear form with a base of 60, for example level 10 gives 80.
	/// </summary>
	public static int getSilverRewardForGenericQuest() {
        return 60 + GS.Player.GetLevel() * 2;
	}
	
	/// <summary>
	/// The value falls by 4 per level from 100 and reaches 20 at level 20, where the else branch
	/// holds it. Level 5 gives 80, and level 25 gives 20.
	/// </summary>
	public static int getProbabilityForGenericquest() {
        if( GS.Player.GetLevel() <= 20 ) {
            return 100 - GS.Player.GetLevel() * 4;
        } else {
            return 20;
        }
	}
	
	public static int getRequiredRoomEnergy( string roomId ) {
		// Level 1 adds nothing, while every other level adds the level itself. So the added amount
		// goes from 0 at level 1 straight to 2 at level 2.
		Func<int> roomLevelBonus = delegate {
            if (GS.Player.GetLevel() == 1) {
				return 0;
			}
            return GS.Player.GetLevel();
		};
		
        RoomXmlDescription roomDescription = GS.resourceParser.GetRoomXmlDescription(roomId);
		// For example, a room with RequiredEnergy 10 needs 10 at level 1 and 17 at level 7.
		return roomDescription.RequiredEnergy + roomLevelBonus();
	}
    
    /// <summary>
    /// Adds 0 to 4 extra experience according to the owned room's level, from Beginner up to
    /// Hunter. A room the player does not own gets only the base ResultExp. For example, ResultExp
    /// 20 in an Explorer room gives 23.
    /// </summary>
    public static int getRewardRoomExp( string roomId ) {
        var playerRoom = PlayerRoomsAPI.getRoom(roomId);
        RoomXmlDescription roomDescription = GS.resourceParser.GetRoomXmlDescription(roomId);

        int bonusExp = 0;        
        if (playerRoom != null) {
            if (playerRoom.getRoomLevel() == RoomLevel.Beginner) {
				bonusExp = 0;
			} else if (playerRoom.getRoomLevel() == RoomLevel.Advanced) {
				bonusExp = 1;
			} else if (playerRoom.getRoomLevel() == RoomLevel.Detective) {
				bonusExp = 2;
			} else if (playerRoom.getRoomLevel() == RoomLevel.Explorer) {
				bonusExp = 3;
			} else if (playerRoom.getRoomLevel() == RoomLevel.Hunter) {
				bonusExp = 4;	
			}
            return roomDescription.ResultExp + bonusExp;
        }
        return roomDescription.ResultExp;
    }
    
    /// <summary>
    /// Unlike the experience reward, the silver reward has no room-level bonus.
    /// </summary>
    public static int getRewardRoomSilver( string roomId ) {
        RoomXmlDescription roomDescription = GS.resourceParser.GetRoomXmlDescription(roomId);
        return roomDescription.ResultMoney;
    }
    
    /// <summary>
    /// Returns items in random order, and the same item can appear more than once. For any id other
    /// than "r8" the player must own the room, otherwise the list is empty. Items are then filtered
    /// by mode, room and rank. For "r8" there is no ownership check or filter: three items are
    /// drawn from the whole collection list.
    /// </summary>
    public static List<InventoryObjectInfo> getDropObjectsForRoom( string roomId, RoomModeState roomModeState ) {
        List<InventoryObjectInfo> retVal = new List<InventoryObjectInfo>();
        if( roomId != "r8" ) {
            var playerRoom = PlayerRoomsAPI.getRoom(roomId);
            if( playerRoom == null ) {
                return retVal;
            }
            
            foreach( var item in GS.resourceParser.CollectionsItems ) {
                // An item tagged RoomModeState.Any matches every mode passed in.
                if( item.RoomMode == RoomModeState.Any || item.RoomMode == roomModeState )  {
                    // An exact id match is case-sensitive, but "all" is matched after Trim and
                    // ToLower, so " ALL " also matches.
                    if( item.RoomId == roomId || item.RoomId.Trim().ToLower() == "all" ) {
                        // This compares the item's Rank with the numeric value of the room's
                        // RoomLevel enum, so it depends on the enum's declared values.
                        if( item.Rank <= (int)playerRoom.getRoomLevel() ) {
                            retVal.Add(item);
                        }
                    }
                }
            }

            // shuffle retVal
            retVal = Utility.RandomizeList<InventoryObjectInfo>(retVal);

        } else {
            for( int i=0; i<3; i++ ) {
                // Next's upper bound is exclusive, so every index is valid. Each draw is
                // independent, so one item can be picked twice.
                var randIdx = GS.rndGen.Next( 0, GS.resourceParser.CollectionsItems.Count );     
                retVal.Add( GS.resourceParser.CollectionsItems[randIdx] );
            }
        }
        return retVal;
    }
    
    public static RoomModeState getRandomRoomTimeMode() {
        // Next() never returns a negative number, so mod is always 0, 1 or 2 and each of the three
        // modes is equally likely. RoomModeState.Any is never returned.
        int mod = GS.rndGen.Next() % 3;
        if( mod == 0 ) {
            return RoomModeState.DayText;
        } else if( mod == 1 ) {
            return RoomModeState.NightText;
        } else if( mod == 2 ) {
            return RoomModeState.DayFigure;
        }
        
        return RoomModeState.DayText;
    }
    
    /// <summary>
    /// Returns 1 for the six listed ids and 0 for any other id, including null.
    /// </summary>
    public static int Chargers(string stuffId) {
        if (stuffId == "CHi001")
            return 1;

        if (stuffId == "CHi002")
            return 1;

        if (stuffId == "CHi003")
            return 1;

        if (stuffId == "CHi004")
            return 1;

        if (stuffId == "CHi005")
            return 1;

        if (stuffId == "CHi006")
            return 1;

        return 0;
    }
    
    /// <summary>
    /// Returns 1 for four listed ids, 10 for the last one, and 0 for anything else, including null.
    /// </summary>
    public static int getNeededStuffCountToOpenPortal(string stuffId) {
        if (stuffId == "S00002710")
            return 1;
        
        if (stuffId == "S00002711")
            return 1;

        if (stuffId == "S00002712")
            return 1;

        if (stuffId == "S00002713")
            return 1;

        if (stuffId == "S00002714")
            return 10;

        return 0;
    }

    /// <summary>
    /// Same layout as the portal lookup: 1 for four ids, 10 for the last one, and 0 otherwise.
    /// </summary>
    public static int getNeededStuffCountToOpenCript(string stuffId) {
        if (stuffId == "CR001")
            return 1;
        
        if (stuffId == "CR002")
            return 1;

        if (stuffId == "CR003")
            return 1;

        if (stuffId == "CR004")
            return 1;

        if (stuffId == "CR005")
            return 10;

        return 0;
    }

    /// <summary>
    /// A level missing from the parsed resources is logged as an error and falls back to 3.
    /// </summary>
    public static int getMaxNumberDroppedObjectsForRoomLevel( RoomLevel lvl ) {
        if( GS.resourceParser.NumberGeneratedObjectsForLevel.ContainsKey(lvl) ) {
            return GS.resourceParser.NumberGeneratedObjectsForLevel[lvl];
        }
        Debug.LogError( "not founded RoomLevel key in resources");

        return 3;
    }
    
    /// <summary>
    /// Each call adds a fixed amount to the last room's experience, and the amount shrinks as the
    /// room level rises. Reaching 100 therefore takes 4 calls at Beginner, 7 at Advanced (16 * 7 =
    /// 112), 15 at Detective, 25 at Explorer and 100 at Hunter. Any experience above 100 is
    /// discarded when it resets to 0.
    /// </summary>
    public static void updateRoomProgress() {
        RoomXmlDescription roomDescription = GS.resourceParser.GetRoomXmlDescription(GS.currentEnterWindowInfo.RoomId);
        switch (PlayerRoomsAPI.getRoom(GS.GetLastRoom()).getRoomLevel()) {
            case RoomLevel.Beginner:
                PlayerRoomsAPI.setRoomExp(GS.GetLastRoom(),
                                              PlayerRoomsAPI.getRoomExp(GS.GetLastRoom()) +
                                              25);

                break;
            case RoomLevel.Advanced:
                PlayerRoomsAPI.setRoomExp(GS.GetLastRoom(),
                                              PlayerRoomsAPI.getRoomExp(GS.GetLastRoom()) +
                                              16);
                break;
            case RoomLevel.Detective:
                PlayerRoomsAPI.setRoomExp(GS.GetLastRoom(),
                                              PlayerRoomsAPI.getRoomExp(GS.GetLastRoom()) +
                                              7);
                break;
            case RoomLevel.Explorer:
                PlayerRoomsAPI.setRoomExp(GS.GetLastRoom(),
                                              PlayerRoomsAPI.getRoomExp(GS.GetLastRoom()) +
                                              4);
                break;
            case RoomLevel.Hunter:
                PlayerRoomsAPI.setRoomExp(GS.GetLastRoom(),
                                              PlayerRoomsAPI.getRoomExp(GS.GetLastRoom()) +
                                              1);
                break;
        }

         

        // The experience is read back after the write above, so the switch must run first. Room
        // times are reset based on the level before promotion, so a Hunter room keeps its times.
        if (PlayerRoomsAPI.getRoomExp(GS.GetLastRoom()) >= 100) {
            PlayerRoomsAPI.setRoomExp(GS.GetLastRoom(), 0);
            if (PlayerRoomsAPI.getRoomLevel(GS.GetLastRoom()) != RoomLevel.Hunter)
            {
                PlayerRoomsAPI.resetRoomTime(GS.GetLastRoom());
            }
            PlayerRoomsAPI.increaseRoomLevel(GS.GetLastRoom());
        }
    }
}
