/*
 * Static helpers. One returns the charger collections whose ChargersA matches the given one, or an
 * empty array when GS.resourceParser is null. The other finds a scene object of a given type.
 */
using UnityEngine;
using System.Linq;
public class ChargersUtils : MonoBehaviour
{
    public static ChargersCollections[] GetChargersCollection(ChargersCollections chargers)
    {
        if (GS.resourceParser == null)
        {
            return new ChargersCollections[0];
        }

        return 
        (
            from ci in GS.resourceParser.ChargersCollections
            where ci.ChargersA == chargers.ChargersA
            select ci
        ).ToArray();
    }

    /**
     * Find an instance of the specified type
     */
    public static T InstanceOf<T>()
    {
        return (T)(object)FindObjectOfType(typeof(T));
    }
}
