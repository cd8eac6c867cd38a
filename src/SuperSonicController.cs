using UnityEngine;

/// <summary>
/// Drives the Supersonic offerwall and reward video for CommerceController and the bank. The ad
/// stand-in shows nothing and rewards nothing, so the bank set through setSuperSonicMonetization is
/// never given gold. getInstance returns null until the component is added.
/// </summary>
public class SuperSonicController : MonoBehaviour {

	private static SuperSonicController instance;

	public static SuperSonicController getInstance(){return instance;}

	/// <summary>
	/// Receives earned gold (addMoneySuperSonic); nothing is earned here.
	/// </summary>
	private ISuperSonicMonetization monetization;

	private void Awake()
	{
		instance = this;
	}

	public void Init()
	{
		Debug.Log ("SuperSonic: Init");
	}

	/// <summary>
	/// Only on the AMAZON and NOOK stores, which show a reward video in place of the offer wall.
	/// </summary>
	public void InitRewardVideo()
	{
		Debug.Log ("SuperSonic: InitRewardVideo");
	}

	public void ShowRewardVideo()
	{
		Debug.Log ("SuperSonic: no reward video to show");
	}

	public void ShowOfferWall()
	{
		Debug.Log ("SuperSonic: no offer wall to show");
	}

	public void setSuperSonicMonetization(ISuperSonicMonetization bank)
	{
		monetization = bank;
	}
}
