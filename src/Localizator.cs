/*
 * Loads one language's XML text file from Resources into a static key-to-text dictionary and
 * serves lookups from it. Any missing key returns an empty string.
 */
using System.Collections;using System.Xml;using System.Collections.Generic;using UnityEngine;using Framework;
  
public class Localizator  {
    private static Dictionary<string, string> d_texts = new Dictionary<string, string>();
        
    public static void readLangFile( GameLanguage gameLang ) {
        string filePath = string.Empty;
        if( gameLang ==  GameLanguage.English ) {
            filePath = "loc/loc_en";
        } else if( gameLang ==  GameLanguage.Russian ) {
            filePath = "loc/loc_ru";
        }
        
        TextAsset asset = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument();
        // Clearing the resolver means no external resources such as DTDs are fetched while
        // parsing.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(asset.text);
      
        // Only children of a top-level "texts" element are read. Each element name becomes a key
        // and its trimmed inner text becomes the value.
        foreach( XmlNode node in xmlDoc.ChildNodes ) {
            if( node.Name == "texts" ) {
                foreach( XmlNode childNode in node.ChildNodes ) {
                    // A key already present, from this file or an earlier call, is kept, so the
                    // first value loaded wins and later loads do not overwrite it.
                    if( !d_texts.ContainsKey( childNode.Name ) ) {
                        d_texts.Add( childNode.Name, childNode.InnerText.Trim() );
					}
                }
            }
        }
    }

    public static string getText( string key ) {
        if( d_texts.ContainsKey( key ) ) { 
            return d_texts[key];
        }
        return string.Empty;
    }


    /// <summary>
    /// Returns a new dictionary, so a caller adding or removing entries does not change the stored
    /// texts.
    /// </summary>
    public static Dictionary<string,string> getDictionaryCopy() {
        Dictionary<string,string> retVal = new Dictionary<string, string>();
        foreach( KeyValuePair<string,string> entry in d_texts ) {
            retVal.Add( entry.Key, entry.Value );
        }
        
        return retVal;
    }
}
