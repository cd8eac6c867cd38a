/*
 * Static pass-throughs that send stuff-item counting, adding, removing and listing to
 * GS.Player.getStuffItemManager(), so callers need no reference to the player.
 */
using Framework;

public class PlayerStuffAPI
{
   public static int getItemCount(string id) {
      return GS.Player.getStuffItemManager().getItemCount(id);
   }

   public static void addItem(string id, int count) {
      GS.Player.getStuffItemManager().addItem(id, count);
   }

   public static void removeItem(string id, int count) {
      GS.Player.getStuffItemManager().removeItem(id, count);
   }

   public static void removeStuffObjects() {
      GS.Player.getStuffItemManager().removeStuffObjects();
   }

   public static System.Collections.Generic.List<PlayerStuffItem> getItems() {
      // Only getItems checks GS.Player for null and returns null; the other methods call through
      // it unchecked.
      if (GS.Player == null) {
         return null;
      }
      return GS.Player.getStuffItemManager().getItems();
   }
}
