/*
 * Fires a level-scaled spread of heat shots together with a wide burst and several effects, then
 * stays busy for 1.45 seconds. Awake builds a static table of unit directions shared by all
 * instances. Start derives the shot count from the runtime level and clones emitter A to match.
 * TriggerOn starts FireSequence, which fires every A emitter, the B burst and the C, D and E
 * effects in the same frame. isFireActive is set and cleared by FireSequence and read by TriggerOn
 * and GetStatus.
 */
using UnityEngine;
using System.Collections;

public class ArmHeatcannonAction : ArmamentAction {
	[System.NonSerialized] 
	private static Vector3[] itsVelocityTableB;
	
	private Transform itsTransform;
	private AudioSource itsAudioSource;
	private ParticleEmitter[] itsEmitterA;
	private ParticleEmitter itsEmitterB;
	private ParticleEmitter itsEmitterE;
	private ParticleEmitterMotor[] itsEmitterMotorA;
	private ParticleEmitterMotor itsEmitterMotorB;
	private ParticleEmitterMotor itsEmitterMotorC;
	private ParticleEmitterMotor itsEmitterMotorD;
	private int itsFireLevel;
	private int itsFireCount;
	/// <summary>
	/// The local offset (0, -0.5, 0) is the spawn point of A and B particles and also the shift
	/// applied to the C and D transforms.
	/// </summary>
	private Vector3 itsEmitOffset;
	private Vector3 itsVelocityA;
	private bool isFireActive;

	public override void Awake() {
		float theAngle;
		
		if (ArmHeatcannonAction.itsVelocityTableB == null) {
			ArmHeatcannonAction.itsVelocityTableB = new Vector3[65];
			for (int i = 0; i < 65; i++) {
				theAngle = (i - 32) * Mathf.Deg2Rad;
				ArmHeatcannonAction.itsVelocityTableB[i] = new Vector3(
					Mathf.Sin(theAngle), 
					Mathf.Cos(theAngle),
					0
				);
			}
		}
		this.itsTransform = this.transform;
		this.itsAudioSource = this.GetComponent<AudioSource>();
		this.itsEmitOffset = new Vector3(0, -0.5f, 0);
		this.itsVelocityA = new Vector3(0, 40, 0);
		this.isFireActive = false;
	}
	
	public override void Start() {
		Transform theTransformA = null;
		Transform theTransformC = null;
		Transform theTransformD = null;
		Vector3 thePosition;
		Quaternion theRotation;
		float thePitchVariation;
		
		this.itsFireLevel = this.GetRuntimeLevel();
		// Level 0 gives 3 shots, level 1 gives 7 and level 3 gives 15.
		this.itsFireCount = 3 + this.itsFireLevel * 4;
		// Spreads the shots evenly over 60 degrees: 3 shots step by 30 degrees and 7 shots step by
		// 10.
		thePitchVariation = 60.0f / (this.itsFireCount - 1);
		theTransformA = this.itsTransform.Find("FireEmitterA");
		thePosition = theTransformA.position;
		theRotation = theTransformA.rotation;
		this.itsEmitterA = new ParticleEmitter[this.itsFireCount];
		this.itsEmitterA[0] = theTransformA.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
		for (int i = 1; i < this.itsFireCount; i++) {
			// Clones copy FireEmitterA's position and rotation and are parented here, while the
			// template fills slot 0.
			this.itsEmitterA[i] = GameObject.Instantiate(theTransformA.gameObject, thePosition, theRotation).GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
			this.itsEmitterA[i].transform.parent = this.itsTransform;
		}
		this.itsEmitterMotorA = new ParticleEmitterMotor[this.itsFireCount];
		for (int i = 0; i < this.itsFireCount; i++) {
			this.itsEmitterMotorA[i] = this.itsEmitterA[i].GetComponent(typeof(ParticleEmitterMotor)) as ParticleEmitterMotor;
			// Shot i gets i times the step minus 30, so the first is set to -30 and the last to
			// +30; with 3 shots that is -30, 0 and 30.
			this.itsEmitterMotorA[i].SetRotation(i * thePitchVariation - 30);
			(this.itsEmitterA[i].GetComponent(typeof(HeatcannonDamage)) as HeatcannonDamage).SetPowerRate(this.itsFireLevel);
			((this.itsEmitterA[i].transform.Find("HitEmitter")).GetComponent(typeof(RadiusDamage)) as RadiusDamage).SetPowerRate(this.itsFireLevel);
		}
		this.itsEmitterB = (this.itsTransform.Find("FireEmitterB")).GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
		this.itsEmitterMotorB = this.itsEmitterB.GetComponent(typeof(ParticleEmitterMotor)) as ParticleEmitterMotor;
		theTransformC = this.itsTransform.Find("FireEmitterC");
		// Translate with no Space argument moves the transform in its own local space.
		theTransformC.Translate(this.itsEmitOffset);
		(theTransformC.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).maxEmission *= this.itsFireLevel;
		(theTransformC.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).minEmission *= this.itsFireLevel;
		this.itsEmitterMotorC = theTransformC.GetComponent(typeof(ParticleEmitterMotor)) as ParticleEmitterMotor;
		theTransformD = this.itsTransform.Find("FireEmitterD");
		theTransformD.Translate(this.itsEmitOffset);
		this.itsEmitterMotorD = theTransformD.GetComponent(typeof(ParticleEmitterMotor)) as ParticleEmitterMotor;
		this.itsEmitterE = (this.itsTransform.Find("EffectEmitter")).GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
	}
	
	public override void TriggerOn() {
		if (!this.isFireActive) {
			// FireSequence sets isFireActive in its first step, before StartCoroutine returns, so
			// a repeated TriggerOn in the same frame is ignored.
			StartCoroutine(this.FireSequence());
		}
	}
	
	private IEnumerator FireSequence() {
		int theIndex;
		
		this.isFireActive = true;
		if (this.itsAudioSource) {
			this.itsAudioSource.Play();
		}
		for (theIndex = 0; theIndex < this.itsFireCount; theIndex++) {
			StartCoroutine(this.itsEmitterMotorA[theIndex].ParticleStart());
			// Each shot leaves from the same local offset at speed 40 along local +Y, with size
			// 1.5 and a lifetime of 1.125 s.
			this.itsEmitterA[theIndex].Emit(this.itsEmitOffset, this.itsVelocityA, 1.5f, 1.125f, Color.white);
		}
		StartCoroutine(this.itsEmitterMotorB.ParticleStart());
		foreach (Vector3 theVelocity in ArmHeatcannonAction.itsVelocityTableB) {
			// 65 particles, each with an integer speed of 24 to 35, since the upper bound is
			// excluded.
			this.itsEmitterB.Emit(this.itsEmitOffset, theVelocity * Random.Range(24, 36), 0.32f, 0.5f, Color.white);
		}
		StartCoroutine(this.itsEmitterMotorC.ParticleFire(0));
		StartCoroutine(this.itsEmitterMotorD.ParticleFire(0));
		this.itsEmitterE.Emit();
		// Until this wait ends, GetStatus reports true and TriggerOn does nothing.
		yield return new WaitForSeconds(1.45f);
		this.isFireActive = false;
	}
	
	public override bool GetStatus() {
		return this.isFireActive;
	}
	
	public override int GetArmamentId() {
		return 12;
	}
	
	public override string GetDisplayName() {
		return "Heatcannon";
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4(45, 30, 1, 1.5f);
	}
	
	public override int WreckToLevel(int theWreckCount) {
		int theLevel;
		
		// 0-2 wrecks give level 0, 3-9 level 1, 10-29 level 2, 30 or more level 3.
		if (theWreckCount < 10) { 
			if (theWreckCount < 3) {
				theLevel = 0;
			}
			else {
				theLevel = 1;
			}
		}
		else {
			if (theWreckCount < 30) {
				theLevel = 2;
			}
			else {
				theLevel = 3;
			}
		}
		return theLevel;
	}
}
