/*
 * Sets a UIButton's text from Localizator using the inherited localizationId.
 */
using UnityEngine;

[RequireComponent( typeof (UIButton) )]
[AddComponentMenu("FC/Other/LocalizedButton")]
public class LocalizedButton : LocalizedElement {

    public override void localize() {
		GetComponent<UIButton>().Text = Localizator.getText(localizationId);
    }
}
