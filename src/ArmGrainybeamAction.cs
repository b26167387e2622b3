/*
 * Fires single beam particles every 0.1 seconds while the trigger is held, cycling through nine
 * emitters. Start clones the scene's FireEmitter eight times, and FireSequence loops until
 * TriggerOff clears isFireActive. isFireBusy stops a second loop from starting while one is still
 * running, and each shot also replays the audio and starts that emitter's motor.
 */
using UnityEngine;
using System.Collections;

public class ArmGrainybeamAction : ArmamentAction {
	private Transform itsTransform;
	private AudioSource itsAudioSource;
	private ParticleEmitter[] itsEmitter;
	private ParticleEmitterMotor[] itsEmitterMotor;
	private int itsCurrentEmitter;
	private bool isFireActive;
	private bool isFireBusy;
	/// <summary>
	/// A local offset and velocity shared by every shot: spawned half a unit below and moving up at
	/// 50.
	/// </summary>
	private Vector3 itsEmitPosition;
	private Vector3 itsEmitVelocity;
	
	public override void Awake() {
		this.itsTransform = this.transform;
		this.itsAudioSource = this.GetComponent<AudioSource>();
		this.itsCurrentEmitter = 0;
		this.isFireActive = false;
		this.itsEmitPosition = Vector3.up * -0.5f;
		this.itsEmitVelocity = Vector3.up * 50;
	}
	
	public override void Start() {
		int theRuntimeLevel;
		Transform[] theTransforms = null;
		Vector3 thePosition;
		Quaternion theRotation;
		
		theTransforms = new Transform[9];
		this.itsEmitter = new ParticleEmitter[9];
		this.itsEmitterMotor = new ParticleEmitterMotor[9];
		theTransforms[0] = this.itsTransform.Find("FireEmitter");
		thePosition = theTransforms[0].position;
		theRotation = theTransforms[0].rotation;
		for (int i = 1; i < 9; i++) {
			// Clones copy the template's position and rotation and are parented here so that they
			// move with the weapon.
			theTransforms[i] = GameObject.Instantiate(theTransforms[0].gameObject, thePosition, theRotation).transform;
			theTransforms[i].parent = this.itsTransform;
		}
		theRuntimeLevel = this.GetRuntimeLevel();
		for (int i = 0; i < 9; i++) {
			// Named FireEmitter0 to FireEmitter8, with the template itself becoming FireEmitter0.
			theTransforms[i].gameObject.name = "FireEmitter" + i;
			(theTransforms[i].GetComponent(typeof(GrainybeamDamage)) as GrainybeamDamage).SetPowerRate(theRuntimeLevel);
			this.itsEmitter[i] = theTransforms[i].GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
			this.itsEmitterMotor[i] = theTransforms[i].GetComponent(typeof(ParticleEmitterMotor)) as ParticleEmitterMotor;
		}
	}
	
	public override void TriggerOn() {
		if (!this.isFireActive) {
			this.isFireActive = true;
			StartCoroutine(this.FireSequence());
		}
	}
	
	public override void TriggerOff() {
		if (this.isFireActive) {
			this.isFireActive = false;
		}
	}
	
	private IEnumerator FireSequence() {
		// If TriggerOff and TriggerOn both happen within one 0.1 s wait, the old loop is still
		// running and sees isFireActive true again, so the new coroutine exits and the old loop
		// carries on.
		if (!this.isFireBusy) {
			this.isFireBusy = true;
			while (this.isFireActive) {
				this.itsAudioSource.Play();
				StartCoroutine(this.itsEmitterMotor[this.itsCurrentEmitter].ParticleStart());
				// Particle size 0.7 and lifetime 0.71 s.
				this.itsEmitter[this.itsCurrentEmitter].Emit(this.itsEmitPosition, this.itsEmitVelocity, 0.7f, 0.71f, Color.white);
				// Wraps from 8 back to 0, so an emitter is reused after 0.9 s, which is longer
				// than its particle's 0.71 s lifetime.
				this.itsCurrentEmitter = this.itsCurrentEmitter >= 8 ? 0 : this.itsCurrentEmitter + 1;
				yield return new WaitForSeconds(0.1f);
			}
			this.isFireBusy = false;
		}
	}
	
	public override bool GetStatus() {
		return this.isFireActive;
	}
	
	public override int GetArmamentId() {
		return 80;
	}
	
	public override string GetDisplayName() {
		return "Grainybeam";
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4(35, 0, 0, 0);
	}
	
	public override int WreckToLevel(int theWreckCount) {
		int theLevel;
		
		// Thresholds of 5, 15, 50, 150 and 500 wrecks give levels 0 to 5; 20 wrecks gives 2 and
		// 500 gives 5.
		if (theWreckCount < 50) {
			if (theWreckCount < 5) {
				theLevel = 0;
			}
			else {
				if (theWreckCount < 15) {
					theLevel = 1;
				}
				else {
					theLevel = 2;
				}
			}
		}
		else {
			if (theWreckCount < 150) {
				theLevel = 3;
			}
			else {
				if (theWreckCount < 500) {
					theLevel = 4;
				}
				else {
					theLevel = 5;
				}
			}
		}
		return theLevel;
	}
}
