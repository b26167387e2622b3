/*
 * Fires shots in rotation from four identical emitters. Start keeps the FireEmitter child and adds
 * three clones at its pose, parented to this object. It also gives each emitter's FireburstDamage
 * the runtime level and caches its ParticleEmitterMotor, so triggers depend on Start having run.
 * FireSequence fires the current motor, moves the shared index on, and keeps isFireActive set for
 * 0.39 seconds, during which TriggerOn does nothing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ArmFireburstAction : ArmamentAction {
	private Transform				itsTransform;
	private AudioSource				itsAudioSource;
	private GameObject[]			itsEmitter;
	private ParticleEmitterMotor[]	itsEmitterMotor;
	/// <summary>
	/// Which of the four emitters fires next. FireSequence moves it through 0, 1, 2 and 3, then
	/// back to 0.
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
		// Each clone starts at the original's pose and is parented to this object, so all four
		// move with the carrier.
		itsEmitter[1]			= Instantiate(itsEmitter[0], thePosition, theRotation);
		itsEmitter[1]			.transform.parent = itsTransform;
		itsEmitter[2]			= Instantiate(itsEmitter[0], thePosition, theRotation);
		itsEmitter[2]			.transform.parent = itsTransform;
		itsEmitter[3]			= Instantiate(itsEmitter[0], thePosition, theRotation);
		itsEmitter[3]			.transform.parent = itsTransform;
		// The level is read once and applied to every emitter's FireburstDamage.
		theRuntimeLevel			= GetRuntimeLevel();
		itsEmitter[0].GetComponent<FireburstDamage>().SetPowerRate(theRuntimeLevel);
		itsEmitter[1].GetComponent<FireburstDamage>().SetPowerRate(theRuntimeLevel);
		itsEmitter[2].GetComponent<FireburstDamage>().SetPowerRate(theRuntimeLevel);
		itsEmitter[3].GetComponent<FireburstDamage>().SetPowerRate(theRuntimeLevel);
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
		// The index moves on after the fire call, so the next trigger uses the next emitter, and
		// index 3 wraps to 0.
		itsCurrentEmitter		= (itsCurrentEmitter >= 3) ? 0 : itsCurrentEmitter + 1;
		
		// Shots are at least 0.39 seconds apart, so one emitter fires again no sooner than 1.56
		// seconds later.
		yield return new WaitForSeconds	(0.39f);
		isFireActive			= false;
	}
	
	public override bool GetStatus() { return isFireActive; }
	
	public override int GetArmamentId() {
		return 67;
	}
	
	public override string GetDisplayName() {
		return "Fireburst";
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4( 50, 0, 1.4f, 0.4f );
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
