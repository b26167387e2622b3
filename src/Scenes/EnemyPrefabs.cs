using UnityEngine;

/// <summary>
/// The enemy prefabs by enemy id, and the prefabs the battle field shares with them: the craft
/// every ship, obstacle and wreck is built on, the explosion, the wreck and the obstacles. Enemy
/// N carries the armament template with id N; ids without a prefab stay null.
/// </summary>
public static class EnemyPrefabs {

	public static GameObject[] BuildEnemies(Transform theTemplates, GameObject[] theArmaments, GameObject theWreck, GameObject theExplosion) {
		GameObject theReleaser = SceneBuilder.MakeObject("WreckReleaser", theTemplates);
		theReleaser.AddComponent<WreckReleaserController>().itsWreck = theWreck;

		GameObject[] theEnemies = new GameObject[100];
		// T00 is the exercise dummy: no armament has its id, and it has no releaser, since wreck id
		// 0 means "empty slot".
		theEnemies[0]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyT00", typeof(EnemyT00Controller), null, 2, 40, 15);
		theEnemies[26]	= MakeEnemy(theTemplates, theArmaments, theExplosion, "EnemyA26", typeof(EnemyA26Controller), typeof(EnemyGunner), 1.5f, 60, 30);
		SetWreckRelease(theEnemies[26], theReleaser, 0.5f);
		return theEnemies;
	}

	// The obstacles by index as the fields deploy them: 0 the exercise targets, 3 the far
	// monument, 4 the spectre the long exercise waits on; 2 is never deployed.
	public static GameObject[] BuildObstacles(Transform theTemplates, GameObject theExplosion) {
		GameObject[] theObstacles = new GameObject[5];
		theObstacles[0] = MakeObstacle(theTemplates, "ObstacleTarget", typeof(ObstacleTargetController), 3, 60, theExplosion);
		theObstacles[3] = MakeObstacle(theTemplates, "ObstacleMonument", typeof(ObstacleMonumentController), 5, 2000, theExplosion);
		Transform theBlipPlane = SceneBuilder.MakeObject("BlipPlane", theObstacles[3].transform).transform;
		SceneBuilder.MakeObject("SubLight", theBlipPlane).AddComponent<Light>().enabled = false;
		theObstacles[4] = MakeObstacle(theTemplates, "ObstacleSpectre", typeof(ObstacleSpectreController), 4, 200, theExplosion);
		return theObstacles;
	}

	//----敵機--------

	// An enemy craft on layer 13 with the sentry and navigator every enemy needs, its controller,
	// the armament with its own id mounted just ahead of the hull, and the gunner or switcher that
	// works the armament.
	static GameObject MakeEnemy(Transform theTemplates, GameObject[] theArmaments, GameObject theExplosion, string theName, System.Type theController, System.Type theOperator, float theRadius, float theLife, float theSpeed) {
		GameObject theEnemy = MakeCraft(theName, theTemplates, 13, theRadius, theRadius, theLife);
		theEnemy.tag = "EnemyBody";
		SetMotion(theEnemy, theSpeed, theSpeed * 0.7f, 2);
		theEnemy.GetComponent<LifeManager>().itsExplosion = theExplosion;
		theEnemy.AddComponent<EnemySentry>();
		theEnemy.AddComponent<EnemyNavigator>();
		EnemyMainController theMainController = (EnemyMainController)theEnemy.AddComponent(theController);
		theMainController.itsArmament		= theArmaments[theMainController.GetEnemyId()];
		theMainController.itsArmamentOffset	= theRadius + 0.7f;
		if (theOperator != null)
			theEnemy.AddComponent(theOperator);
		MakeBlipPlane(theEnemy.transform);
		return theEnemy;
	}

	static void SetWreckRelease(GameObject theEnemy, GameObject theReleaser, float theReleaseRate) {
		EnemyMainController theController = theEnemy.GetComponent<EnemyMainController>();
		theController.itsWreckReleaser		= theReleaser;
		theController.itsWreckReleaseRate	= theReleaseRate;
	}

	// The radar mark.
	static void MakeBlipPlane(Transform theParent) {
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
