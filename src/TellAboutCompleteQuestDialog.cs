/*
 * Shows a localized message that a quest was finished, built from the quest's name, and wires the
 * tell-friends and close buttons, both of which destroy the dialog. Either InitDialog overload
 * must run before a button press, since the tell-friends handler reads the stored quest.
 */
using UnityEngine;
using Framework;

public class TellAboutCompleteQuestDialog : MonoBehaviour
{
	public SpriteText dialogText;
	public UIButton tellFriendsButton;
	public UIButton closeButton;
	
	private Quest mQuest;

	public void InitDialog(string pQuestId)
	{
		Quest q = GS.resourceParser.getQuest(pQuestId);
		mQuest = q;
		if (q!=null)
		{
			// The first text is trimmed and followed by one space; the second is appended without
			// a separator.
			string _msg = Localizator.getText("you_have_finished_quest_text").Trim() + " "
				+ q.getName() + Localizator.getText("do_you_want_tell_to_friends_text");
			dialogText.Text = _msg;
		}
		else
		{
			// A missing quest leaves the text empty.
			dialogText.Text = string.Empty;
		}
		tellFriendsButton.SetValueChangedDelegate(OnTellFriends);
		closeButton.SetValueChangedDelegate(OnClose);
	}

	public void InitDialog(Framework.PlayerQuests.PlayerQuestInfo info)
	{
		Quest q =  info.getQuestData();
		mQuest = q;
		if (q!=null)
		{
			string _msg = Localizator.getText("you_have_finished_quest_text").Trim() + " "
				+ q.getName() + Localizator.getText("do_you_want_tell_to_friends_text");
			dialogText.Text = _msg;
		}
		else
		{
			dialogText.Text = string.Empty;
		}
		tellFriendsButton.SetValueChangedDelegate(OnTellFriends);
		closeButton.SetValueChangedDelegate(OnClose);
	}
	private void OnTellFriends(IUIObject btn)
	{
		string msg = Localizator.getText("i_have_finished_quest_text").Trim() + " "
				+  mQuest.getName() + " " + Localizator.getText("in_mysteryc_castle_link_text");
		Debug.Log("FacebookHandler: PostMessageOrLogin(msg)");
		Destroy(gameObject);
	}

	private void OnClose(IUIObject btn)
	{
		Destroy(gameObject);
	}
}
