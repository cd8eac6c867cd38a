/*
 * Shows charger A of a collection: an icon built from the item prefab, a have/need count read from
 * the player's inventory, and a button that opens the ChargersStore panel. Initialize must run
 * before the button does anything, because the store opens only when chargerInfo is set. Reset
 * tears down the icon and text so that Initialize can be called again for another collection.
 */
using UnityEngine;

public class ChargersObjectA : MonoBehaviour
{
	public GameObject 	ChargersIcon;
	public SpriteText 	countText;
	public UIButton 	ChargersButton;
	
	private GameObject view;
	private ChargersCollections 	chargerInfo; 
	
	public GameObject getViewObject(){
		return view;
	}
	
	public void DisabledChargerButton()
	{
		ChargersButton.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
	}
	
	public void NormalChargerButton()
	{
		ChargersButton.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}
	
	void OnEnable()
	{
		ChargersButton.SetValueChangedDelegate(OnChargersButton);
	}
	
	void OnChargersButton(IUIObject btn)
	{
		ChargersStoreStart();
	}
	
	public void Reset()
    {
        chargerInfo = null;
        if (view)
        {		
			Destroy(view);
    		view = null;
        }
		countText.Text = string.Empty;		
    }
	
	public void Initialize(ChargersCollections chargersCollectionsInfo)
    {
        // Resetting first destroys any earlier icon before a new one is made. The argument must be
        // non-null because its fields are read directly below.
        Reset();
		chargerInfo = chargersCollectionsInfo;
		view = GetView();
		string chargerA = chargerInfo.ChargersA;
		int chargersInInventory = PlayerStuffAPI.getItemCount(chargerA);
		int needChargers = chargerInfo.NeedChargersA;
		// With 3 held and 5 needed, the label reads 3/5 and the button stays enabled. At 5/5 or
		// more, the button is disabled because nothing more is needed.
		string str = chargersInInventory.ToString() + "/" + needChargers.ToString();
		countText.Text = str;
		if(chargersInInventory >= needChargers)
		{
			DisabledChargerButton();
		}
		else
		{
			NormalChargerButton();
		}
	}
		
	private GameObject GetView()
    {	
		if(GS.Player == null)
    	{
    	    return null;			
		}
		
		if(chargerInfo == null)
		{
			return null;	
		}
		
		GameObject prefab = chargerInfo.GetPrefabA();
        GameObject instance = null;
			
		if (prefab)
            {
                instance = Instantiate(prefab) as GameObject;
            	instance.transform.parent = ChargersIcon.transform;
            	// The icon is placed 0.2 units along negative z from its anchor and sized 50 by
            	// 50, or 100 by 100 on HD screens.
            	instance.transform.position = ChargersIcon.transform.position - Vector3.forward*0.2f;
				if(!DeviceManager.isScreenHD())
				{
   					instance.GetComponent<SpriteBase>().SetSize(50,50);
				}
				else
				{
					instance.GetComponent<SpriteBase>().SetSize(100,100);
				}
            return instance;
            }
		return null;
	}
	
	public GameObject ChargersStoreStart(){
		
		if(GS.Player == null)
    	{
    	    return null;			
		}
		
		if(chargerInfo == null)
		{
			return null;	
		}
		GameObject prefab = null;
		if(!DeviceManager.isScreenHD())
		{
			prefab = (GameObject)Resources.Load("ChargersStore", typeof(GameObject));
        }
		else
		{
			prefab = (GameObject)Resources.Load("ChargersStore_HD", typeof(GameObject));
		}
		
		// The store panel is placed at z -50 and receives the whole collection, so it can show
		// both chargers.
		GameObject instance = (GameObject)Instantiate( prefab, new Vector3(0,0,-50), Quaternion.identity );
		instance.GetComponent<ChargersStore>().Init(chargerInfo);
		
		
		return null;
		
	}
	
	public ChargersCollections GetChargerInfo(){
		return chargerInfo;
	}
	
}
