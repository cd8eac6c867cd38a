/*
 * Shows charger B of a collection the same way the A slot does, but reads ChargersB, NeedChargersB
 * and GetPrefabB. It shows an icon, a have/need count from the player's inventory, and a button
 * that opens the ChargersStore panel for the whole collection. Initialize must run before the
 * button or MyDelegat has any effect, since both stop when chargerInfo is null. Reset destroys the
 * icon and clears the text.
 */
using UnityEngine;

public class ChargersObjectB : MonoBehaviour
{
	public GameObject 	ChargersIcon;
	public SpriteText 	countText;
	public UIButton 	ChargersButton;
	
	
	private GameObject view;
	public ChargersCollections 	chargerInfo; 
	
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
		ChargersStore();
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
		
		Reset();
		
		chargerInfo = chargersCollectionsInfo;
		// GetView returns null when there is no player, no collection or no prefab. In that case
		// the slot has no icon, but the count below is still filled in.
		view = GetView();
		string chargerB = chargerInfo.ChargersB;
		int chargersInInventory = PlayerStuffAPI.getItemCount(chargerB);
		int needChargers = chargerInfo.NeedChargersB;
		
		string str = chargersInInventory.ToString() + "/" + needChargers.ToString();
		countText.Text = str;
		// With 7 held and 4 needed, the label shows 7/4 and the button is disabled. With 2 held,
		// it shows 2/4 and the button stays active.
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
		
		GameObject prefab = chargerInfo.GetPrefabB();
        GameObject instance = null;
			
		if (prefab)
            {
                instance = Instantiate(prefab) as GameObject;
            	instance.transform.parent = ChargersIcon.transform;
            	// The icon is offset 0.2 along negative z from the anchor and sized 50 by 50,
            	// doubled on HD screens.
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
	
	public GameObject ChargersStore(){
			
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
		
		// If the named prefab is missing from Resources, the load gives null and Instantiate then
		// throws.
		GameObject instance = (GameObject)Instantiate( prefab, new Vector3(0,0,-50), Quaternion.identity );
		instance.GetComponent<ChargersStore>().Init(chargerInfo);
		
		
		return null;
		
	}
	
	public ChargersCollections GetChargerInfo(){
		return chargerInfo;
	}
    
	/// <summary>
	/// A public handler with the button callback's signature, doing the same as pressing the
	/// button.
	/// </summary>
	public void MyDelegat(IUIObject btn)
	{
		ChargersStore();
	}
}
