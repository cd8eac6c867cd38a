/*
 * Window that shows a collection's prefab together with the localized text of its effects, and
 * removes itself when closed. Setup must be called first. It stores the collection, instantiates
 * the view under this window, fills rewardText, and wires the close button. The close button
 * starts the panel's "Dismiss Forward" transition and destroys the window once that transition
 * ends.
 */
using UnityEngine;

public class CollectionInfoWindow : MonoBehaviour 
{
	public SpriteText rewardText;
	public UIButton closeButton;

	private GameObject view;
	private Collection mCollection;
	public Vector3 localPositionOfCollectionView = new Vector3(0, 0, -0.2f);

	public void Setup(Collection collection)
	{
		mCollection = collection;
		CreateView();
		rewardText.Text = GetRewardText();
		GameObject thisGO = this.gameObject;
		closeButton.SetValueChangedDelegate(
			(cb) => 
		{
			GetComponent<UIPanel>().AddTempTransitionDelegate(
				(p, t) => 
			{
				Destroy(thisGO);
			}
			);
			GetComponent<UIPanel>().StartTransition("Dismiss Forward");
		}
			);
	}
	
	void CreateView()
	{
		GameObject prefab = mCollection.GetPrefab();
		view = Instantiate(prefab) as GameObject;
		view.transform.parent = transform;
		view.transform.localPosition = localPositionOfCollectionView;
	}

	private string GetRewardText()
	{
		CollectionEffectsInfo effectsInfo = CollectionEffectsInfo.GetCollectionInfo(mCollection.Id);
		return effectsInfo.GetFormattedInfoString();
	}

	void OnDrawGizmos()
	{
		Vector3 pos = transform.TransformPoint(localPositionOfCollectionView);
		Gizmos.color = Color.red;
		// Draws a marker in the editor at the point where CreateView places the collection view.
		Gizmos.DrawSphere(pos, 3f);
	}
}
