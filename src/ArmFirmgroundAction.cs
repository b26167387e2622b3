/*
 * Toggles an anchor that holds the parent body at the spot where it was switched on. TriggerOn
 * captures the anchor and shows an effect plane. While it is active, Update adds drag and a pull
 * back toward the anchor each frame. TriggerOut or a second TriggerOn releases it.
 */
using UnityEngine;

public class ArmFirmgroundAction : ArmamentAction {
	public float itsAnchorWeight;
	public float itsRecoverForce;
	
	private Transform itsTransform;
	private AudioSource itsAudioSource;
	private Vector3 itsAnchorPoint;
	private Transform itsEffectTransform;
	private Renderer itsEffectRenderer;
	private ThrustMotor itsThrustMotor;
	private Quaternion itsEffectRotation;
	private bool isPowerActive;
	
	public override void Awake() {
		this.itsTransform = this.transform;
		this.itsAudioSource = this.GetComponent<AudioSource>();
		this.itsAnchorPoint = this.itsTransform.position;
		this.isPowerActive = false;
	}
	
	public override void Start() {
		this.itsEffectTransform = this.itsTransform.Find("EffectPlane");
		this.itsEffectRenderer = this.itsEffectTransform.GetComponent(typeof(Renderer)) as Renderer;
		// Captured once so that Update can pin the plane to this world rotation while the parent
		// turns.
		this.itsEffectRotation = this.itsEffectTransform.rotation;
		this.itsThrustMotor = !this.itsTransform.parent ? null : this.itsTransform.parent.GetComponent(typeof(ThrustMotor)) as ThrustMotor;
	}
	
	public override void Update() {
		float theDistance;
		
		if (this.isPowerActive) {
			// Without a parent ThrustMotor nothing happens, not even the plane's rotation reset.
			if (this.itsThrustMotor) {
				this.itsThrustMotor.AddExternalDrag(this.itsAnchorWeight);
				theDistance = (this.itsAnchorPoint - this.itsTransform.position).magnitude;
				// The 0.1 dead zone leaves tiny drifts alone and avoids normalising a near-zero
				// vector.
				if (0.1f < theDistance) {
					// The pull grows with distance and is capped at 1000; with itsRecoverForce
					// 200, 2 units away gives 400 and 10 units hits the cap.
					this.itsThrustMotor.AddExternalForce((this.itsAnchorPoint - this.itsTransform.position).normalized * Mathf.Min(theDistance * this.itsRecoverForce, 1000));
				}
				this.itsEffectTransform.rotation = this.itsEffectRotation;
			}
		}
	}
	
	public override void TriggerOn() {
		if (this.isPowerActive) {
			this.isPowerActive = false;
			this.itsEffectRenderer.enabled = false;
		}
		else {
			// The anchor is taken again on each activation, so the position set in Awake only
			// matters before the first trigger.
			this.itsAnchorPoint = this.itsTransform.position;
			this.isPowerActive = true;
			this.itsAudioSource.Play();
			this.itsEffectRenderer.enabled = true;
		}
	}
	
	public override void TriggerOut() {
		if (this.isPowerActive) {
			this.isPowerActive = false;
			this.itsEffectRenderer.enabled = false;
		}
	}
	
	public override bool GetStatus() {
		return this.isPowerActive;
	}
	
	public override int GetArmamentId() {
		return 19;
	}
	
	public override string GetDisplayName() {
		return "Firmground";
	}
	
	public override bool GetOffsetMode() {
		return false;
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4(0, 180, 0, -1);
	}
	
	public override int WreckToLevel(int theWreckCount) {
		int theLevel;
		
		// Fewer than 5 wrecks gives level 0, otherwise level 1.
		if (theWreckCount < 5) { 
			theLevel = 0;
		}
		else {
			theLevel = 1;
		}
		return theLevel;
	}
}
