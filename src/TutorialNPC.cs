/// <summary>
/// Binds an inventory object to a tappable view and shows its localized name. When a tap lands on
/// that view while no dialog or tools panel is open, it marks a modal dialog and opens a monster
/// window for the object. Setup must run before any tap arrives.
/// </summary>
public class TutorialNPC : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject view;
	public SpriteText nameText;
	private InventoryObjectInfo objectInfo;
	private UnityEngine.GameObject monsterWindowPrefab;

	private int mViewIndex;

	[UnityEngine.HideInInspector]
	public string id;

	public void Setup(InventoryObjectInfo info, Line line, int pViewIndex)
	{
		objectInfo = info;
		id = System.Guid.NewGuid().ToString();
		view.GetComponent<TapReceiver>().tapAction = new TapAction(this.Tap);
		// The unique suffix lets Tap's name comparison match only this instance's view.
		view.name += System.Guid.NewGuid().ToString();
		nameText.Text = objectInfo.getNameLoc();
		mViewIndex = pViewIndex;
	}

	public int ViewIndex
	{
		get
		{
			return mViewIndex;
		}
	}

	public InventoryObjectInfo Info
	{
		get
		{
			return objectInfo;
		}
	}
	
	private void Tap(UnityEngine.Vector2 pos)
	{
		if (!Utility.ExistActiveDialog && !Utility.ExistModalDialog 
			&& !Utility.ToolsDialogVisible && Utility.MCObjName(pos) == view.name)
		{
			Utility.SetModalDialog();
			// The prefab is fetched on the first qualifying tap and reused afterwards.
			if (!monsterWindowPrefab)
			{
				monsterWindowPrefab = PrefabsHolder.GetMonsterWindowPrefab();
			}
			var instance = UnityEngine.Object.Instantiate(monsterWindowPrefab, new UnityEngine.Vector3(0f, 0f, -50f), 
				UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
			instance.GetComponent<MonsterWindow>().Setup(objectInfo, this.gameObject);
		}
	}
}
