/*
 * Sweeps a beam from the FireGuide child while firing, sphere-casting each frame and damaging the
 * DamageDetector on the first collider hit. itsFirePhase holds the visual state: 0 is off, 1 is
 * the beam drawn without a hit, and 2 is the beam with the hit effect running. Update changes the
 * line renderer, hit emitter and loop audio only when the phase changes, so effects are not
 * restarted every frame. Damage is the public beam power scaled by the runtime level and luck.
 */
using System;
using Boo.Lang;


[Serializable]
public class ArmScatterbeamAction : ArmamentAction
{
	public float itsBeamRange;

	public float itsBeamPower;

	public float itsBeamAngle;

	private UnityEngine.Transform itsTransform;

	private UnityEngine.Transform itsFireGuide;

	private UnityEngine.LineRenderer itsLineRenderer;

	private LoopAudio itsLoopAudio;

	private UnityEngine.Transform itsHitTransform;

	private UnityEngine.ParticleEmitter itsHitEmitter;

	private float itsActualBeamRange;

	private int itsBeamMask;

	private UnityEngine.Vector3 itsLocalOrigin;

	private float itsPowerRate;

	private float itsLuckShift;

	private float itsActualPower;

	private int itsFirePhase;

	private float itsStartTime;

	private bool isFireActive;

	public override void Awake()
	{
		itsTransform = transform;
		itsLoopAudio = GetComponent<LoopAudio>();
		// The cast reaches half a unit past the nominal range, while the line drawn on a miss uses
		// itsBeamRange.
		itsActualBeamRange = itsBeamRange + 0.5f;
		itsLocalOrigin = new UnityEngine.Vector3(0, -0.5f, 0);
		itsPowerRate = 1;
		itsLuckShift = 1;
		itsActualPower = itsBeamPower;
		itsFirePhase = 0;
		// A random offset of up to one second keeps separate instances from sweeping in step.
		itsStartTime = UnityEngine.Time.time + UnityEngine.Random.value;
		isFireActive = false;
	}

	public override void Start()
	{
		itsFireGuide = itsTransform.Find("FireGuide");
		itsFireGuide.localPosition = itsLocalOrigin;
		itsLineRenderer = itsFireGuide.GetComponent<UnityEngine.LineRenderer>();
		itsHitTransform = itsTransform.Find("HitEmitter");
		itsHitEmitter = itsHitTransform.GetComponent<UnityEngine.ParticleEmitter>();
		// Layer 11 selects one of two layer masks for the sphere cast.
		itsBeamMask = ((gameObject.layer != 11) ? 63488 : 59392);
		SetPowerRate(GetRuntimeLevel());
	}

	public override void Update()
	{
		UnityEngine.RaycastHit info = default(UnityEngine.RaycastHit);
		UnityEngine.Vector3 position = default(UnityEngine.Vector3);
		DamageDetector damageDetector = null;
		if (isFireActive)
		{
			// PingPong(t × 4, 2) runs 0→2→0 once per second; subtracting 1 and scaling gives a
			// sweep from −itsBeamAngle to +itsBeamAngle degrees about local z.
			itsFireGuide.localEulerAngles = new UnityEngine.Vector3(0, 0, (UnityEngine.Mathf.PingPong((UnityEngine.Time.time - itsStartTime) * 4, 2) - 1) * itsBeamAngle);
			// Phase 0 means this is the first active frame, so audio starts and the line is
			// enabled here.
			if (itsFirePhase < 1)
			{
				if (itsLoopAudio)
				{
					itsLoopAudio.PlayAudio(0.1f);
				}
				position = itsFireGuide.position;
				if (UnityEngine.Physics.SphereCast(position, 0.15f, itsFireGuide.up, out info, itsActualBeamRange, itsBeamMask))
				{
					damageDetector = info.collider.GetComponent<DamageDetector>();
					if (damageDetector)
					{
						// The hit vector points from the beam origin to the hit point and has
						// length itsActualPower.
						damageDetector.HitRadius(itsActualPower * (info.point - position).normalized, 10, false);
					}
					itsLineRenderer.SetPosition(1, UnityEngine.Vector3.up * info.distance);
					itsLineRenderer.enabled = true;
					itsHitTransform.position = info.point;
					itsHitEmitter.emit = true;
					// Advancing the emitter by 0.1 seconds makes the hit particles show up on the
					// frame of impact.
					itsHitEmitter.Simulate(0.1f);
					itsFirePhase = 2;
				}
				else
				{
					itsLineRenderer.SetPosition(1, UnityEngine.Vector3.up * itsBeamRange);
					itsLineRenderer.enabled = true;
					itsFirePhase = 1;
				}
			}
			else
			{
				position = itsFireGuide.position;
				if (UnityEngine.Physics.SphereCast(position, 0.15f, itsFireGuide.up, out info, itsActualBeamRange, itsBeamMask))
				{
					damageDetector = info.collider.GetComponent<DamageDetector>();
					if (damageDetector)
					{
						damageDetector.HitRadius(itsActualPower * (info.point - position).normalized, 10, false);
					}
					itsLineRenderer.SetPosition(1, UnityEngine.Vector3.up * info.distance);
					itsHitTransform.position = info.point;
					// The hit effect is started only on the change from phase 1 to phase 2.
					if (itsFirePhase < 2)
					{
						itsHitEmitter.emit = true;
						itsHitEmitter.Simulate(0.1f);
						itsFirePhase = 2;
					}
				}
				else if (1 < itsFirePhase)
				{
					itsHitEmitter.emit = false;
					itsHitEmitter.ClearParticles();
					itsLineRenderer.SetPosition(1, UnityEngine.Vector3.up * itsBeamRange);
					itsFirePhase = 1;
				}
			}
		}
		else if (0 < itsFirePhase)
		{
			if (itsLoopAudio)
			{
				itsLoopAudio.StopAudio(0.1f);
			}
			itsLineRenderer.enabled = false;
			itsHitEmitter.emit = false;
			itsHitEmitter.ClearParticles();
			itsHitTransform.localPosition = UnityEngine.Vector3.zero;
			itsFirePhase = 0;
		}
	}

	private void SetPowerRate(float theValue)
	{
		itsPowerRate = UnityEngine.Mathf.Clamp(theValue, 0.5f, 10);
		// Beam power 10 at level 3 with luck level 5 gives 10 × 3 × 1.05 = 31.5.
		itsActualPower = itsBeamPower * itsPowerRate * itsLuckShift;
	}

	public override void SetLuckLevel(int theLevel)
	{
		itsLuckShift = 1.0f + theLevel * 0.01f;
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
		return 32;
	}

	public override string GetDisplayName()
	{
		return "Scatterbeam";
	}

	public override UnityEngine.Vector4 GetActionRange()
	{
		return new UnityEngine.Vector4(itsBeamRange, itsBeamAngle, 0, 0);
	}

	public override int WreckToLevel(int theWreckCount)
	{
		int num = default(int);
		if (theWreckCount < 50)
		{
			if (theWreckCount < 5)
			{
				num = 0;
			}
			else if (theWreckCount < 15)
			{
				num = 1;
			}
			else
			{
				num = 2;
			}
		}
		else if (theWreckCount < 150)
		{
			num = 3;
		}
		else if (theWreckCount < 500)
		{
			num = 4;
		}
		else
		{
			num = 5;
		}
		return num;
	}
}
