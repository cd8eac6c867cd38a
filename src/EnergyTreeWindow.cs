using UnityEngine;

/// <summary>
/// Window of one energy tree (prefab "TreeWindowHD", opened by ClickOnTree): its level and stored
/// energy, a button that moves the stored energy to the player and a button that upgrades the
/// tree to the next level (at most 3) for silver. During the tutorial's upgrade step the upgrade
/// is free and moves the tutorial on to its last tree window.
/// </summary>
[AddComponentMenu("MysteryManor/Energy Tree Window")]
public class EnergyTreeWindow : MonoBehaviour
{
	public SpriteText levelText;
	public SpriteText energyText;
	public UIButton collectButton;
	public UIButton upgradeButton;
	public UIButton closeButton;

	/// <summary>
	/// Silver price of the upgrade from level n (index n) to level n + 1.
	/// </summary>
	public int[] upgradePrices = new int[] { 1000, 2000, 4000 };

	const int MAX_TREE_LEVEL = 3;

	private string mTreeName;
	private int mTreeLevel;
	private int mTreeEnergy;
	private int mTreeMaxEnergy;

	public void Setup(string treeName, int treeLevel, int treeEnergy, int treeMaxEnergy)
	{
		mTreeName = treeName;
		mTreeLevel = treeLevel;
		mTreeEnergy = treeEnergy;
		mTreeMaxEnergy = treeMaxEnergy;

		if(collectButton)
			collectButton.SetValueChangedDelegate(OnCollectButton);
		if(upgradeButton)
			upgradeButton.SetValueChangedDelegate(OnUpgradeButton);
		if(closeButton)
			closeButton.SetValueChangedDelegate(OnCloseButton);

		UpdateViews();
	}

	void UpdateViews()
	{
		if(levelText)
			levelText.Text = mTreeLevel.ToString();
		if(energyText)
			energyText.Text = mTreeEnergy.ToString() + "/" + mTreeMaxEnergy.ToString();
		if(collectButton)
			collectButton.SetControlState(mTreeEnergy > 0 ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
		if(upgradeButton)
		{
			if(mTreeLevel < MAX_TREE_LEVEL)
			{
				upgradeButton.Text = GetUpgradePrice().ToString();
				upgradeButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
			else
			{
				upgradeButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
		}
	}

	int GetUpgradePrice()
	{
		if(upgradePrices == null || mTreeLevel >= upgradePrices.Length)
			return 0;
		return upgradePrices[mTreeLevel];
	}

	/// <summary>
	/// The tree keeps the fraction below one energy.
	/// </summary>
	void OnCollectButton(IUIObject btn)
	{
		if(GS.Player == null || TutorialController.TutorialEnabled())
			return;
		EnTree tree = GetTree();
		if(tree == null)
			return;

		float energy = tree.TreeEnergy;
		int whole = (int)energy;
		if(whole <= 0)
			return;

		GS.Player.AddEnergy(whole);
		tree.TreeEnergy = energy - whole;
		LocalSaver.save();

		mTreeEnergy = 0;
		UpdateViews();
	}

	/// <summary>
	/// With too little silver the bank opens and nothing changes.
	/// </summary>
	void OnUpgradeButton(IUIObject btn)
	{
		if(GS.Player == null || mTreeLevel >= MAX_TREE_LEVEL)
			return;
		EnTree tree = GetTree();
		if(tree == null)
			return;

		bool tutorialStep = TutorialController.TutorialEnabled() &&
			Singleton<TutorialController>.GetSingleton().GetStage() == TutorialStages.CLICK_ON_UPGRADE_BUTTON;
		if(TutorialController.TutorialEnabled() && !tutorialStep)
			return;

		if(!tutorialStep)
		{
			int price = GetUpgradePrice();
			if(Game.getMonetaryManager().TotalSilver < price)
			{
				if(Singleton<BankController>.GetSingleton())
					Singleton<BankController>.GetSingleton().ShowBank();
				return;
			}
			Game.getMonetaryManager().RemoveSilver(price);
		}

		tree.TreeLevel = mTreeLevel + 1;
		mTreeLevel = tree.TreeLevel;
		mTreeMaxEnergy = tree.MaxEnergy;
		LocalSaver.save();
		UpdateViews();

		if(tutorialStep)
		{
			Singleton<TutorialController>.GetSingleton().DestroyAllArrows();
			Singleton<TutorialController>.GetSingleton().SetStage(TutorialStages.SHOW_TUTORIAL15_WINDOW);
			Destroy(gameObject);
		}
	}

	void OnCloseButton(IUIObject btn)
	{
		Destroy(gameObject);
	}

	EnTree GetTree()
	{
		GameObject treeObject = GameObject.Find(mTreeName);
		if(!treeObject)
			return null;
		return new EnTree(treeObject);
	}
}
