using UnityEngine;

/// <summary>
/// The home base's armament lab, on the console object beside EnemyCatalogueManager. For now it
/// only hands out the armament store's manager.
/// </summary>
[System.Serializable]
public class ArmamentLab : MonoBehaviour {
	public GameObject				itsArmamentStore;
	private ArmamentStoreManager	itsArmamentStoreManager;

	public virtual void Awake(){
		// The store object is read in place, as WeaklingHelper does, not instantiated.
		itsArmamentStoreManager = itsArmamentStore.GetComponent<ArmamentStoreManager> ();
	}
	// end of Awake

	public virtual ArmamentStoreManager RefArmamentStoreManager(){
		return itsArmamentStoreManager;
	}
	// end of RefArmamentStoreManager

}
// end of ArmamentLab
