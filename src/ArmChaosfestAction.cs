/*
 * Toggles a flame ring: while active, Update emits particle pairs 100 times a second from two
 * emitters on opposite sides of a point that circles the turret. The turret is placed once in
 * Start, and the emitters' RadiusDamage and BlastDamage get the runtime level. A smoothed velocity
 * of the weapon is folded into each particle's position and speed, so the ring trails and drifts
 * with the ship. TriggerOn switches firing on or off, while TriggerOut can only switch it off.
 */
using System;
using UnityEngine;

using Boo.Lang.Runtime;

[Serializable]
public class ArmChaosfestAction : ArmamentAction
{
	private Transform itsTransform;
	private AudioSource itsAudioSource;
	private Transform itsTurret;
	private Transform itsEmitter1;
	private Transform itsEmitter2;
	private ParticleEmitter itsEmitter1Component;
	private ParticleEmitter itsEmitter2Component;
	private float itsOffset;
	private bool isFireActive;
	private Vector3 itsLastPosition;
	private Vector3 itsLastSpeed;
	private float itsParticleTime;
	private float itsAngle;
	
	public override void  Awake ()
	{
		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();
		isFireActive = false;
		itsLastPosition = itsTransform.position;
		itsLastSpeed = Vector3.zero;
		itsAngle = 0;
	}
	
	public override void Start ()
	{
		itsTurret = itsTransform.Find( "Turret" );
		itsEmitter1 = itsTurret.Find( "FireEmitter1" );
		itsEmitter2 = itsTurret.Find( "FireEmitter2" );
		itsOffset = itsTransform.localPosition.y;
		// The turret's local height is set to the negative of this mount's local height,
		// cancelling the mount offset at unit scale.
		float aTurretPos = itsOffset*-1;
		Vector3 aTurretLocalPos = itsTurret.localPosition;
		aTurretLocalPos.y = aTurretPos;
		itsTurret.localPosition = aTurretLocalPos;
		itsEmitter1Component = itsEmitter1.GetComponent<ParticleEmitter>();
		itsEmitter2Component = itsEmitter2.GetComponent<ParticleEmitter>();
		int aLevel = GetRuntimeLevel();
		itsEmitter1.GetComponent<RadiusDamage>().SetPowerRate(aLevel);
		itsEmitter2.GetComponent<BlastDamage>().SetPowerRate(aLevel);
		// On the player's own ship the sound is made fully 2D.
		if( itsTransform.root.tag == "Player" )
			itsAudioSource.spatialBlend = 0;
	}
	
	public override void Update()
	{
		// The speed is the average of the current and previous frame velocity; a frame with zero
		// deltaTime takes the previous velocity as its own.
		Vector3 aSpeed = ((0 < Time.deltaTime) ? (itsTransform.position - itsLastPosition)/Time.deltaTime : itsLastSpeed)
			+ itsLastSpeed;
		// For example, a current velocity of 10 and a previous one of 6 give a smoothed speed of
		// 8.
		aSpeed *= 0.5f;
		if( isFireActive ){
			float aCurrent = Time.time;
			// This loop catches up one particle pair for every 0.01 s elapsed, so a 0.033 s frame
			// emits three or four pairs and the emission rate does not depend on frame rate.
			while( itsParticleTime <= aCurrent ){
				// At 7.2 degrees per pair, the ring completes one turn every 50 pairs, or 0.5 s.
				itsAngle = Mathf.Repeat(itsAngle+7.2f, 360);
				float aAngle = itsAngle*Mathf.Deg2Rad;
				Vector3 anOffset = new Vector3(Mathf.Sin(aAngle), Mathf.Cos(aAngle), 0)
					*UnityEngine.Random.Range(1, 1.1f);
				Vector3 aPosition = itsTurret.position - aSpeed*0.018f;
				// Pairs that were due earlier in the frame start further out, as if they had
				// already moved outward at 33 units per second for the time they lagged.
				Vector3 aModified = anOffset*( itsOffset - 1 + (aCurrent-itsParticleTime)*33 );
				Vector3 anEmitPos = aPosition + aModified;
				Vector3 anEmitSpeed = aSpeed*0.5f + anOffset*33;
				itsEmitter1Component.Emit( anEmitPos, anEmitSpeed, 1.5f, UnityEngine.Random.Range(1.0f,3.0f), Color.white, 0, UnityEngine.Random.Range(-10,10) );
				// The second emitter gets the mirror position and outward speed, directly opposite
				// the first.
				anEmitPos = aPosition - aModified;
				anEmitSpeed = aSpeed*0.5f - anOffset*33;
				itsEmitter2Component.Emit( anEmitPos, anEmitSpeed, 1.5f, UnityEngine.Random.Range(1.0f,3.0f), Color.white, 0, UnityEngine.Random.Range(-10,10) );
				itsParticleTime += 0.01f;
			}
		}
		// The history is updated even while idle, so smoothing is current as soon as firing
		// starts.
		itsLastSpeed = aSpeed;
		itsLastPosition = itsTransform.position;
	}
	
	public override void TriggerOn(){
		isFireActive = !isFireActive;
		if( isFireActive ){
			itsAudioSource.Play();
			// Resetting the particle clock prevents a backlog of pairs from the idle time being
			// emitted at once.
			itsParticleTime = Time.time;
		} else {
			itsAudioSource.Stop();
		}
	}
			
	public override void TriggerOut(){
		if( isFireActive ){
			isFireActive = false;
			itsAudioSource.Stop();
		}
	}
	
	public override bool	GetStatus(){ return isFireActive; }
	public override int	GetArmamentId() { return 99; }
	
	public override string	GetDisplayName() { return "Chaosfest"; }

	public override Vector4	GetActionRange() { return new Vector4(180, 180,1,-1); }

	public override int WreckToLevel( int theWreckCount ) {
		int aLevel;
		// Wreck counts below 5 give level 0, 5 to 14 give 1, 15 to 49 give 2, and 50 or more give
		// 3.
		if( theWreckCount < 15 ){
			if( theWreckCount < 5 )		aLevel = 0;
			else						aLevel = 1;
		} else {
			if( theWreckCount < 50 )	aLevel = 2;
			else						aLevel = 3;
		}
		return aLevel;
	}
}
