/*
 * Store panel that lists tool items six per page across six StoreSearchToolView slots, with
 * wrap-around paging and an animated close. SetupPanel loads the current page and binds the
 * buttons. Every page load resets all slots, clamps the page index and fills slots from
 * GS.resourceParser.ToolsItems. Closing is skipped while a modal dialog is open; CloseWithAction
 * lets a view close the panel and then run a follow-up, such as opening the bank.
 */
using UnityEngine;
using Framework;

public class StoreSearchToolPanel : Singleton<StoreSearchToolPanel> 
{
	public StoreSearchToolView m_s00, m_s01, m_s02, m_s10, m_s11, m_s12;
	
	public UIButton nextPageButton, prevPageButton;
	public UIButton closeButton;
	
	private int mCurrentPage = 0;
	
	/*
	 * Section for getting acces to local varibles
	 */
	private int GetToolsCount()
	{
		if (GS.resourceParser == null || GS.resourceParser.ToolsItems == null)
			return 0;
		
		return GS.resourceParser.ToolsItems.Count;
	}
	
	private StoreSearchToolView[] GetViewsArray()
	{
		return new StoreSearchToolView[6] { m_s00, m_s01, m_s02, m_s10, m_s11, m_s12 };
	}
	
	private int GetNumberPages()
	{
		// Ceiling division by six: 7 tools give 2 pages, 12 give 2, and 0 give 0.
		if (GetToolsCount() % 6 == 0)
			return GetToolsCount() / 6;
		else
			return GetToolsCount() / 6 + 1;
	}
	
	/*
	 * Section for working with loading system
	 */
	private void ResetAllViews()
	{
		StoreSearchToolView[] wViewsArray = GetViewsArray();
		for (int i = 0; i< wViewsArray.Length; ++i)
			wViewsArray[i].ResetView();
	}
	
	private void ClampPageIndex()
	{
		// Order matters: with zero pages the first check sets -1 and the second lifts it back to
		// 0.
		if (mCurrentPage >= GetNumberPages())
			mCurrentPage = GetNumberPages() - 1;
		if (mCurrentPage < 0)
			mCurrentPage = 0;
	}
	
	
	/*
	 * Section for getting work data
	 */
	
	
	
	bool ResourcesExists()
	{
		return GS.resourceParser != null && GS.resourceParser.ToolsItems != null;
	}
	
	private void LoadPage(int pPage)
	{
		if (ResourcesExists())
		{
			ResetAllViews();
			mCurrentPage = pPage;
			ClampPageIndex();
			StoreSearchToolView[] wViewsArray = GetViewsArray();
			// With 8 tools on page 1, the loop covers indices 6 and 7 and fills slots 0 and 1;
			// slots 2 to 5 stay reset.
			for (int i = mCurrentPage * 6; i < Mathf.Min((mCurrentPage + 1) * 6, GS.resourceParser.ToolsItems.Count); i++ )
				wViewsArray[i - mCurrentPage * 6].SetupView(GS.resourceParser.ToolsItems[i]);
		}
	}
	
	/*
	 * Section for working with logic
	 */
	private void LoadNext()
	{
		if (GetNumberPages() > 0)
		{
			mCurrentPage ++;
			
			if (mCurrentPage >= GetNumberPages())
				mCurrentPage = 0;
			
			LoadPage(mCurrentPage);
		}
	}
	
	private void LoadPrev()
	{
		if (GetNumberPages() > 0)
		{
			mCurrentPage --;
			
			if (mCurrentPage < 0)
				mCurrentPage = GetNumberPages() - 1;
			
			LoadPage(mCurrentPage);
		}
	}
	
	private void LoadCurrent()
	{
		LoadPage(mCurrentPage);
	}
	
	
	/*
	 * Section for handling inputs
	 */
	
	private void OnNext(IUIObject btn)
	{ 
		LoadNext(); 
	}
     
    private void OnPrev(IUIObject btn)
    { 
		LoadPrev();
	}

	private void OnClose(IUIObject btn)
	{
		if (!Utility.ExistModalDialog)
		{
			// The stack entry is removed at once, but the object is destroyed only after the
			// dismiss transition finishes.
			U.RemoveFromStack();
			var wPanel = transform.GetComponent<UIPanel>();
            wPanel.AddTempTransitionDelegate(
                delegate(UIPanelBase p, EZTransition t) 
                    {
                        Destroy(gameObject);
                    }
                );
            wPanel.StartTransition("Dismiss Forward");
		}
	}
	
	/* 
	 * Public Section
	 */
	public void SetupPanel()
	{
		LoadCurrent();

        prevPageButton.SetValueChangedDelegate(OnPrev);
        nextPageButton.SetValueChangedDelegate(OnNext);
		closeButton.SetValueChangedDelegate(OnClose);
	}
	
	public void CloseWithAction(System.Action pAction)
	{
		if (!Utility.ExistModalDialog)
		{
			U.RemoveFromStack();
			var wPanel = transform.GetComponent<UIPanel>();
            wPanel.AddTempTransitionDelegate(
                delegate(UIPanelBase p, EZTransition t) 
                    {
						// The follow-up runs just before destruction, after the panel has finished
						// animating out.
						if (pAction != null)
							pAction();
						
                        Destroy(gameObject);
                    }
                );
            wPanel.StartTransition("Dismiss Forward");
		}
	}
}
