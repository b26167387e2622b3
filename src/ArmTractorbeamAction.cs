/*
 * Drives a tractor beam as a per-frame state machine in Update, switched on and off through
 * isFireActive. Phase 0 starts audio and shows a stub beam, phase 1 casts straight along local up
 * until something is hit, and phase 2 keeps pulling that one collider while the beam bends toward
 * it. Losing the target returns to phase 1; releasing the trigger hides the beam and resets to
 * phase 0.
 */
using UnityEngine;

public class ArmTractorbeamAction : ArmamentAction
{
	public float itsBeamRange;
	public float itsBeamPower;

	public float itsSpeedLimit;
	public float itsBreakingRate;

	Transform	itsTransform;
	LineRenderer itsLineRenderer;
	LoopAudio	itsLoopAudio;

	Transform		itsTarget;
	DamageDetector	itsTargetDamageDetector;

	float itsActualBeamRange;
	Vector3 itsBeamDirection;
	int itsBeamMask;
	Vector3 itsLocalOrigin;

	float	itsPowerRate;
	float	itsLuckShift;

	int		itsFirePhase;
	bool	isFireActive;

	public override void Awake()
	{
		itsTransform = transform;
		itsLoopAudio = GetComponent<LoopAudio>();

		// The cast starts 0.5 below the transform along local y, so adding 0.5 lets the beam still
		// reach itsBeamRange beyond the transform itself.
		itsActualBeamRange = itsBeamRange + 0.5f;
		itsLocalOrigin = new Vector3(0, -0.5f, 0);

		itsPowerRate = 1;
		itsLuckShift = 1;

		itsFirePhase = 0;
		isFireActive = false;
	}

	public override void Start()
	{
		itsLineRenderer = GetComponent<LineRenderer>();
		// Beam endpoints are given as local-space vectors along local up, so point 0 stays at the
		// origin and only point 1 moves.
		itsLineRenderer.SetPosition(0, itsLocalOrigin);

		// Objects on layer 11 get one cast mask, all others the other.
		itsBeamMask = gameObject.layer == 11 ? 59392 : 63488;
	}

	public override void Update()
	{
		RaycastHit rayHit = new RaycastHit();
		Transform theTarget = null;
		Vector3 theTargetDirection = new Vector3();
		float theDirectionAngle = 0;
		Vector3 theOrigin;
		Rigidbody theTargetRigidbody = null;
		Vector3 theBeamForce = new Vector3();
		Vector3 theInputVelocity = new Vector3();
		float theInputVelocityDot;
		float thePowerCorrection;
		Vector3 theOutputVelocity = new Vector3();

		if (isFireActive)
		{
			switch (itsFirePhase)
			{
			case 0:
				if (itsLoopAudio) itsLoopAudio.PlayAudio(0.1f);
				itsBeamDirection = Vector3.up;
				itsLineRenderer.SetPosition(1, itsBeamDirection * 0.15f);
				itsLineRenderer.enabled = true;
				itsTarget = null;
				itsFirePhase = 1;
				break;
			case 1:
				theOrigin = itsTransform.TransformPoint(itsLocalOrigin);
				if ( Physics.SphereCast(theOrigin, 0.15f, itsTransform.up, out rayHit, itsActualBeamRange, itsBeamMask) )
				{
					itsTarget = rayHit.collider.transform;
					itsTargetDamageDetector = itsTarget.GetComponent<DamageDetector>();
					if ( itsTargetDamageDetector )
					{
						// Direction runs from target to origin, so the force pulls inward; the
						// first grab uses a tenth of itsBeamPower.
						theBeamForce = (theOrigin - itsTarget.position).normalized;
						itsTargetDamageDetector.HitForce(theBeamForce * 0.1f * itsBeamPower, 1);
					}
					// Spherecast distance is measured to the sphere centre, so the 0.15 radius is
					// added to make the line reach the hit surface.
					itsLineRenderer.SetPosition(1, itsBeamDirection * (rayHit.distance + 0.15f));
					itsFirePhase = 2;
				}
				else itsLineRenderer.SetPosition(1, itsBeamDirection * itsBeamRange);
				break;
			case 2:
				if ( itsTarget )
				{
					theOrigin = itsTransform.TransformPoint(itsLocalOrigin);
					theTargetDirection = itsTransform.InverseTransformDirection(itsTarget.position - theOrigin).normalized;
					theDirectionAngle = Vector3.Angle(theTargetDirection, Vector3.up);
					// The beam leans at most 3 degrees off local up: Slerp by 3/angle lands
					// exactly 3 degrees away, e.g. a target 12 degrees off gives t = 0.25. A
					// target further out makes the bent cast miss or hit something else, which
					// drops the lock.
					if (theDirectionAngle < 3) itsBeamDirection = theTargetDirection;
					else itsBeamDirection = Vector3.Slerp(Vector3.up, theTargetDirection, 3/theDirectionAngle);
					theInputVelocity = itsTransform.TransformDirection(itsBeamDirection);
					if ( Physics.SphereCast(theOrigin, 0.15f, theInputVelocity, out rayHit, itsActualBeamRange, itsBeamMask) )
					{
						theTarget = rayHit.collider.transform;
						if ( theTarget == itsTarget)
						{
							if ( itsTargetDamageDetector )
							{
								theBeamForce = (theOrigin - itsTarget.position).normalized;
								theTargetRigidbody = rayHit.rigidbody;
								if ( theTargetRigidbody )
								{
									theOutputVelocity = theTargetRigidbody.velocity;
									// Dot is the target's speed toward the origin. With
									// itsSpeedLimit 10, approaching at 5 gives correction 0.5, at
									// 10 or more it bottoms at 0.01, and receding at 10 gives 2.
									theInputVelocityDot = Vector3.Dot(theBeamForce, theOutputVelocity);
									thePowerCorrection = Mathf.Clamp(1 - theInputVelocityDot/itsSpeedLimit, 0.01f, 2);
									// Sideways velocity with the radial part removed;
									// itsBreakingRate damps it.
									theInputVelocity = theOutputVelocity - theBeamForce * theInputVelocityDot;
									itsTargetDamageDetector.HitForce(theBeamForce * thePowerCorrection * itsBeamPower - theInputVelocity * itsBreakingRate, 1);
								}
								else
								{
									if (Application.isEditor) print("no rigidbody");
									itsTargetDamageDetector.HitForce(theBeamForce * 0.1f * itsBeamPower, 1);
								}
							}
							itsLineRenderer.SetPosition(1, itsBeamDirection * (rayHit.distance + 0.15f));
						}
						else itsTarget = null;
					}
					else itsTarget = null;
				}
				if (!itsTarget)
				{
					itsBeamDirection = Vector3.up;
					itsLineRenderer.SetPosition(1, itsBeamDirection * 0.15f);
					itsFirePhase = 1;
				}
				break;
			default: break;
			}
		}
		else
		{
			if (0 < itsFirePhase)
			{
				if (itsLoopAudio) itsLoopAudio.StopAudio(0.1f);
				itsLineRenderer.enabled = false;
				itsFirePhase = 0;
			}
		}
	}

	public override void TriggerOn() { isFireActive = true; }
	public override void TriggerOff() { isFireActive = false; }

	public override bool GetStatus() { return isFireActive; }
	public override int GetArmamentId() { return 86; }
	public override string GetDisplayName() { return "Tractorbeam"; }

	public override Vector4 GetActionRange()
	{
		return new Vector4(itsBeamRange, 0, 0, 0);
	}

	public override int WreckToLevel(int theWreckCount)
	{
		int theLevel;
		if (theWreckCount < 5) theLevel = 0;
		else theLevel = 1;
		return theLevel;
	}
}
