/*
 * Persistent singleton that holds the player's stock item count, saving it to PlayerPrefs on every
 * change and showing it in CountText. It also hides stocObject after each level load.
 */
using UnityEngine;

public class StockSearchItemsController : Singleton<StockSearchItemsController>
{
	const string PLAYER_EGGS_COUNT = "PLAYER_EGGS_COUNT";
	
	[HideInInspector]
	public const int STOCK_VISIBLE_VERSION = 21;
	
	public GameObject stocObject;
	
	bool StocObjectVisible = false;
	
	public SpriteText CountText;
	
	[HideInInspector]
	public int playerStockItemsCount = 0;
	
	static bool _started = false;

    private void Start()
    {
        // The static flag keeps the first instance across scene loads and destroys any later one.
        if ( !_started )
    	{
		    _started = true;
		    DontDestroyOnLoad ( gameObject );
        }
        else
        {
            Destroy ( gameObject );
        }
        
        ReadPlayerStockCount();
    }

    private void OnLevelWasLoaded(int lvl)
    {
    	IsVisibleItemCount();
    }
    
    public void IsVisibleItemCount() 
    {
        stocObject.SetActive(false);
    }
    
	public void AddStockItem(int count) 
	{
		// A negative count spends items; the sum is not clamped.
		playerStockItemsCount += count;
		
		WritePlayerStockCount();
		
		CountText.Text = playerStockItemsCount.ToString();
	}

	private void WritePlayerStockCount()
	{
		PlayerPrefs.SetInt(PLAYER_EGGS_COUNT, playerStockItemsCount);
		
		LocalSaver.save();
	}
		

	private void ReadPlayerStockCount()
	{
		// A stored 7 reads as 7; a missing key or a stored 0 gives 0.
		if(PlayerPrefs.GetInt(PLAYER_EGGS_COUNT, 0) != 0)
		{
			playerStockItemsCount = PlayerPrefs.GetInt(PLAYER_EGGS_COUNT, 1);
		}
		else
		{
			playerStockItemsCount = 0;
		}
	}
}
