/*
 * Runs the daily roulette window. The first spin in each opened window is free; later spins cost
 * one gold, or open the bank when the player has none. Once the wheel stops, a dialog names the
 * won lot and RouletteButton grants it and queues its icon. Closing emits the queued icons, then
 * runs whenClosed.
 */
using UnityEngine;
using System.Collections;

public class RouletteDay : MonoBehaviour
{
    public UIButton startbutton;

    public UIButton closeButton;

    public SpriteText buyText;

    public GameObject circle;

    private GameObject darkTexture;

    private bool BuyRullet;

    /// <summary>
    /// Set by DailyBonusPanel.Show: runs when the window closes.
    /// </summary>
    public System.Action whenClosed;

    /// <summary>
    /// Names the lot the wheel points at, calling getNumberLot on every use. Gold and Silver show
    /// the number after the prefix with a localized unit. A ch id keeps all but its last four
    /// characters and adds the character at index 6, so "chestX305" gives chest3_name. Other ids
    /// drop the two-digit count and add _name.
    /// </summary>
    private string TextReward
    {
        get
        {
            if (RewardsList[getNumberLot()].Substring(0, 4) == "Gold")
            {
                return RewardsList[getNumberLot()].Substring(4, RewardsList[getNumberLot()].Length - 4) + "   " + Localizator.getText("Golds"); ;
            }
            else if (RewardsList[getNumberLot()].Substring(0, 6) == "Silver")
            {

                return RewardsList[getNumberLot()].Substring(6, RewardsList[getNumberLot()].Length - 6) + "   " + Localizator.getText("Silvers"); ; 
            }
            else if (RewardsList[getNumberLot()].Substring(0, 2) == "ch")
            {
                return Localizator.getText(RewardsList[getNumberLot()].Substring(0, RewardsList[getNumberLot()].Length - 4) + RewardsList[getNumberLot()].Substring(6, 1) + "_name");
            }
            else    
            {
                string tempLoc = Localizator.getText(RewardsList[getNumberLot()].Substring(0, RewardsList[getNumberLot()].Length - 2) + "_name");
                return tempLoc;
            }
        }
    }

    /// <summary>
    /// Indexed by getNumberLot, which yields 1 to 8, so it needs at least nine entries.
    /// </summary>
    public string[] RewardsList;
    public string[] tempReward;

    public GameObject GoldIcon;
	// Use this for initialization
	void Start ()
    {

        if (!DeviceManager.isScreenHD())
        {
            gameObject.transform.localScale = new Vector3(0.54f, 0.54f, 1f);
        }
        startbutton.SetValueChangedDelegate(OnStartButton);

        closeButton.SetValueChangedDelegate(OnCloseWindow);

        createDarkTexture();
        circle.rigidbody.maxAngularVelocity = 15f;
	}

    void OnStartButton(IUIObject btn)
    {
        BuyRulets();
    }

    private void OnCloseWindow(IUIObject btn)
    {
        Destroy(gameObject);
        RouletteButton.GetSingleton().CreatItems();
        if (whenClosed != null)
            whenClosed();
    }
    private void ShowRewardText(string masage)
    {
        Utility.ShowUniversalDialog("0", masage, null, delegate() { return; }, delegate() { return; });
    }
    private IEnumerator TwistCircle()
    {
        HideButton(true);
        // Torque is 500 to 799 and the free spin lasts 2 to 3 seconds, then drag 1 brings the
        // wheel to a full stop.
        float forces = UnityEngine.Random.Range(500, 800);
        circle.rigidbody.AddTorque(Vector3.back * forces);
        float timeWait = UnityEngine.Random.Range(0f, 1f);
        yield return new WaitForSeconds(2f + timeWait);
        circle.rigidbody.angularDrag = 1f;
        while (circle.rigidbody.angularVelocity != Vector3.zero)
        {
            yield return new WaitForFixedUpdate();
        }
        
        circle.rigidbody.angularDrag = 0f;
        HideButton(false);
        ShowRewardText("\n" + Localizator.getText("won_lot") + ":  " + TextReward);
        // Only element 0 is overwritten, but Addreward processes every element, so any later
        // entries in tempReward are granted on every spin too. The array must hold at least one
        // entry.
        tempReward[0] = RewardsList[getNumberLot()];
        RouletteButton.GetSingleton().Addreward(tempReward);
    }

    private void HideButton(bool temp)
    {
        startbutton.gameObject.SetActive(!temp);
        closeButton.gameObject.SetActive(!temp);
        startbutton.SetValueChangedDelegate(OnStartButton);
        closeButton.SetValueChangedDelegate(OnCloseWindow);
    }
	void createDarkTexture()
    {
        GameObject explosions = PrefabsHolder.getDarkTexturePrefab();
        if (explosions)
        {
            darkTexture = (GameObject)Instantiate(explosions);

            darkTexture.transform.parent = this.transform;

            darkTexture.transform.localPosition = new Vector3(0, 0, 0.2f);
        }
    }

    private void BuyRulets()
    {
        // The server call comes before the free-or-paid check, so it is also sent when the bank
        // opens instead of a spin.
        GS.GetSingleton().SendServerDayRullet();
        if (!BuyRullet)
        {
            BuyRullet = true;
            // After the free spin, the label shows the one-gold price with the gold icon.
            buyText.SetCharacterSize(80f);
            buyText.Text = "1  ";
            GoldIcon.SetActive(true);
                StartCoroutine(TwistCircle());
        }
        else
        {
            if (Game.getMonetaryManager().TotalGold > 0)
            {
                StartCoroutine(TwistCircle());
                // StartCoroutine runs the spin up to its first wait before gold is removed, so the
                // buttons are already hidden.
                Game.getMonetaryManager().RemoveGold(1);
            }
            else
            {
                BankController.GetSingleton(false).ShowBank();
            }
        }

    }
  
    private int getNumberLot()
    {
        float tf = circle.transform.localEulerAngles.z / 45f;
        int t = (int)tf;
        t++;
        return t;
    }
	void Update () {
	
	}

 
}
