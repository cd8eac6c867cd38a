/*
 * Holds a friend id, profession and last access; GetString joins the three with '='.
 */
using UnityEngine;

public class FriendMonster
{
	public string FriendId;
	public int Profession;
	public long LastAccess;

	public FriendMonster(){}
	

	public string GetString()
	{
		return FriendId + "=" + Profession.ToString() + "=" + LastAccess.ToString();
	}
}
