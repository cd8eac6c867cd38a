// Stand-in for the sprite UI kit: a text input field. There is no keyboard here; the field keeps the
// text set on it, the player's typing included.
using UnityEngine;

public class UITextField : AutoSpriteControlBase
{
}
