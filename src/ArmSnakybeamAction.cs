/*
 * Drives a continuous, wavering beam. While the trigger is held, Update rebuilds a LineRenderer
 * polyline each frame, starting at the local point (0,-0.5,0). Each segment is bent by a sine
 * noise that builds up with the time since firing, and each step is raycast until something is
 * hit. On a hit, the remaining points collapse onto the hit point, the struck collider's
 * DamageDetector, if present, is hit with the actual power, and a child particle emitter is moved
 * there. itsFirePhase records whether the beam is idle, drawn, or touching something, so sound and
 * particles change only on transitions.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ArmSnakybeamAction : ArmamentAction {
   
	public float itsBeamStepLength;
	/// <summary>
	/// Number of beam segments, stored as a float but used as a count; the LineRenderer gets one
	/// extra point for the origin.
	/// </summary>
	public float itsBeamStepCount;
	public float itsBeamPower;
	
	private Transform itsTransform;
	private LineRenderer itsLineRenderer;
	private AudioSource itsAudioSource;
	private Transform itsHitTransform;
	private ParticleEmitter itsHitEmitter;
	
	/// <summary>
	/// itsActualPower is itsBeamPower times the level rate times the luck shift, recomputed
	/// whenever either factor changes.
	/// </summary>
	private float itsPowerRate;
	private float itsLuckShift;
	private float itsActualPower;
	
	
	/// <summary>
	/// Phase changes happen only on transitions, so Play, the emitter start and the resets run once
	/// rather than every frame.
	/// </summary>
	private int itsFirePhase; // 0:Ready, 1:Firing, 2:Action
	private float itsBeamStartTime;
	private bool isFireActive;
	
	
	public override void Awake() {
		itsTransform = transform;
		itsAudioSource = GetComponent(typeof(AudioSource)) as AudioSource;
		itsPowerRate = 1.0f;
		itsLuckShift = 1.0f;
		itsActualPower = itsBeamPower;
		itsFirePhase = 0;
		isFireActive = false;
	}
	
	public override void Start() {
		itsLineRenderer = GetComponent(typeof(LineRenderer)) as LineRenderer;
		itsLineRenderer.positionCount = (int) (itsBeamStepCount + 1);
		
		itsHitTransform = itsTransform.Find("HitEmitter");
		itsHitEmitter = itsHitTransform.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
		
		// SetPowerRate clamps the level to 0.5–10, so a level of 0 still gives half power.
		SetPowerRate(GetRuntimeLevel());
	}
	
	public override void Update() {
		int theIndex;
		float theNoise = 0.0f;
		float theNoiseFallOff;
		Vector3 thePosVector = new Vector3(0.0f, -0.5f, 0.0f);
		Vector3 theDirVector;
		bool isHit = false;
		RaycastHit theRayHit = default(RaycastHit);
		DamageDetector theDamageDetector = null;
		
		if(isFireActive) {
			if(itsFirePhase < 1) {
				itsBeamStartTime = Time.time;
				
				if(itsAudioSource) itsAudioSource.Play();
				
				itsLineRenderer.enabled = true;
				itsFirePhase = 1;
			}
			
			theNoise = 0.0f;
			thePosVector = new Vector3(0, -0.5f, 0);
			itsLineRenderer.SetPosition(0, thePosVector);
			
			isHit = false;
			for(theIndex = 0; theIndex < itsBeamStepCount; theIndex++) {
				if(theIndex > 0) {
					// A step starts bending once the time since firing passes (count − index) ×
					// 0.035 s, so the far end moves first and the wave travels back toward the
					// muzzle; with 20 steps, step 10 starts after 0.35 s.
					theNoiseFallOff = (Time.time - itsBeamStartTime - (itsBeamStepCount-theIndex) * 0.035f) * 3.3f;
					// The amplitude grows with the index but is capped at 0.12, and theNoise
					// accumulates, so each segment's angle builds on the one before it.
					if(theNoiseFallOff > 0) theNoise += Mathf.Min(2.5f * theIndex / itsBeamStepCount, 0.12f) * Mathf.Sin(theNoiseFallOff);
				}
				
				// A noise of 0 points along local +Y, and the noise tilts the step within the
				// local XY plane.
				theDirVector = new Vector3(Mathf.Sin(theNoise), Mathf.Cos(theNoise), 0);
				
				// The ray is cast in world space from the current local point and is limited to
				// one step length.
				if(Physics.Raycast(itsTransform.TransformPoint(thePosVector), itsTransform.TransformDirection(theDirVector), out theRayHit, itsBeamStepLength)) {
					thePosVector = itsTransform.InverseTransformPoint(theRayHit.point);
					isHit = true;
				}else {
					thePosVector = thePosVector + (theDirVector * itsBeamStepLength);
				}
				itsLineRenderer.SetPosition(theIndex + 1, thePosVector);
				
				if(isHit) {
					break;
				}
			}
			
			if(isHit) {
				theIndex++;
				// The unused points are filled with the hit point so the line ends there instead
				// of keeping positions from an earlier frame.
				for(; theIndex < itsBeamStepCount; theIndex++) itsLineRenderer.SetPosition(theIndex + 1, thePosVector);
				
				theDamageDetector = theRayHit.collider.GetComponent(typeof(DamageDetector)) as DamageDetector;
				// The push direction runs from this weapon to the hit point.
				if(theDamageDetector) theDamageDetector.HitRadius(itsActualPower * (theRayHit.point - itsTransform.position).normalized, 10, false);
				
				itsHitTransform.position = theRayHit.point;
				
				// The emitter is started only on the first frame of contact; Simulate(0.1f)
				// advances it so particles show at once.
				if(itsFirePhase < 2) {
					itsHitEmitter.emit = true;
					itsHitEmitter.Simulate(0.1f);
					
					itsFirePhase=2;
				}
			}else {
				// When the beam stops touching anything, the particles are cleared and the state
				// drops back to phase 1 without stopping the sound.
				if(itsFirePhase > 1) {
					itsHitEmitter.emit = false;
					itsHitEmitter.ClearParticles();
					
					itsFirePhase=1;
				}
			}
		}else {
			// When the trigger is released, sound, line and particles are reset once and the
			// emitter returns to its local origin.
			if(itsFirePhase > 0) {
				if(itsAudioSource) itsAudioSource.Stop();
				itsLineRenderer.enabled = false;
				
				itsHitEmitter.emit = false;
				itsHitEmitter.ClearParticles();
				itsHitTransform.localPosition = Vector3.zero;
				
				itsFirePhase=0;
			}
		}
	}
	
	private void SetPowerRate(float theValue) {
		itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10.0f);
		itsActualPower = itsBeamPower * itsPowerRate * itsLuckShift;
	}
	
	public override void SetLuckLevel(int theLevel) {
		// Each luck level adds 1%, so level 20 gives 1.2×.
		itsLuckShift = 1.0f + theLevel * 0.01f;
		itsActualPower = itsBeamPower * itsPowerRate * itsLuckShift;
	}
	
	public override void TriggerOn() {
		isFireActive = true;
	}
	
	public override void TriggerOff() {
		isFireActive = false;
	}
	
	public override bool GetStatus() {
		return isFireActive;
	}
	
	public override int GetArmamentId() {
		return 72;
	}
	
	public override string GetDisplayName() {
		return "Snakybeam";
	}
	
	public override Vector4 GetActionRange() {
		// x is the full beam length, step length times step count.
		return new Vector4(itsBeamStepLength * itsBeamStepCount, 60.0f, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// Maps the wreck count to a level from 0 to 5 at thresholds 5, 15, 50, 150 and 500; for
	/// example, 120 wrecks gives level 3.
	/// </summary>
	public override int WreckToLevel(int theWreckCount) {
		int theLevel = 0;
		
		if(theWreckCount < 50) {
			if(theWreckCount < 5) theLevel = 0;
			else if(theWreckCount < 15) theLevel = 1;
			else theLevel = 2;
		}else {
			if(theWreckCount < 150) theLevel = 3;
			else if(theWreckCount < 500) theLevel = 4;
			else theLevel = 5;
		}
		
		return theLevel;
	}
}
