/*
 * Fires a continuous beam while triggered: each frame it sphere-casts from a point just below the
 * object along its local up axis and applies damage to any DamageDetector it hits. It draws two
 * line renderers and moves a hit particle emitter to the impact point. TriggerOn and TriggerOff
 * only set a flag, and Update drives a phase value from that flag. Damage is itsBeamPower times a
 * clamped rate from the runtime level times a luck factor, and it is recomputed whenever either
 * input changes.
 */
using UnityEngine;

[System.Serializable]
public class ArmLongbeamAction : ArmamentAction
{
	public float itsBeamRange;
	public float itsBeamPower;
	private Transform itsTransform;
	private LineRenderer itsLineRenderer;
	private LineRenderer itsBlipRenderer;
	private LoopAudio itsLoopAudio;
	
	private Transform itsHitTransform;
	private ParticleEmitter itsHitEmitter;
	
	/// <summary>
	/// The cast starts at itsLocalOrigin, 0.5 below the pivot, so the extra 0.5 here lets the beam
	/// reach itsBeamRange past the pivot; for example, range 20 casts 20.5.
	/// </summary>
	private float itsActualBeamRange;
	private int itsBeamMask;
	private Vector3 itsLocalOrigin;
	private float itsPowerRate;
	private float itsLuckShift;
	private float itsActualPower;
	/// <summary>
	/// Phase 0 means the beam is off, 1 means it is drawn at full length with no hit, and 2 means
	/// it is shortened to a hit with the hit emitter running.
	/// </summary>
	private int itsFirePhase;
	private bool isFireActive;
	
	public override void Awake()
	{
		itsTransform = transform;
		itsLoopAudio = GetComponent<LoopAudio>();

		itsActualBeamRange = itsBeamRange + 0.5f;
		itsLocalOrigin = new Vector3(0.0f, -0.5f, 0.0f);
		itsPowerRate = 1.0f;
		itsLuckShift = 1.0f;
		itsActualPower = itsBeamPower;

		itsFirePhase = 0;
		isFireActive = false;
	}
	
	public override void Start()
	{
		itsLineRenderer = GetComponent<LineRenderer>();
		itsLineRenderer.SetPosition(0, itsLocalOrigin);
		
		itsBlipRenderer = itsTransform.Find("BlipLine").GetComponent<LineRenderer>();
		itsBlipRenderer.SetPosition(0, itsLocalOrigin);
		
		itsHitTransform = itsTransform.Find("HitEmitter");
		itsHitEmitter = itsHitTransform.GetComponent<ParticleEmitter>();
		
		// The cast mask depends on whether this object sits on layer 11.
		itsBeamMask = gameObject.layer != 11 ? 0xf800: 0xe800;
		
		// This runs after Awake, so the level-based rate replaces the 1.0 set there and also
		// refreshes itsActualPower.
		SetPowerRate(GetRuntimeLevel());
	}
	
	public override void Update()
	{
		RaycastHit theRaycastHit;
		Vector3 theOrigin;
		Vector3 thePathEnd;
		DamageDetector theDamageDetector;

		if (isFireActive)
		{
			// This is the first active frame: start the looping audio and enable both renderers,
			// choosing phase 2 or 1 by whether the cast hits.
			if (itsFirePhase < 1)
			{
				if (itsLoopAudio)
					itsLoopAudio.PlayAudio(0.1f);
											
				// Cast ray from beam origin.
				theOrigin = itsTransform.TransformPoint(itsLocalOrigin);
				if (Physics.SphereCast(theOrigin, 0.2f, itsTransform.up, out theRaycastHit, itsActualBeamRange, itsBeamMask))
				{
					// Hit object is damageable?
					theDamageDetector = theRaycastHit.collider.GetComponent<DamageDetector>();
					if (theDamageDetector)
						theDamageDetector.HitRadius(itsActualPower * (theRaycastHit.point - theOrigin).normalized, 2, false);
					
					// Render the beam effect.
					thePathEnd = Vector3.up * theRaycastHit.distance;
					itsLineRenderer.SetPosition(1, thePathEnd);
					itsLineRenderer.enabled = true;
					
					itsBlipRenderer.SetPosition(1, thePathEnd);
					itsBlipRenderer.enabled = true;

					itsHitTransform.position = theRaycastHit.point;
					itsHitEmitter.emit = true;
					itsHitEmitter.Simulate(0.1f);
					
					itsFirePhase = 2;
				}
				else
				{
					// Render the beam effect.
					thePathEnd = Vector3.up * itsBeamRange;
					itsLineRenderer.SetPosition(1, thePathEnd);
					itsLineRenderer.enabled = true;
					
					itsBlipRenderer.SetPosition(1, thePathEnd);
					itsBlipRenderer.enabled = true;
					
					itsFirePhase = 1;
				}
			}
			else
			{
				// On later frames the renderers are already enabled, and damage repeats once per
				// frame while the cast keeps hitting.
				theOrigin = itsTransform.TransformPoint(itsLocalOrigin);
				if (Physics.SphereCast(theOrigin, 0.2f, itsTransform.up, out theRaycastHit, itsActualBeamRange, itsBeamMask))
				{
					// Hit object is damageable?
					theDamageDetector = theRaycastHit.collider.GetComponent<DamageDetector>();
					if (theDamageDetector)
						theDamageDetector.HitRadius(itsActualPower * (theRaycastHit.point - theOrigin).normalized, 2, false);
						
					// Adjust the beam path end.
					thePathEnd = Vector3.up * theRaycastHit.distance;
					itsLineRenderer.SetPosition(1, thePathEnd);
					itsBlipRenderer.SetPosition(1, thePathEnd);

					// Adjust the hit position.
					itsHitTransform.position = theRaycastHit.point;
					
					// Bump internal phase from 1 to 2.
					if (itsFirePhase < 2)
					{
						itsHitEmitter.emit = true;
						itsHitEmitter.Simulate(0.1f);
					
						itsFirePhase = 2;
					}
				}
				else
				{
					// Restore the original path end.
					if (1 < itsFirePhase)
					{
						itsHitEmitter.emit = false;
						itsHitEmitter.ClearParticles();
						
						thePathEnd = Vector3.up * itsBeamRange;
						itsLineRenderer.SetPosition(1, thePathEnd);
						itsBlipRenderer.SetPosition(1, thePathEnd);
						
						// Back from phase 2 to 1.
						itsFirePhase = 1;
					}
				}
			}
		}
		else
		{
			// On release, audio, renderers and hit particles are torn down once, and the hit
			// transform goes back to the pivot.
			if (0 < itsFirePhase)
			{
				if (itsLoopAudio)
					itsLoopAudio.StopAudio(0.1f);
				
				itsLineRenderer.enabled = false;
				itsBlipRenderer.enabled = false;
				
				itsHitEmitter.emit = false;
				itsHitEmitter.ClearParticles();
				itsHitTransform.localPosition = Vector3.zero;
				
				itsFirePhase = 0;
			}
		}
		
		return;
	}
	
	private void SetPowerRate(float theValue)
	{
		// A level of 0 clamps to 0.5 and a level of 12 clamps to 10; with itsBeamPower 10 and no
		// luck, level 0 gives a power of 5.
		itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10.0f);
		itsActualPower = itsBeamPower * itsPowerRate * itsLuckShift;
	}

	public override void SetLuckLevel(int theLevel)
	{
		// Each luck level adds 1 percent, so level 20 gives a factor of 1.2.
		itsLuckShift = 1 + theLevel * 0.01f;
		itsActualPower = itsBeamPower * itsPowerRate * itsLuckShift;
	}
	
	public override void TriggerOn()
	{
		isFireActive = true;
	}

	public override void TriggerOff()
	{
		isFireActive = false;
	}

	public override bool GetStatus()
	{
		return isFireActive;
	}
		
	public override int GetArmamentId()
	{
		return 0x42;
	}
	
	public override string GetDisplayName()
	{
		return "Longbeam";
	}
	
	public override Vector4 GetActionRange()
	{
		return new Vector4(itsBeamRange, 0.0f, 0.0f, 0.0f); 
	}

	// Query the equivalent method level against wreck count:
	//  0: < 5 & < 2
	//  1: < 5 & >= 2
	//  2: < 10
	//  3: >= 10
	public override int WreckToLevel(int theWreckCount)
	{
		if (theWreckCount < 5) 
		{
			return (theWreckCount < 2) ? 0 : 1;
		}
		else
		{
			return (theWreckCount < 10) ? 2 : 3;
		}
	}
}
