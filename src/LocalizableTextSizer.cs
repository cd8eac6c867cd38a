/*
 * Sets a SpriteText's character size from a per-language table each time the object is enabled or
 * started. The size comes from the entry whose gameLanguage matches GameState's current language.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;
using Framework;

[RequireComponent(typeof(SpriteText))]
[AddComponentMenu("FC/Loc/Text Sizer")]
public class LocalizableTextSizer : MonoBehaviour {
	public LocFontAttrib[] fontAttribs;

	// Use this for initialization
    void Start ()
    {
        OnEnable();
	}

    void OnEnable() {
        LocFontAttrib attrib = getAttribForLang( GameState.getGameLanguage() );
        GetComponent<SpriteText>().SetCharacterSize( attrib.size );
    }
    
    /// <summary>
    /// Returns the first matching entry. When no entry matches the language, a new attribute with
    /// size 20 is returned.
    /// </summary>
    LocFontAttrib getAttribForLang( GameLanguage lang ) {
        for( int i=0; i<fontAttribs.Length; i++ ) {
            if( fontAttribs[i].gameLanguage == lang ) {
                return fontAttribs[i];
            }
        }
        
        return new LocFontAttrib {
            size = 20 
        };
    }
}

[System.Serializable]
public class LocFontAttrib {
    public GameLanguage gameLanguage;
    public float size;
}
