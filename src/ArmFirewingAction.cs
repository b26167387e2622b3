/*
 * Sprays two mirrored sideways jets of fire particles for as long as the trigger is held, with
 * looping audio. TriggerOn starts the jets and resets the particle clock, Update emits on a fixed
 * 0.02 second schedule while active, and TriggerOff stops them and fades the audio.
 */
using UnityEngine;

public class ArmFirewingAction : ArmamentAction {
	private Transform itsTransform;
	private ParticleEmitter itsEmitter;
	private ConcurrentAudio itsFireAudio;
	private bool isFireActive;
	private float itsParticleTime;
	
	public override void Awake() {
		this.itsTransform = this.transform;
		this.isFireActive = false;
	}
	
	public override void Start() {
		this.itsEmitter = this.itsTransform.Find(this.gameObject.layer != 11 ? "FireEmitterE" : "FireEmitterP").GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
		(this.itsEmitter.GetComponent(typeof(CompositeDamage)) as CompositeDamage).SetPowerRate(this.GetRuntimeLevel());
		this.itsFireAudio = this.itsTransform.Find("FireAudio").GetComponent(typeof(ConcurrentAudio)) as ConcurrentAudio;
		// When the root is tagged Player, both fire sounds are made fully 2D by setting
		// spatialBlend to 0.
		if (this.itsTransform.root.tag == "Player") {
			(this.itsTransform.Find("FireAudio").Find("FireAudio1").GetComponent(typeof(AudioSource)) as AudioSource).spatialBlend = 0;
			(this.itsTransform.Find("FireAudio").Find("FireAudio2").GetComponent(typeof(AudioSource)) as AudioSource).spatialBlend = 0;
		}
	}

	public override void Update() {
		float theTime;
		float thePhase;
		float thePhaseSpan;
		float theHeight;
		float theVerticalSpeed;
		float theLifetime;
		
		if (this.isFireActive) {
			theTime = Time.time;
			// Catches up on every 0.02 second slot since the last emission, so output stays at 50
			// pairs per second whatever the frame rate; a 0.1 second frame emits about five pairs.
			while (this.itsParticleTime <= theTime) {
				// Uses the frame time, not the slot time, so all pairs emitted in one frame share
				// the same phase.
				thePhase = Mathf.Sin(theTime * 38);
				// Overdue particles start further out along x by the distance they would have
				// covered at speed 100 since their slot; 0.01 s late gives 1 unit.
				thePhaseSpan = (theTime - this.itsParticleTime) * 100;
				// With thePhase in -1..1, height is -3..-1, vertical speed -10..0 and lifetime
				// roughly 0.25..0.45 s.
				theHeight = thePhase - 2;
				theVerticalSpeed = (thePhase - 1) * 5;
				theLifetime = Random.Range(0.3f, 0.4f) + thePhase * 0.05f;
				this.itsEmitter.Emit(new Vector3(thePhaseSpan, theHeight, 0), new Vector3(100, theVerticalSpeed, 0), 1.5f, theLifetime, Color.white);
				this.itsEmitter.Emit(new Vector3(-thePhaseSpan, theHeight, 0), new Vector3(-100, theVerticalSpeed, 0), 1.5f, theLifetime, Color.white);
				this.itsParticleTime += 0.02f;
			}
		} 
	}
	
	public override void TriggerOn() {
		if (!this.isFireActive) {
			this.isFireActive = true;
			this.itsFireAudio.PlayAudio(0.1f);
			// Starting the clock at now stops the idle time from turning into a backlog of slots.
			this.itsParticleTime = Time.time;
		}
	}

	public override void TriggerOff() {
		if (this.isFireActive) {
			this.isFireActive = false;
			this.itsFireAudio.StopAudio(0.3f);
		}
	}
	
	public override bool GetStatus() {
		return this.isFireActive;
	}
	
	public override int GetArmamentId() {
		return 81;
	}
	
	public override string GetDisplayName() {
		return "Firewing";
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4(40, 180, 0.4f, 0);
	}
	
	public override int WreckToLevel(int theWreckCount) {
		int theLevel;
		
		// 0-4 wrecks give level 0, 5-14 level 1, 15-49 level 2, 50 or more level 3.
		if (theWreckCount < 15) {
			if (theWreckCount < 5) {
				theLevel = 0;
			}
			else {
				theLevel = 1;
			}
		}
		else {
			if (theWreckCount < 50) {
				theLevel = 2;
			}
			else {
				theLevel = 3;
			}
		}
		return theLevel;
	}
}
