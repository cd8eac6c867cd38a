/*
 * Runs the roulette button: a press opens a roulette window, and those windows call back into this
 * singleton. Addreward gives each reward to the player at once and queues icons in items.
 * CreatItems, called when a window closes, emits the queued icons and empties the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RouletteButton : Singleton<RouletteButton>
{

    private UIButton circleButton;
    public GameObject RolleteWindowHd;
    public float forces;
    public List<string> items;
	// Use this for initialization
	void Start () {

        circleButton = this.gameObject.GetComponent<UIButton>();
        circleButton.SetValueChangedDelegate(OnStartButton);
        // The rigidbody is capped at an angular velocity of 15 and given one small torque at
        // start, so the button turns on its own.
        circleButton.gameObject.rigidbody.maxAngularVelocity = 15f;
        StartCoroutine(TwistCircle());
	}
    
    void OnStartButton(IUIObject btn)
    {
        Instantiate(RolleteWindowHd);

    }

    /// <summary>
    /// Turns one reward string into icon entries. Gold and Silver amounts are scaled down: Gold25
    /// gives two GOLD4 icons, Silver10000 gives three SILVERUNIVERSAL icons, and amounts below 10
    /// or 3000 give none. Other ids repeat by their two-digit suffix, so "Txyz03" adds Txyz three
    /// times. Non-gold ids need at least six characters, or Substring(0, 6) throws.
    /// </summary>
    private void AddItemList(string tId)
    {
        if (tId.Substring(0, 4) == "Gold")
        {
            int am = int.Parse(tId.Substring(4, tId.Length - 4));
            am /= 10;
            for (int k = 0; k < am; k++)
            {
                items.Add("GOLD4");
            }
        }
        else if (tId.Substring(0, 6) == "Silver")
        {
            int am = int.Parse(tId.Substring(6, tId.Length - 6));
            am /= 3000;
            for (int k = 0; k < am; k++)
            {
                items.Add("SILVERUNIVERSAL");
            }
        }
        else
        {
            int amount = int.Parse(tId.Substring(tId.Length - 2, 2));
            for (int k = 0; k < amount; k++)
            {
                items.Add(tId.Substring(0, tId.Length - 2));
            }
        }
    }
    public void Addreward(string[] temp)
    {
        foreach (string tId in temp)
        {
            AddItemList(tId);
            if (tId.Substring(0, 4) == "Gold")
            {
                // Gold and silver use the whole remainder after the prefix, not two digits, so
                // Gold250 adds 250 gold.
                int amount = int.Parse(tId.Substring(4));
                Game.getMonetaryManager().AddGold(amount, false);
            }
            else if (tId.Substring(0, 6) == "Silver")
            {
                int amount = int.Parse(tId.Substring(6));
                Game.getMonetaryManager().AddSilver(amount, false, false);
            }
            else
            {
                int amount = int.Parse(tId.Substring(tId.Length - 2, 2));
                // Other ids are routed by prefix as in ProgresChestWindow; an id starting with CR
                // or CH passes both the C test and the two-letter test.
                if (tId.Substring(0, 1) != "W")
                {
                    if (tId.Substring(0, 1) == "T" || tId.Substring(0, 1) == "B" || tId.Substring(0, 1) == "C")
                    {
                        for (int k = 0; k < amount; k++)
                        {
                            GS.Player.AddInventoryItem(tId.Substring(0, tId.Length - 2));
                        }
                    }

                    if (tId.Substring(0, 1) == "S" || tId.Substring(0, 2) == "CR" || tId.Substring(0, 2) == "CH") {
						PlayerStuffAPI.addItem(tId.Substring(0,tId.Length-2), amount); 
					}


                    if (tId.Substring(0, 2) == "ch") {
                        PlayerChestAPI.addItem( tId.Substring(0, tId.Length-2), amount );
                    }

                }
                else
                {
                    GS.Player.AddInventoryWeaponsItem(tId.Substring(0, tId.Length - 2), amount);

                }
            }
        }
    }
    public void CreatItems()
    {
        
        foreach (string tId in items)
        {
            Vector3 ItemPosition = new Vector3(0,0,-4);
            EffectsController.GetSingleton().EmitObjectChest(tId, new Vector3(ItemPosition.x + UnityEngine.Random.Range(-500, 500), ItemPosition.y + UnityEngine.Random.Range(-500, 500), -10));
        }
        // Clearing keeps the same icons from being emitted again on the next close.
        items.Clear();

    }
    private IEnumerator TwistCircle()
    {
        forces = 10f;
        circleButton.gameObject.rigidbody.AddTorque(Vector3.back * forces);
        yield return new WaitForSeconds(15f);
        
    }
}
