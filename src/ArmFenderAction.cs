/*
 * Runs a toggled field that, while on, pushes the main bodies of other objects within 4.5 units
 * straight away from the carrier on every frame. Start finds the EffectAnimator on the EffectPlane
 * child, and TriggerOn and TriggerOut start and stop it together with the audio, so Start must run
 * before any trigger. Update acts only while isPowerActive is set.
 */
using UnityEngine;

[System.Serializable]
public class ArmFenderAction : ArmamentAction {
	public float itsPower;
	
	private Transform		itsTransform;
	private AudioSource		itsAudioSource;
	private GameObject		itsEffect;
	private EffectAnimator	itsEffectAnimator;
	
	private bool 			isPowerActive;
	public override void Awake () {
		itsTransform	= transform;
		itsAudioSource	= GetComponent<AudioSource>();
		isPowerActive 	= false;
	}
	
	public override void Start() {
		itsEffect			= itsTransform.Find("EffectPlane").gameObject;
		itsEffectAnimator	= itsEffect.GetComponent<EffectAnimator>();
		
		// A carrier whose root is tagged Player hears this sound fully 2D.
		if (itsTransform.root.tag == "Player")
			itsAudioSource.spatialBlend = 0.0f;
	}
	
	public override void Update() {
		Collider[] otherColliders;
		Transform myRoot;
		DamageDetector otherDamage;
		Vector3 otherDirection;

		if (isPowerActive) {
			otherColliders = Physics.OverlapSphere(itsTransform.position, 4.5f);
			if (otherColliders != null) {
				myRoot = itsTransform.root;
				foreach (Collider otherCollider in otherColliders) {
					// Skipping the carrier's own root keeps the field from pushing its own object.
					// Every other collider with a main-body DamageDetector is pushed separately.
					if (otherCollider.transform.root != myRoot) {
						otherDamage = otherCollider.GetComponent<DamageDetector>();
						if (otherDamage && otherDamage.RefMainBody()) {
							// The push is the unit direction from the field to the collider, times
							// itsPower. A target 3 units along +X with itsPower 10 gets (10, 0,
							// 0), and distance does not change its size.
							otherDirection = (otherCollider.transform.position - itsTransform.position).normalized * itsPower;
							otherDamage.HitForce(otherDirection, 3);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Toggling off stops the visual effect and the audio, as TriggerOut does.
	/// </summary>
	public override void TriggerOn () {
		// A second call while active switches the field off, so the same input toggles it.
		if (isPowerActive) {
			isPowerActive 		= false;
			itsAudioSource		.Stop();
			itsEffectAnimator	.StopEffect();
		} else {
			isPowerActive 		= true;
			itsAudioSource		.Play();
			itsEffectAnimator	.StartEffect();
		}
	}
	
	public override void TriggerOut () {
		if (isPowerActive) {
			isPowerActive		= false;
			itsAudioSource		.Stop();
			itsEffectAnimator	.StopEffect();
		}
	}
	
	public override bool GetStatus() {
		return isPowerActive;
	}
	
	public override int GetArmamentId() {
		return 85;
	}
	
	public override string GetDisplayName() {
		return "Fender";
	}
	
	public override bool GetOffsetMode() {
		return false;
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4( 4.5f, 180, 0, -1 );
	}
	
	public override int WreckToLevel( int theWreckCount ) {
		int theAbilityLevel;
		if (theWreckCount < 5) 	theAbilityLevel = 0;
		else 					theAbilityLevel = 1;
		return theAbilityLevel;
	}
}
