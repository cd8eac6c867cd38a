/// <summary>
/// Tells whether the player is being led to update (upgrade) an energy tree: the tutorial stages
/// from SHOW_TUTORIAL14_WINDOW ("Energy grows on the energy tree", with the arrow on the tree
/// portal) to SHOW_TUTORIAL15_WINDOW ("Upgrade the tree to get more energy"). Meanwhile the
/// castle, the portal, crypt and snowball sides, the map drag, the time machine, the bank and the
/// store, inventory and collections buttons ignore the player.
/// </summary>
public static class TreeUpdateController
{
	/// <summary>
	/// Read from the tutorial's current stage on every call, so it is right in every scene without
	/// being set or cleared. False when there is no TutorialController.
	/// </summary>
	public static bool updTree
	{
		get
		{
			TutorialController tutorial = Singleton<TutorialController>.GetSingleton(false);
			if(!tutorial)
				return false;
			TutorialStages stage = tutorial.GetStage();
			return stage == TutorialStages.SHOW_TUTORIAL14_WINDOW ||
				stage == TutorialStages.CLICK_ON_TREE ||
				stage == TutorialStages.CLICK_ON_UPGRADE_BUTTON ||
				stage == TutorialStages.SHOW_TUTORIAL15_WINDOW;
		}
	}
}
