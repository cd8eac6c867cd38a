/*
 * Handles a collection-item pickup. StartObject adds the item to the player's inventory when a
 * player exists, while StartObjectChest does not add it, and both save and start the timer. A tap,
 * CollectLoot or the timer each shrink the object toward a screen point and then call UpdateUser.
 * The clicked flag lets only the first of these start an animation. UpdateUser may offer a
 * collection-complete dialog and always destroys the object, and effectApplied makes its body run
 * once even though OnDisable calls it too.
 */
using System.Collections;
using UnityEngine;

public class CollectionObject : LootObject
{
	/// <summary>
	/// Set before Destroy, so the OnDisable triggered by destruction finds it true and returns at
	/// once.
	/// </summary>
	private bool effectApplied;

	private InventoryObjectInfo currentObjectInfo;

	private bool clicked;

	public float waitTime = 5f;

	public int numberSilver = 500;

	private IEnumerator WaitAndApply()
	{
		yield return new WaitForSeconds(waitTime);
		// Timer path; skipped if a tap or CollectLoot already started the fly-away.
		if (!clicked)
		{
			// Fixed destination (0, 500) that keeps the current z, so depth sorting does not
			// change during the move.
			Vector3 destPosition = new Vector3(0f, 500f, base.transform.position.z);
			destPosition = new Vector3(destPosition.x, destPosition.y, base.transform.position.z);
			clicked = true;
			// Takes 1.5 s, slower than the 0.5 s used by Tap and CollectLoot.
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), destPosition, 1.5f, UpdateUser);
		}
	}

	public void UpdateUser()
	{
		if (!effectApplied)
		{
			effectApplied = true;
			// The dialog is offered only for a collection item whose collection the player now
			// completes but does not yet hold; each null check lets a missing parser or player
			// fall through to the Destroy below.
			if (currentObjectInfo != null && currentObjectInfo.ObjectType == InventoryObjectType.CollectionsItem && GS.resourceParser != null && GS.resourceParser.IsCollectionObject(currentObjectInfo.PrefabId) && GS.Player != null && GS.Player.ContainsAllForCollectionAndNotContainsCollection(currentObjectInfo.CollectionId))
			{
				UniversalDialog universalDialog = GS.FindObj<UniversalDialog>();
				// Shown only when no UniversalDialog, active or modal dialog is open and the game
				// is in Common mode, otherwise it is skipped silently.
				if (!universalDialog && !Utility.ExistActiveDialog && !Utility.ExistModalDialog && Utility.gm == GameMode.Common)
				{
					Collection collection = GS.resourceParser.GetCollection(currentObjectInfo.CollectionId);
					GameObject extraSubround = Object.Instantiate(collection.GetPrefab()) as GameObject;
					// Halves the preview's RGB to grey it out, with alpha kept at 1.
					extraSubround.renderer.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 1f));
					Utility.ShowUniversalDialog(string.Empty, Localizator.getText("YouCollectItems"), extraSubround, delegate
					{
						// On confirm, opens the collections panel and jumps to the page that holds
						// this collection.
						ChargersUtils.InstanceOf<CollectionsPanelController>().Show(delegate
						{
							CollectionsPanel collectionsPanel = ChargersUtils.InstanceOf<CollectionsPanel>();
							collectionsPanel.currentPage = GS.resourceParser.GetCollection(currentObjectInfo.CollectionId).Page;
							collectionsPanel.LoadCurrent();
						});
					}, delegate
					{
					});
				}
			}
			// Runs whether or not the dialog was shown.
			Object.Destroy(base.gameObject);
		}
	}

	public void StartObject(InventoryObjectInfo objectInfo)
	{
		currentObjectInfo = objectInfo;
		this.SafeTapReceiver().tapAction = Tap;
		if (GS.Player != null)
		{
			GS.Player.AddInventoryItem(currentObjectInfo.PrefabId);
		}
		LocalSaver.save();
		StartCoroutine(WaitAndApply());
	}

	public void StartObjectChest(InventoryObjectInfo objectInfo)
	{
		currentObjectInfo = objectInfo;
		this.SafeTapReceiver().tapAction = Tap;
		LocalSaver.save();
		StartCoroutine(WaitAndApply());
	}

	public void Tap(Vector2 pos)
	{
		// Only a tap whose hit object's name equals this object's name counts, and only in Common
		// mode.
		if (!clicked && Utility.MCObjName(pos) == base.name && Utility.gm == GameMode.Common)
		{
			SoundController.Instance.PlayEffect1Sound();
			clicked = true;
			Vector3 silverViewPosition = Singleton<HUDv2>.GetSingleton().GetSilverViewPosition();
			silverViewPosition = new Vector3(silverViewPosition.x, silverViewPosition.y, base.transform.position.z);
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), silverViewPosition, 0.5f, UpdateUser);
		}
	}

	private void OnDisable()
	{
		// Disabling the object before the animation finishes still runs the dialog check and
		// destruction.
		UpdateUser();
	}

	public override void CollectLoot()
	{
		if (!clicked && Utility.gm == GameMode.Common)
		{
			SoundController.Instance.PlayEffect1Sound();
			clicked = true;
			Vector3 silverViewPosition = Singleton<HUDv2>.GetSingleton().GetSilverViewPosition();
			silverViewPosition = new Vector3(silverViewPosition.x, silverViewPosition.y, base.transform.position.z);
			AnimationController.Instance.ScaleAndMoveTo(base.transform, new Vector3(0.05f, 0.05f, 1f), silverViewPosition, 0.5f, UpdateUser);
		}
	}
}
