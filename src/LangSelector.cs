/*
 * Gives a language code in two ways: from the GameSettings text resource, or from the device's
 * system language mapped to "en" or "ru".
 */
using UnityEngine;
using System.Xml;

public class LangSelector {

	public LangSelector () {}

	/// <summary>
	/// Returns the trimmed text of the first "language" child under a root GameSettings element, or
	/// "en" when there is none.
	/// </summary>
	public string getLang () {
		TextAsset ta = (TextAsset)Resources.Load("GameSettings", typeof(TextAsset));
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(ta.text);
		foreach (XmlNode node in xml.ChildNodes) {
			if(node.Name == "GameSettings"){
				foreach(XmlNode child in node.ChildNodes){
					if(child.Name == "language"){
						string answer = child.InnerText.Trim();
						return answer;
					}
				}
			}
		}
		return "en";
	}

	public string getSystemLang () {
		if(Application.systemLanguage == SystemLanguage.English){
			return "en";
		}
		if(Application.systemLanguage == SystemLanguage.Russian){
			return "ru";
		}
		return "en";
	}
}
