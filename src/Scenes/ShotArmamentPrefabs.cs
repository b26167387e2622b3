using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The armaments that fire particles: streams, bursts and repeaters. A damage component sits on
/// each emitter whose particles it hears hit. A FireEmitterP / FireEmitterE pair collides with the
/// enemies' side for the player (layer 11) and with the player's side for an enemy; a lone
/// emitter collides with both, its particles born inside the own hull or flying away from it.
/// </summary>
public static class ShotArmamentPrefabs {

	// The layers a shot collides with: 13 enemies, 14 their orbs and 15 missiles for the player;
	// 11 the player, 12 its orbs and 15 for an enemy; or all of them.
	const int PlayerShot	= 57344;
	const int EnemyShot		= 38912;
	const int AnyShot		= 63488;

	public static void Build(Transform theTemplates, List<GameObject> theArmaments) {
		theArmaments.Add(MakeFirepellet(theTemplates));
		theArmaments.Add(MakeFirewing(theTemplates));
		theArmaments.Add(MakeFlowerstorm(theTemplates));
		theArmaments.Add(MakeVenommist(theTemplates));
		theArmaments.Add(MakeChaosfest(theTemplates));
		theArmaments.Add(MakeItchycoma(theTemplates));
		theArmaments.Add(MakeHotflail(theTemplates));
		theArmaments.Add(MakeFiresneeze(theTemplates));
		theArmaments.Add(MakeDustball(theTemplates));
		theArmaments.Add(MakeFirearch(theTemplates));
		theArmaments.Add(MakeAshblaster(theTemplates));
		theArmaments.Add(MakeFireball(theTemplates));
		theArmaments.Add(MakeFireburst(theTemplates));
		theArmaments.Add(MakeHeatcannon(theTemplates));
		theArmaments.Add(MakeNeedlefan(theTemplates));
		theArmaments.Add(MakeWhirlwave(theTemplates));
		theArmaments.Add(MakeBalsamshot(theTemplates));
		theArmaments.Add(MakeGrainybeam(theTemplates));
		theArmaments.Add(MakeKicker(theTemplates));
		theArmaments.Add(MakePumpkinbelch(theTemplates));
		theArmaments.Add(MakeSilverpulse(theTemplates));
	}

	//----粒子の流れ--------

	// Firepellet (30): a held stream of pellets ahead, the code giving each its path in the world.
	static GameObject MakeFirepellet(Transform theTemplates) {
		ArmFirepelletAction theAction = ArmamentPrefabs.MakeArmament<ArmFirepelletAction>(theTemplates, "Firepellet");
		foreach (CompositeDamage theDamage in MakeSidedEmitters<CompositeDamage>(theAction.transform)) {
			theDamage.itsRadiusPower	= 0.4f;
			theDamage.itsBlastPower		= 0.1f;
		}
		MakeConcurrentAudio(theAction.transform, "FirepelletSound");
		return theAction.gameObject;
	}

	// Firewing (81): two held streams out to the sides, in the armament's own space.
	static GameObject MakeFirewing(Transform theTemplates) {
		ArmFirewingAction theAction = ArmamentPrefabs.MakeArmament<ArmFirewingAction>(theTemplates, "Firewing");
		foreach (CompositeDamage theDamage in MakeSidedEmitters<CompositeDamage>(theAction.transform)) {
			theDamage.itsRadiusPower	= 0.3f;
			theDamage.itsBlastPower		= 0.1f;
			theDamage.GetComponent<ParticleEmitter>().useWorldSpace = false;
		}
		MakeConcurrentAudio(theAction.transform, "FirewingSound");
		return theAction.gameObject;
	}

	// Flowerstorm (3): petals all round the ship while switched on.
	static GameObject MakeFlowerstorm(Transform theTemplates) {
		ArmFlowerstormAction theAction = ArmamentPrefabs.MakeArmament<ArmFlowerstormAction>(theTemplates, "Flowerstorm");
		MakeDamageEmitter<RadiusDamage>(theAction.transform, "FireEmitter", AnyShot).itsPower = 4;
		return theAction.gameObject;
	}

	// Venommist (93): a mist turning round the ship while switched on.
	static GameObject MakeVenommist(Transform theTemplates) {
		ArmVenommistAction theAction = ArmamentPrefabs.MakeArmament<ArmVenommistAction>(theTemplates, "Venommist");
		MakeDamageEmitter<RadiusDamage>(theAction.transform, "FireEmitter", AnyShot).itsPower = 2;
		return theAction.gameObject;
	}

	// Chaosfest (99): a turret, moved to the ship's centre by the code, spirals radius damage one
	// way and blast the other while switched on.
	static GameObject MakeChaosfest(Transform theTemplates) {
		ArmChaosfestAction theAction = ArmamentPrefabs.MakeArmament<ArmChaosfestAction>(theTemplates, "Chaosfest");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "ChaosfestSound", 1, true);
		Transform theTurret = SceneBuilder.MakeObject("Turret", theAction.transform).transform;
		MakeDamageEmitter<RadiusDamage>(theTurret, "FireEmitter1", AnyShot).itsPower = 1;
		MakeDamageEmitter<BlastDamage>(theTurret, "FireEmitter2", AnyShot).itsPower = 1;
		return theAction.gameObject;
	}

	// Itchycoma (29): switched on, it leaves a stinging trail behind the ship while it flies ahead.
	static GameObject MakeItchycoma(Transform theTemplates) {
		ArmItchycomaAction theAction = ArmamentPrefabs.MakeArmament<ArmItchycomaAction>(theTemplates, "Itchycoma");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "ItchycomaSound", 1, true);
		RadiusDamage theDamage = MakeDamageEmitter<RadiusDamage>(theAction.transform, "FireEmitter", AnyShot);
		theDamage.itsPower = 2;
		SetParticles(theDamage, 40, -8, 8, 2.5f);
		return theAction.gameObject;
	}

	// Hotflail (10): a burning head swung out on the turret, exploding on the first hull in reach.
	static GameObject MakeHotflail(Transform theTemplates) {
		ArmHotflailAction theAction = ArmamentPrefabs.MakeArmament<ArmHotflailAction>(theTemplates, "Hotflail");
		Transform theTurret = SceneBuilder.MakeObject("Turret", SceneBuilder.MakeObject("Pivot", theAction.transform).transform).transform;
		GameObject theHead = SceneBuilder.MakeObject("FireHead", theTurret);
		ArmamentPrefabs.MakeFireAudio(theHead, "HotflailSound", 1, false);
		ArmamentPrefabs.MakeEmitter(theHead.transform, "EffectEmitter");
		RadiusDamage theFire = MakeDamageEmitter<RadiusDamage>(theHead.transform, "FireEmitter", AnyShot);
		theFire.itsPower = 1;
		SetParticles(theFire, 30, 0, 4, 0.4f);
		RadiusDamage theBlast = MakeDamageEmitter<RadiusDamage>(theTurret, "ExpEmitter", AnyShot);
		theBlast.itsPower = 3;
		SetParticles(theBlast, 40, 0, 30, 0.4f);
		return theAction.gameObject;
	}

	//----粒子の一斉射--------

	// Firesneeze (2): a 60° fan of 101 particles with a recoil, once in five seconds.
	static GameObject MakeFiresneeze(Transform theTemplates) {
		ArmFiresneezeAction theAction = ArmamentPrefabs.MakeArmament<ArmFiresneezeAction>(theTemplates, "Firesneeze");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "FiresneezeSound", 1, false);
		foreach (CompositeDamage theDamage in MakeSidedEmitters<CompositeDamage>(theAction.transform)) {
			theDamage.itsRadiusPower	= 0.3f;
			theDamage.itsBlastPower		= 0.1f;
			AddMotor(theDamage, 0.3f);
		}
		ArmamentPrefabs.MakeEmitter(theAction.transform, "EffectEmitter");
		return theAction.gameObject;
	}

	// Dustball (58): a ball of dust thrown ahead by the emitter's own Emit.
	static GameObject MakeDustball(Transform theTemplates) {
		ArmDustballAction theAction = ArmamentPrefabs.MakeArmament<ArmDustballAction>(theTemplates, "Dustball");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "DustballSound", 0.5f, false);
		RadiusDamage theDamage = MakeDamageEmitter<RadiusDamage>(theAction.transform, "FireEmitter", AnyShot);
		theDamage.itsPower = 1;
		SetParticles(theDamage, 30, 20, 10, 1);
		return theAction.gameObject;
	}

	// Firearch (52): a 120° arch of 201 particles.
	static GameObject MakeFirearch(Transform theTemplates) {
		ArmFirearchAction theAction = ArmamentPrefabs.MakeArmament<ArmFirearchAction>(theTemplates, "Firearch");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "FirearchSound", 0.5f, false);
		foreach (RadiusDamage theDamage in MakeSidedEmitters<RadiusDamage>(theAction.transform)) {
			theDamage.itsPower = 0.2f;
			AddMotor(theDamage, 0.68f);
		}
		ArmamentPrefabs.MakeEmitter(theAction.transform, "EffectEmitter");
		return theAction.gameObject;
	}

	// Ashblaster (43): a wide blast of ash with a recoil.
	static GameObject MakeAshblaster(Transform theTemplates) {
		ArmAshblasterAction theAction = ArmamentPrefabs.MakeArmament<ArmAshblasterAction>(theTemplates, "Ashblaster");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "AshblasterSound", 1, false);
		foreach (CompositeDamage theDamage in MakeSidedEmitters<CompositeDamage>(theAction.transform)) {
			theDamage.itsRadiusPower	= 1;
			theDamage.itsBlastPower		= 0.5f;
			AddBurst(theDamage, 30, 40, 30, 1);
		}
		return theAction.gameObject;
	}

	// Fireball (33): four emitters in turn, each throwing a ball that lights up where it hits.
	static GameObject MakeFireball(Transform theTemplates) {
		ArmFireballAction theAction = ArmamentPrefabs.MakeArmament<ArmFireballAction>(theTemplates, "Fireball");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "FireballSound", 0.3f, false);
		FireballDamage theDamage = MakeDamageEmitter<FireballDamage>(theAction.transform, "FireEmitter", AnyShot);
		theDamage.itsPower = 8;
		AddBurst(theDamage, 3, 40, 2, 0.9f);
		SetHit(ArmamentPrefabs.MakeEmitter(theDamage.transform, "HitEmitter"));
		return theAction.gameObject;
	}

	// Fireburst (67): as the Fireball, but where it hits a burst of its own deals radius damage.
	static GameObject MakeFireburst(Transform theTemplates) {
		ArmFireburstAction theAction = ArmamentPrefabs.MakeArmament<ArmFireburstAction>(theTemplates, "Fireburst");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "FireburstSound", 0.4f, false);
		FireburstDamage theDamage = MakeDamageEmitter<FireburstDamage>(theAction.transform, "FireEmitter", AnyShot);
		theDamage.itsPower = 6;
		AddBurst(theDamage, 3, 40, 2, 1.25f);
		MakeHitBurst(theDamage.transform, "FireburstHitSound");
		return theAction.gameObject;
	}

	// Heatcannon (12): 3 + 4 per level heat rays in a 60° fan, each bursting where it hits, under
	// a blast fan and two flashes that do no harm.
	static GameObject MakeHeatcannon(Transform theTemplates) {
		ArmHeatcannonAction theAction = ArmamentPrefabs.MakeArmament<ArmHeatcannonAction>(theTemplates, "Heatcannon");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "HeatcannonSound", 1, false);
		HeatcannonDamage theDamage = MakeDamageEmitter<HeatcannonDamage>(theAction.transform, "FireEmitterA", AnyShot);
		theDamage.itsRadiusPower	= 3;
		theDamage.itsBlastPower		= 1;
		AddMotor(theDamage, 1.125f);
		MakeHitBurst(theDamage.transform, "HeatcannonHitSound");
		AddMotor(ArmamentPrefabs.MakeEmitter(theAction.transform, "FireEmitterB"), 0.5f);
		AddBurst(ArmamentPrefabs.MakeEmitter(theAction.transform, "FireEmitterC"), 10, 30, 10, 0.5f);
		AddBurst(ArmamentPrefabs.MakeEmitter(theAction.transform, "FireEmitterD"), 10, 15, 10, 0.5f);
		ArmamentPrefabs.MakeEmitter(theAction.transform, "EffectEmitter");
		return theAction.gameObject;
	}

	// Needlefan (73): five needles at 0, ±15 and ±30°; nothing scales their power.
	static GameObject MakeNeedlefan(Transform theTemplates) {
		ArmNeedlefanAction theAction = ArmamentPrefabs.MakeArmament<ArmNeedlefanAction>(theTemplates, "Needlefan");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "NeedlefanSound", 0.3f, false);
		RadiusDamage theDamage = MakeDamageEmitter<RadiusDamage>(theAction.transform, "FireEmitter", AnyShot);
		theDamage.itsPower = 4;
		AddMotor(theDamage, 0.27f);
		return theAction.gameObject;
	}

	// Whirlwave (61): the code rings the ship with twelve copies of the turret, each firing a wave
	// that pushes out and spins what it hits.
	static GameObject MakeWhirlwave(Transform theTemplates) {
		ArmWhirlwaveAction theAction = ArmamentPrefabs.MakeArmament<ArmWhirlwaveAction>(theTemplates, "Whirlwave");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "WhirlwaveSound", 1, false);
		Transform theTurret = SceneBuilder.MakeObject("Turret", theAction.transform).transform;
		foreach (WhirlwaveDamage theDamage in MakeSidedEmitters<WhirlwaveDamage>(theTurret)) {
			theDamage.itsRadiusPower	= 2;
			theDamage.itsTorquePower	= 20;
			AddBurst(theDamage, 5, 35, 4, 1.4f);
		}
		return theAction.gameObject;
	}

	// Balsamshot (89): armed, it bursts from the hull's shape whenever the ship takes an impact.
	static GameObject MakeBalsamshot(Transform theTemplates) {
		ArmBalsamshotAction theAction = ArmamentPrefabs.MakeArmament<ArmBalsamshotAction>(theTemplates, "Balsamshot");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "BalsamshotSound", 0.3f, false);
		BalsamshotDamage theDamage = MakeDamageEmitter<BalsamshotDamage>(theAction.transform, "FireEmitter", AnyShot);
		theDamage.itsPower = 3;
		theDamage.gameObject.AddComponent<MeshFilter>();
		SetParticles(theDamage, 60, 0, 80, 0.25f);
		return theAction.gameObject;
	}

	//----連射--------

	// Grainybeam (80): a grain every 0.1 s from nine emitters in turn, each lighting up where it hits.
	static GameObject MakeGrainybeam(Transform theTemplates) {
		ArmGrainybeamAction theAction = ArmamentPrefabs.MakeArmament<ArmGrainybeamAction>(theTemplates, "Grainybeam");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "GrainybeamSound", 0.1f, false);
		GrainybeamDamage theDamage = MakeDamageEmitter<GrainybeamDamage>(theAction.transform, "FireEmitter", AnyShot);
		theDamage.itsPower = 3;
		AddMotor(theDamage, 0.71f);
		SetHit(ArmamentPrefabs.MakeEmitter(theDamage.transform, "HitEmitter"));
		return theAction.gameObject;
	}

	// Kicker (98): four kicks a second from eight emitters in turn, pushing what they hit along
	// their aim without harming it.
	static GameObject MakeKicker(Transform theTemplates) {
		ArmKickerAction theAction = ArmamentPrefabs.MakeArmament<ArmKickerAction>(theTemplates, "Kicker");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "KickerSound", 0.2f, false);
		KickerDamage theDamage = MakeDamageEmitter<KickerDamage>(theAction.transform, "FireEmitter", AnyShot);
		theDamage.itsPower = 400;
		AddBurst(theDamage, 3, 40, 3, 1.2f);
		return theAction.gameObject;
	}

	// Pumpkinbelch (48): eight emitters in turn belch pumpkins that blast what they hit; from level
	// 2 on the code makes it level pumpkins a shot.
	static GameObject MakePumpkinbelch(Transform theTemplates) {
		ArmPumpkinbelchAction theAction = ArmamentPrefabs.MakeArmament<ArmPumpkinbelchAction>(theTemplates, "Pumpkinbelch");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "PumpkinbelchSound", 0.1f, false);
		BlastDamage theDamage = MakeDamageEmitter<BlastDamage>(theAction.transform, "FireEmitter", AnyShot);
		theDamage.itsPower = 10;
		AddBurst(theDamage, 1, 27, 8, 0.9f);
		ArmamentPrefabs.MakeEmitter(theAction.transform, "EffectEmitter");
		return theAction.gameObject;
	}

	// Silverpulse (40): a wide fan of 239 particles three times a second.
	static GameObject MakeSilverpulse(Transform theTemplates) {
		ArmSilverpulseAction theAction = ArmamentPrefabs.MakeArmament<ArmSilverpulseAction>(theTemplates, "Silverpulse");
		ArmamentPrefabs.MakeFireAudio(theAction.gameObject, "SilverpulseSound", 0.3f, false);
		foreach (RadiusDamage theDamage in MakeSidedEmitters<RadiusDamage>(theAction.transform)) {
			theDamage.itsPower = 0.1f;
			AddMotor(theDamage, 0.3f);
		}
		return theAction.gameObject;
	}

	//----共通部品--------

	// An emitter with the damage component that hears its particles hit theMask's layers; a
	// particle dies on the first hull it meets.
	static T MakeDamageEmitter<T>(Transform theParent, string theName, int theMask) where T : Component {
		GameObject theEmitter = ArmamentPrefabs.MakeEmitter(theParent, theName).gameObject;
		WorldParticleCollider theCollider = theEmitter.AddComponent<WorldParticleCollider>();
		theCollider.collidesWith			= theMask;
		theCollider.sendCollisionMessage	= true;
		theCollider.collisionEnergyLoss		= 10;
		return theEmitter.AddComponent<T>();
	}

	// FireEmitterP for the player and FireEmitterE for an enemy, the code taking the one for its layer.
	static T[] MakeSidedEmitters<T>(Transform theParent) where T : Component {
		return new T[] { MakeDamageEmitter<T>(theParent, "FireEmitterP", PlayerShot), MakeDamageEmitter<T>(theParent, "FireEmitterE", EnemyShot) };
	}

	// The emitter's own particles, for Emit() and emit: theCount at once or a second, theSpeed
	// along its up axis, a random part of theSpread across, lasting theEnergy seconds.
	static ParticleEmitter SetParticles(Component theEmitter, float theCount, float theSpeed, float theSpread, float theEnergy) {
		ParticleEmitter theParticles = theEmitter.GetComponent<ParticleEmitter>();
		theParticles.minEmission	= theCount;
		theParticles.maxEmission	= theCount;
		theParticles.localVelocity	= new Vector3(0, theSpeed, 0);
		theParticles.rndVelocity	= new Vector3(theSpread, theSpread, 0);
		theParticles.minEnergy		= theEnergy;
		theParticles.maxEnergy		= theEnergy;
		return theParticles;
	}

	// An emitter aimed by ParticleEmitterMotor, which holds the aim in the world for theHoldTime
	// while the particles, in the emitter's space, fly on with the ship.
	static void AddMotor(Component theEmitter, float theHoldTime) {
		theEmitter.GetComponent<ParticleEmitter>().useWorldSpace = false;
		theEmitter.gameObject.AddComponent<ParticleEmitterMotor>().itsHoldTime = theHoldTime;
	}

	// A motor emitter that ParticleFire switches on: theCount particles at once, lasting the hold.
	static void AddBurst(Component theEmitter, float theCount, float theSpeed, float theSpread, float theHoldTime) {
		AddMotor(theEmitter, theHoldTime);
		SetParticles(theEmitter, theCount, theSpeed, theSpread, theHoldTime).oneShot = true;
	}

	// A hit emitter, cloned where a shot meets its target and switched on: one burst, then the
	// clone goes with its last particle.
	static void SetHit(Component theEmitter) {
		SetParticles(theEmitter, 10, 0, 10, 0.4f).oneShot = true;
		theEmitter.gameObject.AddComponent<ParticleAnimator>().autodestruct = true;
	}

	// A hit emitter whose burst, with its sound, deals radius damage round the hit.
	static void MakeHitBurst(Transform theParent, string theSound) {
		RadiusDamage theDamage = MakeDamageEmitter<RadiusDamage>(theParent, "HitEmitter", AnyShot);
		theDamage.itsPower = 0.5f;
		SetHit(theDamage);
		ArmamentPrefabs.MakeFireAudio(theDamage.gameObject, theSound, 0.5f, false);
	}

	// The fire sound: two looping sources that ConcurrentAudio fades in and out together.
	static void MakeConcurrentAudio(Transform theParent, string theSound) {
		GameObject theAudio = SceneBuilder.MakeObject("FireAudio", theParent);
		theAudio.AddComponent<ConcurrentAudio>();
		for (int n = 1; n <= 2; n++)
			ArmamentPrefabs.MakeFireAudio(SceneBuilder.MakeObject("FireAudio" + n, theAudio.transform), theSound + n, 1, true);
	}

}
