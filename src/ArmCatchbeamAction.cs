/*
 * Runs a steerable locking beam as a three-phase state machine driven by Update while the trigger
 * is held. Phase 0 starts the loop audio and draws a short idle beam. Phase 1 sweeps sphere casts
 * from the previous frame's up axis to the current one until something is hit. Phase 2 re-casts at
 * the locked target each frame, pushing it through its DamageDetector and adding drag to its root
 * ThrustMotor. Losing the lock returns to phase 1, and releasing the trigger hides the effects and
 * resets to phase 0.
 */
using System;
using UnityEngine;

using Boo.Lang.Runtime;

[Serializable]
public class ArmCatchbeamAction : ArmamentAction
{
	public float itsBeamRange;
	public  float itsBeamPower;
	public  float itsBeamFriction;
	
	private Transform itsTransform;
	private LineRenderer itsLineRenderer;
	private LoopAudio itsLoopAudio;
	private Transform itsHitTransform;
	private ParticleEmitter itsHitEmitter;
	private Transform itsTarget;
	private DamageDetector itsTargetDamageDetector;
	private ThrustMotor itsTargetThrustMotor;
	private Vector3 itsSearchDirection;
	private Vector3 itsBeamDirection;
	private float itsActualBeamRange;
	private int itsBeamMask;
	private Vector3 itsLocalOrigin;
	private float itsPowerRate;
	private float itsLuckShift;
	private float itsActualPower;
	private int itsFirePhase;
	private bool isFireActive;
	
	public override void  Awake ()
	{
		itsTransform = transform;
		itsLoopAudio = GetComponent<LoopAudio>();
		// Casts start at itsLocalOrigin, half a unit below the transform along local up, so the
		// extra 0.5 lets the beam reach itsBeamRange beyond the transform itself at unit scale.
		itsActualBeamRange = itsBeamRange + 0.5f;
		itsLocalOrigin = new Vector3( 0, -0.5f, 0 );
		itsPowerRate = 1;
		itsLuckShift = 1;
		itsActualPower = itsBeamPower;
		itsFirePhase = 0;
		isFireActive = false;
	}
	
	public override void  Start ()
	{
		itsLineRenderer = GetComponent<LineRenderer>();
		itsLineRenderer.SetPosition( 0, itsLocalOrigin );
		itsHitTransform = itsTransform.Find("HitEmitter");
		itsHitEmitter = itsHitTransform.GetComponent<ParticleEmitter>();
		// The cast mask depends only on whether this object sits on layer 11.
		itsBeamMask = gameObject.layer != 11?63488:59392;
		// The runtime level becomes the power multiplier, clamped by SetPowerRate; for example,
		// level 0 gives 0.5.
		SetPowerRate(GetRuntimeLevel());
	}
	
	public override void  Update ()
	{
		RaycastHit aHit = new RaycastHit();
		Transform aLockedTarget = null;
		Vector3 locator;
		Vector3 aUp;
		float angle;
		float aLimitAngle;
		if( isFireActive ){
			aUp = itsTransform.up;
			switch( itsFirePhase ){
			case 0:
				if( itsLoopAudio )	itsLoopAudio.PlayAudio(0.1f);
				itsSearchDirection = aUp;
				itsBeamDirection = Vector3.up;
				itsLineRenderer.SetPosition(1, itsBeamDirection*0.15f);
				itsLineRenderer.startColor = new Color(0.8f,1,0,0.8f);
				itsLineRenderer.endColor = new Color(0.8f,1,0,0.8f);
				itsLineRenderer.enabled = true;
				itsTarget = null;
				itsFirePhase = 1;
				break;
			case 1:
				angle = Vector3.Angle( itsSearchDirection, aUp );
				// aLimitAngle is the slerp step that keeps each cast within 0.73 degrees of the
				// previous one. For example, a 7.3 degree turn since the last frame gives 0.1 and
				// up to ten casts, the last exactly along aUp; a turn of 0.73 degrees or less
				// gives a single cast.
				if( 0.73f < angle )	aLimitAngle = 0.73f/angle;
				else				aLimitAngle = 1;
				float theDelta = 0;
				bool loopSw = true;
				Vector3 castDir;
				// Sweeping the whole arc the weapon turned through since the last frame keeps a
				// fast turn from skipping over a target between two frames.
				while( loopSw ){
					theDelta += aLimitAngle;
					if( theDelta < 1 ){
						castDir = Vector3.Slerp(itsSearchDirection, aUp, theDelta);
					} else {
						castDir = aUp;
						loopSw = false;
					}
					locator = itsTransform.TransformPoint(itsLocalOrigin);
					if( Physics.SphereCast( locator, 0.15f, castDir, out aHit, itsActualBeamRange, itsBeamMask ) ){
						itsTarget = aHit.collider.transform;
						itsTargetDamageDetector = itsTarget.GetComponent<DamageDetector>();
						itsTargetThrustMotor = itsTarget.root.GetComponent<ThrustMotor>();
						// itsBeamDirection is still local up in this phase, so the line is drawn
						// straight ahead to the hit distance whichever swept direction found the
						// target.
						itsLineRenderer.SetPosition(1, itsBeamDirection*(aHit.distance+0.15f)+itsLocalOrigin);
						itsLineRenderer.startColor = new Color( 1, 1, 0, 0.9f );
						itsLineRenderer.endColor = new Color( 1, 1, 0, 0.9f );
						itsHitTransform.position = aHit.point;
						itsHitEmitter.emit = true;
						itsHitEmitter.Simulate( 0.1f );						
						itsFirePhase = 2;
						// This break leaves only the while loop; the break after the loop then
						// leaves the switch.
						break;				
					} else if( !loopSw ){
						itsLineRenderer.SetPosition(1, itsBeamDirection*itsBeamRange);
						itsLineRenderer.startColor = new Color(0.8f,1,0,0.8f);
						itsLineRenderer.endColor = new Color(0.8f,1,0,0.8f);
						itsSearchDirection = aUp;
					}
				}
				break;
			case 2:
				if( itsTarget ){
					locator = itsTransform.TransformPoint(itsLocalOrigin);
					// The direction to the target is taken in local space so that its angle can be
					// measured against the barrel's own up axis.
					Vector3 aDirection = itsTransform.InverseTransformDirection
						( itsTarget.position - locator ).normalized;
					float aAngle = Vector3.Angle(aDirection, Vector3.up);
					// The beam follows the target up to 75 degrees off axis. Between 75 and 90
					// degrees the slerp factor is 75/aAngle, so an 80 degree target gives 0.9375
					// and a beam 75 degrees off axis. At 90 degrees or more the beam points
					// straight ahead.
					if( aAngle < 75 )
						itsBeamDirection = aDirection;
					else if( aAngle < 90 )
						itsBeamDirection = Vector3.Slerp(Vector3.up, aDirection, 75/aAngle);
					else
						itsBeamDirection = Vector3.up;
					Vector3 aSearchDir = itsTransform.TransformDirection(itsBeamDirection);
					if( Physics.SphereCast( locator, 0.15f, aSearchDir, out aHit, itsActualBeamRange, itsBeamMask ) ){
						aLockedTarget = aHit.collider.transform;
						// The lock holds only if the first collider hit is the locked one;
						// anything passing in between drops the lock.
						if( aLockedTarget == itsTarget ){
							if( itsTargetDamageDetector ){
								// The force vector has length itsActualPower and points from the
								// beam origin toward the hit point.
								itsTargetDamageDetector.HitRadius(itsActualPower*(aHit.point-locator).normalized, 2, false);
								// This runs only when a damage detector was found; a root without a
								// thrust motor, such as a shield orb, is not slowed.
								if( itsTargetThrustMotor )	itsTargetThrustMotor.AddExternalDragAdd(itsBeamFriction);
							}
							itsLineRenderer.SetPosition(1, itsBeamDirection*(aHit.distance+0.15f)+itsLocalOrigin);
							itsHitTransform.position = aHit.point;
						} else {
							itsTarget = null;
						}
					} else {
						itsTarget = null;
					}
				}
				// This covers both a lock lost this frame and a target object that has since been
				// destroyed.
				if(!itsTarget){
					itsSearchDirection = aUp;
					itsBeamDirection = Vector3.up;
					itsHitEmitter.emit = false;
					itsHitEmitter.ClearParticles();
					itsLineRenderer.SetPosition(1, itsBeamDirection*0.15f);
					itsLineRenderer.startColor = new Color(0.8f,1,0,0.8f);
					itsLineRenderer.endColor = new Color(0.8f,1,0,0.8f);
					itsFirePhase = 1;
				}
				break;
			}
		} else if( 0 < itsFirePhase ){
			if( itsLoopAudio )	itsLoopAudio.StopAudio(0.1f);
			itsLineRenderer.enabled = false;
			itsHitEmitter.emit = false;
			itsHitEmitter.ClearParticles();
			itsHitTransform.localPosition = Vector3.zero;
			itsFirePhase = 0;
		}		
	}
	
	private void SetPowerRate( float theValue ){
		// The result is the base power times level rate times luck; for example, level 3 with luck
		// level 20 gives 3 × 1.2 = 3.6 times itsBeamPower.
		itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);
		itsActualPower = itsBeamPower*itsPowerRate*itsLuckShift;		
	}
	
	public override void SetLuckLevel( int theLevel ){
		itsLuckShift = 1+theLevel*0.01f;
		itsActualPower = itsBeamPower*itsPowerRate*itsLuckShift;		
	}
	
	public override void TriggerOn(){ isFireActive = true; }
	
	public override void TriggerOff(){ isFireActive = false; }
	
	public override bool	GetStatus(){ return isFireActive; }

	public override int	GetArmamentId() { return 38; }
	
	public override string	GetDisplayName() { return "Catchbeam"; }

	public override Vector4	GetActionRange() { return new Vector4(itsBeamRange, 75,0,0); }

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
