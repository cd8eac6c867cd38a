/*
 * Shows a hint window describing one daily reward when this object's button is pressed, turning
 * the item id into localized text.
 */
using UnityEngine;

public class InfoDayLot : MonoBehaviour {

	public string idItem;
	private UIButton onButton;


	void Start () {
		UIButton thisButton = gameObject.GetComponent<UIButton>();
		thisButton.SetValueChangedDelegate(OnStartButton);
	}

	private void OnStartButton(IUIObject btn)
	{	
		CreateInfoWindow();
	}

	/// <summary>
	/// Gold and Silver ids give the amount after the prefix plus the localized currency name, so
	/// "Gold50" becomes "50" and the Golds text; any other id drops its last two characters and
	/// adds "_name" as a localization key.
	/// </summary>
	private string GetText
	{
		get{ 
			if(idItem.Substring(0,"Gold".Length)=="Gold"){
				return idItem.Substring("Gold".Length,idItem.Length-"Gold".Length)+"   "+Localizator.getText("Golds");
			}else if(idItem.Substring(0,"Silver".Length)=="Silver"){
				return idItem.Substring("Silver".Length,idItem.Length-"Silver".Length)+"   "+Localizator.getText("Silvers");;
			}else{
				string stringLO=Localizator.getText(idItem.Substring(0,idItem.Length-"_1".Length)+"_name");
				return stringLO;
			}
		}
	}

	private void CreateInfoWindow(){
		HintWindow.Show(Localizator.getText("static_reward_text"),GetText,new Vector3(0f,0f,-62f));
	}
}
