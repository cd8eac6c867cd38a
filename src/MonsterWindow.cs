/*
 * Modal popup for one tapped monster. Setup darkens the background, shows previews of the monster
 * and of the weapon needed to kill it, fills in localized texts, and wires the kill and close
 * buttons. If the player owns the weapon, killing uses up one. Otherwise the kill button buys it
 * with silver (Money1) or gold (Money2) first, or opens a dialog leading to the bank when funds
 * are short. A kill emits random item and money rewards, records the kill and removes the monster
 * through a generator. Each closing path clears monsterWindowVisible and ends in DestroySelf.
 * Setup must run before any button is pressed, because the handlers read objectInfo and monster.
 */
using System;
using UnityEngine;

public class MonsterWindow : MonoBehaviour
{
	public GameObject monsterViewFrame;
	public GameObject weaponViewFrame;

	public SpriteText monsterName;
	public SpriteText monsterSpeech;
	public SpriteText description;
	public SpriteText youHaveOrNot;
	public SpriteText price;
	
	public GameObject priceSystem;
	public GameObject goldIcon;
	public GameObject silverIcon;
	
	public UIButton killButton;
	public UIButton closeButton;

	private InventoryObjectInfo objectInfo;

    /// <summary>
    /// Static flag set true in Setup and false on each closing path, so other code can tell whether
    /// a monster window is open.
    /// </summary>
    public static bool monsterWindowVisible = false;

    private GameObject monster;

	private GameObject monsterView;
	private GameObject weaponView;
    private GameObject darkTex;

	/// <summary>
	/// Position of the monster's view when the window opened; money rewards are emitted here.
	/// </summary>
	private Vector3 mMonsterPosition;
	private Vector3 localMonsterPosition = new Vector3(0, 0, -0.2f);
	private Vector3 localViewPosition = new Vector3(0, 0, -0.2f);

    /// <summary>
    /// The required weapon comes from the monster's npcKillWeaponId; the same lookup is repeated in
    /// GetWeaponView and SetupKillButton.
    /// </summary>
    public void Setup(InventoryObjectInfo info, GameObject monster)
	{
        darkTex = Utility.CreateDarkTexture (new Vector3 (0, 0, this.transform.position.z + 1));
        monsterWindowVisible = true;
		objectInfo = info;
        this.monster = monster;
        mMonsterPosition = monster.GetComponent<NPCCharacter>().view.transform.position;
		InventoryObjectInfo weapon = GS.resourceParser.GetObjectInfoForPrefabId(objectInfo.npcKillWeaponId);
		
		monsterView = GetMonsterView();
		
		weaponView = GetWeaponView();
		
		// Money1 is paid from TotalSilver in SetupKillButton, so a silver-priced weapon hides the
		// gold icon and any other type hides the silver icon.
		if(weapon.GetMoneyType() == InventoryObjectInfo.ConsumableMoneyType.Money1)
		{
			goldIcon.SetActiveRecursively(false);
		}
		else
		{
			silverIcon.SetActiveRecursively(false);
		}
		
		SetupKillButton();

		monsterName.Text = objectInfo.getNameLoc();
		monsterSpeech.Text = objectInfo.getNPCSpeechLoc();
		
		string d = Localizator.getText("you_might_kill_monster_text").Trim() + " " + weapon.getNameLoc();
		description.Text = d;


		if(GS.Player.ContainsInventoryItem(weapon.PrefabId))
		{
			youHaveOrNot.Text = Localizator.getText("you_have_text");
            
		}
		else
		{
            youHaveOrNot.Text = Localizator.getText("you_dont_have_text");
        }

		SetupCloseButton();
	}

	private GameObject GetMonsterView()
	{
		var prefab = objectInfo.GetGamePrefab();
		var preview = Instantiate(prefab) as GameObject;

        preview.transform.parent = monsterViewFrame.transform;
		preview.transform.localScale = Vector3.one * 1.5f;
		preview.transform.localPosition = localMonsterPosition;
		return preview;
	}

	private GameObject GetWeaponView()
	{
		// Returns null when resource data, player or monster info is missing, leaving the weapon
		// frame empty.
		if(GS.resourceParser == null || GS.Player == null || objectInfo == null)return null;

		var weaponInfo = GS.resourceParser.GetObjectInfoForPrefabId(objectInfo.npcKillWeaponId);
		var prefab = weaponInfo.GetGamePrefab();
		var preview = Instantiate(prefab) as GameObject;
        preview.transform.parent = weaponViewFrame.transform;
		preview.transform.localPosition = localViewPosition;
		preview.transform.localScale = Vector3.one;
		preview.GetComponent<SpriteBase>().SetSize(160, 160);
		
		return preview;
	}
	
	/// <summary>
	/// The branch is chosen once at Setup from current ownership; a click does not recheck whether
	/// the weapon is owned.
	/// </summary>
	private void SetupKillButton()
	{
		
		var weaponInfo = GS.resourceParser.GetObjectInfoForPrefabId( objectInfo.npcKillWeaponId);
		
		if(GS.Player.ContainsInventoryItem(weaponInfo.PrefabId))
		{
			killButton.Text = Localizator.getText("kill_text");
			priceSystem.SetActiveRecursively(false);
			killButton.SetValueChangedDelegate((IUIObject kb) => {
                EmitMonsterRewards();
				if(GS.Player != null)
				{
					PlayerMobsAPI.killMob(objectInfo.PrefabId);

                    if (!TutorialController.TutorialEnabled())
                    {
                        // The statistic key uses the first five characters of the monster's name
                        // id, the same key SchekKillMobChest compares with the chest.
                        GS.GetSingleton().SendStatisticInfo("kill_mob_" + objectInfo.getNameId().ToString().Substring(0, 5));
                        SchekKillMobChest();
                    }

				}
				MonsterGenerator.Instance.RemoveMonster(monster);
                // One weapon is consumed after the kill is recorded.
                GS.Player.ModifyInventoryItemCount(weaponInfo.PrefabId, -1);

                Utility.DisableModalDialog();
                monsterWindowVisible = false;
                DestroySelf();
			});
		}
		else
		{
			killButton.Text = Localizator.getText("buy_and_kill_text");
            price.Text = weaponInfo.GetPrice().ToString();
			
			killButton.SetValueChangedDelegate((IUIObject kb) => {

                // Chest progress and the statistic are counted only outside the tutorial, and only
                // when the balance covers the price. The check runs before payment, so it sees the
                // pre-purchase balance.
                if (!TutorialController.TutorialEnabled()
                    && ((weaponInfo.GetMoneyType() == InventoryObjectInfo.ConsumableMoneyType.Money1 && Game.getMonetaryManager().TotalSilver >= weaponInfo.GetPrice())
                        || (weaponInfo.GetMoneyType() == InventoryObjectInfo.ConsumableMoneyType.Money2 && Game.getMonetaryManager().TotalGold >= weaponInfo.GetPrice())))
                {
                    SchekKillMobChest();
                    GS.GetSingleton().SendStatisticInfo("buy_item_kill_mob_" + objectInfo.getNameId().ToString().Substring(0, 5));
                }

				if(weaponInfo.GetMoneyType() == InventoryObjectInfo.ConsumableMoneyType.Money1)
				{
					if(Game.getMonetaryManager().TotalSilver >= weaponInfo.GetPrice())
					{
                        // The bonus array returned by RemoveSilver goes to PurchaseRequest, with
                        // the price in the silver slot and 0 for gold; the gold branch swaps the
                        // slots.
                        int [] bonus = Game.getMonetaryManager().RemoveSilver(weaponInfo.GetPrice());
                        Utility.DisableModalDialog();
                        monsterWindowVisible = false;
                        EmitMonsterRewards();
                        if(StatisticController.Instance) StatisticController.Instance.PurchaseRequest(weaponInfo.PrefabId, weaponInfo.GetPrice(), 0, bonus);
						if(GS.Player != null)
						{
							PlayerMobsAPI.killMob(objectInfo.PrefabId);
						}
                        // Here removal goes to the tutorial generator while the tutorial runs; the
                        // gold branch always uses MonsterGenerator.
                        if (!TutorialController.TutorialEnabled())
                        {
						    MonsterGenerator.Instance.RemoveMonster(monster);
                        }
                        else
                        {
                            TutorialMonsterGenerator.GetSingleton().RemoveMonster(monster);
                        }

						DestroySelf();
					}
					else
					{
						// Confirming resumes the monster, opens the bank and closes this window;
						// cancelling does nothing, so the window stays open.
						Utility.ShowUniversalDialog (string.Empty, Localizator.getText("you_dont_have_enough_money_text"), Utility.CreateObject ("Items/SILVER1000"), () => {
							Utility.DisableModalDialog ();
                            monster.GetComponent<NPCCharacter>().StartMoving();
							monsterWindowVisible = false;
							BankController.GetSingleton(false).ShowBank ();
							DestroySelf ();
						}, () => {});
					}
				}
                else if (weaponInfo.GetMoneyType() == InventoryObjectInfo.ConsumableMoneyType.Money2)
                {
                    if (Game.getMonetaryManager().TotalGold >= weaponInfo.GetPrice())
                    {
                        int [] bonus = Game.getMonetaryManager().RemoveGold(weaponInfo.GetPrice());
                        Utility.DisableModalDialog();
                        monsterWindowVisible = false;
                        EmitMonsterRewards();
                        if(StatisticController.Instance) StatisticController.Instance.PurchaseRequest(weaponInfo.PrefabId, 0, weaponInfo.GetPrice(), bonus);
						if(GS.Player != null)
						{
							PlayerMobsAPI.killMob(objectInfo.PrefabId);
						}
						MonsterGenerator.Instance.RemoveMonster(monster);
						DestroySelf();
                    }
                    else
                    {
                        Utility.ShowUniversalDialog(string.Empty, Localizator.getText("you_dont_have_enough_money_text"), Utility.CreateObject("Items/GOLD4"), () =>
                        {
                            Utility.DisableModalDialog();
                            monster.GetComponent<NPCCharacter>().StartMoving();
							monsterWindowVisible = false;
                            BankController.GetSingleton(false).ShowBank();
							DestroySelf ();
                        }, () => { });
                    }
                }
				
			});
		}
	}

	private void SetupCloseButton()
	{
		closeButton.SetValueChangedDelegate((IUIObject cb) => {
			
            // While the tutorial runs, the close button is ignored.
            if (!TutorialController.TutorialEnabled())
            {
                Utility.DisableModalDialog();
                if (monster)
                {
                    monster.GetComponent<NPCCharacter>().StartMoving();
                }
                monsterWindowVisible = false;
                DestroySelf();
            }
		});
	}

	public void DestroySelf()
	{
		// Any close during the tutorial advances it to the SHOW_TUTORIAL10_WINDOW stage, whichever
		// path called this.
		if (TutorialController.TutorialEnabled()) {
			
			TutorialController.GetSingleton().SetStage(TutorialStages.SHOW_TUTORIAL10_WINDOW);
			
		}
        if (darkTex) {
            Destroy (darkTex);
            darkTex = null;
        }
		Destroy(this.gameObject);
	}

    public void EmitMonsterRewards()
    {
        if (EffectsController.GetSingleton() && objectInfo != null)
        {
            // Each reward rolls on its own and drops when a random value in [0, 1] is at most its
            // prob; a prob of 0.25 drops about a quarter of the time.
            for (int i = 0; i < objectInfo.npcRewardList.Count; i++)
            {
                float value = UnityEngine.Random.value;
                if (value <= objectInfo.npcRewardList [i].prob)
                {
                    print ("EMIT REWARDS: " + objectInfo.npcRewardList [i].itemId);
                    if (monster)
                    {
                        EffectsController.GetSingleton().EmitObject (objectInfo.npcRewardList [i].itemId, monster.GetComponent<NPCCharacter>().view.transform.position);
                    }
                    else
                    {
                        // If the monster is already gone, the reward appears at a fixed point in
                        // front of the scene.
                        EffectsController.GetSingleton().EmitObject (objectInfo.npcRewardList [i].itemId, new Vector3 (0, 0, -15));
                    }
                }
                else
                {
                    print ("Value: " + value + "  less then " + objectInfo.npcRewardList [i].prob);
                }
            }

            Framework.StuffData rubyStuff = GS.resourceParser.getStuffData(PortalRoomController.GetSingleton().getRubyStuffId());
            Framework.StuffData clockStuff = GS.resourceParser.getStuffData(CriptEnter.GetSingleton().getClockStuffId());

            // The clock and the ruby each roll once per kill; a drop gets a StuffDropObject and is
            // sized 70 or 160 depending on HD screens.
            if (UnityEngine.Random.value <= clockStuff.getDropProbability())
            {
                GameObject clock = Instantiate(clockStuff.getIconPrefab(), new Vector3(0, 0, -15), Quaternion.identity) as GameObject;
                clock.AddComponent<StuffDropObject>().startObject(clockStuff.getId());

                if (!DeviceManager.isScreenHD())
                {
                    clock.GetComponent<SpriteBase>().SetSize(70, 70);
                }
                else
                {
                    clock.GetComponent<SpriteBase>().SetSize(160, 160);
                }
            }

            if (UnityEngine.Random.value <= rubyStuff.getDropProbability())
            {
                GameObject ruby = Instantiate(rubyStuff.getIconPrefab(), new Vector3(0, 0, -15), Quaternion.identity) as GameObject;
                ruby.AddComponent<StuffDropObject>().startObject(rubyStuff.getId());

                if (!DeviceManager.isScreenHD())
                {
                    ruby.GetComponent<SpriteBase>().SetSize(70, 70);
                }
                else
                {
                    ruby.GetComponent<SpriteBase>().SetSize(160, 160);
                }
            }

            // The money reward npcRewardMoney is emitted at the position stored in Setup.
            EffectsController.GetSingleton().EmitMoney(mMonsterPosition, objectInfo.npcRewardMoney, 5);
        }
    }
    /// <summary>
    /// When a MonsterChestController object exists and this monster's five-character id matches its
    /// inpcId, it increments the KILL_MOB counter in PlayerPrefs. Once the counter reaches
    /// inAmountKillMob, the chest's particles are switched on. The counter persists across sessions
    /// and is not reset here.
    /// </summary>
    private void SchekKillMobChest()
    {
        GameObject mobChest = GameObject.Find("MonsterChestController");
        if (mobChest != null)
            if(objectInfo.getNameId().ToString().Substring(0, 5)==mobChest.GetComponent<ChestController>().inpcId)
            {
                PlayerPrefs.SetInt("KILL_MOB", PlayerPrefs.GetInt("KILL_MOB") + 1);
                if (PlayerPrefs.GetInt("KILL_MOB") >= mobChest.GetComponent<ChestController>().inAmountKillMob)

                    mobChest.GetComponent<ChestController>().ParticaleChest.SetActive(true);
            }
    }


}
