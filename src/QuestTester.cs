using UnityEngine;
using Framework;
using Framework.PlayerQuests;

/// <summary>
/// Empty component with no members.
/// </summary>
public class QuestTester : MonoBehaviour
{
}
