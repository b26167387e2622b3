/*
 * Runs a toggled field that, while on, pushes the main bodies of other objects within 5 units
 * sideways on every frame. Awake and Start cache the audio source and the EffectEmitter particle
 * emitter, which TriggerOn and TriggerOut switch together, so Start must run before any trigger.
 * Update acts only while the isPowerActive flag set by those calls is true.
 */
using UnityEngine;

[System.Serializable]
public class ArmDeflectorAction : ArmamentAction {
	public float itsPower;
	
	private Transform		itsTransform;
	private AudioSource		itsAudioSource;
	private GameObject		itsEmitter;
	private ParticleEmitter	itsEmitterComponent;
	
	private bool 			isPowerActive;
	public override void Awake () {
		itsTransform	= transform;
		itsAudioSource	= GetComponent<AudioSource>();
		isPowerActive 	= false;
	}
	
	public override void Start() {
		itsEmitter				= itsTransform.Find("EffectEmitter").gameObject;
		itsEmitterComponent 	= itsEmitter.GetComponent<ParticleEmitter>();
		
		// spatialBlend 0 makes the sound fully 2D when the carrier's root is tagged Player.
		if (itsTransform.root.tag == "Player")
			itsAudioSource.spatialBlend = 0.0f;
	}
	
	public override void Update() {
		Collider[] otherColliders;
		Transform myRoot;
		DamageDetector otherDamage;
		Vector3 otherDirection;

		if (isPowerActive) {
			otherColliders = Physics.OverlapSphere(itsTransform.position, 5);
			if (otherColliders != null) {
				myRoot = itsTransform.root;
				foreach (Collider otherCollider in otherColliders) {
					// Colliders under the carrier's own root are skipped. Each other collider with
					// a main-body DamageDetector gets its own push.
					if (otherCollider.transform.root != myRoot) {
						otherDamage = otherCollider.GetComponent<DamageDetector>();
						if (otherDamage && otherDamage.RefMainBody()) {
							otherDirection = (otherCollider.transform.position - itsTransform.position).normalized * itsPower;
							// Swapping to (y, -x, z) turns the push 90 degrees clockwise in the XY
							// plane: with itsPower 2, a target along +X gives (2, 0, 0), then (0,
							// -2, 0).
							otherDirection = new Vector3 (otherDirection.y, -otherDirection.x, otherDirection.z);
							otherDamage.HitForce(otherDirection, 1);
						}
					}
				}
			}
		}
	}
	
	public override void TriggerOn () {
		if (isPowerActive) {
			isPowerActive 			= false;
			itsAudioSource			.Stop();
			itsEmitterComponent		.emit = false;
		} else {
			isPowerActive 			= true;
			itsAudioSource			.Play();
			itsEmitterComponent		.emit = true;
		}
	}
	
	public override void TriggerOut () {
		if (isPowerActive) {
			isPowerActive			= false;
			itsAudioSource			.Stop();
			itsEmitterComponent		.emit = false;
			// Unlike toggling off in TriggerOn, this also removes particles already in flight.
			itsEmitterComponent		.ClearParticles();
		}
	}
	
	public override bool GetStatus() {
		return isPowerActive;
	}
	
	public override int GetArmamentId() {
		return 9;
	}
	
	public override string GetDisplayName() {
		return "Deflector";
	}
	
	public override bool GetOffsetMode() {
		return false;
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4( 5, 180, 0, -1 );
	}
	
	public override int WreckToLevel( int theWreckCount ) {
		int theAbilityLevel;
		if (theWreckCount < 5) 	theAbilityLevel = 0;
		else 					theAbilityLevel = 1;
		return theAbilityLevel;
	}
}
