using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The armaments that launch objects, hang orbs on the ship, work on what is around it, or change
/// the ship itself. What they launch is a template of its own beside them; the launcher takes its
/// layer to it. Powers are per second where the class applies them every frame.
/// </summary>
public static class DeviceArmamentPrefabs {

	public static void Build(Transform theTemplates, List<GameObject> theArmaments) {
		// Shells and darts
		theArmaments.Add(MakeBlackbomb(theTemplates));
		theArmaments.Add(MakePopseed(theTemplates));
		theArmaments.Add(MakeMaelstrom(theTemplates));
		theArmaments.Add(MakeClingflare(theTemplates));
		theArmaments.Add(MakeStickyfire(theTemplates));
		theArmaments.Add(MakeSpherebuster(theTemplates));
		// Orbs
		theArmaments.Add(MakeArmourorb(theTemplates));
		theArmaments.Add(MakeShieldorb(theTemplates));
		// Auras
		theArmaments.Add(MakeAttractor(theTemplates));
		theArmaments.Add(MakeDeflector(theTemplates));
		theArmaments.Add(MakeFender(theTemplates));
		theArmaments.Add(MakeMeteordriver(theTemplates));
		theArmaments.Add(MakeJuggler(theTemplates));
		theArmaments.Add(MakePitfall(theTemplates));
		theArmaments.Add(MakeDarkfield(theTemplates));
		theArmaments.Add(MakeShaker(theTemplates));
		theArmaments.Add(MakeBirdlime(theTemplates));
		theArmaments.Add(MakeWreckagenet(theTemplates));
		// Self passives
		theArmaments.Add(MakeAnchor(theTemplates));
		theArmaments.Add(MakeFirmground(theTemplates));
		theArmaments.Add(MakeStabilizer(theTemplates));
		theArmaments.Add(MakeDamageabsorb(theTemplates));
		theArmaments.Add(ArmamentPrefabs.MakeArmament<ArmQuickrepairAction>(theTemplates, "Quickrepair").gameObject);
		theArmaments.Add(ArmamentPrefabs.MakeArmament<ArmLuckyshiftAction>(theTemplates, "Luckyshift").gameObject);
		theArmaments.Add(ArmamentPrefabs.MakeArmament<ArmStealthcoatAction>(theTemplates, "Stealthcoat").gameObject);
	}

	//----砲弾--------

	// Blackbomb (84): two shells thrown ahead 15 degrees to either side at 155 a second; they slow
	// down and burst after 0.4 s, about 30 out, with what lies between them in both blasts.
	static GameObject MakeBlackbomb(Transform theTemplates) {
		ArmBlackbombAction theAction = MakeLauncher<ArmBlackbombAction>(theTemplates, "Blackbomb");
		theAction.itsBlackbomb = MakeShell(theTemplates, "BlackbombShell", 4);
		theAction.itsBlackbomb.AddComponent<BlackbombController>().itsWarhead = EnemyPrefabs.MakeWarhead(theTemplates, "BlackbombWarhead", 0.4f, 0.5f, 0);
		return theAction.gameObject;
	}

	// Popseed (31): one shell straight ahead at 100 a second that bursts after 0.8 s, about 40 out.
	static GameObject MakePopseed(Transform theTemplates) {
		ArmPopseedAction theAction = MakeLauncher<ArmPopseedAction>(theTemplates, "Popseed");
		theAction.itsPopseed = MakeShell(theTemplates, "PopseedShell", 2);
		theAction.itsPopseed.AddComponent<PopseedController>().itsWarhead = EnemyPrefabs.MakeWarhead(theTemplates, "PopseedWarhead", 0.8f, 0.15f, 0);
		return theAction.gameObject;
	}

	// Maelstrom (77): a mine dropped behind that drifts and bursts after 5 s, or at once when
	// anything hits it.
	static GameObject MakeMaelstrom(Transform theTemplates) {
		ArmMaelstromAction theAction = MakeLauncher<ArmMaelstromAction>(theTemplates, "Maelstrom");
		GameObject theMine = EnemyPrefabs.MakeCraft("MaelstromMine", theTemplates, 0, 1, 1, 10);
		theMine.AddComponent<EnemyNavigator>();
		theMine.AddComponent<MaelstromController>().itsWarhead = EnemyPrefabs.MakeWarhead(theTemplates, "MaelstromWarhead", 5, 0.2f, 0);
		theMine.GetComponent<LifeManager>().itsCriticalRate = 0.95f;
		theMine.transform.Find("Body").Find("Hull").GetComponent<DamageDetector>().itsImpactDefenceB = 0;
		theAction.itsMaelstrom = theMine;
		return theAction.gameObject;
	}

	// Clingflare (87): a flare that flies 1 s at 44 a second, sticks, burns 4 a second a level and
	// drags the ship it sticks to.
	static GameObject MakeClingflare(Transform theTemplates) {
		ArmClingflareAction theAction = MakeLauncher<ArmClingflareAction>(theTemplates, "Clingflare");
		ClingflareController theFlare = MakeDart<ClingflareController>(theTemplates, "ClingflareDart");
		theFlare.itsSpeed	= 44;
		theFlare.itsPower	= 4;
		theFlare.itsDrag	= 1;
		theFlare.itsAdrag	= 1;
		theAction.itsClingflare = theFlare.gameObject;
		return theAction.gameObject;
	}

	// Stickyfire (59): a dart that flies 1.36 s at 37 a second, sticks and burns 3 a second a
	// level.
	static GameObject MakeStickyfire(Transform theTemplates) {
		ArmStickyfireAction theAction = MakeLauncher<ArmStickyfireAction>(theTemplates, "Stickyfire");
		StickyfireController theDart = MakeDart<StickyfireController>(theTemplates, "StickyfireDart");
		theDart.itsSpeed	= 37;
		theDart.itsPower	= 3;
		theAction.itsStickyfire = theDart.gameObject;
		return theAction.gameObject;
	}

	// Spherebuster (17): a shock out to 18 round the ship, about 5 for each level close in; the
	// sparks it leaves at each hull go after a second.
	static GameObject MakeSpherebuster(Transform theTemplates) {
		ArmSpherebusterAction theAction = ArmamentPrefabs.MakeArmament<ArmSpherebusterAction>(theTemplates, "Spherebuster");
		GameObject theShock = SceneBuilder.MakeObject("SpherebusterShock", theTemplates);
		theShock.AddComponent<SpherebusterController>().itsPower = 5;
		GameObject theSphere = SceneBuilder.MakeObject("Spherebuster", theShock.transform);
		theSphere.transform.localScale = new Vector3(36, 36, 36);
		theSphere.AddComponent<MeshFilter>();
		theSphere.AddComponent<MeshRenderer>().sharedMaterial = SceneBuilder.MakeMaterial("SpherebusterMaterial");
		ArmamentPrefabs.MakeEmitter(theShock.transform, "EffectEmitter").gameObject.AddComponent<EffectCleaner>();
		theAction.itsSpherebuster = theShock;
		return theAction.gameObject;
	}

	// A launcher with its firing sound.
	static T MakeLauncher<T>(Transform theTemplates, string theName) where T : ArmamentAction {
		T theAction = ArmamentPrefabs.MakeArmament<T>(theTemplates, theName);
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, theName + "Sound", 0.3f, false);
		return theAction;
	}

	// A light shell coasts on its own body, slowed by its drag, and glances off the hulls it meets
	// so that it bursts outside them; the navigator only keeps it idle.
	static GameObject MakeShell(Transform theTemplates, string theName, float theDrag) {
		GameObject theShell = SceneBuilder.MakeObject(theName, theTemplates);
		SceneBuilder.MakeObject("Hull", theShell.transform).AddComponent<SphereCollider>().radius = 0.5f;
		Rigidbody theRigidbody = theShell.AddComponent<Rigidbody>();
		theRigidbody.mass			= 0.2f;
		theRigidbody.drag			= theDrag;
		theRigidbody.angularDrag	= 1;
		theRigidbody.constraints	= RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		ThrustMotor theMotor = theShell.AddComponent<ThrustMotor>();
		theMotor.itsBody				= theShell;
		theMotor.itsJets				= new GameObject[0];
		theMotor.itsExternalForceRate	= 1;
		theShell.AddComponent<EnemyNavigator>();
		return theShell;
	}

	// A dart with its hit sound and the trail it shows from the start.
	static T MakeDart<T>(Transform theTemplates, string theName) where T : MonoBehaviour {
		GameObject theDart = SceneBuilder.MakeObject(theName, theTemplates);
		theDart.AddComponent<AudioSource>().clip = SceneBuilder.MakeSound(theName + "Sound", 0.3f);
		ParticleEmitter theTrail = ArmamentPrefabs.MakeEmitter(theDart.transform, "EffectEmitter");
		theTrail.emit			= true;
		theTrail.minEmission	= 20;
		theTrail.maxEmission	= 20;
		return theDart.AddComponent<T>();
	}

	//----オーブ--------

	// Armourorb (21): the orb takes the ship's hits but 60 % of a piercing one, and its sparks
	// sting what rams it for 5 a level.
	static GameObject MakeArmourorb(Transform theTemplates) {
		ArmArmourorbAction theAction = ArmamentPrefabs.MakeArmament<ArmArmourorbAction>(theTemplates, "Armourorb");
		GameObject theSpark = EnemyPrefabs.MakeEffect(theTemplates, "ArmourorbSpark", 0.3f);
		theSpark.AddComponent<ArmourorbDamage>().itsPower = 5;
		GameObject theOrb = MakeOrb(theTemplates, "ArmourorbBody");
		theOrb.transform.Find("ShieldOrb").GetComponent<DamageDetector>().itsImpactEffect = theSpark;
		ParticleEmitter theGlitter = ArmamentPrefabs.MakeEmitter(theOrb.transform, "EffectEmitter");
		theGlitter.emit = true;
		theOrb.AddComponent<ArmourorbController>();
		theAction.itsBody = theOrb;
		return theAction.gameObject;
	}

	// Shieldorb (63): the orb takes every hit of the ship but the piercing ones.
	static GameObject MakeShieldorb(Transform theTemplates) {
		ArmShieldorbAction theAction = ArmamentPrefabs.MakeArmament<ArmShieldorbAction>(theTemplates, "Shieldorb");
		GameObject theOrb = MakeOrb(theTemplates, "ShieldorbBody");
		theOrb.AddComponent<ShieldorbController>();
		theAction.itsBody = theOrb;
		return theAction.gameObject;
	}

	// The orb is spawned on the ship's centre and hinged there: a shell of 2.6 round the hull over
	// a core of 1.8, and 40 life of its own. Its defences are for level 1.
	static GameObject MakeOrb(Transform theTemplates, string theName) {
		GameObject theOrb = SceneBuilder.MakeObject(theName, theTemplates);
		Rigidbody theRigidbody = theOrb.AddComponent<Rigidbody>();
		theRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		theOrb.AddComponent<HingeJoint>().axis = new Vector3(0, 0, 1);
		LifeManager theLifeManager = theOrb.AddComponent<LifeManager>();
		theLifeManager.itsMaxLife		= 40;
		theLifeManager.itsMaxRepair		= 40;
		theLifeManager.itsCriticalRate	= 0.3f;

		GameObject theShield = SceneBuilder.MakeObject("ShieldOrb", theOrb.transform);
		theShield.AddComponent<MeshFilter>();
		theShield.AddComponent<MeshRenderer>().sharedMaterial = SceneBuilder.MakeMaterial(theName + "Material");
		MakeOrbShield(theShield, 2.6f);
		MakeOrbShield(SceneBuilder.MakeObject("SubShield", theShield.transform), 1.8f);
		return theOrb;
	}

	static void MakeOrbShield(GameObject theShield, float theRadius) {
		theShield.AddComponent<SphereCollider>().radius = theRadius;
		DamageDetector theDetector = theShield.AddComponent<DamageDetector>();
		theDetector.itsImpactDefenceA	= 2;
		theDetector.itsImpactDefenceB	= 10;
		theDetector.itsBlastDefenceA	= 1;
		theDetector.itsRadiusDefenceA	= 1;
	}

	//----オーラ--------

	// Attractor (60): pulls every hull within 30 in at 20 a second squared, and the ship toward
	// them as much.
	static GameObject MakeAttractor(Transform theTemplates) {
		ArmAttractorAction theAction = MakeAura<ArmAttractorAction>(theTemplates, "Attractor");
		theAction.itsPower = 1000;
		return theAction.gameObject;
	}

	// Deflector (9): turns aside what comes within 5, at 40 a second squared.
	static GameObject MakeDeflector(Transform theTemplates) {
		ArmDeflectorAction theAction = MakeAura<ArmDeflectorAction>(theTemplates, "Deflector");
		theAction.itsPower = 2000;
		return theAction.gameObject;
	}

	// Fender (85): throws back what comes within 4.5, at 60 a second squared.
	static GameObject MakeFender(Transform theTemplates) {
		ArmFenderAction theAction = ArmamentPrefabs.MakeArmament<ArmFenderAction>(theTemplates, "Fender");
		theAction.itsPower = 1000;
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "FenderSound", 1, true);
		MakeAnimatedPlane(theAction.transform, "Fender", 9);
		return theAction.gameObject;
	}

	// Meteordriver (16): pushes every hull within 28 away at 20 a second squared.
	static GameObject MakeMeteordriver(Transform theTemplates) {
		ArmMeteordriverAction theAction = MakeAura<ArmMeteordriverAction>(theTemplates, "Meteordriver");
		theAction.itsPower = 1000;
		return theAction.gameObject;
	}

	// Juggler (41): spins every hull within 25, harder than its own steering holds it.
	static GameObject MakeJuggler(Transform theTemplates) {
		ArmJugglerAction theAction = MakeAura<ArmJugglerAction>(theTemplates, "Juggler");
		theAction.itsPower = 5000;
		return theAction.gameObject;
	}

	// Pitfall (54): pulls hulls in from 50 and burns them for 10 a second a level inside 15.
	static GameObject MakePitfall(Transform theTemplates) {
		ArmPitfallAction theAction = MakeAura<ArmPitfallAction>(theTemplates, "Pitfall");
		theAction.itsAttractPower	= 1000;
		theAction.itsRadiusPower	= 2;
		return theAction.gameObject;
	}

	// Darkfield (70): burns every hull within 30 for 5 a second a level, piercing its orbs.
	static GameObject MakeDarkfield(Transform theTemplates) {
		ArmDarkfieldAction theAction = MakeAura<ArmDarkfieldAction>(theTemplates, "Darkfield");
		theAction.itsPower = 5;
		return theAction.gameObject;
	}

	// Shaker (88): each second of its sound draws the hulls within 20 in and then throws them out
	// harder, kicks of up to 6 and 10 a second close in.
	static GameObject MakeShaker(Transform theTemplates) {
		ArmShakerAction theAction = MakeAura<ArmShakerAction>(theTemplates, "Shaker");
		theAction.itsPower	= 20000;
		theAction.itsBias	= -5000;
		return theAction.gameObject;
	}

	// Birdlime (95): every ship within 10 drags 5 more.
	static GameObject MakeBirdlime(Transform theTemplates) {
		ArmBirdlimeAction theAction = ArmamentPrefabs.MakeArmament<ArmBirdlimeAction>(theTemplates, "Birdlime");
		theAction.itsBirdlimeFriction	= 5;
		theAction.itsBirdlimeFrictionA	= 5;
		MakeAnimatedPlane(theAction.transform, "Birdlime", 20);
		return theAction.gameObject;
	}

	// Wreckagenet (94): draws the wrecks within 30 to the ship and keeps them from expiring.
	static GameObject MakeWreckagenet(Transform theTemplates) {
		ArmWreckagenetAction theAction = MakeAura<ArmWreckagenetAction>(theTemplates, "Wreckagenet");
		theAction.itsNetRange = 30;
		return theAction.gameObject;
	}

	// An aura round the ship's centre with its looping sound and its particles.
	static T MakeAura<T>(Transform theTemplates, string theName) where T : ArmamentAction {
		T theAction = ArmamentPrefabs.MakeArmament<T>(theTemplates, theName);
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, theName + "Sound", 1, true);
		ArmamentPrefabs.MakeEmitter(theAction.transform, "EffectEmitter");
		return theAction;
	}

	// The aura's sprite sheet, played by its EffectAnimator over the whole reach.
	static void MakeAnimatedPlane(Transform theParent, string theName, float theSize) {
		GameObject thePlane = MakeEffectPlane(theParent, theName, theSize);
		thePlane.AddComponent<UnitPlaneUtil>();
		thePlane.AddComponent<EffectAnimator>().itsStepTime = 0.05f;
	}

	//----自機強化--------

	// Anchor (55): the ship drags ten times as much.
	static GameObject MakeAnchor(Transform theTemplates) {
		ArmAnchorAction theAction = MakeHold<ArmAnchorAction>(theTemplates, "Anchor");
		theAction.itsAnchorWeight = 10;
		return theAction.gameObject;
	}

	// Firmground (19): the ship drags four times as much and is drawn back to where it was
	// switched on, 10 a second squared for each unit away.
	static GameObject MakeFirmground(Transform theTemplates) {
		ArmFirmgroundAction theAction = MakeHold<ArmFirmgroundAction>(theTemplates, "Firmground");
		theAction.itsAnchorWeight	= 4;
		theAction.itsRecoverForce	= 10;
		return theAction.gameObject;
	}

	// Stabilizer (53): the ship drags ten times as much while its thrust is off.
	static GameObject MakeStabilizer(Transform theTemplates) {
		ArmStabilizerAction theAction = MakeHold<ArmStabilizerAction>(theTemplates, "Stabilizer");
		theAction.itsAnchorWeight = 10;
		return theAction.gameObject;
	}

	// Damageabsorb (14): the absorber the ship's life hands its damage to.
	static GameObject MakeDamageabsorb(Transform theTemplates) {
		ArmDamageabsorbAction theAction = ArmamentPrefabs.MakeArmament<ArmDamageabsorbAction>(theTemplates, "Damageabsorb");
		theAction.gameObject.AddComponent<DamageAbsorber>();
		return theAction.gameObject;
	}

	// A self passive with its switch sound and the plane it shows round the ship while it holds.
	static T MakeHold<T>(Transform theTemplates, string theName) where T : ArmamentAction {
		T theAction = ArmamentPrefabs.MakeArmament<T>(theTemplates, theName);
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, theName + "Sound", 0.3f, false);
		MakeEffectPlane(theAction.transform, theName, 5);
		return theAction;
	}

	// The picture of an effect, hidden until the armament shows it.
	static GameObject MakeEffectPlane(Transform theParent, string theName, float theSize) {
		GameObject thePlane = SceneBuilder.MakeObject("EffectPlane", theParent, new Vector3(0, 0, 1));
		thePlane.transform.localScale = new Vector3(theSize, theSize, 1);
		thePlane.AddComponent<MeshFilter>();
		MeshRenderer theRenderer = thePlane.AddComponent<MeshRenderer>();
		theRenderer.sharedMaterial	= SceneBuilder.MakeMaterial(theName + "Effect");
		theRenderer.enabled			= false;
		return thePlane;
	}

}
