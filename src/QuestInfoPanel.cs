/*
 * Shows an active quest's name, task hint and scrollable start text with its target icon. Setup
 * adds a dark backdrop and tutorial arrow, and wires the OK, complete-for-gold and scroll buttons.
 * The existModal flag stays set while the purchase confirmation is open and blocks both OK and a
 * second confirmation. Every way out goes through ClosePanel, which also restarts the
 * QuestController check for passed quests.
 */
using UnityEngine;
using System.Collections;
using Framework;
using static Framework.PlayerQuests;

public class QuestInfoPanel : MonoBehaviour
{
	public Vector3 localPosOfTargetImage = new Vector3(0,0,-1);
	
	public SpriteText questName;
	public UIScrollList questDescription;
	
	public SpriteText hintText;
	
	public UIButton okButton;
	public UIButton toFinishButton;  // Complete quest button
	
	public UIButton upButton;
	public UIButton downButton;
	
	bool tapped = false;
	
	PlayerQuestInfo currentQuest;
	GameObject darkTex;

	/// <summary>
	/// Scroll position of the description, kept between 0 and 1 by the up and down buttons.
	/// </summary>
	float questDescriptionPos;

    bool existModal;
	
	public void Setup( PlayerQuestInfo pQuest )
	{
		darkTex = Utility.CreateDarkTexture( new Vector3( 0.0f, 0.0f, transform.position.z + 1.0f ) );
		
		setupTutorial();
		currentQuest = pQuest;
		setupTexts();

        if (currentQuest.getQuestData().getIconPrefab())
        {
            GameObject targetImageInstance = (GameObject)Instantiate( currentQuest.getQuestData().getIconPrefab() );
            targetImageInstance.transform.parent = transform;
            targetImageInstance.transform.localPosition = localPosOfTargetImage;
            targetImageInstance.transform.localScale = Vector3.one;
            // The target icon is forced to 128 by 128 whatever the prefab's own size.
            targetImageInstance.GetComponent<SpriteBase>().SetSize(128, 128);
        }
		
		okButton.SetValueChangedDelegate( ( IUIObject btn ) =>
		{
            if (!existModal)
            {
                // Closing the panel at the CLICK_ON_QUEST_ICON tutorial stage advances the
                // tutorial to CLICK_ON_CASTLE_2.
                if (TutorialController.TutorialEnabled() && Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.CLICK_ON_QUEST_ICON)
                {
                    Singleton<TutorialController>.GetSingleton(false).SetStage(TutorialStages.CLICK_ON_CASTLE_2);
                }
                ClosePanel();
            }
		});
		
		// Open-portal and open-crypt quests get no complete button; it is hidden instead of wired.
		if( currentQuest.getQuestType() == QuestType.open_portal
		   || currentQuest.getQuestType() == QuestType.open_cript )
		{
			toFinishButton.gameObject.SetActiveRecursively( false );
		}
		else
		{
			toFinishButton.SetValueChangedDelegate( ToFinish );			
		}
		
		if( questDescription )
		{
			upButton.SetValueChangedDelegate( delegate( IUIObject ub ) 
				{ 
					// Each press moves one fifth of the range; from 0, five down presses reach the
					// end, and further presses are clamped to 1.
					questDescriptionPos -= 0.2f;
					if( questDescriptionPos < 0.0f )
					{
						questDescriptionPos = 0.0f;
					}
					questDescription.ScrollListTo( questDescriptionPos );
                    questDescription.RepositionItems();
				}
			);
			
			downButton.SetValueChangedDelegate( delegate( IUIObject db ) 
				{ 
					questDescriptionPos += 0.2f;
					if( questDescriptionPos > 1.0f )
					{
						questDescriptionPos = 1.0f;
					}
					questDescription.ScrollListTo( questDescriptionPos );
                    questDescription.RepositionItems();
				}
			);			
		}
	}

    void setupTutorial()
	{
		if( TutorialController.TutorialEnabled() && Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.CLICK_ON_QUEST_ICON )
		{
			Singleton<TutorialController>.GetSingleton(false).DestroyAllArrows();
			Singleton<TutorialController>.GetSingleton(false).CreateVertArrowAsChildrenOfObject( transform, 
				Singleton<TutorialController>.GetSingleton(false).GetVertArrowPositionOnQuestWindow());
		}
	}
	
	void setupTexts()
    {
        questName.Text = currentQuest.getQuestData().getName();

		hintText.Text = currentQuest.getQuestData().getTaskText();
        questDescription.GetComponentInChildren <UIListItem>().Text = currentQuest.getQuestData().getStartText();
    }
	
	void ToFinish( IUIObject btn )
	{
        // In the tutorial this handler does nothing.
        if( !TutorialController.TutorialEnabled() )
        {
            if (!existModal)
            {
                existModal = true;
				Utility.ShowUniversalDialog( 
					string.Empty,
					Localizator.getText( "do_you_want_to_complete_quest_for_15_gold" ),
					null,
					delegate
                    {
                        // The statistic is keyed by quest id and sent only when the two stored
                        // gold counters sum to more than 15; finishOk does its own gold check.
                        if (PlayerPrefs.GetInt("MC_PLAYER_REAL_GOLD") + PlayerPrefs.GetInt("MC_PLAYER_GOLD") > 15)
                        {
                            Singleton<GS>.GetSingleton().SendStatisticInfo("buy_quest_" + currentQuest.getId().ToString());
                        }
						finishOk();
                        existModal = false;
					},
                    delegate 
                    { 
                        existModal = false;
                    }
				);
            }
        
		}
	}
	
	
	void ClosePanel()
	{
		Utility.DisableActiveDialogWithoutDark();
		// Destroy is deferred to the end of the frame, so the fields below are still usable after
		// this call.
		Destroy( gameObject );

		// Started on QuestController because this panel was just scheduled for destruction.
		Singleton<QuestController>.GetSingleton().StartCoroutine( Singleton<QuestController>.GetSingleton().CheckPassedQuests( 0.0f ) );

		if( darkTex )
		{
			Destroy( darkTex );
			darkTex = null;
		}
	}



	void finishOk()
	{
		// With 15 gold or more, the quest is completed, the gold is taken and the panel is closed;
		// otherwise a not-enough-gold dialog offers the bank.
		if( Game.getMonetaryManager().TotalGold >= 15 )
		{
			PlayerQuestAPI.setQuestCompleted( currentQuest.getId() );
			Game.getMonetaryManager().RemoveGold( 15 );
			ClosePanel();
		}
		else
		{
			Utility.ShowUniversalDialog( 
				string.Empty,
				Localizator.getText( "NotEnoughGoldText" ),
				Utility.CreateObject( "Items/GOLD4" ),
				delegate {
					Singleton<QuestController>.GetSingleton(false).StartCoroutine( GoToBankCor() );
				},
				null
			);
		}
	}
	
	/// <summary>
	/// Closes the panel, waits 0.3 seconds, then opens the bank. It is started on QuestController
	/// because closing destroys this panel, which would end a coroutine running here.
	/// </summary>
	System.Collections.IEnumerator GoToBankCor()
	{
		ClosePanel();
		yield return new WaitForSeconds( 0.3f );
		Singleton<BankController>.GetSingleton(false).ShowBank();
	}
	
	/// <summary>
	/// Editor-only marker: a red sphere where the target icon is placed.
	/// </summary>
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		
		Vector3 pos = transform.TransformPoint( localPosOfTargetImage );
		Gizmos.DrawSphere( pos, 10.0f );
	}
	
}
