using UnityEngine;

/// <summary>
/// The composite enemies by enemy id: a host and the parts it docks. Parts the host spawns are
/// templates of their own beside it; parts it holds from the start (M29b, A67bL, A67bR) are built
/// into its template under the names it finds them by. Every part is an enemy craft on layer 13
/// with a DockingController, so its hits stay its own and its host's death sets it free. Enemy N
/// and its parts carry armament N where their controller works one.
/// </summary>
public static class CompositeEnemyPrefabs {

	public static void Build(Transform theTemplates, GameObject[] theEnemies, GameObject[] theArmaments, GameObject theReleaser, GameObject theExplosion) {
		theEnemies[2]	= MakeX02(theTemplates, theArmaments, theReleaser, theExplosion);
		theEnemies[12]	= MakeG12(theTemplates, theArmaments, theReleaser, theExplosion);
		theEnemies[19]	= MakeM19(theTemplates, theArmaments, theReleaser, theExplosion);
		theEnemies[29]	= MakeM29(theTemplates, theArmaments, theReleaser, theExplosion);
		theEnemies[38]	= MakeX38(theTemplates, theArmaments, theReleaser, theExplosion);
		theEnemies[47]	= MakeD47(theTemplates, theArmaments, theReleaser, theExplosion);
		theEnemies[66]	= MakeX66(theTemplates, theArmaments, theReleaser, theExplosion, theEnemies[2]);
		theEnemies[67]	= MakeA67(theTemplates, theArmaments, theReleaser, theExplosion);
		theEnemies[70]	= MakeX70(theTemplates, theArmaments, theReleaser, theExplosion);
		theEnemies[74]	= MakeX74(theTemplates, theArmaments, theReleaser, theExplosion);
	}

	//----回転砲台--------

	// G12a (12): a body that only turns, with a wheel of eight G12b rims that fire their
	// Heatcannons inside 30. The body switches its own Heatcannon once at the start, mounted
	// beyond the rims. A rim set free flies off and ends.
	static GameObject MakeG12(Transform theTemplates, GameObject[] theArmaments, GameObject theReleaser, GameObject theExplosion) {
		GameObject theRim = MakePart(theTemplates, theArmaments, theExplosion, "EnemyG12b", typeof(EnemyG12bController), typeof(EnemyGunner), 1.2f, 40, 20);
		NameHull(theRim, "G12b");
		GameObject theHost = MakeHost(theTemplates, theArmaments, theReleaser, theExplosion, "EnemyG12a", typeof(EnemyG12aController), typeof(EnemyArmSwitcher), 5, 300, 0.5f);
		Transform theBody = theHost.transform.Find("Body");
		theBody.Find("Hull").name = "G12Body";
		theBody.name = "G12a";
		EnemyG12aController theController = theHost.GetComponent<EnemyG12aController>();
		theController.itsArmamentOffset	= 8;
		theController.itsRim			= theRim;
		return theHost;
	}

	// X38a (38): a head that turns on the spot, trailing five X38b segments and a tail, each hinged
	// on the one before; head and segments fire their Catchbeams inside 50. A segment set free
	// ends itself and so frees the next: the chain falls apart from the head down.
	static GameObject MakeX38(Transform theTemplates, GameObject[] theArmaments, GameObject theReleaser, GameObject theExplosion) {
		GameObject theSegment = MakePart(theTemplates, theArmaments, theExplosion, "EnemyX38b", typeof(EnemyX38bController), typeof(EnemyGunner), 2, 60, 0);
		EnemyPrefabs.SetMotion(theSegment, 0, 1, 0.5f);
		SetHinge(theSegment);
		GameObject theHost = MakeHost(theTemplates, theArmaments, theReleaser, theExplosion, "EnemyX38a", typeof(EnemyX38aController), typeof(EnemyGunner), 2.2f, 150, 0.5f);
		EnemyX38aController theController = theHost.GetComponent<EnemyX38aController>();
		theController.itsBodyB = theSegment;
		theController.itsBodyC = MakeTail(theTemplates);
		return theHost;
	}

	// The X38 tail: a hinged hull with no life of its own, whose hits go to the segment it hangs on.
	static GameObject MakeTail(Transform theTemplates) {
		GameObject theTail = SceneBuilder.MakeObject("EnemyX38c", theTemplates);
		theTail.layer = 13;
		Rigidbody theRigidbody = theTail.AddComponent<Rigidbody>();
		theRigidbody.drag			= 0.5f;
		theRigidbody.angularDrag	= 0.5f;
		theRigidbody.constraints	= RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		theTail.AddComponent<HingeJoint>().axis = Vector3.forward;
		GameObject theHull = SceneBuilder.MakeObject("Hull", theTail.transform);
		theHull.layer = 13;
		theHull.AddComponent<SphereCollider>().radius = 1.5f;
		theHull.AddComponent<MeshFilter>();
		theHull.AddComponent<MeshRenderer>().sharedMaterial = SceneBuilder.MakeMaterial("EnemyX38cMaterial");
		DamageDetector theDetector = theHull.AddComponent<DamageDetector>();
		theDetector.itsImpactDefenceA	= 4;
		theDetector.itsImpactDefenceB	= 20;
		theDetector.itsBlastDefenceA	= 1;
		theDetector.itsRadiusDefenceA	= 1;
		return theTail;
	}

	// X66a (66): a great wheel turning slowly with five X66b guns 20.7 out, which track the player
	// inside 200 and fire their Longbeams from 10 to 52, and five X02 minions it calls out 70 off.
	// A lost gun or minion, or an impact, sends it away: the minions withdraw and the wheel goes in
	// its flash.
	static GameObject MakeX66(Transform theTemplates, GameObject[] theArmaments, GameObject theReleaser, GameObject theExplosion, GameObject theMinion) {
		GameObject theGun = MakePart(theTemplates, theArmaments, theExplosion, "EnemyX66b", typeof(EnemyX66bController), typeof(EnemyGunner), 2.5f, 80, 0);
		EnemyPrefabs.SetMotion(theGun, 0, 1, 1);
		GameObject theHost = MakeHost(theTemplates, theArmaments, theReleaser, theExplosion, "EnemyX66a", typeof(EnemyX66aController), null, 8, 500, 0.3f);
		theHost.GetComponent<LifeManager>().isImpactMessage = true;
		EnemyX66aController theController = theHost.GetComponent<EnemyX66aController>();
		theController.itsGun			= theGun;
		theController.itsMinion			= theMinion;
		theController.itsGoawayEffect	= EnemyPrefabs.MakeEffect(theTemplates, "X66GoawayEffect", 1.5f);
		return theHost;
	}

	// X02 (2): the X66's minion. It turns while the player is near, and with the player 10 to 25
	// ahead it opens, sneezes fire once, holds, closes and rests five seconds; called away, it
	// finishes its cycle and goes in its flash.
	static GameObject MakeX02(Transform theTemplates, GameObject[] theArmaments, GameObject theReleaser, GameObject theExplosion) {
		GameObject theMinion = MakeHost(theTemplates, theArmaments, theReleaser, theExplosion, "EnemyX02", typeof(EnemyX02Controller), typeof(EnemyGunner), 1.5f, 40, 1);
		EnemyPrefabs.MakeAnimation(theMinion.transform, "X02", 0.4f, "X02_anim_open", "X02_anim_close");
		theMinion.GetComponent<EnemyX02Controller>().itsGoawayEffect = EnemyPrefabs.MakeEffect(theTemplates, "X02GoawayEffect", 1.5f);
		return theMinion;
	}

	//----接近機--------

	// D47a (47): a core that closes in inside 250, walled all round by five D47b petals. Losing a
	// petal destroys the core; the petals it sets free hunt the player with their Whiskerbeams on
	// inside 7.
	static GameObject MakeD47(Transform theTemplates, GameObject[] theArmaments, GameObject theReleaser, GameObject theExplosion) {
		GameObject thePetal = MakePart(theTemplates, theArmaments, theExplosion, "EnemyD47b", typeof(EnemyD47bController), typeof(EnemyArmSwitcher), 1, 15, 20);
		NameHull(thePetal, "D47b");
		GameObject theHost = MakeHost(theTemplates, theArmaments, theReleaser, theExplosion, "EnemyD47a", typeof(EnemyD47aController), null, 1, 60, 1);
		EnemyPrefabs.SetMotion(theHost, 20, 14, 1);
		NameHull(theHost, "D47a");
		EnemyD47aController theController = theHost.GetComponent<EnemyD47aController>();
		theController.itsArmament	= null;
		theController.itsPetal		= thePetal;
		return theHost;
	}

	// A67a (67): a core that closes in on the player between its side bodies A67bL and A67bR,
	// which fire their Fireburst inside 30. Losing a side body or taking an impact destroys the
	// core; side bodies set free chase the player and fire on.
	static GameObject MakeA67(Transform theTemplates, GameObject[] theArmaments, GameObject theReleaser, GameObject theExplosion) {
		GameObject theHost = MakeHost(theTemplates, theArmaments, theReleaser, theExplosion, "EnemyA67a", typeof(EnemyA67aController), null, 1.2f, 80, 1);
		EnemyPrefabs.SetMotion(theHost, 20, 14, 1.5f);
		theHost.GetComponent<EnemyA67aController>().itsArmament = null;
		theHost.GetComponent<LifeManager>().isImpactMessage = true;
		foreach (string theSide in new string[] { "L", "R" }) {
			GameObject theBody = MakePart(theTemplates, theArmaments, theExplosion, "EnemyA67b" + theSide, typeof(EnemyA67bController), typeof(EnemyGunner), 1.2f, 40, 20);
			theBody.transform.parent = theHost.transform;
			theBody.transform.localPosition = new Vector3(theSide == "L" ? -2.6f : 2.6f, 0, 0);
		}
		return theHost;
	}

	// X70a (70): a hub that keeps its Darkfield on and closes in spinning inside 150, swinging four
	// X70b clubs hinged 5.76 out. Losing a club destroys the hub; clubs set free fly off and end.
	static GameObject MakeX70(Transform theTemplates, GameObject[] theArmaments, GameObject theReleaser, GameObject theExplosion) {
		GameObject theClub = MakePart(theTemplates, theArmaments, theExplosion, "EnemyX70b", typeof(EnemyX70bController), null, 1.5f, 50, 20);
		theClub.GetComponent<EnemyX70bController>().itsArmament = null;
		SetHinge(theClub);
		GameObject theHost = MakeHost(theTemplates, theArmaments, theReleaser, theExplosion, "EnemyX70a", typeof(EnemyX70aController), typeof(EnemyArmSwitcher), 2.5f, 200, 1);
		EnemyPrefabs.SetMotion(theHost, 15, 10, 1);
		theHost.GetComponent<EnemyX70aController>().itsClub = theClub;
		return theHost;
	}

	// X74a (74): a body that chases inside 300 and fires its Horriblebeam inside 50, with an X74b
	// gun on each side that rolls toward the player within 100 degrees of its rest and fires its
	// own; set free, they fly off and end.
	static GameObject MakeX74(Transform theTemplates, GameObject[] theArmaments, GameObject theReleaser, GameObject theExplosion) {
		GameObject theGun = MakePart(theTemplates, theArmaments, theExplosion, "EnemyX74b", typeof(EnemyX74bController), typeof(EnemyGunner), 1, 60, 20);
		NameHull(theGun, "X74b");
		GameObject theHost = MakeHost(theTemplates, theArmaments, theReleaser, theExplosion, "EnemyX74a", typeof(EnemyX74aController), typeof(EnemyGunner), 2, 250, 1);
		EnemyPrefabs.SetMotion(theHost, 20, 14, 1);
		NameHull(theHost, "X74a");
		theHost.GetComponent<EnemyX74aController>().itsGun = theGun;
		return theHost;
	}

	//----弾頭を積む機体--------

	// M19a (19): a carrier that turns with its Firmground on, six M19b bombs round it; inside 28,
	// or when critical, it drops them all and unlocks its own fuse. A dropped bomb homes, unlocks
	// its fuse inside 8 and goes off at the next impact, or at once when critical. A bomb lost
	// while docked destroys the carrier.
	static GameObject MakeM19(Transform theTemplates, GameObject[] theArmaments, GameObject theReleaser, GameObject theExplosion) {
		GameObject theBomb = MakePart(theTemplates, theArmaments, theExplosion, "EnemyM19b", typeof(EnemyM19bController), null, 0.3f, 10, 25);
		theBomb.GetComponent<EnemyM19bController>().itsArmament = null;
		SetWarhead(theBomb, EnemyPrefabs.MakeWarhead(theTemplates, "M19bWarhead", 0, 0.5f, 0.5f));
		GameObject theHost = MakeHost(theTemplates, theArmaments, theReleaser, theExplosion, "EnemyM19a", typeof(EnemyM19aController), typeof(EnemyArmSwitcher), 0.25f, 60, 1);
		SetWarhead(theHost, EnemyPrefabs.MakeWarhead(theTemplates, "M19aWarhead", 0, 1, 1));
		theHost.GetComponent<EnemyM19aController>().itsChild = theBomb;
		return theHost;
	}

	// M29a (29): a carrier that faces the player inside 100 and, inside 28 with its nose on it,
	// launches its M29b head in a flash; then it waits with its fuse unlocked, its hull shrugging
	// off the sparks of the head's trail. The head flies free 0.2 s, unlocks its fuse, switches its
	// Itchycoma on and homes.
	static GameObject MakeM29(Transform theTemplates, GameObject[] theArmaments, GameObject theReleaser, GameObject theExplosion) {
		GameObject theHost = MakeHost(theTemplates, theArmaments, theReleaser, theExplosion, "EnemyM29a", typeof(EnemyM29aController), null, 1.2f, 60, 1.5f);
		GameObject theWarhead = EnemyPrefabs.MakeWarhead(theTemplates, "M29Warhead", 0, 1, 1);
		SetWarhead(theHost, theWarhead);
		theHost.transform.Find("Body").Find("Hull").GetComponent<DamageDetector>().itsRadiusDefenceB = 2;
		EnemyM29aController theController = theHost.GetComponent<EnemyM29aController>();
		theController.itsArmament		= null;
		theController.itsReleaseEffect	= EnemyPrefabs.MakeEffect(theTemplates, "M29ReleaseEffect", 0.5f);
		GameObject theHead = MakePart(theTemplates, theArmaments, theExplosion, "EnemyM29b", typeof(EnemyM29bController), typeof(EnemyArmSwitcher), 0.8f, 20, 30);
		SetWarhead(theHead, theWarhead);
		theHead.transform.parent = theHost.transform;
		theHead.transform.localPosition = new Vector3(0, 2.2f, 0);
		return theHost;
	}

	// A kamikaze: the warhead it carries, set off by the first impact once the fuse is unlocked.
	static void SetWarhead(GameObject theCraft, GameObject theWarhead) {
		theCraft.GetComponent<EnemyMainController>().itsWarhead = theWarhead;
		theCraft.GetComponent<LifeManager>().isImpactMessage = true;
		theCraft.transform.Find("Body").Find("Hull").GetComponent<DamageDetector>().itsImpactDefenceB = 0;
	}

	//----部品--------

	// A host, or the minion, which flies on its own: an enemy turning at theRotate that may leave
	// its wreck.
	static GameObject MakeHost(Transform theTemplates, GameObject[] theArmaments, GameObject theReleaser, GameObject theExplosion, string theName, System.Type theController, System.Type theOperator, float theRadius, float theLife, float theRotate) {
		GameObject theHost = EnemyPrefabs.MakeEnemy(theTemplates, theArmaments, theExplosion, theName, theController, theOperator, theRadius, theLife, 0);
		EnemyPrefabs.SetMotion(theHost, 0, 1, theRotate);
		EnemyPrefabs.SetWreckRelease(theHost, theReleaser, 0.3f);
		return theHost;
	}

	// A part: an enemy craft whose DockingController docks it to the host it is put under. Its body
	// is kinematic, so the host carries it and it may turn itself on the host; set free, it moves
	// on its own.
	static GameObject MakePart(Transform theTemplates, GameObject[] theArmaments, GameObject theExplosion, string theName, System.Type theController, System.Type theOperator, float theRadius, float theLife, float theSpeed) {
		GameObject thePart = EnemyPrefabs.MakeEnemy(theTemplates, theArmaments, theExplosion, theName, theController, theOperator, theRadius, theLife, theSpeed);
		thePart.GetComponent<Rigidbody>().isKinematic = true;
		thePart.AddComponent<DockingController>();
		return thePart;
	}

	// A part that hangs on its hinge instead: the host sets the hinge's body, and the part swings on
	// its own.
	static void SetHinge(GameObject thePart) {
		thePart.GetComponent<Rigidbody>().isKinematic = false;
		thePart.AddComponent<HingeJoint>().axis = Vector3.forward;
	}

	// The hull under the name the controller finds it by, straight under the craft.
	static void NameHull(GameObject theCraft, string theName) {
		Transform theHull = theCraft.transform.Find("Body").Find("Hull");
		theHull.parent	= theCraft.transform;
		theHull.name	= theName;
	}

}
