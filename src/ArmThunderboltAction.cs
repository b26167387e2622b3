/*
 * A toggled automatic lightning weapon. While active and not busy, Update gathers colliders around
 * the beam origin that belong to other roots. It picks the one whose bounds are nearest but
 * farther than itsLineOffset, then sphere-casts toward it against a layer mask chosen in Start. A
 * hit on a foreign object starts FireSequence, which builds a jittered polyline to the hit point
 * and shows it for three frames. During those frames it applies damage on each frame and a push on
 * the third, then waits 0.95 s before clearing isFireBusy.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class ArmThunderboltAction : ArmamentAction {
   
	public float itsBeamRange;
	public float itsBeamPower;
	public float itsPushPower;
	
	private Transform itsTransform;
	private Transform itsRootTransform;
	private Transform itsLineTransform;
	private LineRenderer itsLineRenderer;
	private float itsLineOffset;
	private AudioSource itsAudioSource;
	
	private int itsBeamMask;
	
	private float itsPowerRate;
	private float itsLuckShift;
	private float itsActualPower;
	
	
	private int itsFirePhase;
	private bool isFireActive;
	private bool isFireBusy;
	
	
	public override void Awake() {
		itsTransform = transform;
		itsAudioSource = GetComponent(typeof(AudioSource)) as AudioSource;
		itsPowerRate = 1.0f;
		itsLuckShift = 1.0f;
		itsActualPower = itsBeamPower;
		itsFirePhase = 0;
		isFireActive = false;
		isFireBusy = false;
	}
	
	public override void Start() {
		itsRootTransform = itsTransform.root;
		itsLineTransform = itsTransform.Find("BeamRenderer");
		// Offsets the beam child by the negative of this transform's own local position; the
		// resulting distance becomes itsLineOffset, the radius inside which nothing is targeted.
		itsLineTransform.localPosition = itsTransform.localPosition * -1.0f;
		itsLineRenderer = itsLineTransform.GetComponent(typeof(LineRenderer)) as LineRenderer;
		itsLineOffset = itsLineTransform.localPosition.magnitude;
		
		// The mask depends only on whether this object is on layer 11; the bit values are used as
		// given.
		itsBeamMask = (gameObject.layer != 11) ? 63488 : 59392;
		
		SetPowerRate(GetRuntimeLevel());
	}
	
	public override void Update() {
		Collider[] theNearbyObjects = null;
		float aDistance;
		Collider aTarget = null;
		// 999 is the starting "nearest so far" distance, so only targets closer than that can be
		// picked.
		float aDistanceTarget = 999;
		Vector3 aVector;
		Vector3 aStartPos;
		RaycastHit aRayHit;
		
		if(isFireActive && !isFireBusy) {
			theNearbyObjects = Physics.OverlapSphere(itsLineTransform.position, itsLineOffset + itsBeamRange);

			if(theNearbyObjects != null) {
				aTarget = null;
				aDistanceTarget = 999;
				
				foreach(Collider aCollider in theNearbyObjects) {
					if(aCollider.transform.root != itsRootTransform) {
						// The distance is measured to the collider's bounds, not its centre, so
						// large objects count by their nearest edge.
						aDistance = (aCollider.ClosestPointOnBounds(itsLineTransform.position) - itsLineTransform.position).magnitude;
		
						// Colliders whose bounds come within itsLineOffset of the origin are
						// skipped.
						if((itsLineOffset < aDistance) && (aDistance < aDistanceTarget)) {
							aTarget = aCollider;
							aDistanceTarget = aDistance;
						}
					}
				}
				
				if(aTarget) {
					aVector = (aTarget.transform.position - itsLineTransform.position).normalized;
					// The cast starts itsLineOffset out from the origin and aims at the target's
					// transform position, so it may hit a different collider than aTarget.
					aStartPos = itsLineTransform.position + aVector * itsLineOffset;
					if(Physics.SphereCast(aStartPos, 1.0f, aVector, out aRayHit, itsBeamRange, itsBeamMask)) {
						if(aRayHit.transform.root != itsRootTransform) StartCoroutine(FireSequence(aRayHit.collider, aRayHit.point));
					}
				}
			}
		}
	}
	
	private IEnumerator FireSequence(Collider theTarget, Vector3 thePoint) {
		Vector3[] theBeamPath = null;
		int thePathSize;
		Vector3 thePreviousPoint;
		Vector3 theDirectionRemain;
		
		DamageDetector theDamageDetector = null;
		Vector3 theHitVector;
		Vector3 theDamage = Vector3.zero;
		
		int theIndex;
		
		// isFireBusy is set before the first yield, so it takes effect as soon as StartCoroutine
		// returns and Update stops searching.
		if(!isFireBusy) {
			isFireBusy = true;
			
			itsAudioSource.Play();
			
			// Capacity 70 covers at most 69 points from the loop plus the final hit point.
			theBeamPath = new Vector3[70];
			
			thePreviousPoint = itsLineTransform.position + (thePoint - itsLineTransform.position).normalized * itsLineOffset;
			theBeamPath[0] = thePreviousPoint;
			thePathSize = 1;
			
			while(true) {
				theDirectionRemain = thePoint - thePreviousPoint;
				// The path stops within 0.5 of the hit point; ignoring jitter, a 5-unit gap takes
				// about 23 steps of 0.2.
				if(theDirectionRemain.magnitude <= 0.5f) break;
				
				if(thePathSize < 69) {
					// Each step moves 0.2 toward the hit point plus a 0.15 offset in a random
					// direction of the world XY plane, since insideUnitCircle has no z.
					thePreviousPoint = thePreviousPoint + (theDirectionRemain.normalized * 0.2f) + (Vector3) (UnityEngine.Random.insideUnitCircle.normalized * 0.15f);
					theBeamPath[thePathSize] = thePreviousPoint;
					thePathSize++;
				}else {
					break;
				}
			}
			
			// The exact hit point ends the path, so thePathSize is at most 70.
			theBeamPath[thePathSize] = thePoint;
			thePathSize++;
			
			itsLineRenderer.positionCount = thePathSize;
			for(theIndex = 0; theIndex < thePathSize; theIndex++) {
				itsLineRenderer.SetPosition(theIndex, theBeamPath[theIndex]);
			}
			
			itsLineRenderer.enabled = true;
			
			// The push direction uses the target's transform position, not the hit point.
			theHitVector = (theTarget.transform.position - itsLineTransform.position).normalized;
			theDamageDetector = theTarget.GetComponent(typeof(DamageDetector)) as DamageDetector;
			if(theDamageDetector) {
				// theDamage keeps the vector so the next two frames repeat the same hit.
				theDamage = itsActualPower * theHitVector;
				theDamageDetector.HitRadius(itsActualPower * theHitVector, 0, false);
			}
			
			yield return null;
			if(theDamageDetector) theDamageDetector.HitRadius(theDamage, 0, false);
			yield return null;
			if(theDamageDetector) {
				theDamageDetector.HitRadius(theDamage, 0, false);
				theDamageDetector.HitForce(itsPushPower * theHitVector, 0);
			}
			yield return null;
			
			itsLineRenderer.enabled = false;
			
			// This cooldown follows the three-frame flash; only after it can Update pick a new
			// target.
			yield return new WaitForSeconds(0.95f);
			
			isFireBusy = false;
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
		// TriggerOn toggles automatic firing; TriggerOut only switches it off.
		if(isFireActive) isFireActive = false;
		else isFireActive = true;
	}
	
	public override void TriggerOut() {
		if(isFireActive) isFireActive = false;
	}
	
	public override bool GetStatus() {
		return isFireActive;
	}
	
	public override int GetArmamentId() {
		return 35;
	}
	
	public override string GetDisplayName() {
		return "Thunderbolt";
	}
	
	public override Vector4 GetActionRange() {
		return new Vector4(itsBeamRange, 180.0f, 0.0f, -1.0f);
	}
	
	/// <summary>
	/// Uses the same thresholds as the other multi-level weapons: 5, 15, 50, 150 and 500 wrecks
	/// give levels 1 to 5.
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
