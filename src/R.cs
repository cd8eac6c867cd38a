/*
 * Loads the search-object list once from an XML text asset in Resources and looks entries up by
 * id.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;


#region [Resources]
public static class R
{
	#region [Resources Generator]
	private static bool mResourcesLoaded;
	public static void LoadResources()
	{
		// The flag is set before parsing, so later calls return at once even if the asset was
		// missing.
		if (!mResourcesLoaded)
		{
			mResourcesLoaded = true;
			ReadSearchObjectInfo ();
		}
	}
	#endregion

	
	#region [Search Object Info]
	public static List<SearchObjectInfo> SearchObjectInfoList {
		get {
			return mSearchObjectInfoList;
		}
	}
	/// <summary>
	/// Linear scan that returns the first entry with a matching id, or null. LoadResources must run
	/// first, because the list is null until then.
	/// </summary>
	public static SearchObjectInfo GetSearchObjectInfo(string pId)
	{
		for (int count = 0; count < mSearchObjectInfoList.Count; ++count) {
			if (mSearchObjectInfoList[count].ObjectId == pId) {
				return mSearchObjectInfoList[count];
			}
		}
		
		return null;
	}
	
	private static List<SearchObjectInfo> mSearchObjectInfoList = null;
	private static void ReadSearchObjectInfo()
	{
		mSearchObjectInfoList = new List<SearchObjectInfo>();
		
		// If the asset is missing, the list stays empty.
		TextAsset pTextAsset = Resources.Load("text/ObjectData/search_objects", typeof(TextAsset)) as TextAsset;
		if (pTextAsset)
		{
			XmlDocument pXmlDocument = new XmlDocument();
			// With no resolver, external entities and DTDs are not fetched.
			pXmlDocument.XmlResolver = null;
			pXmlDocument.LoadXml(pTextAsset.text);
			
			foreach (XmlNode pChildNode in pXmlDocument.ChildNodes)
			{
				if (pChildNode.Name == "search_objects")
				{
					foreach (XmlNode pChildNode2 in pChildNode.ChildNodes)
					{
						if (pChildNode2.Name == "object")
						{
							// Each object needs id, shadow_prefab_id and text; a missing attribute
							// makes the indexer return null and throws here.
							string pId = pChildNode2.Attributes["id"].Value;
							string pShadowId = pChildNode2.Attributes["shadow_prefab_id"].Value;
							string pText = pChildNode2.Attributes["text"].Value;
							SearchObjectInfo pData = new SearchObjectInfo(pId, pShadowId, pText);
							mSearchObjectInfoList.Add(pData);
						}
					}
				}
			}
		}
	}
	#endregion
}
#endregion
