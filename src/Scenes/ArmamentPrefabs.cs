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
		theArmaments.Add(MakeLongbeam(theTemplates));
		theArmaments.Add(MakeScatterbeam(theTemplates));
		theArmaments.Add(MakePiercingbeam(theTemplates));
		theArmaments.Add(MakeSnakybeam(theTemplates));
		theArmaments.Add(MakeMeasurebeam(theTemplates));
		theArmaments.Add(MakeCatchbeam(theTemplates));
		theArmaments.Add(MakeTractorbeam(theTemplates));
		theArmaments.Add(MakeChargedbeam(theTemplates));
		theArmaments.Add(MakeHorriblebeam(theTemplates));
		theArmaments.Add(MakeWhiskerbeam(theTemplates));
		theArmaments.Add(MakeThunderbolt(theTemplates));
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
		MakeBeamLine(theAction.gameObject, true);
		MakeEmitter(theAction.transform, "HitEmitter");
		return theAction.gameObject;
	}

	// Longbeam (66): the Powerbeam's reach and more, with its trace on the radar.
	static GameObject MakeLongbeam(Transform theTemplates) {
		ArmLongbeamAction theAction = MakeArmament<ArmLongbeamAction>(theTemplates, "Longbeam");
		theAction.itsBeamRange	= 50;
		theAction.itsBeamPower	= 10;
		MakeBeamLine(theAction.gameObject, true);
		MakeBeamRenderer(SceneBuilder.MakeObject("BlipLine", theAction.transform));
		MakeEmitter(theAction.transform, "HitEmitter");
		return theAction.gameObject;
	}

	// Scatterbeam (32): the line hangs on the guide that swings 15 degrees to each side.
	static GameObject MakeScatterbeam(Transform theTemplates) {
		ArmScatterbeamAction theAction = MakeArmament<ArmScatterbeamAction>(theTemplates, "Scatterbeam");
		theAction.itsBeamRange	= 30;
		theAction.itsBeamPower	= 3;
		theAction.itsBeamAngle	= 15;
		MakeFireAudio(theAction.gameObject, "ScatterbeamSound", 1, true);
		theAction.gameObject.AddComponent<LoopAudio>();
		MakeBeamRenderer(SceneBuilder.MakeObject("FireGuide", theAction.transform));
		MakeEmitter(theAction.transform, "HitEmitter");
		return theAction.gameObject;
	}

	// Piercingbeam (22): passes through every hull on its way, weaker with distance.
	static GameObject MakePiercingbeam(Transform theTemplates) {
		ArmPiercingbeamAction theAction = MakeArmament<ArmPiercingbeamAction>(theTemplates, "Piercingbeam");
		theAction.itsBeamRange	= 30;
		theAction.itsBeamPower	= 12;
		MakeBeamLine(theAction.gameObject, false);
		return theAction.gameObject;
	}

	// Snakybeam (72): twenty steps of 1.25 that bend more the longer it is held.
	static GameObject MakeSnakybeam(Transform theTemplates) {
		ArmSnakybeamAction theAction = MakeArmament<ArmSnakybeamAction>(theTemplates, "Snakybeam");
		theAction.itsBeamStepLength	= 1.25f;
		theAction.itsBeamStepCount	= 20;
		theAction.itsBeamPower		= 2;
		MakeBeamLine(theAction.gameObject, false);
		MakeEmitter(theAction.transform, "HitEmitter");
		return theAction.gameObject;
	}

	// Measurebeam (65): a range finder that does no damage.
	static GameObject MakeMeasurebeam(Transform theTemplates) {
		ArmMeasurebeamAction theAction = MakeArmament<ArmMeasurebeamAction>(theTemplates, "Measurebeam");
		theAction.itsBeamRange	= 30;
		MakeBeamLine(theAction.gameObject, false);
		return theAction.gameObject;
	}

	// Catchbeam (38): holds on to the first hull it finds and drags its ship down.
	static GameObject MakeCatchbeam(Transform theTemplates) {
		ArmCatchbeamAction theAction = MakeArmament<ArmCatchbeamAction>(theTemplates, "Catchbeam");
		theAction.itsBeamRange		= 50;
		theAction.itsBeamPower		= 10;
		theAction.itsBeamFriction	= 2;
		MakeBeamLine(theAction.gameObject, true);
		MakeEmitter(theAction.transform, "HitEmitter");
		return theAction.gameObject;
	}

	// Tractorbeam (86): pulls the ship it holds in, at up to 30 a second, and damps its sideways
	// drift.
	static GameObject MakeTractorbeam(Transform theTemplates) {
		ArmTractorbeamAction theAction = MakeArmament<ArmTractorbeamAction>(theTemplates, "Tractorbeam");
		theAction.itsBeamRange		= 60;
		theAction.itsBeamPower		= 1000;
		theAction.itsSpeedLimit		= 30;
		theAction.itsBreakingRate	= 50;
		MakeBeamLine(theAction.gameObject, true);
		return theAction.gameObject;
	}

	// Chargedbeam (1): charges while held, up to a second, and fires a tenth of a second on release.
	static GameObject MakeChargedbeam(Transform theTemplates) {
		ArmChargedbeamAction theAction = MakeArmament<ArmChargedbeamAction>(theTemplates, "Chargedbeam");
		theAction.itsBeamRange	= 30;
		theAction.itsBeamPower	= 6;
		MakeBeamRenderer(theAction.gameObject);
		MakeFireAudio(theAction.gameObject, "ChargedbeamSound", 0.3f, false);
		MakeEmitter(theAction.transform, "HitEmitter");
		MakeEmitter(theAction.transform, "ChargeEmitter");
		return theAction.gameObject;
	}

	// Horriblebeam (74): a fan of beams, 1 + 2 x level, that pulses with its looping sound.
	static GameObject MakeHorriblebeam(Transform theTemplates) {
		ArmHorriblebeamAction theAction = MakeArmament<ArmHorriblebeamAction>(theTemplates, "Horriblebeam");
		theAction.itsBeamRange	= 30;
		theAction.itsBeamPower	= 8;
		MakeFireAudio(theAction.gameObject, "HorriblebeamSound", 1, true);
		MakePulseBeam(theAction.transform);
		return theAction.gameObject;
	}

	// Whiskerbeam (47): six short whiskers around the nose, switched on and off.
	static GameObject MakeWhiskerbeam(Transform theTemplates) {
		ArmWhiskerbeamAction theAction = MakeArmament<ArmWhiskerbeamAction>(theTemplates, "Whiskerbeam");
		theAction.itsBeamPower	= 10;
		MakeFireAudio(theAction.gameObject, "WhiskerbeamSound", 0.5f, true);
		MakePulseBeam(theAction.transform);
		return theAction.gameObject;
	}

	// Thunderbolt (35): while on, strikes the nearest hull within 20 about once a second and
	// knocks it away. Its line is drawn in world space from the ship's centre.
	static GameObject MakeThunderbolt(Transform theTemplates) {
		ArmThunderboltAction theAction = MakeArmament<ArmThunderboltAction>(theTemplates, "Thunderbolt");
		theAction.itsBeamRange	= 20;
		theAction.itsBeamPower	= 5;
		theAction.itsPushPower	= 500;
		MakeFireAudio(theAction.gameObject, "ThunderboltSound", 0.5f, false);
		MakeBeamRenderer(SceneBuilder.MakeObject("BeamRenderer", theAction.transform)).useWorldSpace = true;
		return theAction.gameObject;
	}

	// The line with its looping sound; LoopAudio fades the sound where the class looks for one.
	static void MakeBeamLine(GameObject theObject, bool isFaded) {
		MakeBeamRenderer(theObject);
		MakeFireAudio(theObject, theObject.name + "Sound", 1, true);
		if (isFaded)
			theObject.AddComponent<LoopAudio>();
	}

	// The beam the class copies once for each of its beams, with its own hit sparks.
	static void MakePulseBeam(Transform theParent) {
		GameObject theBeam = SceneBuilder.MakeObject("BeamRenderer", theParent);
		MakeBeamRenderer(theBeam);
		MakeEmitter(theBeam.transform, "HitEmitter");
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
