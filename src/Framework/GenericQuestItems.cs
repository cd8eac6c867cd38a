/*
 * One pool of generic quest item ids that unlocks at a minimum player level; the list is kept by
 * reference, not copied.
 */
using Framework;
using System.Collections.Generic;

namespace Framework {
public class GenericQuestItems {
	private int minPlayerLevel;
	private List<string> items;
	
	public GenericQuestItems(int minLvl ,List<string> lst) {
		minPlayerLevel = minLvl;
		items = lst;
	}
	
	public int getMinPlayerLevel() {
		return minPlayerLevel;
	}
	
	public List<string> getItems() {
		return items;
	}
}
}
