using UnityEngine;
using Prime31;

/// <summary>
/// Has no members, so attaching it adds no behaviour.
/// </summary>
public class StoreKitManager : MonoBehaviour
{

}
