/*
 * Writes the localized text into the object's SpriteText. It also logs that text when the object
 * is named HelpText.
 */
using UnityEngine;

/// <summary>
/// LocalizedText - localizes SpriteText element
/// </summary>
[AddComponentMenu("FC/Other/Localized Text")]
[RequireComponent( typeof (SpriteText) )]
public class LocalizedText : LocalizedElement {
    public override void localize () {
        if( this.name == "HelpText" ) {
            print( "localization on HelpText: " + Localizator.getText (localizationId) );
        }
        GetComponent<SpriteText> ().Text = Localizator.getText (localizationId);
    }
}
