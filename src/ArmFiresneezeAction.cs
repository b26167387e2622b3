/*
 * Fires a one-shot fan of fire particles, pushes the parent's ThrustMotor back, then stays busy
 * for 4.95 seconds. Awake builds a static velocity table once for all instances, Start finds the
 * emitters and the parent motor, and TriggerOn launches FireSequence, which emits one particle per
 * table entry. isFireActive is the state shared by TriggerOn, FireSequence and GetStatus.
 */
using UnityEngine;
using System.Collections;

public class ArmFiresneezeAction : ArmamentAction {
	[System.NonSerialized] 
	private static Vector3[] itsVelocityTable;
	
	private Transform itsTransform;
	private ThrustMotor itsThrustMotor;
	private AudioSource itsAudioSource;
	private ParticleEmitter itsEmitter;
	private ParticleEmitterMotor itsEmitterMotor;
	private ParticleEmitter itsEfffect;
	private bool isFireActive;
	
	public override void Awake() {
		float theAngle;
		
		if (ArmFiresneezeAction.itsVelocityTable == null) {
			ArmFiresneezeAction.itsVelocityTable = new Vector3[101];
			for (int i = 0; i < 101; i++) {
				// Index 0 gives -30 degrees, 50 gives 0 and 100 gives +30: a 60 degree fan around
				// local +Y in 0.6 degree steps, each entry with a speed of 50 to 100.
				theAngle = (i * 0.6f - 30) * Mathf.Deg2Rad;
				ArmFiresneezeAction.itsVelocityTable[i] = new Vector3(
					Mathf.Sin(theAngle), 
					Mathf.Cos(theAngle),
					0
				) * (75 + Random.Range(-25f, 25f));
			}
		}
		this.itsTransform = this.transform;
		this.itsAudioSource = this.GetComponent<AudioSource>();
		this.isFireActive = false;
	}
	
	public override void Start() {
		// Layer 11 selects FireEmitterP, any other layer FireEmitterE.
		this.itsEmitter = this.itsTransform.Find(this.gameObject.layer != 11 ? "FireEmitterE" : "FireEmitterP").GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
		(this.itsEmitter.GetComponent(typeof(CompositeDamage)) as CompositeDamage).SetPowerRate(this.GetRuntimeLevel());
		this.itsEmitterMotor = this.itsEmitter.GetComponent(typeof(ParticleEmitterMotor)) as ParticleEmitterMotor;
		this.itsEfffect = this.itsTransform.Find("EffectEmitter").GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
		if (this.itsTransform.parent) {
			this.itsThrustMotor = this.itsTransform.parent.GetComponent(typeof(ThrustMotor)) as ThrustMotor;
		}
		else {
			this.itsThrustMotor = null;
		}
	}
	
	public override void TriggerOn() {
		if (!this.isFireActive) {
			// FireSequence sets isFireActive in its first step, before StartCoroutine returns, so
			// a second TriggerOn in the same frame is ignored.
			StartCoroutine(this.FireSequence());
		}
	}
	
	private IEnumerator FireSequence() {
		this.isFireActive = true;
		if (this.itsAudioSource) {
			this.itsAudioSource.Play();
		}
		this.itsEfffect.Emit();
		StartCoroutine(this.itsEmitterMotor.ParticleStart());
		foreach (Vector3 theVelocity in ArmFiresneezeAction.itsVelocityTable) {
			this.itsEmitter.Emit(Vector3.zero, theVelocity, 1, 0.3f, Color.white);
		}
		if (this.itsThrustMotor) {
			// A push of 1000 along this transform's down direction, skipped when there is no
			// parent motor.
			this.itsThrustMotor.AddExternalForce(-this.itsTransform.up * 1000);
		}
		yield return new WaitForSeconds(4.95f);
		this.isFireActive = false;
	}
	
	public override bool GetStatus() {
		return this.isFireActive;
	}
	
	public override int GetArmamentId() {
		return 2;
	}
	
	public override string GetDisplayName() {
		return "Firesneeze";
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4(30, 30, 5, 0.3f);
	}
	
	public override int WreckToLevel(int theWreckCount) {
		int theLevel;
		
		// 0-1 wrecks give level 0, 2-4 level 1, 5-9 level 2, 10 or more level 3.
		if (theWreckCount < 5) {
			if (theWreckCount < 2) {
				theLevel = 0;
			}
			else {
				theLevel = 1;
			}
		}
		else {
			if (theWreckCount < 10) {
				theLevel = 2;
			}
			else {
				theLevel = 3;
			}
		}
		return theLevel;
	}
}
