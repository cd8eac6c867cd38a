/*
 * Keeps a strip of up to three quest icons in step with the player's active quests. Quest lists
 * come from PlayerQuestAPI or from the QuestListChangedHandler callback. TimeMachineQuest filters
 * them by the loaded scene, and a start index picks which three entries fill the icon slots. The
 * load, add, remove and scroll methods share m_QuestList, mStartListIndex and m_VisibleIconsArray,
 * and they animate icons in from START_ICON_POS or END_ICON_POS. Coroutines started in Start wait
 * for user initialization, check once for completed quests to show reward panels, and ask for new
 * quests every ten seconds in the main rooms.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static Framework.PlayerQuests;

public class QuestController : Singleton<QuestController> 
{
	#region Multiton code.
	/// <summary>
	/// Shared by all instances: the first controller whose Start runs sets it, and any later one
	/// destroys its own GameObject.
	/// </summary>
	static bool m_Started = false;
	#endregion
	
	/// <summary>
	/// Number of icon slots and the width of every index window below, so iconsPositions needs at
	/// least this many entries.
	/// </summary>
	const int NUMBER_ICONS = 3;
	
	public UIButton		nextButton;
	public UIButton		prevButton;
	public GameObject	questIcon;
	
	/// <summary>
	/// Spawn point for icons created with pMoveFromEnd false, and the target LoadPrev sends the
	/// last icon toward.
	/// </summary>
	Vector3 START_ICON_POS = new Vector3(-1680, -800, -20);
	/// <summary>
	/// Spawn point for icons entering through LoadPrev, and the exit target for icons that are
	/// removed or scrolled away.
	/// </summary>
	Vector3 END_ICON_POS = new Vector3(-1680, 660, -20);
	/// <summary>
	/// One position per slot, indexed like m_VisibleIconsArray; OnDrawGizmos draws them as spheres.
	/// </summary>
	public Vector3[] iconsPositions;
	
	public PackedSprite	redArrowDown;
	public PackedSprite	redArrowUp;
	
	/// <summary>
	/// m_QuestList holds the scene-filtered quests the slots show, while m_TimeQuestList holds the
	/// unfiltered source list.
	/// </summary>
	List<PlayerQuestInfo>  m_QuestList = new List<PlayerQuestInfo>();
	List<PlayerQuestInfo>  m_TimeQuestList = new List<PlayerQuestInfo>();
	/// <summary>
	/// Slot i holds the icon for m_QuestList[mStartListIndex + i], or null when that slot is empty.
	/// </summary>
	GameObject[] m_VisibleIconsArray = new GameObject[NUMBER_ICONS];
	
	GameObject m_IconPrefab;
	
	/// <summary>
	/// Index of the first visible quest; VerifyCurrentIndex sets it to -1 when the filtered list is
	/// empty.
	/// </summary>
	int mStartListIndex = 0;
	/// <summary>
	/// An index into m_QuestList set by setQuestActive, not a quest id.
	/// </summary>
	int currentQuestID = 0;
	private bool mGuiVisible = true;

	
	/// <summary>
	/// Records activeQuest's list index only when it lies in the visible window; otherwise
	/// currentQuestID keeps its old value.
	/// </summary>
	public void setQuestActive(PlayerQuestInfo activeQuest)
	{
		for (int i = mStartListIndex; i < Math.Min(mStartListIndex + NUMBER_ICONS, m_QuestList.Count); i++)
              {
            		        if(m_QuestList[i]==activeQuest) {
            		            currentQuestID = i;
            		        }
              }
	}
	
	public bool GuiVisible
	{
		get
		{
			return this.mGuiVisible;
		}
	}
	
	/// <summary>
	/// Clamps the start index into the list. For example, with 5 quests a start of 7 becomes 4,
	/// which leaves a window showing one quest. An empty list gives -1, which the callers treat as
	/// nothing to show.
	/// </summary>
	void VerifyCurrentIndex()
	{
		if (m_QuestList.Count == 0)
		{
			this.mStartListIndex = -1;
		}
		else if (this.mStartListIndex < 0)
		{
			this.mStartListIndex = 0;
		}
		else if (this.mStartListIndex >= m_QuestList.Count)
		{
			this.mStartListIndex = m_QuestList.Count - 1;
		}
	}
	
	/// <summary>
	/// An out-of-range slot is logged and ignored. The slot is cleared at once while its icon
	/// animates toward END_ICON_POS, so a caller can refill it straight away.
	/// </summary>
	void DestroyIcon(int pPositionIndex)
	{
	    if (pPositionIndex >= m_VisibleIconsArray.Length) {
	        Debug.Log(pPositionIndex);
	        Debug.Log(this.mStartListIndex);
	        Debug.LogError("INDEX ERROR!");
	        return;
	    }
		Debug.Log(pPositionIndex);
		if (m_VisibleIconsArray[pPositionIndex])
		{
			m_VisibleIconsArray[pPositionIndex].GetComponent<QuestIcon>().StartOut(iconsPositions[pPositionIndex], this.END_ICON_POS, 1.0f, true);
		}
		m_VisibleIconsArray[pPositionIndex] = null;
	}

	/// <summary>
	/// Removes only the mark object that the icon returns from getExclRedInst, not the icon itself.
	/// The slot must be occupied; UpdateCurrentIndex checks this first.
	/// </summary>
	void DestroyMarkInIcon(int pPositionIndex)
      {
		  GameObject exlMarkInst= m_VisibleIconsArray[pPositionIndex].GetComponent<QuestIcon>().getExclRedInst();
		  Destroy(exlMarkInst);
      }

	/// <summary>
	/// First sends every occupied icon out, then clears all slots in a second pass.
	/// </summary>
	void DestroyIcons()
	{
		for (int i = 0; i < m_VisibleIconsArray.Length; ++i)
		{
			if (m_VisibleIconsArray[i])
			{
				m_VisibleIconsArray[i].GetComponent<QuestIcon>().StartOut(iconsPositions[i], this.END_ICON_POS, 1.0f, true);
			}
		}
		for (int i = 0; i < m_VisibleIconsArray.Length; ++i)
		{
			m_VisibleIconsArray[i] = null;
		}		
	}
	
	/// <summary>
	/// pMoveFromEnd picks the spawn point: false starts at START_ICON_POS, true at END_ICON_POS.
	/// The slot is overwritten without moving any earlier occupant, so callers clear or shift it
	/// first.
	/// </summary>
	void CreateIconInPosition(int pPositionIndex, PlayerQuestInfo pQuest, bool pMoveFromEnd)
	{
		if (!pMoveFromEnd)
		{
			GameObject icon = (GameObject)Instantiate(this.m_IconPrefab, this.START_ICON_POS, Quaternion.identity);
			icon.GetComponent<QuestIcon>().Init(pQuest);
			icon.GetComponent<QuestIcon>().StartIn(this.START_ICON_POS, this.iconsPositions[pPositionIndex], 1.0f, false);
			m_VisibleIconsArray[pPositionIndex] = icon;
		}
		else
		{
			GameObject icon = (GameObject)Instantiate(this.m_IconPrefab, this.END_ICON_POS, Quaternion.identity);
			icon.GetComponent<QuestIcon>().Init(pQuest);
			icon.GetComponent<QuestIcon>().StartIn(this.END_ICON_POS, this.iconsPositions[pPositionIndex], 1.0f, false);
			m_VisibleIconsArray[pPositionIndex] = icon;
		}
	}
	
	/// <summary>
	/// Rebuilds m_QuestList from m_TimeQuestList. MainRoom and MainRoomHD keep quests whose
	/// game-time mod is not "old", the two _OldGame rooms keep only "old" ones, and any other scene
	/// gives an empty list. For example, with 4 active quests of which one is "old", MainRoom shows
	/// 3 and MainRoom_OldGame shows 1.
	/// </summary>
	void TimeMachineQuest()
	{
	   List<PlayerQuestInfo>  tmpQuestList = new List<PlayerQuestInfo> ();
		int i = 0;
		if (Application.loadedLevelName == "MainRoomHD" || Application.loadedLevelName == "MainRoom")
		{
			for (i = 0; i < m_TimeQuestList.Count; i++)
			{
				if (GS.resourceParser.getQuest(m_TimeQuestList[i].getId()).getGameTimeMod() != "old")
				{
			    	tmpQuestList.Add(m_TimeQuestList[i]);
			    }
			}
		}
		if (Application.loadedLevelName == "MainRoomHD_OldGame" || Application.loadedLevelName == "MainRoom_OldGame")
		{
			for (i = 0; i < m_TimeQuestList.Count; i++)
			{
				if (GS.resourceParser.getQuest(m_TimeQuestList[i].getId()).getGameTimeMod() == "old")
				{	
			    	tmpQuestList.Add(m_TimeQuestList[i]);
			    }
			}
		}
		m_QuestList = tmpQuestList;
	}
	
	/// <summary>
	/// Treats the last entry of m_TimeQuestList as the new quest, so that list must not be empty.
	/// For example, with start 0 and 3 filtered quests, 3 &lt;= 3 passes and slot 2 is created;
	/// with 4 quests nothing is added until the player scrolls.
	/// </summary>
	public void AddedCurrentIndex()
	{
		
		if (this.GuiVisible)
		{
			this.VerifyCurrentIndex();
			// Adds only when the newest quest passed the time machine's filter and falls inside the
			// window. The loop starts at the last index, so it creates just that one icon.
			if (m_QuestList.Contains(m_TimeQuestList[m_TimeQuestList.Count - 1]) && m_QuestList.Count <= NUMBER_ICONS + mStartListIndex)
			{
				for (int i = m_QuestList.Count - 1; i < Math.Min(mStartListIndex + NUMBER_ICONS, m_QuestList.Count); i++)
				{
					 CreateIconInPosition(i - mStartListIndex, m_QuestList[i], false);
				}
			}
		}
	}
	
	/// <summary>
	/// Takes the icon of currentQuestID out of its slot, slides the later icons one slot left, then
	/// fills the last slot. m_QuestList is already updated by then, so the index mStartListIndex +
	/// 2 points at the quest that has just entered the window. For example, with start 0, current 1
	/// and 3 quests left, slot 1 goes, slot 2 moves to 1, and slot 2 gets m_QuestList[2].
	/// </summary>
	public void RemoveCurrentIndex()
	{
		if (this.GuiVisible)
		{

			if (mStartListIndex >= 0 && this.currentQuestID >= this.mStartListIndex && this.currentQuestID - this.mStartListIndex < NUMBER_ICONS)
			{
				this.DestroyIcon(this.currentQuestID - this.mStartListIndex);
				// The shift stops at slot NUMBER_ICONS - 2 or at the list count, whichever is
				// smaller; an empty slot met on the way is logged.
				for (int i = this.currentQuestID - this.mStartListIndex; i < Math.Min(NUMBER_ICONS - 1,m_QuestList.Count); i++)
				{
					if (m_VisibleIconsArray[i + 1] != null)
					{
						m_VisibleIconsArray[i + 1].GetComponent<QuestIcon>().StartMove(iconsPositions[i + 1], iconsPositions[i], 0.3f, null);
						m_VisibleIconsArray[i] = m_VisibleIconsArray[i + 1];
						m_VisibleIconsArray[i + 1] = null;
					}
					else
					{
						Debug.LogError("ERROR");
					}
				}
				
				if (this.mStartListIndex + NUMBER_ICONS - 1 < m_QuestList.Count )
				{
					this.CreateIconInPosition(NUMBER_ICONS - 1, m_QuestList[this.mStartListIndex + NUMBER_ICONS - 1], false);
				}
				
				 this.VerifyCurrentIndex();
			}
			else
			{
				 this.VerifyCurrentIndex();
				 Debug.Log("currentQuestID =" + this.currentQuestID);
				 Debug.Log("mStartListIndex =" + this.mStartListIndex);
				 Debug.Log("m_VisibleIconsArray.Length =" + this.m_VisibleIconsArray.Length);				
			}
		}		
	}
	
	/// <summary>
	/// Clamps the index only while the GUI is shown, then strips the mark from the icon of
	/// currentQuestID.
	/// </summary>
	public void UpdateCurrentIndex()
	{
		if (this.GuiVisible)
		{
			this.VerifyCurrentIndex();
		}		
		// Runs even when the GUI is hidden. A start index of -1 or an empty slot skips the mark
		// removal.
		int markIndex = this.currentQuestID - this.mStartListIndex;
		if (this.mStartListIndex >= 0 && markIndex >= 0 && markIndex < NUMBER_ICONS && m_VisibleIconsArray[markIndex])
		{
			this.DestroyMarkInIcon(markIndex);
		}
	}
	
	/// <summary>
	/// Rebuilds every slot from scratch: old icons leave, the index is clamped, and up to three new
	/// icons come in from START_ICON_POS.
	/// </summary>
	public void LoadCurrentIndex()
	{
		if (this.GuiVisible)
		{
			this.DestroyIcons();
			this.VerifyCurrentIndex();
			if (this.mStartListIndex >= 0)
			{
				for (int i = mStartListIndex; i < Math.Min(mStartListIndex + NUMBER_ICONS, m_QuestList.Count); i++)
				{
					this.CreateIconInPosition(i - mStartListIndex, m_QuestList[i], false);
				}
			}
		}
	}
	
	/// <summary>
	/// Scrolls forward only when a quest exists past the window. For example, with 5 quests and
	/// start 1, 1 + 3 &lt; 5 passes: the start becomes 2, slot 0 leaves, slots 1 and 2 shift left,
	/// and slot 2 gets quest 4.
	/// </summary>
	public void LoadNext()
	{
		if (this.GuiVisible && this.mStartListIndex >= 0 && this.mStartListIndex + NUMBER_ICONS < m_QuestList.Count)
		{
			++this.mStartListIndex;
			if (m_VisibleIconsArray[0])
			{
	            m_VisibleIconsArray[0].GetComponent<QuestIcon>().StartOut(iconsPositions[0], this.END_ICON_POS, 1.0f, true);
				m_VisibleIconsArray[0] = null;
			}
			for (int i = 1; i < NUMBER_ICONS; ++i)
			{
				if (m_VisibleIconsArray[i])
				{
	                m_VisibleIconsArray[i].GetComponent<QuestIcon>().StartMove(iconsPositions[i], iconsPositions[i - 1], 0.3f, null);
	            }
				// The copy also runs for null slots so that each slot stays aligned; the last slot
				// is then overwritten by CreateIconInPosition.
				m_VisibleIconsArray[i - 1] = m_VisibleIconsArray[i];
			}
			this.CreateIconInPosition(NUMBER_ICONS - 1, m_QuestList[this.mStartListIndex + NUMBER_ICONS - 1], false);
		}	
	}
	
	/// <summary>
	/// Mirror of LoadNext: the last icon heads to START_ICON_POS, the others shift right, and slot
	/// 0 gets the quest at the new start, entering from END_ICON_POS.
	/// </summary>
	public void LoadPrev()
	{
		if (this.GuiVisible && this.mStartListIndex - 1 >= 0)
		{
			--this.mStartListIndex;
			if (m_VisibleIconsArray[NUMBER_ICONS - 1])
			{
	            m_VisibleIconsArray[NUMBER_ICONS - 1].GetComponent<QuestIcon>().StartIn(iconsPositions[NUMBER_ICONS - 1], this.START_ICON_POS, 1.0f, true);
			}
			for (int i = NUMBER_ICONS - 2; i >= 0; --i)
			{
				if (m_VisibleIconsArray[i])
				{
	                m_VisibleIconsArray[i].GetComponent<QuestIcon>().StartMove(iconsPositions[i], iconsPositions[i+1], 0.3f, null);
					// Only occupied slots are copied right.
					m_VisibleIconsArray[i + 1] = m_VisibleIconsArray[i];
	            }
			}
			this.CreateIconInPosition(0, m_QuestList[this.mStartListIndex], true);
		}		
	}
	
	/// <summary>
	/// Fetches the active quests twice, once per list, filters them for the scene, then rebuilds
	/// the icons and the arrows.
	/// </summary>
	public void InitIcons()
	{		
		m_QuestList = PlayerQuestAPI.getActiveQuests();
		m_TimeQuestList = PlayerQuestAPI.getActiveQuests();
		this.TimeMachineQuest();
		this.LoadCurrentIndex();
		RedArrowShowAndHide();
	}
	
	/// <summary>
	/// Refreshes both lists without rebuilding icons; it only clamps the index and removes the mark
	/// from the current icon.
	/// </summary>
	public void ForceUpdateIcons()
	{		
		this.m_QuestList = PlayerQuestAPI.getActiveQuests();
		this.m_TimeQuestList = PlayerQuestAPI.getActiveQuests();
		this.TimeMachineQuest();
		this.UpdateCurrentIndex();
		RedArrowShowAndHide();
	}
	
	/// <summary>
	/// The given start index is clamped by VerifyCurrentIndex inside LoadCurrentIndex.
	/// </summary>
	public void ForceUpdateIconsAndSetIndex(int pStartIndex)
	{		
		this.m_QuestList = PlayerQuestAPI.getActiveQuests();
		this.m_TimeQuestList = PlayerQuestAPI.getActiveQuests();
		this.TimeMachineQuest();
		this.mStartListIndex = pStartIndex;
		this.LoadCurrentIndex();
		RedArrowShowAndHide();
	}

	public void InitIconsAtStart()
	{
		if (this.GuiVisible)
		{
			StartCoroutine(cor_InitIconsAtStart());
		}
	}
	
	#region Init.
	/// <summary>
	/// Only the first instance goes past the gate. It then registers the list and collection
	/// callbacks, wires the scroll buttons, starts the coroutines and persists across scenes.
	/// </summary>
	void Start()
	{
        #region Multiton code.
		if (!m_Started)
		{
			m_Started = true;
		}
		else
		{
			Destroy(this.gameObject);
			return;
		}
        #endregion

		this.GetComponent<QuestListChangedHandler>().RegisterAction(this.OnQuestListChanged);
		this.GetComponent<CollectionChargedHandler>().RegisterAction(this.OnCollectionCharged);

		// The prefab is set before any icon is created; the icon setup coroutine started next
		// waits for user initialization.
		this.m_IconPrefab = this.questIcon;
		
		this.InitIconsAtStart();
		
		nextButton.SetValueChangedDelegate(delegate(IUIObject btn) 
    		{
     			LoadNext();
   		 	}
		);

		prevButton.SetValueChangedDelegate(delegate(IUIObject btn) 
    		{
    		 	LoadPrev();
   		 	}
		);

		// Checks for completed quests once, after 3 seconds.
		StartCoroutine(CheckPassedQuests(3f));
        DontDestroyOnLoad(this.gameObject);
		
        // Generate new Quests.
        StartCoroutine(cor_GenerateQuests());
		
		RedArrowShowAndHide();
	}
	#endregion
	
	#region Red arrow activity	
	/// <summary>
	/// Both arrows are shown only when the filtered list holds a completed quest and the scene is
	/// one of the four main rooms; otherwise both are hidden.
	/// </summary>
	private void RedArrowShowAndHide()
	{
		int flagShow = 0;
		foreach (PlayerQuestInfo quest in m_QuestList)
		{
			if (quest.getState() == PlayerQuestState.Completed)
			{
				flagShow = 1;
			}
		}
		if (flagShow == 0 || !Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame"))
		{
			redArrowUp.gameObject.SetActiveRecursively(false);
			redArrowDown.gameObject.SetActiveRecursively(false);
		} else
		{
		   redArrowUp.gameObject.SetActiveRecursively(true);
		   redArrowDown.gameObject.SetActiveRecursively(true);
		   if (!TutorialController.TutorialEnabled())
		   {
			   redArrowUp.gameObject.SetActiveRecursively(true);
			   redArrowDown.gameObject.SetActiveRecursively(true);
		   }
		}

	}
	#endregion

	#region Notification controller.
	/// <summary>
	/// Runs a single pass after the delay and checks the dialog flags again before opening each
	/// reward panel.
	/// </summary>
	public IEnumerator CheckPassedQuests(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		int i = 0;
		while (i < m_QuestList.Count)
		{
			if (m_QuestList[i].getState() == PlayerQuestState.Completed && !Utility.ExistActiveDialog && !Utility.ExistModalDialog)
			{
				Utility.SetActiveDialogWithoutDark();
	            // ShowingQuestCompletedPanel.

	            GameObject infoPanelInst = (GameObject)Instantiate(
								m_QuestList[i].getQuestData().getRewardPanelPrefab(),
								new Vector3(0f, 0f, -100f),
								Quaternion.identity
								  );

	            infoPanelInst.GetComponent<QuestCompletedPanel>().Setup(m_QuestList[i]);
	        
			    infoPanelInst.GetComponent<UIPanel>().StartTransition("Bring In Forward");
			}
			++i;
		}
	}
	#endregion
	
	#region Work whit quests
	/// <summary>
	/// The controller persists across scenes, so this Unity callback shows the GUI in the main
	/// rooms and hides it elsewhere.
	/// </summary>
	void OnLevelWasLoaded(int lvl)
	{
		if(Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame"))
		{
  			ShowGui();
		}
		else
		{
   			HideGui();
		}
	}
	#endregion
	/// <summary>
	/// Editor-only aid that marks every slot position with a red sphere.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		for(int i = 0; i < iconsPositions.Length; ++i)
		{
			Gizmos.DrawSphere(iconsPositions[i], 5f);
		}
	}
	#region Generate new quest 
	
	/// <summary>
	/// No quests are asked for while the tutorial is enabled.
	/// </summary>
	public void GenerateNewQuest()
	{
		if (!TutorialController.TutorialEnabled())
		{
			StartCoroutine(cor_GenerateNewQuest());
		}
	}
	
	/// <summary>
	/// pViewIndex is a slot index, not a list index; an empty slot is ignored.
	/// </summary>
	public void SetQuestCompletedButNotTakenForView(int pViewIndex)
	{
		if (m_VisibleIconsArray[pViewIndex])
		{
			PlayerQuestAPI.setQuestCompleteButNotRewarded(m_VisibleIconsArray[pViewIndex].GetComponent<QuestIcon>().GetQuest().getId());
		}
	}
	
	
	/// <summary>
	/// Marks the quest complete first, then rewarded.
	/// </summary>
	public void SetQuestCompletedAndTakenForView(int pViewIndex)
	{
		if (m_VisibleIconsArray[pViewIndex])
		{
			PlayerQuestAPI.setQuestCompleteButNotRewarded(m_VisibleIconsArray[pViewIndex].GetComponent<QuestIcon>().GetQuest().getId());
			PlayerQuestAPI.setQuestRewarded(m_VisibleIconsArray[pViewIndex].GetComponent<QuestIcon>().GetQuest().getId());
		}
	}
	
	IEnumerator cor_GenerateNewQuest()
	{
		if (GS.Player != null && GS.userInitialized)
		{
			yield return new WaitForSeconds(0.2f);
			PlayerQuestAPI.generateNewQuests();
		}
	}
	
	/// <summary>
	/// Loops for the object's whole life, asking for quests every 10 seconds, and only while a main
	/// room is loaded.
	/// </summary>
	IEnumerator cor_GenerateQuests()
	{
		while (true)
		{
			yield return new WaitForSeconds(10.0f);
			if (Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame"))
        		{
				GenerateNewQuest();
            }
		}
	}
	
	/// <summary>
	/// After half a second, loads the dialog prefab from Resources and sets it up with the quest.
	/// </summary>
	IEnumerator cor_TellAboutCompletedQuest(PlayerQuestInfo quest)
	{
		yield return new WaitForSeconds(0.5f);
		GameObject prefab = Resources.Load("Dialogs/TellAboutCompleteQuestDialog", typeof(GameObject)) as GameObject;
        GameObject inst = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(0, 0f, -150), Quaternion.identity);
        inst.GetComponent<TellAboutCompleteQuestDialog>().InitDialog(quest);
	}
	#endregion

	#region Quest init start cor.
	/// <summary>
	/// Polls every 0.1 s until the user is initialized, then builds the icons.
	/// </summary>
	IEnumerator cor_InitIconsAtStart()
	{
		while (!GS.userInitialized)
		{
			yield return new WaitForSeconds(0.1f);
		}
		this.InitIcons();
	}
	#endregion

	/// <summary>
	/// Both fields get the same list, then TimeMachineQuest replaces m_QuestList with a filtered
	/// copy, so m_TimeQuestList keeps the passed list. MarkedTaken relies on currentQuestID having
	/// been set through setQuestActive.
	/// </summary>
	void OnQuestListChanged(List<PlayerQuestInfo> pQuestList, QuestListChangedAction pQuestAction)
	{
		this.m_QuestList = pQuestList;
		this.m_TimeQuestList = pQuestList;
		this.TimeMachineQuest();
		RedArrowShowAndHide();
		switch (pQuestAction)
		{
		case QuestListChangedAction.MarkAsCompletedButNotTaken:
			this.UpdateViews();
			break;
		case QuestListChangedAction.MarkedTaken:
			this.RemoveCurrentIndex();
			break;
		case QuestListChangedAction.Removed:
			this.LoadCurrentIndex();
			break;
		case QuestListChangedAction.Added:
			this.AddedCurrentIndex();
			break;
		}
	}

	/// <summary>
	/// Resets the window to the first quest and rebuilds it, so the earlier scroll position is
	/// lost.
	/// </summary>
	void ShowGui()
	{
		if (this.nextButton)
		{
			this.nextButton.gameObject.SetActiveRecursively(true);
		}
		if (this.prevButton)
		{
			this.prevButton.gameObject.SetActiveRecursively(true);
		}
		
		for (int i = 0; i < this.m_VisibleIconsArray.Length; ++i)
		{
			if (this.m_VisibleIconsArray[i])
			{
				this.m_VisibleIconsArray[i].SetActiveRecursively(true);
			}
		}
		this.mGuiVisible = true;
		this.TimeMachineQuest();
		mStartListIndex = 0;
		this.LoadCurrentIndex();
		RedArrowShowAndHide();
	}
	
	/// <summary>
	/// Hides the icons without destroying them; with GuiVisible false, the load, scroll and update
	/// methods skip their icon work.
	/// </summary>
	void HideGui()
	{
		if (this.nextButton)
		{
			this.nextButton.gameObject.SetActiveRecursively(false);
		}
		if (this.prevButton)
		{
			this.prevButton.gameObject.SetActiveRecursively(false);
		}
		for (int i = 0; i < this.m_VisibleIconsArray.Length; ++i)
		{
			if (this.m_VisibleIconsArray[i])
			{
				this.m_VisibleIconsArray[i].SetActiveRecursively(false);
			}
		}
		this.mGuiVisible = false;
	}
	
	/// <summary>
	/// Refreshes each visible icon's look and the arrows, without moving any icon.
	/// </summary>
	void UpdateViews()
	{
		if (this.GuiVisible)
		{
			for (int i = 0; i < this.m_VisibleIconsArray.Length; ++i)
			{
				if (this.m_VisibleIconsArray[i])
				{
					this.m_VisibleIconsArray[i].GetComponent<QuestIcon>().UpdateIconView();
				}
			}
		}
		RedArrowShowAndHide();
	}
	
	/// <summary>
	/// Any charged collection asks PlayerQuestAPI to complete the collection quests.
	/// </summary>
	void OnCollectionCharged(Collection pCollection)
	{
		PlayerQuestAPI.setCollectionsQuestsToComplete();
	}
}
