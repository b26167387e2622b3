/*
 * Toggles an anchoring effect. While powered, Update reads the parent's ThrustMotor, and whenever
 * the thrust magnitude is below 0.25 it adds itsAnchorWeight as external drag every frame. It also
 * shows the effect plane and plays a sound on entering the anchored state. The plane's world
 * rotation is captured in Start and restored every anchored frame, so it does not turn with the
 * body. Without a ThrustMotor on the parent, powering on only shows the effect.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ArmStabilizerAction : ArmamentAction {
   
	public float itsAnchorWeight;
	
	private Transform itsTransform;
	private AudioSource itsAudioSource;
	private Transform itsEffectTransform;
	private Renderer itsEffectRenderer;
	private ThrustMotor itsThrustMotor;
	
	private Quaternion itsEffectRotation;
	
	private bool isPowerActive;
	private bool isAnchorActive;
	
	
	public override void Awake() {
		itsTransform = transform;
		itsAudioSource = GetComponent(typeof(AudioSource)) as AudioSource;
		isPowerActive = false;
		isAnchorActive = false;
	}
	
	public override void Start() {
		itsEffectTransform = itsTransform.Find("EffectPlane");
		itsEffectRenderer = itsEffectTransform.GetComponent(typeof(Renderer)) as Renderer;
		itsEffectRotation = itsEffectTransform.rotation;
		
		// This is null when the object has no parent or the parent lacks a ThrustMotor; Update
		// then takes the branch that adds no drag.
		itsThrustMotor = (itsTransform.parent) ? (itsTransform.parent.GetComponent(typeof(ThrustMotor)) as ThrustMotor) : null;
	}
	
	public override void Update() {
		bool isNowAnchor;
		
		if(isPowerActive) {
			if(itsThrustMotor) {
				// Thrust in either direction counts, so 0.2 and −0.2 both anchor, while 0.3 does
				// not.
				isNowAnchor = Mathf.Abs(itsThrustMotor.GetThrust()) < 0.25f;
				if(isNowAnchor != isAnchorActive) {
					isAnchorActive = isNowAnchor;
					
					itsEffectRenderer.enabled = isNowAnchor;
					if(isAnchorActive) itsAudioSource.Play();
				}
				
				if(isAnchorActive) {
					// The drag is added every frame while anchored, so it acts only as long as
					// this keeps running.
					itsThrustMotor.AddExternalDrag(itsAnchorWeight);
					itsEffectTransform.rotation = itsEffectRotation;
				}
			}else {
				if(!isAnchorActive) {
					isAnchorActive = true;
					itsEffectRenderer.enabled = true;
				}
			}
		}
	}
	
	public override void TriggerOn() {
		// Toggles power; switching on leaves anchoring off so that Update decides it, and plays
		// the sound, on the next qualifying frame.
		if(isPowerActive) {
			isPowerActive = false;
			isAnchorActive = false;
			itsEffectRenderer.enabled = false;
		}else {
			isPowerActive = true;
			isAnchorActive = false;
		}
	}
	
	/// <summary>
	/// Only switches off, never on.
	/// </summary>
	public override void TriggerOut() {
		if(isPowerActive) {
			isPowerActive = false;
			isAnchorActive = false;
			itsEffectRenderer.enabled = false;
		}
	}
	
	public override bool GetStatus() {
		return isPowerActive;
	}
	
	public override int GetArmamentId() {
		return 53;
	}
	
	public override string GetDisplayName() {
		return "Stabilizer";
	}
	
	public override bool GetOffsetMode() {
		return false;
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4(0.0f, 180.0f, 0.0f, -1.0f);
	}
	
	public override int WreckToLevel(int theWreckCount) {
		int theLevel = 0;
		
		// Only two levels: under 5 wrecks gives 0, otherwise 1.
		if(theWreckCount < 5) {
			theLevel = 0;
		}else {
			theLevel = 1;
		}
		
		return theLevel;
	}
}
