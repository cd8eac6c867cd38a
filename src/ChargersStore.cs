/*
 * A popup that lists both chargers of a collection. Init passes the collection to the A and B
 * child panels and adds a dark backdrop. Either button then reloads the collections page and
 * destroys the popup along with its backdrop.
 */
using UnityEngine;

public class ChargersStore : MonoBehaviour
{
  public GameObject		 	chargerA;
  public GameObject		 	chargerB;
  public ChargersCollections chargerInfo;
  public UIButton 			closeButton;
  public UIButton 			okButton;
  
  private GameObject darkTexture;
	
  public void Init(ChargersCollections chargersCollectionsInfo){
	chargerInfo = chargersCollectionsInfo;
    chargerA.GetComponentInChildren< ChargersStoreA >().Initialize( chargerInfo );
	chargerB.GetComponentInChildren< ChargersStoreB >().Initialize( chargerInfo );
    okButton.Text = "Ok";
	createDarkTexture();
  }
  
  void OnEnable()
  {
    closeButton.SetValueChangedDelegate(OnCloseButton);
    okButton.SetValueChangedDelegate(OnCloseButton);
  }
  
  /// <summary>
  /// chargerInfo must be set, normally by Init, before either button fires. Otherwise reading
  /// PageColl throws.
  /// </summary>
  void OnCloseButton(IUIObject btn)
  {
	ChargersUtils.InstanceOf<CollectionsPanel>().LoadPage( chargerInfo.PageColl );
	close();
  }
	
  private void createDarkTexture(){
		GameObject prefab = (GameObject)Resources.Load("DarkTexture", typeof(GameObject));
		GameObject instance = (GameObject)Instantiate( prefab );
		instance.transform.parent = this.transform;
		// The backdrop is a child of the popup and sits 0.1 further along z, so it moves with the
		// popup.
		instance.transform.localPosition = new Vector3(0,0,0.1f);
		darkTexture = instance;
	}
	
  public void close(){
	if(darkTexture)
	{
		darkTexture.transform.parent = null;
	}
	if(darkTexture)
	{
		Destroy(darkTexture);
	}
	Destroy (this.gameObject);		
  }
}
