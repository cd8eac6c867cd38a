/*
 * Shows an offer's count and, when a tap hits this object, a hint with the offer's tooltip.
 */
using System;
using UnityEngine;

[AddComponentMenu("FC/Other/BonusStockView")]
public class BonusStockView : MonoBehaviour
{
	public SpriteText countText;
	
	public void initWithOffer(Offer offer)
	{
		if(countText)
		{
			countText.Text = offer.getCount().ToString();
		}
		
		// A GUID suffix makes the name unique, so the name-based hit test below matches only this
		// instance.
		this.name += Guid.NewGuid().ToString();
		
		this.SetTapAction(delegate(Vector2 position) {
			if(U.MainCameraHitName(position) == this.name)
			{
				HintWindow.ShowInExactPosition(
					"Offer info",
					offer.getToolTip(),
					this.transform.position - Vector3.forward * 40 + Vector3.up * 320
				);
			}
		});
	}
	
	// Use this for initialization
	void Start()
	{
	}
}
