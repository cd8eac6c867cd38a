/*
 * Broadcasts silver or gold changes by finding every handler component of the matching type and
 * calling it with the old count, the new count and the difference.
 */
using System.Collections;using System.Collections.Generic;using System.Linq;using UnityEngine;using Framework;

public class MessageSender {

    public static void sendSilverChangedMessage( int oldCount, int newCount, int diff ) {
        // The search runs on every call, so handlers created or destroyed between calls are picked
        // up. The handlers are called in the order of the returned array.
        PlayerSilverChangedHandler[] handlers = U.FindObjectsOfType<PlayerSilverChangedHandler>();
        for (int i=0; i<handlers.Length; i++) {
            handlers[i].OnPlayerSilverChanged( oldCount, newCount, diff );
        }
    }
    
    public static void sendGoldChangedMessage( int oldCount, int newCount, int diff ) {
        PlayerGoldChangedHandler[] handlers = U.FindObjectsOfType<PlayerGoldChangedHandler>();
        for (int i=0; i<handlers.Length; i++) {
            handlers[i].OnPlayerGoldChanged( oldCount, newCount, diff );
        }
    }
}
