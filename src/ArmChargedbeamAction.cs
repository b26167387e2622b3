/*
 * Runs a charge-and-release beam. TriggerOn starts a charge, and TriggerOff turns the hold time
 * into a charge level from 0 to 1, starts a 0.1 s beam window and a cooldown. While the window is
 * open, Update sphere casts straight along local up every frame, damages what it hits in
 * proportion to the charge, and places the line and hit effects. isFireActive stays set until the
 * cooldown ends, which blocks a new charge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Boo.Lang.Runtime;

[Serializable]
public class ArmChargedbeamAction : ArmamentAction
{
	public float itsBeamRange;
	public float itsBeamPower;
		  
	private Transform itsTransform;
	private LineRenderer itsLineRenderer;
	private AudioSource itsAudioSource;
	private Transform itsHitTransform;
	private ParticleEmitter itsHitEmitter;
	private ParticleEmitter itsChargeEmitter;
	private float itsActualBeamRange;
	private int itsBeamMask;
	private Vector3 itsLocalOrigin;	
	private float itsPowerRate;
	private float itsLuckShift;
	private float itsActualPower;
	private int itsFirePhase;
	private float itsStartTime;
	private float itsChargeLevel;
	private bool isFireActive;
	private bool isChargeActive;
	private bool isBeamActive;
	
	public override void Awake()
	{
		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();
		// The extra 0.5 makes up for the cast origin sitting half a unit below the transform.
		itsActualBeamRange = itsBeamRange + 0.5f;
		itsLocalOrigin = new Vector3( 0, -0.5f, 0 );
		itsPowerRate = 1;
		itsLuckShift = 1;
		itsActualPower = itsBeamPower;
		itsFirePhase = 0;
		itsStartTime = Time.time;
		itsChargeLevel = 0;
		isFireActive = false;
		isChargeActive = false;
		isBeamActive = false;
	}
	
	public override void Start()
	{
		itsLineRenderer = GetComponent<LineRenderer>();
		itsLineRenderer.SetPosition( 0, itsLocalOrigin );
		itsHitTransform = itsTransform.Find("HitEmitter");
		itsHitEmitter = itsHitTransform.GetComponent<ParticleEmitter>();
		itsChargeEmitter = itsTransform.Find("ChargeEmitter").GetComponent<ParticleEmitter>();
		itsBeamMask = gameObject.layer != 11?63488:59392;
		SetPowerRate(GetRuntimeLevel());
	}
	
	public override void Update(){
		RaycastHit aHit = new RaycastHit();
		Vector3 aLocator;
		DamageDetector aDamageDetector = null;
		if( isBeamActive ){
			// On the first frame of a shot, the phase moves from 0 to 1 on a miss or to 2 on a
			// hit.
			if( itsFirePhase < 1 ){
				aLocator = itsTransform.TransformPoint(itsLocalOrigin);
				if( Physics.SphereCast( aLocator, 0.15f, itsTransform.up, out aHit, itsActualBeamRange, itsBeamMask ) ){
					aDamageDetector = aHit.collider.GetComponent<DamageDetector>();
					if( aDamageDetector )
						aDamageDetector.HitRadius(itsActualPower*itsChargeLevel*(aHit.point-aLocator).normalized, 50, false);
					itsLineRenderer.SetPosition(1, Vector3.up*aHit.distance);
					itsLineRenderer.enabled = true;
					itsHitTransform.position = aHit.point;
					itsHitEmitter.emit = true;
					itsHitEmitter.Simulate( 0.1f );						
					itsFirePhase = 2;
				} else {
					itsLineRenderer.SetPosition(1, Vector3.up*itsBeamRange);
					itsLineRenderer.enabled = true;
					itsFirePhase = 1;
				}
			} else {
				aLocator = itsTransform.TransformPoint(itsLocalOrigin);
				if( Physics.SphereCast( aLocator, 0.15f, itsTransform.up, out aHit, itsActualBeamRange, itsBeamMask ) ){
					aDamageDetector = aHit.collider.GetComponent<DamageDetector>();
					if( aDamageDetector )
						aDamageDetector.HitRadius(itsActualPower*itsChargeLevel*(aHit.point-aLocator).normalized, 50, false);
					itsLineRenderer.SetPosition(1, Vector3.up*aHit.distance);
					itsHitTransform.position = aHit.point;
					// The hit effect restarts only when the beam goes from missing to hitting.
					if( itsFirePhase < 2 ){
						itsHitEmitter.emit = true;
						itsHitEmitter.Simulate( 0.1f );						
						itsFirePhase = 2;
					}
				} else {
					// When the beam goes from hitting to missing, the hit effect is cleared and
					// the line is drawn at full range.
					if( 1 < itsFirePhase ){
						itsHitEmitter.emit = false;
						itsHitEmitter.ClearParticles();						
						itsLineRenderer.SetPosition(1, Vector3.up*itsBeamRange);
						itsFirePhase = 1;
					}
				}
			}
		} else if( 0 < itsFirePhase ){
			itsLineRenderer.enabled = false;
			itsHitEmitter.emit = false;
			itsHitEmitter.ClearParticles();
			itsHitTransform.localPosition = Vector3.zero;
			itsFirePhase = 0;
		}
	}
	
	private void SetPowerRate( float theValue ){
		itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);
		itsActualPower = itsBeamPower*itsPowerRate*itsLuckShift;		
	}
	
	public override void SetLuckLevel( int theLevel ){
		itsLuckShift = 1+theLevel*0.01f;
		itsActualPower = itsBeamPower*itsPowerRate*itsLuckShift;		
	}
	
	public override void TriggerOn(){
		// Presses during a charge or a cooldown are ignored.
		if( !isFireActive ){
			isFireActive = true;
			isChargeActive = true;
			itsStartTime = Time.time;
			itsChargeEmitter.emit = true;
		}
	}
	
	public override void TriggerOff(){
		// A release without a charge in progress does nothing.
		if( isChargeActive ){
			// The charge level is clamped but the cooldown is not. Holding 0.5 s gives charge 0.5
			// and a 0.475 s cooldown, while holding 2 s gives charge 1 and a 1.9 s cooldown.
			float aCharge = Time.time - itsStartTime;
			itsChargeLevel = Mathf.Clamp01(aCharge);
			isChargeActive = false;
			itsChargeEmitter.emit = false;
			StartCoroutine(FireSequence());
			// Both coroutines start at release, so the cooldown is counted from the moment the
			// beam fires.
			StartCoroutine(CooldownSequence(aCharge*0.95f));
		}
	}
	
	private IEnumerator FireSequence(){
		isBeamActive = true;
		if( itsAudioSource )	itsAudioSource.Play();
		yield return new WaitForSeconds( 0.1f );
		isBeamActive = false;
	}
	
	private IEnumerator CooldownSequence( float theTime ){
		yield return new WaitForSeconds( theTime );
		isFireActive = false;
	}
	
	public override bool	GetStatus(){ return isFireActive; }

	public override int	GetArmamentId() { return 1; }
	
	public override string	GetDisplayName() { return "Chargedbeam"; }

	public override Vector4	GetActionRange() { return new Vector4(itsBeamRange,0,0,2); }

	public override int WreckToLevel( int theWreckCount ) {
		int aLevel;
		// Wreck counts below 5 give level 0, then 15, 50, 150 and 500 mark levels 2 through 5.
		if( theWreckCount < 50 ){
			if( theWreckCount < 5 )		aLevel = 0;
			else if( theWreckCount < 15 ) aLevel = 1;
			else						aLevel = 2;
		} else {
			if( theWreckCount < 150 ) 	aLevel = 3;
			else if( theWreckCount < 500 ) aLevel = 4;
			else						aLevel = 5;
		}
		return aLevel;
	}
}
