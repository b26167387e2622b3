/*
 * Streams pellets from TriggerOn until TriggerOff. TriggerOn sets isFireActive and resets the
 * emission clock and count, and TriggerOff clears the flag. Update emits on a fixed 0.0125-second
 * schedule (80 pellets a second) from the emitter picked by layer. On every frame it also tracks
 * the carrier's smoothed velocity, which is added to each pellet so the stream moves with the
 * carrier.
 */
using UnityEngine;

[System.Serializable]
public class ArmFirepelletAction : ArmamentAction {
	private Transform			itsTransform;
	private ParticleEmitter		itsEmitter;
	private ConcurrentAudio		itsFireAudio;
	
	private bool				isFireActive;
	private Vector3				itsLastPosition;
	private Vector3				itsLastSpeed;
	private float				itsParticleTime;
	private int					itsParticleCount;
	private int					itsParticleSide;
	
	public override void Awake () {
		itsTransform		= transform;

		isFireActive		= false;
		itsLastPosition 	= itsTransform.position;
		itsLastSpeed 		= Vector3.zero;
		itsParticleSide		= 1;
	}
	
	public override void Start() {
		itsEmitter			= (itsTransform.Find(gameObject.layer == 11 ? "FireEmitterP" : "FireEmitterE").GetComponent<ParticleEmitter>());
		itsEmitter			.GetComponent<CompositeDamage>().SetPowerRate(GetRuntimeLevel());
		itsFireAudio		= (itsTransform.Find("FireAudio").GetComponent<ConcurrentAudio>());
	}
	
	public override void Update () {
		float theTime;
		Vector3 theVelocity;
		float theAngle;
		Vector3 thePosition;
		Vector3 theSpeed;
		
		// Average of this frame's displacement speed and last frame's, smoothing the carrier
		// velocity added to each pellet; a frame with no time keeps the last speed.
		theVelocity				= (0 < Time.deltaTime) ? ((itsTransform.position - itsLastPosition) / Time.deltaTime + itsLastSpeed) * 0.5f : itsLastSpeed;
		if ( isFireActive ) {
			theTime = Time.time;
			// Catch-up loop: each scheduled time up to now emits one pellet. A 0.05-second frame
			// emits about four, and a long stall emits many at once.
			while (itsParticleTime <= theTime) {
				// Narrow cone: asin of at most 0.995 is about 1.47 radians, and dividing by 11
				// gives at most about 0.13 radians, on alternating sides.
				theAngle		= Mathf.Asin(Random.Range(0f, 0.995f)) / 11 * itsParticleSide;
				// A pellet scheduled before now starts farther along local +Y, as if it had flown
				// at 40 units per second since its scheduled time, from a start point 0.7 units
				// back.
				thePosition		= itsTransform.TransformPoint(new Vector3(0, (theTime - itsParticleTime) * 40 - 0.7f, 0)) - theVelocity * 0.018f;
				theSpeed		= itsTransform.TransformDirection(new Vector3(Mathf.Sin(theAngle), Mathf.Cos(theAngle), 0) * 40) + theVelocity;
				itsEmitter		.Emit(thePosition, theSpeed, Random.Range(1f, 1.5f), Random.Range(0.8f, 1f), Color.white);
				// The first ten pellets after each TriggerOn also throw a wider, slower spray. Its
				// angles run from about 0.17 to 0.98 radians, and its integer speed runs from 15
				// to 24, since Random.Range with ints excludes the maximum.
				if (itsParticleCount < 10) {
					theAngle		= Mathf.Asin(Random.Range(0.25f, 0.995f)) / 1.5f * itsParticleSide;
					thePosition		= itsTransform.TransformPoint(new Vector3(0, 0.3f, 0)) - theVelocity * 0.018f;
					theSpeed		= itsTransform.TransformDirection(new Vector3(Mathf.Sin(theAngle), Mathf.Cos(theAngle), 0) * Random.Range(15, 25)) + theVelocity;
					itsEmitter		.Emit(thePosition, theSpeed, Random.Range(0.8f, 1.2f), Random.Range(0.1f, 0.3f), Color.white);
				}
				itsParticleTime	+= 0.0125f;
				itsParticleCount++;
				itsParticleSide *= -1;
			}
		}
		// Position and speed are updated even while not firing, so the velocity is current when
		// firing starts.
		itsLastSpeed				= theVelocity;
		itsLastPosition				= itsTransform.position;
	}
	
	public override void TriggerOn () {
		if (!isFireActive) {
			isFireActive			= true;
			itsFireAudio			.PlayAudio(0.3f);
			itsParticleTime			= Time.time;
			itsParticleCount		= 0;
		}
	}
	
	public override void TriggerOff () {
		if (isFireActive) {
			isFireActive			= false;
			itsFireAudio			.StopAudio(0.5f);
		}
	}

	public override bool GetStatus() { return isFireActive; }
	
	public override int GetArmamentId() {
		return 30;
	}
	
	public override string GetDisplayName() {
		return "Firepellet";
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4( 40, 7.5f, 1, 0 );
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
