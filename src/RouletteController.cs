/*
 * Runs the paid roulette window. Picking a bet of 5000, 10000 or 25000 silver shows the start
 * button and refreshes the lot sprites. Start pays the bet and spins the wheel, or opens the bank
 * when silver is short. When the wheel stops, the lot read from its rotation is reported to the
 * server, and that lot's InfoLot sends and records the reward. Closing emits the icons queued on
 * RouletteButton.
 */
using UnityEngine;
using System.Collections;

public class RouletteController : MonoBehaviour
{

    public UIButton startbutton;

    public UIButton closeButton;
    public UIButton SmolSilverB;

    public UIButton MidleSilverB;

    public UIButton BigsilverB;

    /// <summary>
    /// Maps the bet to a lowercase name; until a bet is picked, BaseBetType holds its default,
    /// Smol. The null return is reached only for values outside the enum.
    /// </summary>
    public string GetBaseBetType
    {
        get
        {
            switch (BaseBetType)
            {
                case (BetType.Smol):
                    {
                        return "smol";
                    }
                case (BetType.Midle):
                    {
                        return "midle";
                    }
                case (BetType.Big):
                    {
                        return "big";
                    }
            }
            return null;
        }
    }

    public SpriteText lotWinText;

    public GameObject circle;

    public float forces;
    private GameObject darkTexture;

    private int numberLot;
    private BetType BaseBetType;
    private int SilverCount;
    private Color baseColor;
    public Color lightColor;
    public GameObject[] rewardsLot;
    private enum BetType
    {
        Smol,
        Midle,
        Big
    }
    // Use this for initialization
    void Start()
    {

        if (!DeviceManager.isScreenHD())
        {
            gameObject.transform.localScale = new Vector3(0.54f, 0.54f, 1f);
        }
        lotWinText.Text = Localizator.getText("srart_textRullet");
        startbutton.SetValueChangedDelegate(OnStartButton);

        closeButton.SetValueChangedDelegate(OnCloseWindow);
        InstalActionButton(true);
        // Start stays hidden and close shown until a bet handler has set SilverCount and revealed
        // start.
        HideStartbutton(true, false);
        // The small button's starting color is the unhighlighted color that each bet handler
        // restores on the other two buttons.
        baseColor = SmolSilverB.gameObject.renderer.material.color;
        circle.rigidbody.maxAngularVelocity = 15f;
        createDarkTexture();
    }

    void OnSmolsButton(IUIObject btn)
    {
        HideStartbutton(false, false);
        SmolSilverB.gameObject.renderer.material.color = lightColor;
        BigsilverB.gameObject.renderer.material.color = baseColor;
        MidleSilverB.gameObject.renderer.material.color = baseColor;
        BaseBetType = BetType.Smol;
        SilverCount = 5000;
        CheckMany();
        SetCheangeSpriteLot();
    }
    void OnMidleButton(IUIObject btn)
    {
        HideStartbutton(false, false);
        SmolSilverB.gameObject.renderer.material.color = baseColor;
        BigsilverB.gameObject.renderer.material.color = baseColor;
        MidleSilverB.gameObject.renderer.material.color = lightColor;
        BaseBetType = BetType.Midle;
        SilverCount = 10000;
        CheckMany();
        SetCheangeSpriteLot();
    }
    void OnBigButton(IUIObject btn)
    {
        HideStartbutton(false, false);
        SmolSilverB.gameObject.renderer.material.color = baseColor;
        BigsilverB.gameObject.renderer.material.color = lightColor;
        MidleSilverB.gameObject.renderer.material.color = baseColor;
        BaseBetType = BetType.Big;
        SilverCount = 25000;
        CheckMany();
        SetCheangeSpriteLot();
    }

    private void OnStartButton(IUIObject btn)
    {
        CheckMany();
        // Funds are checked again at press time, because silver may have changed since the bet was
        // picked. The bet is removed only when a spin starts.
        if (Game.getMonetaryManager().TotalSilver >= SilverCount)
        {
            StartCoroutine(TwistCircle());
            Game.getMonetaryManager().RemoveSilver(SilverCount);
        }
        else
        {
            BankController.GetSingleton(false).ShowBank();
        }
    }

    private void HideStartbutton(bool start, bool close)
    {
        startbutton.gameObject.SetActive(!start);
        closeButton.gameObject.SetActive(!close);
        startbutton.SetValueChangedDelegate(OnStartButton);
        closeButton.SetValueChangedDelegate(OnCloseWindow);
    }

    private void InstalActionButton(bool temp)
    {
        if (temp)
        {
            SmolSilverB.SetValueChangedDelegate(OnSmolsButton);
            MidleSilverB.SetValueChangedDelegate(OnMidleButton);
            BigsilverB.SetValueChangedDelegate(OnBigButton);
        }
        else
        {
            SmolSilverB.SetValueChangedDelegate(null);
            MidleSilverB.SetValueChangedDelegate(null);
            BigsilverB.SetValueChangedDelegate(null);
        }

    }

    private void OnCloseWindow(IUIObject btn)
    {
        Destroy(gameObject);
        RouletteButton.GetSingleton().CreatItems();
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


    private void CheckMany()
    {
        lotWinText.Text = " ";
        if (Game.getMonetaryManager().TotalSilver < SilverCount)
        {
            lotWinText.Text = Localizator.getText("need_more");
        }
        else
        {
            lotWinText.Text = " ";
        }
    }

    private IEnumerator TwistCircle()
    {
        // Start, close and the bet buttons are all disabled during the spin, so the bet cannot
        // change before the result is read.
        HideStartbutton(true, true);
        InstalActionButton(false);
        // Integer Range excludes its maximum, so torque is 450 to 699. The wheel spins freely for
        // 3 to 4 seconds, then drag 1 slows it until angular velocity is exactly zero, checked
        // every physics step.
        forces = UnityEngine.Random.Range(450, 700);
        circle.rigidbody.AddTorque(Vector3.back * forces);
        float timeWait = UnityEngine.Random.Range( 0f, 1f );
        yield return new WaitForSeconds(3f+timeWait);
        circle.rigidbody.angularDrag = 1f;
        while (circle.rigidbody.angularVelocity != Vector3.zero)
        {
            yield return new WaitForFixedUpdate();
        }
        GS.GetSingleton().SendServerRullete(SilverCount.ToString(), getNumberLot().ToString());
        // Drag is reset so the next torque spins the wheel freely again.
        circle.rigidbody.angularDrag = 0f;
        HideStartbutton(false, false);
        SendReward();
        InstalActionButton(true);
        rewardsLot[numberLot].GetComponent<InfoLot>().AddCurentreward();
    }

    private int getNumberLot()
    {
        // The wheel has eight 45-degree sectors numbered from 1. For example, 100 degrees gives
        // 2.22, truncated to 2, plus 1 is lot 3. Angles run from 0 to under 360, so results run 1
        // to 8, and rewardsLot needs at least nine entries.
        float tf = circle.transform.localEulerAngles.z / 45f;
        int t = (int)tf;
        t++;
        return t;
    }
    private void SendReward()
    {

        // numberLot is kept so TwistCircle can use the same lot again after this returns.
        numberLot = getNumberLot();
        rewardsLot[numberLot].GetComponent<InfoLot>().SendInfoProguctOnLot(true);
    }
    private void SetCheangeSpriteLot()
    {
        foreach (GameObject rew in rewardsLot)
        {
            // Null entries in rewardsLot are skipped.
            if (rew != null)
            {
                rew.GetComponent<InfoLot>().CheangSpriteReward();
            }
        }
    }
	

	void Update () {
	
	}







}
