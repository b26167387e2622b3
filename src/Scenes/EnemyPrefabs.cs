using UnityEngine;

/// <summary>
/// The enemy prefabs by enemy id, and the prefabs the battle field shares with them: the craft
/// every ship, obstacle and wreck is built on, the explosion, the wreck and the obstacles. Enemy
/// N carries the armament template with id N; ids without a prefab stay null. The parts a
/// composite enemy is built of come from the same MakeEnemy, warhead, releaser and animation.
/// </summary>
public static class EnemyPrefabs {

	public static GameObject[] BuildEnemies(Transform theTemplates, GameObject[] theArmaments, GameObject theWreck, GameObject theExplosion) {
		GameObject theReleaser = MakeReleaser(theTemplates, theWreck);
		GameObject theWarhead = MakeWarhead(theTemplates, "EnemyWarhead", 0, 0.5f, 0.5f);
		System.Type theGunner = typeof(EnemyGunner);
		System.Type theSwitcher = typeof(EnemyArmSwitcher);
		GameObject[] theEnemies = new GameObject[100];

		// T00 is the exercise dummy: no armament has its id, and it has no releaser, since wreck id
		// 0 means "empty slot".
		theEnemies[0]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyT00", typeof(EnemyT00Controller), null, 2, 40, 15);

		// Chasers and gunners: they close in and fire when the player is in range and ahead.
		theEnemies[1]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyA01", typeof(EnemyA01Controller), theGunner, 1.5f, 50, 30);
		theEnemies[17]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyA17", typeof(EnemyA17Controller), theGunner, 1.5f, 80, 30);
		theEnemies[22]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyA22", typeof(EnemyA22Controller), theGunner, 1.2f, 40, 35);
		theEnemies[26]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyA26", typeof(EnemyA26Controller), theGunner, 1.5f, 60, 30);
		theEnemies[30]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyM30", typeof(EnemyM30Controller), theGunner, 2.5f, 120, 10);
		theEnemies[31]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyB31", typeof(EnemyB31Controller), theGunner, 1.5f, 60, 25);
		theEnemies[32]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyF32", typeof(EnemyF32Controller), theGunner, 1.5f, 60, 35);
		theEnemies[33]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyF33", typeof(EnemyF33Controller), theGunner, 1.5f, 60, 30);
		theEnemies[40]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyF40", typeof(EnemyF40Controller), theGunner, 1.5f, 60, 35);
		theEnemies[43]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyA43", typeof(EnemyA43Controller), theGunner, 1.5f, 60, 25);
		theEnemies[48]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyX48", typeof(EnemyX48Controller), theGunner, 2, 100, 25);
		theEnemies[52]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyF52", typeof(EnemyF52Controller), theGunner, 1.5f, 80, 30);
		theEnemies[58]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyA58", typeof(EnemyA58Controller), theGunner, 1.5f, 50, 30);
		theEnemies[59]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyA59", typeof(EnemyA59Controller), theGunner, 1.5f, 60, 25);
		theEnemies[61]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyA61", typeof(EnemyA61Controller), theGunner, 1.5f, 60, 30);
		theEnemies[65]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyE65", typeof(EnemyE65Controller), theGunner, 2.5f, 150, 5);
		theEnemies[72]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyF72", typeof(EnemyF72Controller), theGunner, 1.5f, 60, 30);
		theEnemies[73]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyX73", typeof(EnemyX73Controller), theGunner, 2, 100, 30);
		theEnemies[80]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyA80", typeof(EnemyA80Controller), theGunner, 1.5f, 80, 30);
		theEnemies[84]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyB84", typeof(EnemyB84Controller), theGunner, 1.5f, 60, 25);
		theEnemies[86]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyX86", typeof(EnemyX86Controller), theGunner, 2.5f, 100, 5);
		theEnemies[87]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyX87", typeof(EnemyX87Controller), theGunner, 2, 100, 30);
		theEnemies[98]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyX98", typeof(EnemyX98Controller), theGunner, 2, 150, 30);

		// Fly-by and phase attackers: they run past, back off and come again.
		theEnemies[7]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyX07", typeof(EnemyX07Controller), theSwitcher, 2, 100, 35);
		theEnemies[77]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyB77", typeof(EnemyB77Controller), theSwitcher, 1.5f, 60, 35);
		theEnemies[81]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyX81", typeof(EnemyX81Controller), theGunner, 2, 80, 40);
		theEnemies[89]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyD89", typeof(EnemyD89Controller), theSwitcher, 1.5f, 60, 30);
		// Its balsam shot and its back-off both wait for a ram.
		theEnemies[89].GetComponent<LifeManager>().isImpactMessage = true;
		// Its luck reaches the armaments only through a luck manager of its own.
		theEnemies[7].AddComponent<LuckManagerE>();

		// Aura carriers: their armament goes on and off with the player's distance.
		theEnemies[3]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyX03", typeof(EnemyX03Controller), theSwitcher, 2, 100, 20);
		theEnemies[9]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyD09", typeof(EnemyD09Controller), theSwitcher, 1.5f, 50, 30);
		theEnemies[10]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyM10", typeof(EnemyM10Controller), theSwitcher, 2.5f, 100, 5);
		theEnemies[41]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyD41", typeof(EnemyD41Controller), theSwitcher, 2, 80, 30);
		theEnemies[60]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyD60", typeof(EnemyD60Controller), theSwitcher, 2, 80, 30);
		theEnemies[88]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyD88", typeof(EnemyD88Controller), theSwitcher, 2, 80, 25);
		theEnemies[93]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyX93", typeof(EnemyX93Controller), theSwitcher, 2, 150, 25);
		theEnemies[95]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyD95", typeof(EnemyD95Controller), theSwitcher, 1.5f, 60, 30);
		// X98 finds X99 by this name.
		theEnemies[99]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyX99Prefab", typeof(EnemyX99Controller), theSwitcher, 4, 500, 35);

		// Stationary turners: their armament is on from the start, and they turn while the player
		// is near.
		theEnemies[14]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyM14", typeof(EnemyM14Controller), theSwitcher, 2, 80, 5);
		theEnemies[15]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyX15", typeof(EnemyX15Controller), theSwitcher, 2.5f, 100, 5);
		theEnemies[16]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyE16", typeof(EnemyE16Controller), theSwitcher, 2.5f, 100, 5);
		theEnemies[21]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyX21", typeof(EnemyX21Controller), theSwitcher, 2.5f, 100, 5);
		theEnemies[35]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyG35", typeof(EnemyG35Controller), theSwitcher, 6, 400, 5);
		theEnemies[46]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyD46", typeof(EnemyD46Controller), theSwitcher, 2, 80, 25);
		theEnemies[53]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyD53", typeof(EnemyD53Controller), theSwitcher, 2, 80, 25);
		theEnemies[54]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyX54", typeof(EnemyX54Controller), theSwitcher, 2.5f, 100, 5);
		theEnemies[55]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyM55", typeof(EnemyM55Controller), theSwitcher, 2, 80, 5);
		theEnemies[63]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyE63", typeof(EnemyE63Controller), theSwitcher, 2, 150, 5);
		theEnemies[85]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyD85", typeof(EnemyD85Controller), theSwitcher, 2, 80, 5);
		theEnemies[94]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyE94", typeof(EnemyE94Controller), theSwitcher, 2, 100, 25);
		// D53 flaps its wings open and shut.
		MakeAnimation(theEnemies[53].transform, "D53", 0.5f, "D53_anim_open", "D53_anim_close");
		// E94 takes the wrecks its catcher at the nose touches.
		MakeCatcher(theEnemies[94], 2);

		// The kamikaze carriers: M10 and X99 go off at the first ram once their fuse is unlocked.
		foreach (int theId in new int[] { 10, 14, 55, 86, 99 })
			theEnemies[theId].GetComponent<EnemyMainController>().itsWarhead = theWarhead;
		theEnemies[10].GetComponent<LifeManager>().isImpactMessage = true;
		theEnemies[99].GetComponent<LifeManager>().isImpactMessage = true;

		// Every enemy but the dummy may leave its wreck; the bases and the boss always do.
		for (int theId = 1; theId < theEnemies.Length; theId++)
			if (theEnemies[theId])
				SetWreckRelease(theEnemies[theId], theReleaser, 0.3f);
		foreach (int theId in new int[] { 35, 63, 99 })
			SetWreckRelease(theEnemies[theId], theReleaser, 1);

		// The composite enemies and the parts they dock.
		CompositeEnemyPrefabs.Build(theTemplates, theEnemies, theArmaments, theReleaser, theExplosion);
		return theEnemies;
	}

	// The obstacles by index as the fields deploy them: 0 the exercise targets, 1 the rocks of
	// the belt, which break into stones, 3 the far monument, 4 the spectre the long exercise
	// waits on; 2 is never deployed.
	public static GameObject[] BuildObstacles(Transform theTemplates, GameObject theExplosion) {
		GameObject[] theObstacles = new GameObject[5];
		theObstacles[0] = MakeObstacle(theTemplates, "ObstacleTarget", typeof(ObstacleTargetController), 3, 60, theExplosion);
		GameObject theRockExplosion = MakeExplosion(theTemplates);
		theRockExplosion.AddComponent<RockExplosionAction>().itsStone = MakeObstacle(theTemplates, "ObstacleStone", typeof(ObstacleRockController), 1, 20, theExplosion);
		theObstacles[1] = MakeObstacle(theTemplates, "ObstacleRock", typeof(ObstacleRockController), 3, 100, theRockExplosion);
		theObstacles[3] = MakeObstacle(theTemplates, "ObstacleMonument", typeof(ObstacleMonumentController), 5, 2000, theExplosion);
		Transform theBlipPlane = SceneBuilder.MakeObject("BlipPlane", theObstacles[3].transform).transform;
		SceneBuilder.MakeObject("SubLight", theBlipPlane).AddComponent<Light>().enabled = false;
		theObstacles[4] = MakeObstacle(theTemplates, "ObstacleSpectre", typeof(ObstacleSpectreController), 4, 200, theExplosion);
		return theObstacles;
	}

	//----敵機--------

	// An enemy craft on layer 13 with the sentry and navigator every enemy needs, its controller,
	// the armament with its own id and the gunner or switcher that works it. The armament is
	// mounted just ahead of the hull, or at the centre when it is one that surrounds the ship.
	public static GameObject MakeEnemy(Transform theTemplates, GameObject[] theArmaments, GameObject theExplosion, string theName, System.Type theController, System.Type theOperator, float theRadius, float theLife, float theSpeed) {
		GameObject theEnemy = MakeCraft(theName, theTemplates, 13, theRadius, theRadius, theLife);
		theEnemy.tag = "EnemyBody";
		SetMotion(theEnemy, theSpeed, theSpeed * 0.7f, 2);
		theEnemy.GetComponent<LifeManager>().itsExplosion = theExplosion;
		theEnemy.AddComponent<EnemySentry>();
		theEnemy.AddComponent<EnemyNavigator>();
		EnemyMainController theMainController = (EnemyMainController)theEnemy.AddComponent(theController);
		theMainController.itsArmament = theArmaments[theMainController.GetEnemyId()];
		if (theMainController.itsArmament && theMainController.itsArmament.GetComponent<ArmamentAction>().GetOffsetMode())
			theMainController.itsArmamentOffset = theRadius + 0.7f;
		if (theOperator != null)
			theEnemy.AddComponent(theOperator);
		MakeBlipPlane(theEnemy.transform);
		return theEnemy;
	}

	public static void SetWreckRelease(GameObject theEnemy, GameObject theReleaser, float theReleaseRate) {
		EnemyMainController theController = theEnemy.GetComponent<EnemyMainController>();
		theController.itsWreckReleaser		= theReleaser;
		theController.itsWreckReleaseRate	= theReleaseRate;
	}

	// The releaser an enemy clones at its start; it drops the wreck when the enemy's life is over.
	public static GameObject MakeReleaser(Transform theTemplates, GameObject theWreck) {
		GameObject theReleaser = SceneBuilder.MakeObject("WreckReleaser", theTemplates);
		theReleaser.AddComponent<WreckReleaserController>().itsWreck = theWreck;
		return theReleaser;
	}

	// The warhead a kamikaze or a bomb carries: fragments out to about 15 and a denser core out to
	// about 7, each hit worth theRadiusPower and, as a push, theBlastPower to whatever ship it
	// reaches, the carrier's side's included. A bomb's warhead also burns its own fuse of
	// theFuseTime; 0 leaves it to its carrier.
	public static GameObject MakeWarhead(Transform theTemplates, string theName, float theFuseTime, float theRadiusPower, float theBlastPower) {
		GameObject theWarhead = SceneBuilder.MakeObject(theName, theTemplates);
		theWarhead.AddComponent<WarheadAction>().itsFuseTime = theFuseTime;
		MakeBlast(theWarhead.transform, "FireEmitter1", 60, theRadiusPower, theBlastPower);
		MakeBlast(theWarhead.transform, "FireEmitter2", 30, theRadiusPower, theBlastPower);
		return theWarhead;
	}

	// A burst of a hundred particles for half a second that outlives the carrier.
	static void MakeBlast(Transform theParent, string theName, float theSpread, float theRadiusPower, float theBlastPower) {
		ParticleEmitter theEmitter = ArmamentPrefabs.MakeEmitter(theParent, theName);
		theEmitter.minEmission	= 100;
		theEmitter.maxEmission	= 100;
		theEmitter.minEnergy	= 0.5f;
		theEmitter.maxEnergy	= 0.5f;
		theEmitter.rndVelocity	= new Vector3(theSpread, theSpread, 0);
		WorldParticleCollider theCollider = theEmitter.gameObject.AddComponent<WorldParticleCollider>();
		theCollider.collidesWith			= 1 << 11 | 1 << 12 | 1 << 13 | 1 << 14 | 1 << 15;
		theCollider.sendCollisionMessage	= true;
		theCollider.collisionEnergyLoss		= 1;
		theEmitter.gameObject.AddComponent<ParticleAnimator>();
		theEmitter.gameObject.AddComponent<ParticleCleaner>();
		CompositeDamage theDamage = theEmitter.gameObject.AddComponent<CompositeDamage>();
		theDamage.itsRadiusPower	= theRadiusPower;
		theDamage.itsBlastPower		= theBlastPower;
	}

	// A child with legacy animation clips of the length given, which only time their playing.
	public static Animation MakeAnimation(Transform theParent, string theName, float theSeconds, params string[] theClips) {
		Animation theAnimation = SceneBuilder.MakeObject(theName, theParent).AddComponent<Animation>();
		foreach (string theClip in theClips) {
			AnimationClip theAnimationClip = new AnimationClip();
			theAnimationClip.name	= theClip;
			theAnimationClip.length	= theSeconds;
			theAnimation.AddClip(theAnimationClip, theClip);
		}
		return theAnimation;
	}

	// A small hull at the nose whose parent, the root, takes the wrecks it touches.
	static void MakeCatcher(GameObject theEnemy, float theRadius) {
		theEnemy.AddComponent<WreckCatcherE>();
		GameObject theCatcher = SceneBuilder.MakeObject("Catcher", theEnemy.transform, new Vector3(0, theRadius + 0.3f, 0));
		theCatcher.layer = 13;
		theCatcher.AddComponent<SphereCollider>().radius = 0.3f;
		DamageDetector theDetector = theCatcher.AddComponent<DamageDetector>();
		theDetector.itsImpactDefenceA	= 4;
		theDetector.itsImpactDefenceB	= 20;
		theDetector.itsBlastDefenceA	= 1;
		theDetector.itsRadiusDefenceA	= 1;
	}

	// The radar mark.
	public static void MakeBlipPlane(Transform theParent) {
		GameObject theBlip = SceneBuilder.MakeObject("BlipPlane", theParent, new Vector3(0, 0, -1));
		theBlip.AddComponent<MeshFilter>();
		theBlip.AddComponent<MeshRenderer>().sharedMaterial = SceneBuilder.MakeMaterial("BlipMaterial");
		theBlip.AddComponent<BlipPlaneMotor>();
	}

	//----障害物・残骸・爆発--------

	// An obstacle: a heavy craft on the enemies' layer, so beams wear it down.
	static GameObject MakeObstacle(Transform theTemplates, string theName, System.Type theController, float theRadius, float theLife, GameObject theExplosion) {
		GameObject theObstacle = MakeCraft(theName, theTemplates, 13, theRadius, theRadius * 5, theLife);
		theObstacle.tag = "ObstacleBody";
		theObstacle.GetComponent<Rigidbody>().drag = 2;
		SetMotion(theObstacle, 0, 1, 0.5f);
		theObstacle.GetComponent<LifeManager>().itsExplosion = theExplosion;
		theObstacle.AddComponent(theController);
		return theObstacle;
	}

	// A wreck spins where it is left until a catcher takes it or its life runs out; its hull
	// keeps clear of the beams' layers.
	public static GameObject MakeWreck(Transform theTemplates) {
		GameObject theWreck = MakeCraft("Wreck", theTemplates, 0, 1, 1, 20);
		theWreck.tag = "WreckBody";
		theWreck.GetComponent<Rigidbody>().drag = 1;
		SetMotion(theWreck, 0, 1, 1);
		EnemyWreckController theController = theWreck.AddComponent<EnemyWreckController>();
		theController.itsPickupEffect		= MakeEffect(theTemplates, "PickupEffect", 0.5f);
		theController.itsRetrieverEffect	= MakeEffect(theTemplates, "RetrieverEffect", 0.5f);
		return theWreck;
	}

	// The explosion is its sound, which fades with the distance to the monitor and then goes.
	public static GameObject MakeExplosion(Transform theTemplates) {
		GameObject theExplosion = SceneBuilder.MakeObject("Explosion", theTemplates);
		theExplosion.AddComponent<AudioSource>().clip = SceneBuilder.MakeSound("ExplosionSound", 1.5f);
		theExplosion.AddComponent<EchoSoundCaster>().itsAudioVolume = 1;
		return theExplosion;
	}

	// An effect that plays its sound and destroys itself when the sound is over.
	public static GameObject MakeEffect(Transform theTemplates, string theName, float theSeconds) {
		GameObject theEffect = SceneBuilder.MakeObject(theName, theTemplates);
		AudioSource theAudio = theEffect.AddComponent<AudioSource>();
		theAudio.clip			= SceneBuilder.MakeSound(theName + "Sound", theSeconds);
		theAudio.playOnAwake	= true;
		theEffect.AddComponent<EffectCleaner>();
		return theEffect;
	}

	//----機体--------

	// A craft as ThrustMotor, LifeManager and DamageDetector expect it: the root with its
	// Rigidbody held to the play plane, the body hinged to it (its mass of 1 is what a ramming
	// hits with), and the hull collider below the body with its main-body detector.
	public static GameObject MakeCraft(string theName, Transform theParent, int theLayer, float theRadius, float theMass, float theLife) {
		GameObject theRoot = SceneBuilder.MakeObject(theName, theParent);
		theRoot.layer = theLayer;
		Rigidbody theRigidbody = MakeRigidbody(theRoot, theMass);

		GameObject theBody = SceneBuilder.MakeObject("Body", theRoot.transform);
		theBody.layer = theLayer;
		MakeRigidbody(theBody, 1);
		HingeJoint theJoint = theBody.AddComponent<HingeJoint>();
		theJoint.axis			= new Vector3(0, 1, 0);
		theJoint.useSpring		= true;
		theJoint.spring			= new JointSpring { spring = 50, damper = 5 };
		theJoint.useLimits		= true;
		theJoint.limits			= new JointLimits { min = -30, max = 30 };
		theJoint.connectedBody	= theRigidbody;
		theBody.AddComponent<MeshFilter>();
		theBody.AddComponent<MeshRenderer>().sharedMaterial = SceneBuilder.MakeMaterial(theName + "Material");

		GameObject theHull = SceneBuilder.MakeObject("Hull", theBody.transform);
		theHull.layer = theLayer;
		theHull.AddComponent<SphereCollider>().radius = theRadius;
		DamageDetector theDetector = theHull.AddComponent<DamageDetector>();
		theDetector.isMainBody			= true;
		theDetector.itsImpactDefenceA	= 4;
		theDetector.itsImpactDefenceB	= 20;
		theDetector.itsBlastDefenceA	= 1;
		theDetector.itsRadiusDefenceA	= 1;

		ThrustMotor theMotor = theRoot.AddComponent<ThrustMotor>();
		theMotor.itsBody				= theBody;
		theMotor.itsJets				= new GameObject[0];
		theMotor.itsExternalForceRate	= 1;
		LifeManager theLifeManager = theRoot.AddComponent<LifeManager>();
		theLifeManager.itsMaxLife		= theLife;
		theLifeManager.itsMaxRepair		= theLife;
		theLifeManager.itsCriticalRate	= 0.3f;
		return theRoot;
	}

	public static void SetMotion(GameObject theCraft, float theSpeed, float theThrust, float theRotate) {
		ThrustMotor theMotor = theCraft.GetComponent<ThrustMotor>();
		theMotor.itsMaxSpeed	= theSpeed;
		theMotor.itsMaxThrust	= theThrust;
		theMotor.itsMaxRotate	= theRotate;
	}

	static Rigidbody MakeRigidbody(GameObject theObject, float theMass) {
		Rigidbody theRigidbody = theObject.AddComponent<Rigidbody>();
		theRigidbody.mass			= theMass;
		theRigidbody.drag			= 0.5f;
		theRigidbody.angularDrag	= 0.5f;
		theRigidbody.constraints	= RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		return theRigidbody;
	}

}
