/*
 * Sets a drop's caption and lays it out: size 35, centered, anchored at its lower center, 130
 * units above the item, and wrapped at width 250.
 */
using UnityEngine;

public class ChestDropName : MonoBehaviour
{  
    public SpriteText dropNeme;
    
    public void DropName(string name)
    {
        dropNeme.text = name;
        dropNeme.characterSize = 35f;
        dropNeme.alignment = SpriteText.Alignment_Type.Center;
        dropNeme.anchor = SpriteText.Anchor_Pos.Lower_Center;
        dropNeme.transform.localPosition = new Vector3(0f, 130f, -5f);
        dropNeme.maxWidth = 250f;
    }
}
