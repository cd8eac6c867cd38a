/*
 * Writes the localized text for localizationId into a UIListItem on the same object.
 */
using UnityEngine;

public class LocalizedListItem : LocalizedElement {
    public override void localize () {
        GetComponent<UIListItem> ().Text = Localizator.getText (localizationId);
    }
}
