/*
 * Toggles a continuous ring of particles that are thrown outward around the object and carried
 * along with its movement. Update tracks a smoothed velocity every frame and, while active, emits
 * on a 0.04 second schedule. TriggerOn toggles firing and TriggerOut only turns it off.
 */
using UnityEngine;

public class ArmFlowerstormAction : ArmamentAction {
	private Transform itsTransform;
	private ParticleEmitter itsEmitter;
	private bool isFireActive;
	private Vector3 itsLastPosition;
	private Vector3 itsLastSpeed;
	private float itsParticleTime;
	
	public override void Awake() {
		this.itsTransform = this.transform;
		this.isFireActive = false;
		this.itsLastPosition = this.itsTransform.position;
		this.itsLastSpeed = Vector3.zero;
	}
	
	public override void Start() {
		this.itsEmitter = this.itsTransform.Find("FireEmitter").GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
		(this.itsEmitter.GetComponent(typeof(RadiusDamage)) as RadiusDamage).SetPowerRate(this.GetRuntimeLevel());
	}

	public override void Update() {
		float theTime;
		Vector3 theSpeed;
		Vector3 theDirection;
		Vector3 theVelocity;
		Vector3 thePosition;
		
		// Speed is averaged with the last frame to smooth jitter; it is measured every frame, even
		// when inactive, so it is current when firing starts. A frame with no time keeps the last.
		theSpeed = (0 < Time.deltaTime) ? ((this.itsTransform.position - this.itsLastPosition) / Time.deltaTime + this.itsLastSpeed) * 0.5f : this.itsLastSpeed;
		if (this.isFireActive) {
			theTime = Time.time;
			// This catch-up loop keeps the rate at 25 particles per second regardless of frame
			// rate.
			while (this.itsParticleTime <= theTime) {
				// A random direction in the local x/y plane, scaled to unit length.
				theDirection = Random.insideUnitCircle.normalized;
				// Spawns on the unit circle around the transform, shifted back by 0.018 s of
				// travel so particles start behind the moving object.
				thePosition = this.itsTransform.TransformPoint(theDirection) - theSpeed * 0.018f;
				// A radial speed of 16 to 32 plus the object's own velocity, so the ring travels
				// with it.
				theVelocity = this.itsTransform.TransformDirection(theDirection * Random.Range(16f, 32f)) + theSpeed;
				// The integer Random.Range overloads exclude the upper bound, so the lifetime is 3
				// or 4 seconds and the spin is -140 to 139.
				this.itsEmitter.Emit(thePosition, theVelocity, 1, Random.Range(3, 5), Color.white, 0, Random.Range(-140, 140));
				this.itsParticleTime += 0.04f;
			}
		}
		this.itsLastSpeed = theSpeed;
		this.itsLastPosition = this.itsTransform.position;
	}
	
	public override void TriggerOn() {
		if (this.isFireActive) {
			this.isFireActive = false;
		}
		else {
			this.isFireActive = true;
			// Reset so that idle time creates no backlog.
			this.itsParticleTime = Time.time;
		}
	}
	
	public override void TriggerOut() {
		if (this.isFireActive) {
			this.isFireActive = false;
		}
	}
	
	public override bool GetStatus() {
		return this.isFireActive;
	}
	
	public override int GetArmamentId() {
		return 3;
	}
	
	public override string GetDisplayName() {
		return "Flowerstorm";
	}
	
	public override bool GetOffsetMode() {
		return false;
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4(160, 180, 0, -1);
	}
	
	public override int WreckToLevel(int theWreckCount) {
		int theLevel;
		
		// Fewer than 3 wrecks gives level 0, otherwise level 1.
		if (theWreckCount < 3) { 
			theLevel = 0;
		}
		else {
			theLevel = 1;
		}
		return theLevel;
	}
}
