/*
 * Keeps one HUD object alive across scene loads and keeps its gold, silver, energy, experience,
 * level, name and avatar views in step with player data. Awake registers a callback on each
 * change-handler component, and those handlers call back into this class when values change.
 * UpdateViews replays the current values through the same callbacks, so views are correct again
 * after the HUD background is re-shown by a scene load or game-mode change. The energy callback
 * also creates or removes a low-energy button as the energy ratio crosses 0.35.
 */
using UnityEngine;

public class HUDv2 : Singleton<HUDv2>
{
	public UIButton bankButton;
	public PlayerGoldChangedHandler goldCountText;
	public PlayerAvatarChangedHandler playerAvatar;
	public PlayerEnergyChangedHandler playerEnergyProgress;
	public PlayerEnergyChangedHandler playerEnergyText;
	public PlayerExpChangedHandler playerExpProgress;
	public PlayerLevelChangedHandler playerLevelText;
	public PlayerNameChangedHandler playerNameText;
	public PlayerSilverChangedHandler playerSilverCount;
	public GameObject littleEnergiButton;
	public GameObject mainHudBackground;
	
	static EZValueChangedDelegate bankValueChangedDelegate;
	
	bool mVisible = true;

	static bool mStarted = false;
	void OnLevelWasLoaded (int level)
	{
		// The background is shown only in the listed scenes. mVisible stops a repeat activation
		// and refresh when the HUD is already visible. Setting it false on any other scene makes
		// the next return to a listed scene call UpdateViews, which picks up changes made while
		// the HUD was hidden.
		if (Utility.StringEqualsAny( Application.loadedLevelName, 
			"MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame", "EnergyWoodHD",  "EnergyWood"))
		{
			if (!mVisible)
			{
				mVisible = true;
				mainHudBackground.SetActiveRecursively(true);
				UpdateViews();
			}
		}
		else
		{
			mVisible = false;	
			mainHudBackground.SetActiveRecursively(false);
		}
			
	}
	
	void Awake ()
	{
		
		// The static flag lets only the first instance survive scene loads. Any later copy is
		// destroyed and returns before it registers callbacks, so each handler gets one set of
		// actions.
		if(!mStarted){
		mStarted = true;
		DontDestroyOnLoad(gameObject);
		}
		else{Destroy(gameObject);return;}
		goldCountText.RegisterAction(new PlayerGoldChangedAction(OnGoldCountChanged));
		playerAvatar.RegisterAction(new PlayerAvatarChangedAction(OnAvatarChanged));
		playerEnergyProgress.RegisterAction(new PlayerEnergyChangedAction(OnPlayerEnergyChangedProgress));
		playerEnergyText.RegisterAction(new PlayerEnergyChangedAction(OnPlayerEnergyChangedText));
		playerExpProgress.RegisterAction(new PlayerExpChangedAction(OnPlayerExpChanged));
		playerLevelText.RegisterAction(new PlayerLevelChangedAction(OnPlayerLevelChanged));
		playerNameText.RegisterAction(new PlayerNameChangedAction(OnPlayerNameChanged));
		playerSilverCount.RegisterAction(new PlayerSilverChangedAction(OnPlayerSilverChanged));
		
		// Clicks are ignored while TreeUpdateController.updTree is set. With the tutorial enabled,
		// the bank opens only at the CLICK_ON_BANK_ICON stage, and a tutorial statistic is sent
		// first. Arrows are cleared whenever the bank opens.
		bankButton.SetValueChangedDelegate(delegate(IUIObject btn)
		{
			if(!TreeUpdateController.updTree)
			{
			if(!TutorialController.TutorialEnabled() ||
				TutorialController.GetSingleton().GetStage() == TutorialStages.CLICK_ON_BANK_ICON)
			{
				if(TutorialController.TutorialEnabled())
				{
					GS.GetSingleton().SendStatisticTuturial("20");
				}
				BankController.GetSingleton(false).ShowBank();
				TutorialController.GetSingleton().DestroyAllArrows();
			}
			}
		});
	}
	
	void Start()
	{	
		
	}
	
	
	
	void OnDisable()
	{
		
	}
    	
	void tapPointsReceived(int totalPoints)
	{
		Debug.Log("trololo tapPointsReceived: "+totalPoints);
		// Credits the received points as gold through the player's monetary manager.
		GS.Player.getMonetaryManager().AddGold(totalPoints, false);
	}

	void OnGoldCountChanged(int pOldGold, int pNewGold, int pGoldAdded)
	{ 
		// Counts the label from the old value to the new one. When UpdateViews passes equal
		// values, the label just shows that value.
		goldCountText.GetComponent<TextNumberUpdater>().UpdateFromTo(pOldGold, pNewGold, 0.5f);
	}
	
	void OnAvatarChanged(Texture2D pAvatarTexture)
	{
		// Builds a new material on every call, with the avatar as _MainTex. The sprite is set to
		// 170 by 170 and uses the texture's full pixel size.
		Material mat = new Material(Shader.Find("Sprite/Vertex Colored"));
		mat.SetTexture("_MainTex", pAvatarTexture);
		playerAvatar.GetComponent<Sprite>().Setup(170, 170, Vector2.zero, new Vector2(pAvatarTexture.width, pAvatarTexture.height), mat);
	}
	
	void OnPlayerEnergyChangedProgress(int pOldEnergy, int pNewEnergy, int pEnergyAdded)
	{
		// The ratio comes from current player values, not from the event arguments. Both tests are
		// strict: for example, 7 of 20 gives 0.35, which leaves the button as it is, while 5 of 20
		// gives 0.25, which creates the button if none exists.
		float energyProgress = (float)GS.Player.GetEnergy() / (float)GS.Player.GetMaxEnergy();
		energyProgress = Mathf.Clamp01(energyProgress);
		playerEnergyProgress.GetComponent<UIProgressBar>().Value = energyProgress;
		
		if(energyProgress<0.35f && !littleEnergiButton)CreateLittleEnergy();
		else
		if(energyProgress>0.35f && littleEnergiButton)
		{
			littleEnergiButton.GetComponent<LittleEnergy>().DelLittleEnergyButton();
		}
	}
	
	void OnPlayerEnergyChangedText(int pOldEnergy, int pNewEnergy, int pEnergyAdded)
	{
		string str = GS.Player.GetEnergy().ToString()+"/"+GS.Player.GetMaxEnergy().ToString();
		playerEnergyText.GetComponent<SpriteText>().Text = str;
	}
	
	void OnPlayerExpChanged(int pOldExp, int pNewExp, int pExpAdded)
	{
		// Progress within the current level is measured between that level's threshold and the
		// next one. For example, with thresholds of 100 and 300 and 150 experience, the bar shows
		// (150-100)/(300-100) = 0.25.
		float expProgress = ((float)GS.Player.GetExp()-(float)GS.resourceParser.GetExpForLevel(GS.Player.GetLevel())) /
							((float)GS.resourceParser.GetExpForLevel(GS.Player.GetLevel()+1)-(float)GS.resourceParser.GetExpForLevel(GS.Player.GetLevel()));
		expProgress = Mathf.Clamp01(expProgress);
		playerExpProgress.GetComponent<UIProgressBar>().Value = expProgress;
	}
	
	void OnPlayerLevelChanged(int pOldLevel, int pNewLevel)
	{
		playerLevelText.GetComponent<SpriteText>().Text = pNewLevel.ToString();
	}
	
	void OnPlayerNameChanged(string pOldName, string pNewName)
	{
		playerNameText.GetComponent<SpriteText>().Text = pNewName;
	}
	
	void OnPlayerSilverChanged(int pOldSilver, int pNewSilver, int pSilverAdded)
	{
		playerSilverCount.GetComponent<TextNumberUpdater>().UpdateFromTo(pOldSilver, pNewSilver, 0.5f);
	}
	
	void OnGameModeChanged(GameMode pOldGameMode, GameMode pNewGameMode)
	{
		// Reacts only to a real mode change. The main menu hides the background, and any other
		// mode shows it and refreshes all views.
		if(pOldGameMode != pNewGameMode)
		{
			if(pNewGameMode == GameMode.MAIN_MENU)
			{
				mainHudBackground.SetActiveRecursively(false);
			}
			else
			{
				mainHudBackground.SetActiveRecursively(true);
				UpdateViews();
			}
		}
	}
	
	public void UpdateViews()
	{
		// Passes each current value as both old and new with nothing added, so the callbacks set
		// the views without animating a difference. The avatar is not refreshed here.
		OnGoldCountChanged(Game.getMonetaryManager().TotalGold, Game.getMonetaryManager().TotalGold, 0);
		OnPlayerEnergyChangedProgress(GS.Player.GetEnergy(), GS.Player.GetEnergy(), 0);
		OnPlayerEnergyChangedText(GS.Player.GetEnergy(), GS.Player.GetEnergy(), 0);
		OnPlayerExpChanged(GS.Player.GetExp(), GS.Player.GetExp(), 0);
		OnPlayerLevelChanged(GS.Player.GetLevel(), GS.Player.GetLevel());
		OnPlayerNameChanged(GS.Player.getName(), GS.Player.getName());
		OnPlayerSilverChanged(Game.getMonetaryManager().TotalSilver, Game.getMonetaryManager().TotalSilver, 0);
	}
	
    public void CreateLittleEnergy()
    {
        // The instance is stored in littleEnergiButton, which is how the energy callback knows
        // whether a button already exists. On non-HD screens it is halved in scale and moved to a
        // smaller-layout position. HD keeps the spawn position at full scale.
        GameObject _prefLittleEnergy = (GameObject)Resources.Load("LittleEnergy", typeof(GameObject));
        littleEnergiButton = (GameObject)Instantiate(_prefLittleEnergy, new Vector3(-215, 560, -20), Quaternion.identity);
        if(!DeviceManager.isScreenHD())
        {
            littleEnergiButton.transform.localScale = Vector3.one * 0.5f;
            littleEnergiButton.transform.localPosition = new Vector3(-143, 275, -20);
        }
        else
        {
            littleEnergiButton.transform.localScale = Vector3.one;

        }

    }
	
	public Vector3 GetSilverViewPosition ()
	{
		// Returns world-space positions of the silver and experience views.
		return playerSilverCount.transform.position;
	}
	
	public Vector3 GetExpViewPosition ()
	{
		return playerExpProgress.transform.position;
	}
	
	void onFreeButton(IUIObject btn)
	{
		
	}
		
}
