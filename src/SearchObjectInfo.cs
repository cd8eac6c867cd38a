/*
 * Holds a search object's id, shadow id and text key, which only the constructor sets. getTextLoc
 * returns that text key passed through Localizator.getText.
 */
using UnityEngine;

public class SearchObjectInfo
{
	private string mObjectId;
	private string mShadowId;
	private string mText;

	#region Constructors

	public SearchObjectInfo(string pObjectId, string pShadowId, string pText)
	{
		mObjectId = pObjectId;
		mShadowId = pShadowId;
		mText = pText;
	}

	#endregion

	public string ObjectId
	{
		get { return mObjectId; }
	}

	public string ShadowId
	{
		get { return mShadowId; }
	}
	
	public string getTextLoc()
	{
		return Localizator.getText(Text);
	}

	string Text
	{
		get { return mText; }
	}
}
