/*
 * Counts down the player's active bonuses once per second and keeps an icon for each running bonus
 * stacked downward under this object. FixedUpdate watches the clock's seconds field and, when it
 * changes, calls UpdateBonuses, which passes singleTick to PlayerBonusAPI.actionOnEveryBonus.
 * singleTick decrements each remainder, queues bonuses that reach zero in bonusesToRemove, and
 * otherwise creates the icon on first sight and rewrites its countdown text. After the pass the
 * queued bonuses lose their icons and are removed, and PlaceBonusInPosition restacks the remaining
 * icons from startLocalIconsPosition.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ActiveBonusesController : MonoBehaviour {
    public Vector3 startLocalIconsPosition = Vector3.zero;
    public float bonusIconHeight = 250f;
    /// <summary>
    /// Slot counter shared by PlaceBonusInPosition and placeBonus; it is reset to 0 before each
    /// restacking pass.
    /// </summary>
    int currentIndexOfFreePosition;

    /// <summary>
    /// Holds bonuses that expired during one pass, so their removal happens after
    /// actionOnEveryBonus returns rather than inside the callback.
    /// </summary>
    private List<DBBonus> bonusesToRemove = new List<DBBonus>();
    
    public void UpdateBonuses()
    {
        if (GS.existPlayer())
        {
            bonusesToRemove = new List<DBBonus>();
            PlayerBonusAPI.actionOnEveryBonus(singleTick);
            foreach (DBBonus bonus in bonusesToRemove)
            {
                Destroy(bonus.activeBonusInstance);
                PlayerBonusAPI.removeBonus(bonus.bonusId);
            }
            if(bonusesToRemove.Count > 0)
            {
                PlaceBonusInPosition();
            }
            bonusesToRemove.Clear();
        }
    }
    float currentTime;
    float lastTime;
    public void FixedUpdate()
    {
        // Only the seconds field (0 to 59) is kept. A wrap from 59 to 0 sets lastTime to -1, so 0
        // - (-1) = 1 passes the check below.
        currentTime = System.DateTime.Now.Second;
        if (currentTime == 0 && lastTime == 59)
        {
            lastTime = -1;
        }
        // Fires once per change of the seconds value even though FixedUpdate runs many times a
        // second. currentTime < lastTime also catches other backward jumps, such as 59 to 2.
        if (currentTime - lastTime >= 1f || currentTime < lastTime)
        {
            lastTime = currentTime;
            UpdateBonuses();
        }
    }
    
    void singleTick(DBBonus bonus)
    {
        // A bonus whose remainder falls to 0 is only queued here, and the caller destroys its
        // icon. A remainder that starts at 0 or below goes negative and never equals 0.
        bonus.remainder--;
        if (bonus.remainder == 0)
        {
            bonusesToRemove.Add(bonus);
        }
        else
        {
            // The icon is created lazily on the first tick that finds none, and every creation
            // restacks all icons.
            if (!bonus.activeBonusInstance)
            { // initialize instance
                GameObject instance = (GameObject)Instantiate(bonus.activeBonusPrefab);

                instance.transform.parent = transform;
                if (DeviceManager.isScreenHD())
                {
                    instance.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                else
                {
                    instance.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                }
                bonus.activeBonusInstance = instance;

                instance.GetComponent<BonusHint>().mObjectInfo = bonus.objectInfo;
                // An ellipse effect from Resources is parented under the icon, offset by -1 on
                // local z.
                GameObject go = Resources.Load("Effects/EllipseController", typeof(GameObject)) as GameObject;
                GameObject instance2 = (GameObject)Instantiate(go);
                instance2.transform.parent = instance.transform;
                instance2.transform.localPosition = -Vector3.forward;

                PlaceBonusInPosition();
            }
            SpriteText text = bonus.activeBonusInstance.GetComponentInChildren<SpriteText>();
            string hh, mm, ss;
            // The remainder is split into three parts that are joined with colons for the icon's
            // text.
            Utility.SecsToHMS(bonus.remainder,out hh,out mm,out ss);
            text.Text = hh + ":" + mm + ":" + ss;
        }
    }

    /// <summary>
    /// Coroutine form of UpdateBonuses that repeats every second through WaitForSeconds. It only
    /// enters its loop when GS.existPlayer() is true at start.
    /// </summary>
    IEnumerator TimeTick()
    {
        if (GS.existPlayer())
        {
            bonusesToRemove = new List<DBBonus>();
            while (true)
            {
                PlayerBonusAPI.actionOnEveryBonus(singleTick);
                foreach (DBBonus bonus in bonusesToRemove)
                {
                    Destroy(bonus.activeBonusInstance);
                    PlayerBonusAPI.removeBonus(bonus.bonusId);
                }
                if (bonusesToRemove.Count > 0)
                {
                    PlaceBonusInPosition();
                }
                bonusesToRemove.Clear();
                yield return new WaitForSeconds(1f);
            }
        }
    }

    public void PlaceBonusInPosition()
    {
        // Slots follow the order in which actionOnEveryBonus visits bonuses. Bonuses without an
        // icon take no slot, so the stack has no gaps.
        currentIndexOfFreePosition = 0;
        PlayerBonusAPI.actionOnEveryBonus(placeBonus);
    }

    void placeBonus(DBBonus bonus)
    {
        GameObject instance = bonus.activeBonusInstance;
        if (instance)
        {
            // Each slot is one bonusIconHeight lower: with the default 250, slot 0 is at
            // startLocalIconsPosition.y and slot 2 is at y - 500.
            instance.transform.localPosition = new Vector3(startLocalIconsPosition.x,
                startLocalIconsPosition.y - currentIndexOfFreePosition * bonusIconHeight,
                startLocalIconsPosition.z);
            currentIndexOfFreePosition++;
        }
    }

    /// <summary>
    /// Editor markers: red shows this object and green shows the world position of the first icon
    /// slot.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 3f);

        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.TransformPoint(startLocalIconsPosition), 3f);
    }
}
