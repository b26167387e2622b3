using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The armament prefabs and the store that lists them by armament id. The store and the
/// armaments are templates under an inactive holder: ArmamentManager clones the store, and the
/// store's references lead to the armament templates, not to copies.
/// </summary>
public static class ArmamentPrefabs {

	public static GameObject BuildStore(Transform theTemplates) {
		GameObject theStore = SceneBuilder.MakeObject("ArmamentStore", theTemplates);
		ArmamentStoreManager theManager = theStore.AddComponent<ArmamentStoreManager>();
		foreach (GameObject theArmament in BuildArmaments(theTemplates))
			theManager.itsArmaments[theArmament.GetComponent<ArmamentAction>().GetArmamentId()] = theArmament;
		return theStore;
	}

	static List<GameObject> BuildArmaments(Transform theTemplates) {
		List<GameObject> theArmaments = new List<GameObject>();
		return theArmaments;
	}

}
