/*
 * Static pass-throughs to GS.Player's killed-mobs object for counting kills per mob id, listing
 * the kills and recording a new one. Although the class derives from MonoBehaviour, every member
 * is static, so callers need no instance.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;

public class PlayerMobsAPI : MonoBehaviour {
	
    public PlayerMobsAPI()
    {}

    public static int getNumberOfKilledMobs( string mob_id ) {
        return GS.Player.getKilledMobsObject().getMobCount( mob_id );
    }
    
    
    public static List<KilledMonster> getMobs() {
        return GS.Player.getKilledMobsObject().getKilledMobs();
    }
    
    public static void killMob( string mobId ) {
        GS.Player.getKilledMobsObject().killMob(mobId);
    }
}
