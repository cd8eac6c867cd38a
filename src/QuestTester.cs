/*
 * Empty component with no fields or methods; it adds no behaviour.
 */
using UnityEngine;
using Framework;
using static Framework.PlayerQuests;

public class QuestTester : MonoBehaviour
{
}
