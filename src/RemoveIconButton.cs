/*
 * Turns the icon object and its children on or off for the store buy buttons.
 */
using UnityEngine;

public class RemoveIconButton : MonoBehaviour
{
    public GameObject icon;
	public void HideIcon()
    {
        icon.gameObject.SetActiveRecursively(false);
    }
    public void ShowIcon()
    {
        icon.gameObject.SetActiveRecursively(true);
    }
}
