using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The armament prefabs and the store that lists them by armament id. The store and the
/// armaments are templates under an inactive holder: ArmamentManager clones the store, and the
/// store's references lead to the armament templates, not to copies. One prefab serves the
/// player and the enemies: its parts stay on layer 0 and take the owner's layer when mounted.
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
		theArmaments.Add(MakePowerbeam(theTemplates));
		ShotArmamentPrefabs.Build(theTemplates, theArmaments);
		DeviceArmamentPrefabs.Build(theTemplates, theArmaments);
		return theArmaments;
	}

	//----ビーム--------

	// Powerbeam (26), the slot-0 default: a held beam that stops at the first hull, 20 power a
	// second at level 1 against a radius defence of 1.
	static GameObject MakePowerbeam(Transform theTemplates) {
		ArmPowerbeamAction theAction = MakeArmament<ArmPowerbeamAction>(theTemplates, "Powerbeam");
		theAction.itsBeamRange	= 30;
		theAction.itsBeamPower	= 10;
		MakeBeamRenderer(theAction.gameObject);
		MakeFireAudio(theAction.gameObject, "PowerbeamSound", 1, true);
		theAction.gameObject.AddComponent<LoopAudio>();
		MakeEmitter(theAction.transform, "HitEmitter");
		return theAction.gameObject;
	}

	//----共通部品--------

	public static T MakeArmament<T>(Transform theTemplates, string theName) where T : ArmamentAction {
		return SceneBuilder.MakeObject(theName, theTemplates).AddComponent<T>();
	}

	// The beam line in the armament's own space, hidden until the beam fires.
	public static LineRenderer MakeBeamRenderer(GameObject theObject) {
		LineRenderer theLine = theObject.AddComponent<LineRenderer>();
		theLine.useWorldSpace	= false;
		theLine.startWidth		= 0.3f;
		theLine.endWidth		= 0.3f;
		theLine.sharedMaterial	= SceneBuilder.MakeMaterial(theObject.name + "Material");
		theLine.enabled			= false;
		return theLine;
	}

	// The fire sound; a looping one is faded in and out by LoopAudio or ConcurrentAudio.
	public static AudioSource MakeFireAudio(GameObject theObject, string theSound, float theSeconds, bool isLoop) {
		AudioSource theAudio = theObject.AddComponent<AudioSource>();
		theAudio.clip	= SceneBuilder.MakeSound(theSound, theSeconds);
		theAudio.loop	= isLoop;
		theAudio.volume	= 0.6f;
		return theAudio;
	}

	// A hit or effect emitter: it emits only when the armament switches it on or calls Emit.
	public static ParticleEmitter MakeEmitter(Transform theParent, string theName) {
		ParticleEmitter theEmitter = SceneBuilder.MakeObject(theName, theParent).AddComponent<ParticleEmitter>();
		theEmitter.emit			= false;
		theEmitter.minEnergy	= 0.3f;
		theEmitter.maxEnergy	= 0.5f;
		theEmitter.rndVelocity	= new Vector3(4, 4, 0);
		return theEmitter;
	}

}
