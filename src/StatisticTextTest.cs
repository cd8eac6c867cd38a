/*
 * Singleton component that shows whatever string it is given in its statText label.
 */
using UnityEngine;



public class StatisticTextTest : Singleton<StatisticTextTest> 
{
    public SpriteText statText;

    public void StatisticText(string text)
    {
        statText.Text = text;
    }
}
