/*
 * Drives a flare that flies out, sticks to what it hits and damages it, as a FixedUpdate state
 * machine on itsFirePhase. Phase 0 records the root body's velocity and the start time. Phase 1
 * moves the flare along its own up axis while it is still parented, raycasting with a layer mask.
 * Phase 2, after detaching, flies freely and raycasts against the default layers; on a hit, either
 * flight phase snaps the flare to the hit point and parents it to the collider. Phase 3 chooses
 * between damaging the target (4) and a short wait (5), and phase 8 destroys the object.
 */
using System;
using UnityEngine;

[Serializable]
public class ClingflareController : MonoBehaviour
{
    public float itsSpeed;

    public float itsPower;

    public float itsDrag;

    public float itsAdrag;

    private Transform itsTransform;

    private AudioSource itsAudioSource;

    private ParticleEmitter itsEffectEmitter;

    private Vector2 itsInitialVelocity;

    private float itsStartTime;

    private DamageDetector itsStickTarget;

    private ThrustMotor itsStickThrustMotor;

    private float itsPowerRate;

    private float itsLuckShift;

    private float itsActualPower;

    private int itsFirePhase = 0;

    private int itsStickMask;

    public virtual void Awake()
    {
        itsTransform = transform;
        itsAudioSource = GetComponent<AudioSource>();
        itsStickTarget = null;
        itsStickThrustMotor = null;
        itsPowerRate = 1;
        itsLuckShift = 1;
        itsActualPower = itsPower;
        itsFirePhase = 0;
        // Layer 11 selects the second of two fixed raycast masks, and every other layer gets the
        // first. Only phase 1 uses this mask.
        itsStickMask = gameObject.layer != 11 ? 63488 : 59392;
    }

    public virtual void Start()
    {
        itsEffectEmitter = itsTransform.Find("EffectEmitter").GetComponent<ParticleEmitter>();
        itsEffectEmitter.gameObject.layer = gameObject.layer;
    }

    public virtual void FixedUpdate()
    {
        Rigidbody theBody = null;
        RaycastHit theHit = default(RaycastHit);
        switch (itsFirePhase)
        {
            case 0:
                theBody = itsTransform.root.GetComponent<Rigidbody>();
                if (theBody)
                    itsInitialVelocity = theBody.velocity;
                else
                    itsInitialVelocity = Vector2.zero;
                itsStartTime = Time.time;
                // Starts the effect as if it had already been running for 0.1 s.
                itsEffectEmitter.Simulate(0.1f);
                itsFirePhase = 1;
                break;
            case 1:
                // The ray looks three steps of travel ahead: with itsSpeed 100 and a 0.02 s step,
                // it reaches 6 units.
                if (Physics.Raycast(itsTransform.position, itsTransform.up, out theHit, itsSpeed * 3 * Time.deltaTime, itsStickMask))
                {
                    itsStickTarget = (DamageDetector)theHit.collider.GetComponent(typeof(DamageDetector));
                    itsAudioSource.Play();
                    itsTransform.position = theHit.point;
                    itsTransform.parent = theHit.collider.transform;
                    itsFirePhase = 3;
                }
                else
                {
                    itsTransform.Translate(0, itsSpeed * Time.deltaTime, 0);
                    // After 0.07 s without a hit, the flare leaves its parent and switches to free
                    // flight.
                    if (0.07f < Time.time - itsStartTime)
                    {
                        itsTransform.parent = null;
                        itsFirePhase = 2;
                    }
                }
                break;
            case 2:
                if (Physics.Raycast(itsTransform.position, itsTransform.up, out theHit, itsSpeed * 3 * Time.deltaTime))
                {
                    itsStickTarget = (DamageDetector)theHit.collider.GetComponent(typeof(DamageDetector));
                    itsAudioSource.Play();
                    itsTransform.position = theHit.point;
                    itsTransform.parent = theHit.collider.transform;
                    // Only this phase looks up a ThrustMotor, on the root of the newly hit
                    // hierarchy; phase 4 uses it for the drag.
                    itsStickThrustMotor = (ThrustMotor)transform.root.GetComponent(typeof(ThrustMotor));
                    itsFirePhase = 3;
                }
                else
                {
                    // Adds the launch velocity, fading as 1/(1 + 5t); 0.2 s after the start it
                    // contributes half its value.
                    itsTransform.Translate((itsTransform.up * itsSpeed + (Vector3)(itsInitialVelocity / (1 + (Time.time - itsStartTime) * 5))) * Time.deltaTime, Space.World);
                    // Free flight ends 1.02 s after phase 0 if nothing is hit, and the flare is
                    // then destroyed.
                    if (1.02f < Time.time - itsStartTime)
                        itsFirePhase = 8;
                }
                break;
            case 3:
                // If the hit collider has no DamageDetector, the flare waits 0.5 s and is then
                // destroyed.
                if (itsStickTarget)
                    itsFirePhase = 4;
                else
                {
                    itsStartTime = Time.time;
                    itsFirePhase = 5;
                }
                break;
            case 4:
                // Phase 4 has no exit of its own: every fixed step it reapplies the damage and, if
                // there is a ThrustMotor, the drag.
                itsStickTarget.HitRadius(itsActualPower * (itsStickTarget.transform.position - itsTransform.position).normalized, 1, true);
                if (itsStickThrustMotor)
                {
                    itsStickThrustMotor.AddExternalDragAdd(itsDrag);
                    itsStickThrustMotor.AddExternalAdragAdd(itsAdrag);
                }
                break;
            case 5:
                if (0.5f < Time.time - itsStartTime)
                    itsFirePhase = 8;
                break;
            case 8:
                UnityEngine.Object.Destroy(gameObject);
                // Phase 9 matches no case, so nothing more runs after Destroy is requested.
                itsFirePhase = 9;
                break;
        }
    }

    public virtual void SetShellLevel(int theLevel, int theLuck)
    {
        // The level is used directly as the rate; level 2 with luck 10 gives itsPower × 2 × 1.1.
        itsPowerRate = theLevel;
        itsLuckShift = 1 + theLuck * 0.01f;
        itsActualPower = itsPower * itsPowerRate * itsLuckShift;
    }

    public virtual void Main()
    {
    }
}
