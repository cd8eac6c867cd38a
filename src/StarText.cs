/*
 * Sets a label and a count shown with an x prefix, so a count of "5" reads "x5".
 */
using UnityEngine;

public class StarText : MonoBehaviour 
{

	public SpriteText text;
	public SpriteText countText;
	
	public void TextStar(string txt, string count)
    {
		text.Text = txt;
		countText.Text = "x"+count;
	}
}
