/*
 * Shows one item of a sale bundle: its localized name, an "x N" count only when N exceeds 1, and
 * the item's game prefab as a child sprite capped at 120 units. ResetView destroys that sprite and
 * clears the texts and data so the frame can be filled again.
 */
using UnityEngine;

[AddComponentMenu("FC/Sale Window/Deal Frame")]
public class DealFrame : MonoBehaviour, IDataView<DealFrameInitData> {
    public SpriteText nameText;
    public SpriteText countText;

    private GameObject dataView;

    DealFrameInitData initData;
    public void Init(DealFrameInitData data) {
        initData = data;
        nameText.Text = initData.ObjectInfo.getNameLoc();
        if (initData.Count > 1)
        {
            countText.Text = "x " + initData.Count;
        }
        else
        {
            countText.Text = string.Empty;
        }

        dataView = Instantiate(initData.ObjectInfo.GetGamePrefab()) as GameObject;
        dataView.transform.parent = transform;

        dataView.transform.setLocalPosition(0, 0, -0.2f);
        dataView.transform.setLocalScale(1, 1, 1);
        dataView.GetComponent<SpriteBase>().setMaxSize(120);
    }

    public void ResetView()
    {
        if (dataView)
        {
            Destroy(dataView);
            dataView = null;
        }
        nameText.Text = string.Empty;
        countText.Text = string.Empty;
        initData = null;
    }
}

/// <summary>
/// Data handed to DealFrame.Init: the item to show and how many of it the bundle holds.
/// </summary>
public class DealFrameInitData {
    public InventoryObjectInfo ObjectInfo { get; set; }
    public int Count { get; set; }
}
