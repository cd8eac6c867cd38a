using UnityEngine;

/// <summary>
/// LocalizedPanelTab - localizes UIPanelTab element
/// </summary>
[AddComponentMenu("FC/Other/Localized Panel Tab")]
[RequireComponent( typeof (UIPanelTab) )]
public class LocalizedPanelTab : LocalizedElement {
    /// <summary>
    /// localize the specified tab
    /// </summary>
    public override void localize () {
        // Writes the text for localizationId onto the tab label. An unknown id gives an empty
        // label.
        GetComponent<UIPanelTab> ().Text = Localizator.getText (localizationId);
    }
}
