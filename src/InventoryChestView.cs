/*
 * One slot of the chest inventory page. It shows a chest's name, owned count and icon, adds a use
 * button when at least one is owned, and on tap shows a hint with the chest description. Init
 * resets the slot first, and Reset destroys the icon and button it created and clears data and the
 * tap handler. Using a chest opens a drop window for it, removes one from the player's chest
 * items, then has InventoryChestTab reload its page, which rebuilds this slot.
 */
using UnityEngine;
using Framework;

[AddComponentMenu("FC/Views/Inventory Energy View")]
public class InventoryChestView : MonoBehaviour
{
    public SpriteText itemName = null;
    public SpriteText itemCount = null;

    [HideInInspector]
    public GameObject itemView = null;
    [HideInInspector]
    public GameObject useButtonInstance = null;

    public ChestData data = null;
    
    /// <summary>
    /// Local offsets of the icon and the use button under this slot.
    /// </summary>
    private Vector3 localViewPosition = new Vector3(0, 0, -0.4f);
    private Vector3 localUseButtonPosition = new Vector3(0, -130, -0.2f);

    public void Init(ChestData chest)
    {
        Reset();
        data = chest;
        itemName.Text = data.getName();
        // The count is read from the player's chest item manager, keyed by the chest id.
        itemCount.Text = GS.Player.getChestItemManager().getItemCount(data.getChestId()).ToString();
        UpdateButton();
        itemView = CreateEnergyView();
        GetComponent<TapReceiver>().tapAction = Tap;
    }

    public void Reset()
    {
        itemName.Text = string.Empty;
        itemCount.Text = string.Empty;
        if (itemView)
        {
            Destroy(itemView);
            itemView = null;
        }
        if (useButtonInstance)
        {
            Destroy(useButtonInstance);
            useButtonInstance = null;
        }
        data = null;
        GetComponent<TapReceiver>().tapAction = null;
    }

    private void Tap(Vector2 pos)
    {
        // Reacts only when the tap hit this slot by name, the slot holds a chest, and no modal
        // dialog is open.
        if (Utility.MCObjName(pos) == name && data != null && !Utility.ExistModalDialog)
        {
            float x = transform.position.x;
            float iconSize = GetComponent<SpriteBase>().height;
            // The hint is centered on the slot's x and sits 89 units above its top edge. For a
            // slot 100 high, that is 50 + 89 = 139 above the center.
            float y = transform.position.y + iconSize * 0.5f + 89.0f;
            float z = -50;

            string txt = data.getDescription();
            Vector3 vPos = new Vector3(x, y, z);
            HintWindow.Show(data.getName(), txt, vPos);
        }
    }

    private void UpdateButton()
    {
        if (GS.Player != null)
        {
            if (GS.Player.getChestItemManager().getItemCount(data.getChestId()) > 0)
            {
                useButtonInstance = CreateUseButton();
                useButtonInstance.GetComponent<UIButton>().SetValueChangedDelegate(
                    (o1) =>
                    {
                        // The statistic name drops the last seven characters of the icon object's
                        // name, the "(Clone)" suffix Unity gives instantiated objects.
                        Singleton<GS>.GetSingleton().SendStatisticInfo("use_item_chest_" +
                                itemView.name.ToString().Substring(0, (itemView.name.ToString().Length - 7)));
                        // The count is checked again at click time, before the window opens or a
                        // chest is removed.
                        if (GS.Player.getChestItemManager().getItemCount(data.getChestId()) > 0)
                        {
                            // The window is created and given this slot's data before the chest is
                            // removed. LoadCurrent then resets this slot, which sets data to null.
                            CreadChestWindow();
                            GS.Player.getChestItemManager().removeItem(data.getChestId(), 1);
                            InventoryChestTab.Instance.LoadCurrent();
                        }
                    }
                    );
            }
        }
    }

    private GameObject CreadChestWindow()
    {
        if (GS.Player == null)
        {
            return null;
        }
        if (data == null)
        {
            return null;
        }
        GameObject chestWindowPrefab = null;
        chestWindowPrefab = (GameObject)Resources.Load("DropChest", typeof(GameObject));
        // Instantiates the DropChest prefab from Resources at z -50. The caller ignores the return
        // value.
        GameObject chestWindowObject = (GameObject)Instantiate(chestWindowPrefab, new Vector3(0, 0, -50), Quaternion.identity);

        if (!DeviceManager.isScreenHD())
        {
            // The window is shown at half scale on non-HD screens and at full scale on HD screens.
            chestWindowObject.transform.localScale = Vector3.one * 0.5f;
        }
        else
        {
            chestWindowObject.transform.localScale = Vector3.one;
        }

        chestWindowObject.GetComponent<ChestDropWindow>().Init(data);
        return null;
    }

    private GameObject CreateEnergyView()
    {
        if (data != null)
        {
            GameObject prefab = data.getIconPrefab();
            GameObject obj = (GameObject)Instantiate(prefab);
            obj.transform.parent = transform;
            // The icon is capped at 128 on every screen type.
            obj.GetComponent<SpriteBase>().setMaxSize(128);
            obj.transform.localPosition = localViewPosition;
            obj.transform.localScale = Vector3.one;
            return obj;
        }
        return null;
    }

    private GameObject CreateUseButton()
    {
        GameObject buttonPrefab = (GameObject)Resources.Load("Buttons/UniversalInventoryButton", typeof(GameObject));
        GameObject obj = Utility.CreateObject(buttonPrefab);
        obj.transform.parent = transform;
        localUseButtonPosition = new Vector3(0f, -130f, -0.2f);
        obj.transform.localPosition = localUseButtonPosition;
        obj.transform.localScale = Vector3.one * 2;
        obj.GetComponent<UIButton>().Text = Localizator.getText("all_use_button");
        return obj;
    }
}
