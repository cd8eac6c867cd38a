/*
 * Holds a collection id with a list of localization keys for that collection's effects, and looks
 * records up in the list exposed by GS.resourceParser. GetCollectionInfo returns the first record
 * whose id matches, ignoring case and surrounding whitespace, or null. GetFormattedInfoString
 * turns the keys into multi-line text under a localized heading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectionEffectsInfo
{
	public string collectionId;
	private List<string> effectsDescriptions;

	public CollectionEffectsInfo()
	{
		collectionId = string.Empty;
		effectsDescriptions = new List<string>();
	}
	public CollectionEffectsInfo(string cId, List<string> eDesc)
	{
		collectionId = cId;
		effectsDescriptions = eDesc;
	}

	public void AddDescription(string str)
	{
		// The list is created on demand here because the two-argument constructor may have stored
		// null.
		if (effectsDescriptions == null)
		{
			effectsDescriptions = new List<string>();
		}
		effectsDescriptions.Add(str);
	}

	public string CollectionId { get { return collectionId; } }
	public List<string> Descriptions { get { return effectsDescriptions; } }

	public string GetFormattedInfoString()
	{
		string str = Localizator.getText("head_collection");
		
		if (effectsDescriptions == null)
		{
			effectsDescriptions = new List<string>();
		}
		foreach (string desc in effectsDescriptions)
		{
			// Each key becomes its own line, indented by two spaces. With no keys, only the
			// heading is returned.
			str = str + Environment.NewLine + "  " + Localizator.getText(desc);
		}
		return str;
	}
	
	public static CollectionEffectsInfo GetCollectionInfo(string cId)
	{
		if (GS.resourceParser == null)
		{
			return null;
		}

		if (GS.resourceParser.CollectionEffectsDescriptions == null)
		{
			return null;
		}

		foreach (CollectionEffectsInfo info in GS.resourceParser.CollectionEffectsDescriptions)
		{
			// Both sides are upper-cased and trimmed before comparing, so " abc" matches "ABC".
			if (info.CollectionId.ToUpper().Trim() == cId.ToUpper().Trim())
			{
				return info;
			}
		}
		return null;
	}
}
