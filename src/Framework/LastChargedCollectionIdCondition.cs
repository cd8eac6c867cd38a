/*
 * Condition that holds when GameState's last charged collection id equals the stored one. String
 * == compares contents, so two null ids also count as a match.
 */
using UnityEngine;

namespace Framework {
public class LastChargedCollectionIdCondition:Condition {
	private string collectionId;
	public LastChargedCollectionIdCondition(string collectionId) {
		this.collectionId = collectionId;
	}
	
	public override bool verify() {
		if (GameState.getLastChargedCollectionId() == collectionId) {
			return true;
		}
		return false;
	}

	public string getCollectionId() {
		return collectionId;
	}
	
	public override string ToString() {
		return string.Format("last charged collection: {0}",collectionId);
	}
}
}
