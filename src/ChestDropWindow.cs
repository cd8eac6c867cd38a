/*
 * Shows the random loot from a chest in a scrollable list and gives each item to the player. Init
 * rolls each possible drop of the chest's ChestEffect against Random.value, falls back to a fixed
 * item when nothing drops, and shows the paging buttons only for more than six items. InitDropList
 * then adds a dark backdrop, builds the list entries, grants the items and wires up paging. The OK
 * and close buttons both detach the backdrop and destroy the window once the dismiss transition
 * ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;

public class ChestDropWindow : MonoBehaviour
{  
    public UIScrollList dropList;
    public SpriteText titleText;
    public UIButton okButton;
    public UIButton closeButton;
    public UIButton nextButton;
    public UIButton prevButton;
    
    private GameObject darkTexture;
    private ChestData chest;
    private ChestEffect chestDrop;
    
    private List<string> drop = new List<string>();
    
    private float scrollPos;
    
    public void Init(ChestData data)
    {
        chest = data;
        titleText.text = Localizator.getText("chestDropTitleFalse");
        chestDrop = GS.resourceParser.getChestEffect(chest.getChestId());   
        int k = 0;
        for (int i=0; i<chestDrop.ItemsCount(); i++)
        {
            // Each item is rolled independently. A probability of 0.3 succeeds when Random.value
            // is below 0.3, so any number of items, including none, can drop.
            if (chestDrop.getDropProb()[i] > Random.value)
            {
                drop.Add(chestDrop.getDropItems()[i]);
                k++;
                titleText.text = Localizator.getText("chestDropTitleTrue");
            }
        }
        // With no successful roll, the list gets the single item T0001 so the window is never
        // empty.
        if (k == 0)
        {
            drop.Add("T0001");
            k++;
            titleText.text = Localizator.getText("chestDropTitleTrue");
        }
        // Six entries or fewer need no paging; a seventh entry turns the next and previous buttons
        // on.
        if (k <= 6)
        {
            prevButton.gameObject.SetActiveRecursively(false);
            nextButton.gameObject.SetActiveRecursively(false);
        }
        else
        {
            prevButton.gameObject.SetActiveRecursively(true);
            nextButton.gameObject.SetActiveRecursively(true);
        }
        InitDropList();
    }
    
    void InitDropList()
    {
        CreateDarkTexture();
        if (drop != null)
        {
            foreach (string id in drop)
            {
                // The prefab is loaded by item id from Items/ChestDrop, and its caption is set on
                // the loaded prefab itself before it is passed to CreateItem.
                GameObject go = Resources.Load("Items/ChestDrop/" + id, typeof(GameObject)) as GameObject;
                string name = Localizator.getText(id + "_name");
                go.GetComponent<ChestDropName>().DropName(name);
                dropList.CreateItem(go);
                dropList.PositionItems();
                // Each dropped id goes into the inventory. It is also added as a stuff item only
                // when resourceParser has stuff data for it.
                GS.Player.AddInventoryItem(id);
                if (GS.resourceParser.getStuffData(id) != null)
                {
                    PlayerStuffAPI.addItem(id, 1);
                }
            }
        }
        dropList.ScrollListTo(0f);
        dropList.RepositionItems();
        if( dropList && dropList.Count > 0)
        {
            // Paging moves scrollPos in steps of 2, clamped to the range 0 to 2. For example, next
            // from 0 gives 2, and next again stays at 2.
            nextButton.SetValueChangedDelegate((nb)=>{
                scrollPos += 2f;
        if (scrollPos > 2f )
        {
            scrollPos = 2f;
        }
    dropList.ScrollListTo(scrollPos);
            dropList.RepositionItems();
        });
           prevButton.SetValueChangedDelegate((pv)=>{
                scrollPos -= 2f;
                if (scrollPos < 0f)
                {
                    scrollPos = 0f;
                }
                dropList.ScrollListTo(scrollPos);
                dropList.RepositionItems();
            });
        }
    }
    
    void OnEnable()
    {
        // Handlers are attached each time the window is enabled, and both buttons close it the
        // same way.
        okButton.SetValueChangedDelegate(OnCloseButton);
        closeButton.SetValueChangedDelegate(OnCloseButton);
    }
    
    void CreateDarkTexture()
     {
         GameObject go = Resources.Load("DarkTexture", typeof(GameObject)) as GameObject;
         GameObject instance = (GameObject)Instantiate(go);
         instance.transform.parent = transform;
         instance.transform.localPosition = new Vector3(0f, 0f, 0.1f);
         darkTexture = instance;
     }
     
     void OnCloseButton(IUIObject btn)
     {
         if(darkTexture)
         {
             // The backdrop is unparented first so it no longer follows the panel during the
             // transition. Both are destroyed when the transition ends.
             darkTexture.transform.parent = null;
         }
         GetComponent<UIPanel>().AddTempTransitionDelegate(
             delegate(UIPanelBase panel, EZTransition trans)
             {
                 if(darkTexture)
                 {
                     Destroy(darkTexture);
                 }
                Destroy(gameObject);
             }
             );
         GetComponent<UIPanel>().StartTransition("Dismiss Forward");
     }
}
