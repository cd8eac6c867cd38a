// Stands in for the reward-video and offerwall ad SDK's event component (SupersonicEvents): no ad is
// shown, so it never sends an event and no reward is given.
using UnityEngine;

public class SupersonicEvents : MonoBehaviour
{
}
