/*
 * Describes the roulette lot for the current bet size. The controller's bet type selects one of
 * three reward arrays and one of three sprites; the reward list is turned into localized text and
 * written to the controller's win label, and the same array can be passed to the roulette button.
 * Pressing the lot shows the list only while the start button is active.
 */
using UnityEngine;

public class InfoLot : MonoBehaviour {

	public RouletteController rController;
	public string[] smolReward;
	public string[] midlereward; 
	public string[] bigReward;
	public GameObject[] sprites;

	private UIButton onButton;

	/// <summary>
	/// Any bet type other than smol, midle or big yields null.
	/// </summary>
	private string[] curentReward
	{
		get{ 
			if(rController.GetBaseBetType=="smol"){
				return smolReward;
			}else if(rController.GetBaseBetType=="midle"){
				return midlereward;
			}else if(rController.GetBaseBetType=="big"){
				return bigReward;
			}
			return null;
		}
	}
	/// <summary>
	/// Sprites 0, 1 and 2 match smol, midle and big; an unknown type leaves every sprite as it was.
	/// </summary>
	public void CheangSpriteReward(){
			if(rController.GetBaseBetType=="smol"){
				sprites[0].SetActive(true);
				sprites[1].SetActive(false);
				sprites[2].SetActive(false);
			}else if(rController.GetBaseBetType=="midle"){
				sprites[0].SetActive(false);
				sprites[1].SetActive(true);
				sprites[2].SetActive(false);
			}else if(rController.GetBaseBetType=="big"){
				sprites[0].SetActive(false);
				sprites[1].SetActive(false);
				sprites[2].SetActive(true);
			}
		}
	void Start () {
		UIButton thisButton = gameObject.GetComponent<UIButton>();
		thisButton.SetValueChangedDelegate(OnStartButton);
	}

	private void OnStartButton(IUIObject btn)
	{	
		if(rController.startbutton.gameObject.activeSelf==true){
			SendInfoProguctOnLot(false);
		}
	}

	public void SendInfoProguctOnLot(bool winText){
		string text;
		int textLength;
		// The heading length is kept so that the "all" entries below can cut the text back to just
		// the heading.
		if(winText){
			text=Localizator.getText("won_lot")+":\n";
			textLength=text.Length;
		}else{
			text=Localizator.getText("static_reward_text")+":\n";
			textLength=text.Length;
		}
		foreach (string item in curentReward) {

			if(item.Substring(0,"Gold".Length)=="Gold"){
				text=text+item.Substring("Gold".Length,item.Length-"Gold".Length)+" "+Localizator.getText("Golds");
			}else if(item.Substring(0,"Silver".Length)=="Silver"){
				text=text+item.Substring("Silver".Length,item.Length-"Silver".Length)+" "+Localizator.getText("Silvers");;
			}else if(item.Substring(0,2)=="CH"){
				int count=System.Convert.ToInt32(item.Substring(item.Length-2,2));
				text=text.Substring(0,textLength)+Localizator.getText("all_charg")+"  x"+count;
			}else if(item.Substring(0,2)=="W0"){
				int count=System.Convert.ToInt32(item.Substring(item.Length-2,2));
				text=text.Substring(0,textLength)+Localizator.getText("all_weapon")+"  x"+count;
			}else if(item.Substring(0,2)=="ch"){
				int count=System.Convert.ToInt32(item.Substring(item.Length-2,2));
				text=text+Localizator.getText(item.Substring(0,item.Length-4)+item.Substring(6,1)+"_name")+" x"+count+"\n";
			}else{
				// Any other entry drops its last two characters to form the key and takes its
				// count from those same two characters.
				int count=System.Convert.ToInt32(item.Substring(item.Length-2,2));
				text=text+Localizator.getText(item.Substring(0,item.Length-"_1".Length)+"_name")+" x"+count+"\n";
			}

		}
		rController.lotWinText.Text=text;
	}
	/// <summary>
	/// Hands the whole current reward array to the roulette button singleton.
	/// </summary>
	public void AddCurentreward(){
			RouletteButton.GetSingleton().Addreward(curentReward);
	}
}
