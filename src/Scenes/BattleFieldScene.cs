/*
 * Builds the battle field in code. It first makes a Templates holder with the armament store,
 * explosion and wreck, then the cameras, backdrop, console, enemy field manager and player ship,
 * then sets each component's fields to the objects and assets it needs, and finally hands the
 * top-level objects to Activate in one call. The order carries dependencies: the player needs the
 * console, store, wreck and explosion made first, the enemies are built from the store's armament
 * table, and enemy icons follow the enemy list. Templates is never among the activated objects.
 */
using UnityEngine;

/// <summary>
/// The battle field: the console, the player's ship, the monitor that follows it with the camera,
/// and the enemies of the chosen field. Layers as the scripts read them: 11 the player's side, 12
/// its orbs, 13 enemies, 14 their orbs, 15 missiles.
/// </summary>
public static class BattleFieldScene {

	/// <summary>
	/// Registered with Host.AddScene under "BattleField" as this scene's builder.
	/// </summary>
	public static void Build() {
		// The project's collision matrix: the player's orbs hang on the ship without touching it.
		Physics.IgnoreLayerCollision(11, 12, true);

		// Templates is left out of the Activate call at the end, so what is built under it stays
		// as templates.
		Transform theTemplates = SceneBuilder.MakeObject("Templates", null).transform;
		// The store comes first because both the player's ArmamentManager and the enemy prefabs
		// read it.
		GameObject theStore = ArmamentPrefabs.BuildStore(theTemplates);
		GameObject theExplosion = EnemyPrefabs.MakeExplosion(theTemplates);
		GameObject theWreck = EnemyPrefabs.MakeWreck(theTemplates);

		GameObject theScreenCamera = SceneBuilder.MakeScreenCamera();
		GameObject theMonitor = SceneBuilder.MakeObject("GameMonitor", null);
		// The viewport spans x from 0 to 0.75, leaving the right quarter of the screen; at the
		// 800-pixel width of the help picture that is the 200 pixels of the console picture.
		GameObject theMainCamera = SceneBuilder.MakeMainCamera(theMonitor.transform, new Rect(0, 0, 0.75f, 1));
		// The camera is 60 units on the negative z side of the monitor; the backdrop is placed at
		// z = 50, on the other side of the play plane.
		theMainCamera.transform.localPosition = new Vector3(0, 0, -60);
		GameObject theFaderPlane = SceneBuilder.MakeFaderPlane(theMainCamera.transform);
		GameObject theBackdrop = MakeBackdrop();

		GameObject theConsole = SceneBuilder.MakeObject("Console", null);
		GameObject theFieldObject = SceneBuilder.MakeObject("EnemyFieldManager", null);
		EnemyFieldManager theFieldManager = theFieldObject.AddComponent<EnemyFieldManager>();
		// The player is built before the console's components are set, because the field manager
		// and the monitor both take it as their target.
		GameObject thePlayer = MakePlayer(theTemplates, theConsole, theStore, theWreck, theExplosion);

		//----コンソール--------
		BattleFieldManager theManager = theConsole.AddComponent<BattleFieldManager>();
		theConsole.AddComponent<AudioSource>();
		theConsole.AddComponent<ConsoleHelpOverlay>().itsHelpPicture = SceneBuilder.MakePicture("ConsoleHelp", 800, 600);
		theConsole.AddComponent<ScreenManagerGui>();
		theManager.itsEnemyFieldManager	= theFieldManager;
		theManager.itsFaderPlane		= theFaderPlane;
		theManager.itsConsolePicture	= SceneBuilder.MakePicture("BattleConsole", 200, 600);
		theManager.itsBlackPicture		= SceneBuilder.MakePicture("Black", 200, 600);
		theManager.itsOpenSoundClip		= SceneBuilder.MakeSound("OpenSound", 0.5f);
		theManager.itsOpenSoundVolume	= 0.8f;
		theManager.itsEntrynameStyle	= SceneBuilder.MakeStyle("Entryname");
		theManager.itsHelpStyle			= SceneBuilder.MakeStyle("Help");
		theManager.itsLoadingStyle		= SceneBuilder.MakeStyle("Loading");

		//----敵の配置--------
		theFieldObject.AddComponent<ScreenManagerGui>();
		theFieldManager.itsTarget			= thePlayer;
		theFieldManager.itsEnemyStarter		= MakeTemplate<EnemyStarterController>(theTemplates, "EnemyStarter");
		theFieldManager.itsObstacleStarter	= MakeTemplate<ObstacleStarterController>(theTemplates, "ObstacleStarter");
		// Field n of this array goes into itsFields[n], so itsFields must hold at least ten
		// entries.
		System.Type[] theFields = {
			typeof(EnemyField0), typeof(EnemyField1), typeof(EnemyField2), typeof(EnemyField3), typeof(EnemyField4),
			typeof(EnemyField5), typeof(EnemyField6), typeof(EnemyField7), typeof(EnemyField8), typeof(EnemyField9),
		};
		for (int n = 0; n < theFields.Length; n++)
			theFieldManager.itsFields[n] = SceneBuilder.MakeObject(theFields[n].Name, theTemplates).AddComponent(theFields[n]).gameObject;
		// The enemies get the store template's own armament table, so they mount the same armament
		// templates the player's store lists.
		theFieldManager.itsEnemies		= EnemyPrefabs.BuildEnemies(theTemplates, theStore.GetComponent<ArmamentStoreManager>().itsArmaments, theWreck, theExplosion);
		theFieldManager.itsObstacles	= EnemyPrefabs.BuildObstacles(theTemplates, theExplosion);
		theFieldManager.itsTitleStyle	= SceneBuilder.MakeStyle("Title");

		//----モニター--------
		GameMonitorController theMonitorController = theMonitor.AddComponent<GameMonitorController>();
		theMonitor.AddComponent<BackdropMotor>().itsBackdrop = theBackdrop;
		theMonitor.AddComponent<AudioSource>().clip = SceneBuilder.MakeSound("AlarmSound", 0.3f);
		EnemyIconArrey theIcons = theMonitor.AddComponent<EnemyIconArrey>();
		// An icon is made only where the enemy slot with the same index holds a prefab; slot 7,
		// for example, gets "EnemyIcon07". itsEnemies must be at least as long as itsIcons.
		for (int n = 0; n < theIcons.itsIcons.Length; n++)
			if (theFieldManager.itsEnemies[n])
				theIcons.itsIcons[n] = SceneBuilder.MakePicture("EnemyIcon" + n.ToString("D2"), 64, 64);
		theMonitor.AddComponent<ScreenManagerGui>();
		theMonitorController.itsTarget					= thePlayer;
		theMonitorController.itsConsole					= theConsole;
		theMonitorController.itsInfoStyleL				= SceneBuilder.MakeStyle("InfoL");
		theMonitorController.itsInfoStyleC				= SceneBuilder.MakeStyle("InfoC");
		theMonitorController.itsLifeRedPicture			= SceneBuilder.MakePicture("LifeRed", 100, 8);
		theMonitorController.itsLifeGreenPicture		= SceneBuilder.MakePicture("LifeGreen", 100, 8);
		theMonitorController.itsLifeBluePicture			= SceneBuilder.MakePicture("LifeBlue", 100, 8);
		// Three status pictures, named LifeStatus0 to LifeStatus2.
		for (int n = 0; n < 3; n++)
			theMonitorController.itsLifeStatusPicture[n] = SceneBuilder.MakePicture("LifeStatus" + n, 24, 24);
		theMonitorController.itsEnemyIcons				= theIcons;
		theMonitorController.itsEnemyIconArrowPicture	= SceneBuilder.MakePicture("EnemyIconArrow", 8, 8);
		theMonitorController.itsWreckButtonStyle		= SceneBuilder.MakeStyle("WreckButton");
		theMonitorController.itsWreckHoldPicture		= SceneBuilder.MakePicture("WreckHold", 16, 16);
		theMonitorController.itsWreckVacantPicture		= SceneBuilder.MakePicture("WreckVacant", 16, 16);
		// The radar turns with the ship's heading; the home pointer shows the way back from afar.
		SceneBuilder.MakeObject("Rader", theMonitor.transform, new Vector3(0, 0, -1)).AddComponent<RaderGuideMotor>().itsTarget = thePlayer;
		// The plane sits 20 units below the pointer's centre, so turning the pointer swings the
		// plane around the monitor at that radius; it starts hidden.
		GameObject thePointer = SceneBuilder.MakeObject("HomePointer", theMonitor.transform, new Vector3(0, 0, -1));
		MeshRenderer thePointerPlane = SceneBuilder.MakeObject("HomePointerPlane", thePointer.transform, new Vector3(0, -20, 0)).AddComponent<MeshRenderer>();
		thePointerPlane.enabled = false;
		thePointer.AddComponent<HomePointerMotor>();

		// Activate receives the top-level objects only after every field above is set.
		SceneBuilder.Activate(theScreenCamera, theMonitor, theBackdrop, theFieldObject, theConsole, thePlayer);
	}

	//----プレイヤー機--------

	// The player's ship waits above the play plane until its entry portal puts it down at z = 0.
	static GameObject MakePlayer(Transform theTemplates, GameObject theConsole, GameObject theStore, GameObject theWreck, GameObject theExplosion) {
		// Layer 11 is the player's side in the layer list above.
		GameObject thePlayer = EnemyPrefabs.MakeCraft("Player", null, 11, 1.5f, 2, 100);
		thePlayer.tag = "Player";
		thePlayer.transform.position = new Vector3(0, 0, 100);
		EnemyPrefabs.SetMotion(thePlayer, 40, 30, 3);
		// Set after MakeCraft, so this value replaces whatever the hull had; the path Body/Hull
		// must exist or Find returns null and the call fails.
		thePlayer.transform.Find("Body").Find("Hull").GetComponent<DamageDetector>().itsRadiusDefenceA = 2;
		LifeManager theLifeManager = thePlayer.GetComponent<LifeManager>();
		theLifeManager.itsExplosion = theExplosion;
		// Rams are told to the ship's parts, so an armed Balsamshot bursts on impact.
		theLifeManager.isImpactMessage = true;

		GamePlayerController2 theController = thePlayer.AddComponent<GamePlayerController2>();
		theController.itsConsole			= theConsole;
		theController.itsReadySoundClip		= SceneBuilder.MakeSound("ReadySound", 0.3f);
		theController.itsReadySoundVolume	= 0.5f;
		theController.itsHudStyle			= SceneBuilder.MakeStyle("Hud");
		ArmamentManager theArmaments = thePlayer.AddComponent<ArmamentManager>();
		thePlayer.AddComponent<ScreenManagerGui>();
		theArmaments.itsArmamentStore		= theStore;
		theArmaments.itsConsole				= theConsole;
		theArmaments.itsSelectSoundClip		= SceneBuilder.MakeSound("SelectSound", 0.1f);
		theArmaments.itsSelectSoundVolume	= 0.5f;
		theArmaments.ItsInfoStyle0			= SceneBuilder.MakeStyle("Info0");
		theArmaments.ItsInfoStyle1			= SceneBuilder.MakeStyle("Info1");
		WreckCatcherP theCatcher = thePlayer.AddComponent<WreckCatcherP>();
		theCatcher.itsWreck				= theWreck;
		theCatcher.itsDropSoundClip		= SceneBuilder.MakeSound("DropSound", 0.3f);
		theCatcher.itsDropSoundVolume	= 0.5f;
		thePlayer.AddComponent<LuckManagerP>();

		// Both portals are children of the ship, while their effects are templates under
		// Templates.
		SceneBuilder.MakeObject("EntryPortal", thePlayer.transform).AddComponent<EntryPortalController>().itsEffect = EnemyPrefabs.MakeEffect(theTemplates, "EntryEffect", 1.5f);
		SceneBuilder.MakeObject("ReturnPortal", thePlayer.transform).AddComponent<ReturnPortalController>().itsEffect = EnemyPrefabs.MakeEffect(theTemplates, "ReturnEffect", 1.5f);

		// The jet trails outlive the ship; its sound fades with the thrust.
		GameObject theJet = SceneBuilder.MakeObject("Jet", thePlayer.transform, new Vector3(0, -1.5f, 0));
		// The jet starts with emission off; it is the only jet ThrustMotor receives.
		theJet.AddComponent<ParticleEmitter>().emit = false;
		theJet.AddComponent<ParticleAnimator>();
		theJet.AddComponent<ParticleCleaner>();
		thePlayer.GetComponent<ThrustMotor>().itsJets = new GameObject[] { theJet };
		GameObject theJetAudio = SceneBuilder.MakeObject("JetAudio", thePlayer.transform);
		AudioSource theJetSound = theJetAudio.AddComponent<AudioSource>();
		theJetSound.clip = SceneBuilder.MakeSound("JetSound", 1);
		theJetSound.loop = true;
		theJetAudio.AddComponent<ConcurrentAudio>();
		return thePlayer;
	}

	//----部品--------

	static GameObject MakeTemplate<T>(Transform theTemplates, string theName) where T : Component {
		// Returns the GameObject rather than the component, so fields typed as GameObject can hold
		// it.
		return SceneBuilder.MakeObject(theName, theTemplates).AddComponent<T>().gameObject;
	}

	// The starfield behind the play plane, with the ambient sound the monitor starts on arrival.
	static GameObject MakeBackdrop() {
		GameObject theBackdrop = SceneBuilder.MakeObject("Backdrop", null, new Vector3(0, 0, 50));
		theBackdrop.AddComponent<MeshFilter>();
		theBackdrop.AddComponent<MeshRenderer>().sharedMaterial = SceneBuilder.MakeMaterial("BackdropMaterial");
		AudioSource theAudio = theBackdrop.AddComponent<AudioSource>();
		// A ten-second clip set to loop.
		theAudio.clip = SceneBuilder.MakeSound("AmbientSound", 10);
		theAudio.loop = true;
		theBackdrop.AddComponent<BackdropAnimater>();
		return theBackdrop;
	}

}
