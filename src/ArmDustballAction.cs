/*
 * Fires one burst from the particle emitter on the FireEmitter child, and Start gives that
 * emitter's RadiusDamage the runtime level. TriggerOn starts FireSequence only when no shot is
 * running. The isFireActive flag stays set for 0.95 seconds, so presses in that window are
 * ignored.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ArmDustballAction : ArmamentAction {
	private Transform		itsTransform;
	private AudioSource		itsAudioSource;
	private ParticleEmitter	itsEmitter;
	
	private bool 			isFireActive;
	
	public override void Awake () {
		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();
		
		isFireActive = false;
	}
	
	public override void Start() {
		itsEmitter = (itsTransform.Find("FireEmitter").GetComponent<ParticleEmitter>());
		itsEmitter.GetComponent<RadiusDamage>().SetPowerRate(GetRuntimeLevel());
	}
	
	public override void TriggerOn () {
		if ( !isFireActive ) StartCoroutine(FireSequence());
		return;
	}
	
	private IEnumerator FireSequence () {
		isFireActive = true;
		// The audio source is optional here, and a missing one just skips the sound.
		if (itsAudioSource) 	itsAudioSource	.Play();
		itsEmitter				.Emit();
		
		yield return new WaitForSeconds (0.95f);
		isFireActive			= false;
	}
	
	public override bool GetStatus() { return isFireActive; }
	
	public override int GetArmamentId() {
		return 58;
	}
	
	public override string GetDisplayName() {
		return "Dustball";
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4( 20, 20, 1.2f, 1 );
	}
	
	public override int WreckToLevel( int theWreckCount ) {
		int theAbilityLevel;
		// Six levels by wreck count: for example, 20 wrecks gives level 2 and 200 wrecks gives
		// level 4.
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
