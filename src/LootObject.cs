/*
 * Base pickup component whose empty CollectLoot is overridden by each subclass.
 */
using UnityEngine;

public class LootObject : MonoBehaviour
{
	public virtual void CollectLoot()
	{
	}
}
