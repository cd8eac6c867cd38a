/*
 * Gives this object's UIButton an empty change handler, so pressing it does nothing.
 */
using UnityEngine;
using System.Xml.Serialization;

public class MoreGamesController : MonoBehaviour
{
    static EZValueChangedDelegate buttonDelegate;

    void Start()
    {
        GetComponent<UIButton>().SetValueChangedDelegate((IUIObject btn) =>
        {
        });
    }
}
