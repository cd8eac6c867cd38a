// Stand-in for the sprite UI kit: the object that passes touches to the controls. Touches reach the
// controls through their Press methods here, so it holds nothing.
using UnityEngine;

public class UIManager : MonoBehaviour
{
}
