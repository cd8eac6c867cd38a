/*
 * Base component that calls localize at the Unity lifecycle points picked by three flags.
 * Subclasses override localize to write the looked-up text into a specific UI element.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;

[AddComponentMenu("FC/Other/Localized Element")]
public class LocalizedElement : MonoBehaviour {

    public string localizationId;
    
    public bool localizeOnAwake;
    public bool localizeOnEnable;
    public bool localizeOnStart;

    /// <summary>
    /// Unity runs Awake, then OnEnable, then Start, so setting more than one flag localizes more
    /// than once. OnEnable also runs again on every re-enable.
    /// </summary>
    void Awake() {
        if( localizeOnAwake ) {
            localize();
        }
    }
    
	// Use this for initialization
    void Start ()
    {
        if( localizeOnStart ) {
            localize();
        }
	}

    void OnEnable() {
        if( localizeOnEnable ) {
            localize();
        }
    }

    void Update() {
        
    }

    /// <summary>
    /// The base version does nothing, so this component alone has no visible effect.
    /// </summary>
    public virtual void localize() {
        
    }

}
