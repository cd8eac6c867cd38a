/*
 * Shows progress toward the monster chest described by the ChestController on the
 * MonsterChestController scene object, and pays the chest out once enough monsters are killed.
 * Start builds everything at once: the title, the chest icon, and one icon with an "x" count per
 * reward. It then either grants every reward, advances the chest level and removes the progress
 * bar, or fills the bar and the kill text. OK and close share one handler, which destroys the
 * window and asks the controller to load the next chest.
 */
using System;
using UnityEngine;


public class ProgresChestWindow : MonoBehaviour {
	
	public UIButton okButton;

    public UIButton closeSmallButton;

    public GameObject ChestName;

    public SpriteText curentAmountMob;

    GameObject ChestController;

    string[] items;

    int CurentKillMob;

    private GameObject darkTexture;

    public UIProgressBar statusbar;

    void Start () {
        GameObject explosions = PrefabsHolder.getDarkTexturePrefab();
        // The backdrop is not parented to the window, so the click handler destroys it separately.
        Vector3 pos = transform.position + Vector3.forward * 0.2f;
        
        darkTexture = Utility.CreateObject(explosions);
        darkTexture.transform.position = pos;

        okButton.SetValueChangedDelegate(OkButtonClickHandler);
		closeSmallButton.SetValueChangedDelegate(OkButtonClickHandler);
        ChestController = GameObject.Find("MonsterChestController");
        ChestName.GetComponent<LocalizedText>().localizationId = ChestController.GetComponent<ChestController>().inName;
        ChestName.GetComponent<LocalizedText>().localize();
        if (!DeviceManager.isScreenHD())
        {
            GameObject CloneView = Instantiate(Resources.Load("QuestItems/" + ChestController.GetComponent<ChestController>().inpcId), new Vector3(150f, 130f, -32f), transform.rotation) as GameObject;
            CloneView.transform.parent = transform;
            CloneView.GetComponent<PackedSprite>().width = 110;
            CloneView.GetComponent<PackedSprite>().height = 110;
        }
        else
        {
            GameObject CloneView = Instantiate(Resources.Load("QuestItems/" + ChestController.GetComponent<ChestController>().inpcId), new Vector3(299f, 257f, -32f), transform.rotation) as GameObject;
            CloneView.transform.parent = transform;
            CloneView.GetComponent<PackedSprite>().width = 220;
            CloneView.GetComponent<PackedSprite>().height = 220;
        }

        // Each reward string is an item id followed by a two-digit count. For example, "Txyz12"
        // loads prefab Items/Txyz and shows "x12".
        items = ChestController.GetComponent<ChestController>().inReward;
        // Icons go left to right from startX in steps of 100 on non-HD screens and 200 on HD.
        // Three rewards on non-HD sit at x -200, -100 and 0.
        int startX = -400;
        if (!DeviceManager.isScreenHD())
        {
            startX = -200;
        }
        else
        {
            startX = -400;
        }
        foreach (string it in items)
        {
            GameObject clone;

            if (!DeviceManager.isScreenHD())
            {
                clone = Instantiate(Resources.Load("Items/" + it.Substring(0, it.Length - 2)), new Vector3(startX, -100f, -34f), transform.rotation) as GameObject;
            }
            else
            {
                clone = Instantiate(Resources.Load("Items/" + it.Substring(0, it.Length - 2)), new Vector3(startX, -220f, -34f), transform.rotation) as GameObject;
            }
            // A clone's name is the prefab name plus "(Clone)", so this tests the item id's first
            // letter.
            if (clone.name.Substring(0, 1) == "B")
            {
                foreach (Transform child in clone.transform)
                {
                    Destroy(child.gameObject);
                }
            }
            if (!DeviceManager.isScreenHD())
            {
                clone.GetComponent<PackedSprite>().width = 60;
                clone.GetComponent<PackedSprite>().height = 60;
                startX += 100;
            }
            else
            {
                clone.GetComponent<PackedSprite>().width = 130;
                clone.GetComponent<PackedSprite>().height = 130;
                startX += 200;
            }
            clone.transform.parent = transform;
            int amount = int.Parse(it.Substring(it.Length - 2, 2));
            GameObject itemSum;
            if (!DeviceManager.isScreenHD())
            {
                itemSum = Instantiate(Resources.Load("Count"), new Vector3(clone.transform.position.x + 15, clone.transform.position.y - 30, -35), transform.rotation) as GameObject;
                itemSum.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            }
            else
            {
                itemSum = Instantiate(Resources.Load("Count"), new Vector3(clone.transform.position.x + 40, clone.transform.position.y - 50, -35), transform.rotation) as GameObject;
            }
            itemSum.transform.parent = clone.transform;
            itemSum.GetComponent<SpriteText>().text = "x" + amount;
            // Rewards are granted when the window opens, not on OK. The prefix decides where each
            // one goes: W to weapons with the full amount, T, B or C to the inventory once per
            // unit, S, CR or CH to PlayerStuffAPI, and ch to PlayerChestAPI.
            if (GS.GetSingleton().CurentKillMob() >= ChestController.GetComponent<ChestController>().inAmountKillMob)
            {
                if (it.Substring(0, 1) != "W")
                {
                    if (it.Substring(0, 1) == "T" || it.Substring(0, 1) == "B" || it.Substring(0, 1) == "C")
                    {
                        for (int k = 0; k < amount; k++)
                        {
                            GS.Player.AddInventoryItem(it.Substring(0, it.Length - 2));
                        }
                    }

                    // These tests are independent of the single-letter test above. An id starting
                    // with CR or CH also passes the C test and is sent to both places.
                    if (it.Substring(0, 1) == "S" || it.Substring(0, 2) == "CR" || it.Substring(0, 2) == "CH") {
						PlayerStuffAPI.addItem(it.Substring(0,it.Length-2), amount); 
					}
					
                    if (it.Substring(0, 2) == "ch") {
                        PlayerChestAPI.addItem( it.Substring(0, it.Length-2), amount );
                    }
                }
                else
                {
                    GS.Player.AddInventoryWeaponsItem(it.Substring(0, it.Length - 2), amount);
                }
            }
        }
        if (GS.GetSingleton().CurentKillMob() >= ChestController.GetComponent<ChestController>().inAmountKillMob)
        {
            // The chest level wraps after 30: level 30 becomes 31, which is reset to 1. The kill
            // counter restarts at zero for the next chest.
            PlayerPrefs.SetInt("CHEST_LVL", PlayerPrefs.GetInt("CHEST_LVL") + 1);
            PlayerPrefs.SetInt("KILL_MOB", 0);

            if (PlayerPrefs.GetInt("CHEST_LVL") > 30)
            {
                PlayerPrefs.SetInt("CHEST_LVL", 1);
            }
            curentAmountMob.gameObject.GetComponent<LocalizedText>().localizationId = "chest_open";
            curentAmountMob.gameObject.GetComponent<LocalizedText>().localize();


            GS.GetSingleton().SendStatisticInfo("get_" + ChestController.GetComponent<ChestController>().inName);

            LocalSaver.save();
            Destroy(GameObject.Find("TextPrise"));
            // Destroying the bar marks the chest as opened for OkButtonClickHandler, which tests
            // statusbar against null.
            Destroy(statusbar.gameObject);
        }
        else
        {
            // Float division gives the bar's fill; for example, 7 kills of 20 required gives 0.35.
            float CurentZ = GS.GetSingleton().CurentKillMob();
            CurentZ /= ChestController.GetComponent<ChestController>().inAmountKillMob;
            statusbar.Value = CurentZ;
            // Only English and Russian get a kill count; for any other language the label keeps
            // its prefab text.
            string lang = new LangSelector().getSystemLang();
            if (lang == "en")
            {
                curentAmountMob.text = "You have killed  " + GS.GetSingleton().CurentKillMob() + "/" + ChestController.GetComponent<ChestController>().inAmountKillMob.ToString() + " of Monsters";
            }
            else if (lang == "ru")
            {
                curentAmountMob.text = "Вы убили " + GS.GetSingleton().CurentKillMob() + "/" + ChestController.GetComponent<ChestController>().inAmountKillMob.ToString() + " монстров";
            }
        }
    }

    void OkButtonClickHandler (IUIObject obj) {
        Vector3 ItemPosition = ChestController.transform.position;
        // A destroyed Unity object compares equal to null, so this runs only after Start paid out
        // the chest. Each effect starts at a random offset from -200 to 199 on x and y around the
        // chest controller.
        if (statusbar == null)
        {
            foreach (string it in items)
            {
                EffectsController.GetSingleton().EmitObjectChest(it.Substring(0, it.Length - 2), new Vector3(ItemPosition.x + UnityEngine.Random.Range(-200, 200), ItemPosition.y + UnityEngine.Random.Range(-200, 200), -10));
            }
        }
        if (darkTexture)
        {
            UnityEngine.GameObject.Destroy(darkTexture);
        }
        // Destroy takes effect at the end of the frame, so the next line still runs.
        UnityEngine.GameObject.Destroy(gameObject);
        GameObject.Find("MonsterChestController").GetComponent<ChestController>().LoadChest();
    }
    void Update () {
	
	}
}
