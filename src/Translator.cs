/*
 * A debug tool whose button sends each value of a copy of the Localizator dictionary to a
 * translation script, one at a time. It stores the trimmed replies under the same keys, then
 * writes them out as an XML file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

[AddComponentMenu("ZENLANIX/Test/Translator")]
public class Translator : Singleton<Translator> {
	Rect rect = new Rect(10,10,150,50);
	Dictionary<string,string> result = new Dictionary<string, string>();
	
	IEnumerator translate(){
		WWWForm form = new WWWForm();
		form.AddField("text","Hello world! Test String!");
		WWW www = new WWW("http://game-server.example/mc/translator.php", form);
		yield return www;
		print(www.text);
	}
	
	void OnGUI(){
		if ( GUI.Button (rect , "Translate") ){
			StartCoroutine( translateDict(  Localizator.getDictionaryCopy() ) );
		}
	}
	
	IEnumerator translateDict(Dictionary< string ,string > dict){
		result.Clear();
		foreach( KeyValuePair<string,string> de in dict ){
			WWWForm form = new WWWForm();
			form.AddField("text",de.Value);
			WWW www = new WWW("http://game-server.example/mc/translator.php", form);
			// Requests run one after another, each waiting for the previous reply.
			yield return www;
			result.Add( de.Key, www.text.Trim() );
			print("translated: " + www.text);
		}
		print("translation completed.");
		writeDictionaryXml(result);
	}
	
	void writeDictionaryXml(Dictionary<string,string> dict ){
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;

		// The file name is relative, so the file lands in the process's working directory. Each
		// key becomes an element name, so keys must be valid XML names.
		XmlWriter textWriter = XmlWriter.Create("loc_ru.xml", settings );
		textWriter.WriteStartElement("texts");
		foreach(KeyValuePair<string,string> kvpair in dict){
			textWriter.WriteElementString(kvpair.Key,kvpair.Value );
		}
		textWriter.WriteEndElement();
		textWriter.Close();
	}
}
