/*
 * Fires shots in turn from four identical emitters. Start keeps the FireEmitter child and adds
 * three clones at the same position and rotation, parented to this object. Each emitter's
 * FireballDamage gets the same runtime level and its ParticleEmitterMotor is cached, so TriggerOn
 * works only after Start. FireSequence fires the current motor, moves the shared index on, and
 * holds isFireActive for 0.24 seconds, during which further triggers are ignored.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ArmFireballAction : ArmamentAction {
	private Transform				itsTransform;
	private AudioSource				itsAudioSource;
	private GameObject[]			itsEmitter;
	private ParticleEmitterMotor[]	itsEmitterMotor;
	/// <summary>
	/// Index of the emitter that fires next, cycling from 0 to 3.
	/// </summary>
	private int						itsCurrentEmitter;
	
	private bool					isFireActive;
	
	public override void Awake () {
		itsTransform		= transform;
		itsAudioSource		= GetComponent<AudioSource>();
		itsCurrentEmitter	= 0;

		isFireActive		= false;
	}
	
	public override void Start() {
		Transform theEmitter	= null;
		Vector3 thePosition;
		Quaternion theRotation;
		int theRuntimeLevel;

		itsEmitter				= new GameObject[4];
		theEmitter				= itsTransform.Find("FireEmitter") ;
		itsEmitter[0]			= theEmitter.gameObject;
		thePosition				= theEmitter.position;
		theRotation				= theEmitter.rotation;
		// The clones take the original's position and rotation, so all four shots leave from the
		// same point.
		itsEmitter[1]			= Instantiate(itsEmitter[0], thePosition, theRotation);
		itsEmitter[1]			.transform.parent = itsTransform;
		itsEmitter[2]			= Instantiate(itsEmitter[0], thePosition, theRotation);
		itsEmitter[2]			.transform.parent = itsTransform;
		itsEmitter[3]			= Instantiate(itsEmitter[0], thePosition, theRotation);
		itsEmitter[3]			.transform.parent = itsTransform;
		theRuntimeLevel			= GetRuntimeLevel();
		// All four emitters get the same level, so damage does not depend on which one fires.
		itsEmitter[0].GetComponent<FireballDamage>().SetPowerRate(theRuntimeLevel);
		itsEmitter[1].GetComponent<FireballDamage>().SetPowerRate(theRuntimeLevel);
		itsEmitter[2].GetComponent<FireballDamage>().SetPowerRate(theRuntimeLevel);
		itsEmitter[3].GetComponent<FireballDamage>().SetPowerRate(theRuntimeLevel);
		itsEmitterMotor			= new ParticleEmitterMotor[4];
		itsEmitterMotor[0]		= itsEmitter[0].GetComponent<ParticleEmitterMotor>();
		itsEmitterMotor[1]		= itsEmitter[1].GetComponent<ParticleEmitterMotor>();
		itsEmitterMotor[2]		= itsEmitter[2].GetComponent<ParticleEmitterMotor>();
		itsEmitterMotor[3]		= itsEmitter[3].GetComponent<ParticleEmitterMotor>();
	}
	
	public override void TriggerOn () {
		if ( !isFireActive ) StartCoroutine(FireSequence());
		return;
	}
	
	private IEnumerator FireSequence () {
		isFireActive		= true;
		if (itsAudioSource) 	itsAudioSource.Play();
		StartCoroutine			(itsEmitterMotor[itsCurrentEmitter].ParticleFire(0));
		// Round robin: after emitter 3 fires, the index wraps to 0, so each emitter fires every
		// fourth shot.
		itsCurrentEmitter		= (itsCurrentEmitter >= 3) ? 0 : itsCurrentEmitter + 1;
		
		// Shots are at least 0.24 seconds apart, so a given emitter fires again no sooner than
		// 0.96 seconds later.
		yield return new WaitForSeconds	(0.24f);
		isFireActive			= false;
	}
	
	public override bool GetStatus() { return isFireActive; }
	
	public override int GetArmamentId() {
		return 33;
	}
	
	public override string GetDisplayName() {
		return "Fireball";
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4(36, 0, 0.9f, 0.25f );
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
