/*
 * Keeps one persistent HUD holding the store, inventory and collections buttons across scene
 * loads, and shows or hides them by scene name and tutorial state. Start keeps the first instance
 * through DontDestroyOnLoad and destroys later copies, using a static flag. SetToggles runs on
 * Start and after each level load. The two layout methods animate all three buttons between a
 * stock and a no-stock column through TranslateFromToCommand, with y values chosen by
 * DeviceManager.isScreenHD.
 */
using System;
using UnityEngine;

public class GUIController : Singleton<GUIController> 
{
    public UIButton storeButton;            // Кнопка магазина
    public UIButton inventoryButton;        // Кнопка инвентаря
    public UIButton collectionsButton;      // Кнопка коллекций
    /// <summary>
    /// Shared by all instances. The first Start sets it and this class never clears it, so any
    /// later instance destroys itself.
    /// </summary>
    private static bool alreadyExist            = false;
    
    /// <summary>
    /// Duration passed to every Translate call in the two layout methods.
    /// </summary>
    float mButtonAnimationTime = 0.3f;
    
    /// <summary>
    /// Each position getter keeps x at 830 and z at -20 and changes only y by screen type. For the
    /// store in the stock layout, y is -292.0 on non-HD screens and -534.2 on HD screens.
    /// </summary>
    Vector3 GetSTOCK_STORE_BTN_POSITION()
    {        
        if (!DeviceManager.isScreenHD())
        {
            return new Vector3(830f, -292.0f, -20f);
        }
        else
        {
            return new Vector3(830f, -534.2f, -20f);    
        }
    }

    Vector3 GetNO_STOCK_STORE_BTN_POSITION()
    {
        if (!DeviceManager.isScreenHD())
        {
            return new Vector3(830f, -212.8f, -20f);
        }
        else
        {
            return new Vector3(830f, -424.8f, -20f);
        }
    }

    Vector3 GetSTOCK_INVENTORY_BTN_POSITION()
    {
        if (!DeviceManager.isScreenHD())
        {
            return new Vector3(830f, -75.1f, -20f);
        }
        else
        {
            return new Vector3(830f, -202.1f, -20f);
        }
    }
        
    Vector3 GetNO_STOCK_INVENTORY_BTN_POSITION()
    {
        if (!DeviceManager.isScreenHD())
        {
            return new Vector3(830f, -5.44f, -20f);
        }
        else
        {
            return new Vector3(830f, -10.88f, -20f);
        }
    }
    
    Vector3 GetNO_STOCK_COLLECTION_BTN_POSITION()
    {
        if (!DeviceManager.isScreenHD())
        {
            return new Vector3(830f, 191.4f, -20f);
        }
        else
        {
            return new Vector3(830f, 382.4f, -20f);
        }
    }

    Vector3 GetSTOCK_COLLECTION_BTN_POSITION()
    {
        if (!DeviceManager.isScreenHD())
        {
            return new Vector3(830f, 140.0f, -20f);
        }
        else
        {
            return new Vector3(830f, 128.25f, -20f);
        }
    }

    /// <summary>
    /// Animates each button from its no-stock position to its stock position. The start point is
    /// fixed, not the button's current position.
    /// </summary>
    public void SetStockButtonPositions()
    {            
        collectionsButton.GetComponent<TranslateFromToCommand>().Translate(GetNO_STOCK_COLLECTION_BTN_POSITION(), GetSTOCK_COLLECTION_BTN_POSITION(), mButtonAnimationTime);
        inventoryButton.GetComponent<TranslateFromToCommand>().Translate(GetNO_STOCK_INVENTORY_BTN_POSITION(), GetSTOCK_INVENTORY_BTN_POSITION(), mButtonAnimationTime);
        storeButton.GetComponent<TranslateFromToCommand>().Translate(GetNO_STOCK_STORE_BTN_POSITION(), GetSTOCK_STORE_BTN_POSITION(), mButtonAnimationTime);     
    }    
                            
    /// <summary>
    /// The reverse of SetStockButtonPositions: each button animates from its stock position to its
    /// no-stock position.
    /// </summary>
    public void SetNoStockButtonPositions()
    {   
        collectionsButton.GetComponent<TranslateFromToCommand>().Translate(GetSTOCK_COLLECTION_BTN_POSITION(), GetNO_STOCK_COLLECTION_BTN_POSITION(), mButtonAnimationTime);
        inventoryButton.GetComponent<TranslateFromToCommand>().Translate(GetSTOCK_INVENTORY_BTN_POSITION(), GetNO_STOCK_INVENTORY_BTN_POSITION(), mButtonAnimationTime);
        storeButton.GetComponent<TranslateFromToCommand>().Translate(GetSTOCK_STORE_BTN_POSITION(), GetNO_STOCK_STORE_BTN_POSITION(), mButtonAnimationTime);     
    }   

    void Start() 
    {
        if(alreadyExist == false)
        {
            alreadyExist = true;
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A duplicate returns here without calling SetToggles, so only the surviving instance
            // changes button visibility.
            UnityEngine.Object.Destroy(gameObject);
            return;
        }
        
        SetToggles();
    }

    /// <summary>
    /// While the tutorial or a tree update is active, the buttons are hidden in the four main-room
    /// scenes and left as they are elsewhere. Otherwise they are shown only in those four scenes
    /// and hidden in every other scene.
    /// </summary>
    public void SetToggles()
    {
        if(TutorialController.TutorialEnabled() == true || TreeUpdateController.updTree == true)
        {          
            if(Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame"))
            {
                storeButton.gameObject.SetActiveRecursively(false);
                inventoryButton.gameObject.SetActiveRecursively(false);
                collectionsButton.gameObject.SetActiveRecursively(false);
            }
        }
        else
        {
            if(Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame"))
            {
                storeButton.gameObject.SetActiveRecursively(true);
                inventoryButton.gameObject.SetActiveRecursively(true);
                collectionsButton.gameObject.SetActiveRecursively(true);
            }
            else
            {
                storeButton.gameObject.SetActiveRecursively(false);
                inventoryButton.gameObject.SetActiveRecursively(false);
                collectionsButton.gameObject.SetActiveRecursively(false);
            }
        }
    }
    
    /// <summary>
    /// Unity calls this after each scene load. Because this object persists, it re-applies button
    /// visibility for the new scene.
    /// </summary>
    private void OnLevelWasLoaded(int lvl)
    {
        SetToggles();
    }   
}
