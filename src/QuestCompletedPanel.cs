/*
 * Shows a finished quest's end text, silver and experience rewards and target icon, and pays out
 * when its button is pressed. Setup builds a dark backdrop one unit further along z, places the
 * tutorial arrow, marks the quest rewarded and wires the buttons. GetReward processes the rewards
 * once, reports statistics and advances the tutorial. It then closes the panel and has
 * QuestController check for further passed quests.
 */
using UnityEngine;
using Framework;
using static Framework.PlayerQuests;

[AddComponentMenu ("MysteryManor/Quest completed panel")]
public class QuestCompletedPanel : MonoBehaviour
{
	public SpriteText resultText;
	public SpriteText resultMoney;
	public SpriteText resultExp;
	
	public UIButton getRewardButton;

	/// <summary>
	/// Set on the first accepted GetReward so that repeated presses cannot process the rewards
	/// twice.
	/// </summary>
	bool tapped = false;

	PlayerQuestInfo currentQuest;
	GameObject darkTex;

	[HideInInspector]
    public GameObject questIconView;
    public Vector3 questTargetIconPosition = new Vector3(0, 0, -0.2f);

	public SpriteText questName;
	public SpriteText targetName;
	
	public UIButton tellFriendsButton;

	public void Setup( PlayerQuestInfo pQuest )
	{
		darkTex = Utility.CreateDarkTexture( new Vector3( 0.0f, 0.0f, transform.position.z + 1.0f ) );
		
		setupTutorialMode();
        currentQuest = pQuest;
        setupTexts();

        // The quest is flagged rewarded as soon as the panel is set up, before the reward button
        // is pressed.
        PlayerQuestAPI.setQuestRewarded(currentQuest.getId());

		// Only animate_object and generic quests get a target icon, and only when their data
		// provides a prefab.
		if( currentQuest.getQuestType() == QuestType.animate_object )
		{
			GameObject targetSprite = currentQuest.getQuestData().getIconPrefab();
			if(targetSprite)
			{
				questIconView = Instantiate( targetSprite ) as GameObject;
				questIconView.transform.parent = transform;
				questIconView.transform.localScale = Vector3.one;
				questIconView.transform.localPosition = questTargetIconPosition;	
			}
		}
		
		if( currentQuest.getQuestType() == QuestType.generic )
		{
			GameObject targetPrefab = currentQuest.getQuestData().getIconPrefab();
			if(targetPrefab)
			{
				questIconView = Instantiate( targetPrefab ) as GameObject;
				questIconView.transform.parent = transform;
				questIconView.transform.localScale = Vector3.one;
				questIconView.transform.localPosition = questTargetIconPosition;
			}
		}
		
		getRewardButton.SetValueChangedDelegate( GetReward );
		
		
		// During the tutorial the tell-friends button is hidden instead of wired.
		if( TutorialController.TutorialEnabled() )
		{
			tellFriendsButton.gameObject.SetActiveRecursively( false );
		}
		else
		{
			tellFriendsButton.SetValueChangedDelegate( onTellFriends );
		}
	}
	
	void  onTellFriends( IUIObject btn )
	{
		string s = Localizator.getText( "i_have_finished_quest_text" ).Trim() + " " + currentQuest.getQuestData().getName() + " " + Localizator.getText( "in_mysteryc_castle_link_text" );
		// Passes null as the button; GetReward does not use it.
		GetReward( null );
	}

    void setupTutorialMode()
    {
		// The arrow appears only at the SHOW_QUEST_COMPLETED_ICONS stage; GetReward later moves
		// the tutorial past that stage.
		if( TutorialController.TutorialEnabled() && Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.SHOW_QUEST_COMPLETED_ICONS )
		{
			Singleton<TutorialController>.GetSingleton(false).DestroyAllArrows();
			Singleton<TutorialController>.GetSingleton(false).CreateVertArrowAsChildrenOfObject( transform, 
				Singleton<TutorialController>.GetSingleton(false).GetVertArrowPositionOnQuestCompletedWindow());
		}
	}
	
	void setupTexts()
    {
        resultText.Text = currentQuest.getQuestData().getEndText();
        resultMoney.Text = currentQuest.getQuestData().getSilverRewardCount().ToString();
        resultExp.Text = currentQuest.getQuestData().getExpRewardCount().ToString();

        questName.Text = currentQuest.getQuestData().getName();
        targetName.Text = Localizator.getText( currentQuest.getQuestData().getIconName() );
    }
	
	void GetReward( IUIObject obj )
	{
		// Ignored while another modal dialog is open or after a first accepted press.
		if( !tapped && Utility.ExistModalDialog == false )
		{
			tapped = true;

            currentQuest.getQuestData().processRewards();

            // Only ids starting with G are considered. If the third character is 1 or the fourth
            // is a hyphen, the id is logged as an error; otherwise it is sent as a quest
            // statistic. For example, G-1x has 1 at index 2, so it is only logged.
            string s =  currentQuest.getQuestData().getId();
            s = s.Substring(0, 1);
            if (s == "G")
            {
                s = currentQuest.getQuestData().getId();
                if (s.Substring(2, 1) == "1" || s.Substring(3, 1) == "-")
                {
                    Debug.LogError("Mob quest" + s);
                }
                else
                {
                    Singleton<GS>.GetSingleton().SendStatisticQuest(currentQuest.getQuestData().getId());
                }
            }

			if( !TutorialController.TutorialEnabled() )
			{
				
			}
			else
			{
				if( Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.SHOW_QUEST_COMPLETED_ICONS )
				{
					Singleton<TutorialController>.GetSingleton(false).SetStage( TutorialStages.SHOW_TUTORIAL13_WINDOW );
				}
			}

			ClosePanel();
			// This coroutine runs on the quest controller, which outlives this panel.
			QuestController questController = Singleton<QuestController>.GetSingleton();
			questController.StartCoroutine( questController.CheckPassedQuests( 0.0f ) );
		}
        // Saving runs on every call, including presses that were ignored.
        LocalSaver.save();
	}


	void ClosePanel()
	{
		if( darkTex )
		{
			Destroy( darkTex );
			darkTex = null;
		}
		
		Utility.DisableActiveDialogWithoutDark();
		
		Destroy( gameObject );
	}
}
