using System;
using UnityEngine;

/// <summary>
/// Owns the collections panel. Init (run by GS once the player is loaded) creates the panel and
/// parks it off screen, where it stays for the whole game, so that drops and stores can refresh
/// its page at any time (ChargersUtils.InstanceOf&lt;CollectionsPanel&gt;()). The collections
/// button brings it in; its close button dismisses it again. Reached through the lazily found
/// Instance; the first controller persists across scenes and later copies destroy themselves.
/// </summary>
[AddComponentMenu("MysteryManor/Collections Panel Controller")]
public class CollectionsPanelController : MonoBehaviour
{
	public GameObject collectionsPanelPrefab;
	/// <summary>
	/// The window for sending a collection item to a friend (SendItemWindow), opened by
	/// CollectableObject.
	/// </summary>
	public GameObject friendsPanelPrefab;
	/// <summary>
	/// The HUD's collections button; GUIController's is used when none is set.
	/// </summary>
	public UIButton collectionsButton;

	private GameObject mPanel;
	private GameObject mDarkTexture;
	private bool mVisible;

	private Vector3 visiblePosition   = new Vector3(0f,    0f,    -25f);
	/// <summary>
	/// Far off screen, where the hidden panel is parked.
	/// </summary>
	private Vector3 invisiblePosition = new Vector3(5000f, 5000f, 100f);

	private static CollectionsPanelController _inst;

	public static CollectionsPanelController Instance
	{
		get
		{
			// GS calls Init at start whether or not the scene holds a controller, so one is made
			// when none is found.
			if(!_inst)
				_inst = GS.FindObj<CollectionsPanelController>();
			if(!_inst)
				_inst = new GameObject("CollectionsPanelController").AddComponent<CollectionsPanelController>();
			return _inst;
		}
	}

	void Awake()
	{
		if(_inst && _inst != this)
		{
			Destroy(gameObject);
			return;
		}
		_inst = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Safe to call again: the panel is made once. Without a panel prefab it only logs, and the
	/// collections button then does nothing.
	/// </summary>
	public void Init()
	{
		if(!friendsPanelPrefab)
			friendsPanelPrefab = PrefabsHolder.GetFriendsPanelPrefab();

		if(!mPanel)
		{
			if(!DeviceManager.isScreenHD())
				U.LoadPrefabIfNeeded(ref collectionsPanelPrefab, "CollectionsPanel");
			else
				U.LoadPrefabIfNeeded(ref collectionsPanelPrefab, "CollectionsPanelHD");

			if(collectionsPanelPrefab)
			{
				mPanel = Instantiate(collectionsPanelPrefab, invisiblePosition, Quaternion.identity) as GameObject;
				// A child of this object, so it survives scene loads with it.
				mPanel.transform.parent = transform;
				mPanel.GetComponent<CollectionsPanel>().LoadPage(CollectionsPanel.collectionNamberPage);
			}
			else
			{
				Debug.LogWarning("CollectionsPanel prefab not found");
			}
		}

		if(!collectionsButton)
		{
			GUIController gui = GS.FindObj<GUIController>();
			if(gui)
				collectionsButton = gui.collectionsButton;
		}
		if(collectionsButton)
			collectionsButton.SetValueChangedDelegate(OnCollectionsButton);
	}

	/// <summary>
	/// Brings the panel in on its current page, marks it as the active dialog and runs
	/// actionWhenShown once it is in (callers use it to turn to a page). Does nothing while it is
	/// already shown.
	/// </summary>
	public void Show(Action actionWhenShown)
	{
		if(mVisible)
			return;
		if(!mPanel)
			Init();
		if(!mPanel)
			return;

		mVisible = true;
		Utility.SetActiveDialog();

		mPanel.transform.position = visiblePosition;
		CreateDarkTexture();
		mPanel.GetComponent<CollectionsPanel>().LoadCurrent();

		UIPanel panel = mPanel.GetComponent<UIPanel>();
		panel.AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t)
		{
			if(actionWhenShown != null)
				actionWhenShown();
		});
		panel.StartTransition("Bring In Forward");
	}

	/// <summary>
	/// Dismisses the panel and parks it off screen when the transition ends; the active dialog is
	/// cleared at once. Ignored while a modal dialog is open.
	/// </summary>
	public void Hide()
	{
		if(!mVisible || !mPanel || Utility.ExistModalDialog)
			return;

		mVisible = false;
		Utility.DisableActiveDialog();
		if(mDarkTexture)
		{
			Destroy(mDarkTexture);
			mDarkTexture = null;
		}

		GameObject panelObject = mPanel;
		UIPanel panel = mPanel.GetComponent<UIPanel>();
		panel.AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t)
		{
			if(!mVisible && panelObject)
				panelObject.transform.position = invisiblePosition;
		});
		panel.StartTransition("Dismiss Forward");
	}

	/// <summary>
	/// The dim backdrop is parented to the panel, 0.2 units behind it.
	/// </summary>
	void CreateDarkTexture()
	{
		GameObject darkTexturePrefab = PrefabsHolder.getDarkTexturePrefab();
		if(darkTexturePrefab && !mDarkTexture)
		{
			mDarkTexture = Instantiate(darkTexturePrefab) as GameObject;
			mDarkTexture.transform.parent = mPanel.transform;
			mDarkTexture.transform.localPosition = new Vector3(0f, 0f, 0.2f);
		}
	}

	void OnCollectionsButton(IUIObject btn)
	{
		if(mVisible)
			return;
		if(Utility.ExistActiveDialog || Utility.ExistModalDialog || Utility.ToolsDialogVisible)
			return;
		Show(null);
	}
}
