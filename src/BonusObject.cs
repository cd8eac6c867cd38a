/*
 * Gives the player an inventory item, then removes a pickup from the scene with a shrink-and-fly
 * animation. StartObject or startObject adds the items, saves, installs the tap handler and starts
 * a timer. After that, the first of three triggers starts the animation: a tap on the object,
 * CollectLoot, or the timer running out. The clicked flag decides which trigger wins. The
 * animation's end callback, UpdateUser, destroys the object; effectApplied makes sure that happens
 * only once.
 */
using System.Collections;
using UnityEngine;

public class BonusObject : LootObject
{
	// Private.
	
	bool effectApplied;
	
	InventoryObjectInfo currentObjectInfo;
    
    public float waitTime = 5;


    /// <summary>
    /// Set when any fly-away animation starts; WaitAndApply, Tap and CollectLoot all check it, so
    /// only the first trigger animates.
    /// </summary>
    bool clicked;

    public int numberSilver = 500;
    
    /// <summary>
    /// After waitTime seconds, if nothing has claimed the object, it shrinks to 0.05 scale and
    /// moves to x 0, y 500 over 1.5 seconds, keeping its own z.
    /// </summary>
    IEnumerator WaitAndApply()
    {
        yield return new WaitForSeconds ( waitTime );

        if (!clicked)
        {
            Vector3 destPosition = new Vector3(0, 500, transform.position.z);
            destPosition = new Vector3( destPosition.x, destPosition.y, transform.position.z );


            clicked = true;

            var go = AnimationController.Instance;

            go.ScaleAndMoveTo ( transform, new Vector3(0.05f, 0.05f, 1), destPosition, 1.5f, UpdateUser );
        }

    }

    public void UpdateUser()
    {
        if (!effectApplied)
        {
            effectApplied = true;
            
            Destroy(this.gameObject);
        }
    }
    
    /// <summary>
    /// The item is credited and saved before any tap, so the player keeps it even if the animation
    /// never finishes.
    /// </summary>
    public void StartObject( InventoryObjectInfo objectInfo )
    {
        currentObjectInfo = objectInfo;

        this.SafeTapReceiver().tapAction = Tap;
        

        GS.Player.AddInventoryItem(currentObjectInfo.PrefabId);

        LocalSaver.save();
        StartCoroutine(WaitAndApply());
    }

    /// <summary>
    /// Same as StartObject but adds the item count times; a count of 0 or less adds nothing, yet it
    /// still saves and starts the timer.
    /// </summary>
    public void startObject( InventoryObjectInfo objectInfo, int count)
    {
        currentObjectInfo = objectInfo;
        
        this.SafeTapReceiver().tapAction = Tap;
        
        for (int i = 0; i < count; i++)
        {
            GS.Player.AddInventoryItem(currentObjectInfo.PrefabId);
        }

        LocalSaver.save();
        StartCoroutine(WaitAndApply());
    }

    public void Tap( Vector2 pos )
    {
        // Reacts only when the tapped object carries this object's name and the game mode is
        // Common.
        if (!clicked && Utility.MCObjName(pos) == this.name && Utility.gm == GameMode.Common)
        {
            SoundController.Instance.PlayEffect1Sound();

            clicked = true;
            Vector3 t = HUDv2.GetSingleton(false).GetSilverViewPosition();
            // The HUD point keeps this object's z, so the move happens in the object's own depth
            // plane.
            t = new Vector3(t.x, t.y, transform.position.z);
            
            AnimationController.Instance.ScaleAndMoveTo(transform, new Vector3(0.05f, 0.05f, 1), t, 0.5f, UpdateUser);
            
        }
    }

    /// <summary>
    /// Disabling the object before the animation ends still runs the destroy step; effectApplied
    /// turns any later call into a no-op.
    /// </summary>
    private void OnDisable()
    {
        UpdateUser();
    }

	/// <summary>
	/// Same effect as Tap but without the hit test, so other code can claim the loot directly.
	/// </summary>
	public override void CollectLoot()
	{
		if ( !clicked 
			    && Utility.gm == GameMode.Common)
		{

            SoundController.Instance.PlayEffect1Sound();

			clicked = true;
			Vector3 t = HUDv2.GetSingleton(false).GetSilverViewPosition();
			t = new Vector3(t.x, t.y, transform.position.z);
			AnimationController.Instance.ScaleAndMoveTo(transform, new Vector3(0.05f, 0.05f, 1), t, 0.5f, UpdateUser);
		}
	}
}
