/*
 * Fires a fan of 201 particles at once from one of two emitter children, picked by the object's
 * layer. The velocity table is static and built by the first Awake, so every instance shares it.
 * FireSequence also starts the emitter's ParticleEmitterMotor and a burst from EffectEmitter. It
 * holds isFireActive for 0.95 seconds, and TriggerOn ignores calls during that time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ArmFirearchAction : ArmamentAction {
	[System.NonSerialized]
	private static Vector3[] itsVelocityTable = null;

	private Transform			itsTransform;
	private AudioSource			itsAudioSource;
	private ParticleEmitter		itsEmitter;
	private ParticleEmitterMotor	itsEmitterMotor;
	private ParticleEmitter		itsEfffect;

	private bool			isFireActive;
	
	public override void Awake () {
		if (itsVelocityTable == null) {
			
			int index;
			float angle;
			
			itsVelocityTable = new Vector3[201];
			for (index = 0; index < 201; index ++) {
				// Angles step by 0.6 degrees starting at -60. Index 0 is -60, index 100 is 0
				// (straight along +Y, since x is the sine and y the cosine), and index 200 is +60.
				angle = (index * 0.6f - 60) * Mathf.Deg2Rad;
				// Speed alternates with the index: even entries get 49 and odd entries get 51.
				itsVelocityTable[index] = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * (49 + Mathf.Repeat(index, 2) * 2 );
			}
		}
	
		itsTransform			= transform;
		itsAudioSource			= GetComponent<AudioSource>();
		
		isFireActive			= false;
	}
	
	public override void Start () {
		// Layer 11 selects FireEmitterP, and any other layer selects FireEmitterE.
		itsEmitter				= (itsTransform.Find(gameObject.layer == 11 ? "FireEmitterP" : "FireEmitterE").GetComponent<ParticleEmitter>());
		itsEmitter				.GetComponent<RadiusDamage>().SetPowerRate(GetRuntimeLevel());
		itsEmitterMotor			= (itsEmitter.GetComponent<ParticleEmitterMotor>());
		itsEfffect				= (itsTransform.Find("EffectEmitter").GetComponent<ParticleEmitter>());
	}

	public override void TriggerOn () {
		if ( !isFireActive ) StartCoroutine(FireSequence());
		return;
	}
	
	private IEnumerator FireSequence () {
		isFireActive 		= true;
		if (itsAudioSource) 	itsAudioSource	.Play();
		itsEfffect				.Emit();
		StartCoroutine 			(itsEmitterMotor.ParticleStart());
		foreach (Vector3 theVelocity in itsVelocityTable) {
			// Every particle starts at the emitter's origin with size 1 and 0.68 seconds of
			// energy. Its direction and speed come only from the table.
			itsEmitter.Emit(Vector3.zero, theVelocity, 1, 0.68f, Color.white);
		}
		
		yield return new WaitForSeconds (0.95f);
		isFireActive = false;
	}
	
	public override bool GetStatus() { return isFireActive; }
	
	public override int GetArmamentId() {
		return 52;
	}
	
	public override string GetDisplayName() {
		return "Firearch";
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4( 30, 60, 1, 0.7f );
	}
	
	public override int WreckToLevel( int theWreckCount ) {
		int theAbilityLevel;
		if (theWreckCount < 50) {
			if (theWreckCount < 5) 		theAbilityLevel = 0;
			else if (theWreckCount < 15)theAbilityLevel = 1;
			else 						theAbilityLevel = 2;
		} else {
			if (theWreckCount < 150)	theAbilityLevel = 3;
			else if (theWreckCount < 500)theAbilityLevel = 4;
			else						theAbilityLevel = 5;
		}
		return theAbilityLevel;
	}
}
