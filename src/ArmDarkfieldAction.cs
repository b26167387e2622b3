/*
 * Toggles a field that, on every frame while active, pulls every detector within 30 units toward
 * this weapon. Only colliders outside the weapon's own hierarchy are affected, and only when the
 * detector's RefMainBody() also tests true. The force has length itsActualPower and points from
 * the collider to the field's centre, applied once per frame. The particle effect and the audio
 * follow the toggle.
 */
using System;
using UnityEngine;

using Boo.Lang.Runtime;

[Serializable]
public class ArmDarkfieldAction : ArmamentAction
{
	public float itsPower;
		  
	private Transform itsTransform;
	private AudioSource itsAudioSource;
	private GameObject itsEmitter;
	private ParticleEmitter itsEmitterComponent;
	private float itsPowerRate;
	private float itsLuckShift;
	private float itsActualPower;
	private bool isPowerActive;
	
	public override void  Awake ()
	{
		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();
		itsPowerRate = 1;
		itsLuckShift = 1;
		itsActualPower = itsPower;
		isPowerActive = false;
	}
	
	public override void Start ()
	{
		itsEmitter = itsTransform.Find("EffectEmitter").gameObject;
		itsEmitterComponent = itsEmitter.GetComponent<ParticleEmitter>();
		if( itsTransform.root.tag == "Player" )
			itsAudioSource.spatialBlend = 0;
		SetPowerRate(GetRuntimeLevel());
	}
	
	public override void Update(){
		Collider[] aColliders = null;
		Transform aRoot = null;
		DamageDetector aDetector = null;
		if( isPowerActive ){
			// The radius of 30 matches the first value returned by GetActionRange.
			aColliders = Physics.OverlapSphere(itsTransform.position, 30);
			if( null != aColliders ){
				aRoot = itsTransform.root;
				foreach( Collider aCollider in aColliders ){
					// Comparing roots skips every collider belonging to the carrier's own
					// hierarchy.
					if( aCollider.transform.root != aRoot ){
						aDetector = aCollider.GetComponent<DamageDetector>();
						if( aDetector && aDetector.RefMainBody() )
							aDetector.HitRadius(itsActualPower*(itsTransform.position-aCollider.transform.position).normalized, 1, true);
					}
				}
			}
		}
	}
	
	private void SetPowerRate( float theValue ){
		itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);
		itsActualPower = itsPower*itsPowerRate*itsLuckShift;		
	}
	
	public override void SetLuckLevel( int theLevel ){
		itsLuckShift = 1+theLevel*0.01f;
		// For example, level 2 with luck level 10 gives itsPower × 2 × 1.1.
		itsActualPower = itsPower*itsPowerRate*itsLuckShift;		
	}
	
	public override void TriggerOn(){
		if( isPowerActive ){
			isPowerActive = false;
			itsAudioSource.Stop();
			itsEmitterComponent.emit = false;
			itsEmitterComponent.ClearParticles();
		} else {
			isPowerActive = true;
			itsAudioSource.Play();
			itsEmitterComponent.emit = true;
			// The three steps advance the emitter by 0.6 s in total, so the field appears already
			// filled with particles.
			itsEmitterComponent.Simulate(0.2f);
			itsEmitterComponent.Simulate(0.2f);
			itsEmitterComponent.Simulate(0.2f);
		}
	}
	
	public override void TriggerOut(){
		if( isPowerActive ){
			isPowerActive = false;
			itsAudioSource.Stop();
			itsEmitterComponent.emit = false;
			itsEmitterComponent.ClearParticles();
		}
	}
	
	public override bool	GetStatus(){ return isPowerActive; }

	public override int	GetArmamentId() { return 70; }
	
	public override string	GetDisplayName() { return "Darkfield"; }
	
	public override bool GetOffsetMode() { return false; }
	
	public override Vector4 GetActionRange() { return new Vector4(30,180,0,-1); }
	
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
