/*
 * A toggled tractor beam: while powered, each frame it finds colliders within 30 units of this
 * transform, skips those under its own root, and pulls each one that carries a DamageDetector for
 * a main body toward itself with strength itsPower. The reaction of each pull is fed back to the
 * parent's ThrustMotor, pushing the holder toward its targets. TriggerOn toggles sound and
 * particle emission together with the power; TriggerOut only switches off.
 */
using System;
using UnityEngine;

[Serializable]
public class ArmAttractorAction : ArmamentAction
{
    public float itsPower;
    private Transform itsTransform;
    private AudioSource itsAudioSource;
    private GameObject itsEmitter;
    private ParticleEmitter itsEmitterComponent;
    private ThrustMotor itsThrustMotor;
    private bool isPowerActive;

    public override void Awake()
    {
        itsTransform = transform;
        itsAudioSource = GetComponent<AudioSource>();
        isPowerActive = false;
    }

    public override void Start()
    {
        itsEmitter = itsTransform.Find("EffectEmitter").gameObject;
        itsEmitterComponent =
            itsEmitter.GetComponent<ParticleEmitter>();
        itsThrustMotor =
        !itsTransform.parent
            ? null
            : itsTransform.parent.GetComponent(typeof(ThrustMotor)) as
                ThrustMotor;
        // When the root is tagged Player the sound is made fully 2D, so it plays without distance
        // attenuation.
        if (itsTransform.root.tag == "Player")
            itsAudioSource.spatialBlend = 0f;
    }

    public override void Update()
    {
        Collider[] colliders = null;
        Collider collider = null;
        Transform root = null;
        DamageDetector detector = null;
        Vector3 v = default(Vector3);
        if (isPowerActive)
        {
            colliders = Physics.OverlapSphere(
                itsTransform.position,
                30f
            );
            if (colliders != null)
            {
                root = itsTransform.root;
                foreach (var item in colliders)
                {
                    collider = item;
                    // Comparing roots keeps the holder's own colliders, and anything parented
                    // under the same root, out of the pull.
                    if (collider.transform.root != root)
                    {
                        detector =
                        collider.GetComponent(
                                typeof(DamageDetector)
                            ) as
                                DamageDetector;
                        if (detector && detector.RefMainBody())
                        {
                            // v points from the collider to this transform; with itsPower 20, a
                            // target 10 units to the left gets (20, 0, 0), a push to the right
                            // toward the attractor.
                            v =
                            (
                                        itsTransform.position -
                                        collider.transform.position
                                    ).normalized *
                                itsPower;
                            // Each matching collider gets its own push, so a target with several
                            // detector colliders in range is pulled several times.
                            detector.HitForce(v, 1);
                            if (itsThrustMotor)
                                itsThrustMotor.AddExternalForce(
                                    -v * Time.deltaTime
                                );
                        }
                    }
                }
            }
        }
    }

    public override void TriggerOn()
    {
        if (isPowerActive)
        {
            isPowerActive = false;
            itsAudioSource.Stop();
            itsEmitterComponent.emit = false;
        }
        else
        {
            isPowerActive = true;
            itsAudioSource.Play();
            itsEmitterComponent.emit = true;
        }
    }

    public override void TriggerOut()
    {
        if (isPowerActive)
        {
            isPowerActive = false;
            itsAudioSource.Stop();
            itsEmitterComponent.emit = false;
            // Switching off through TriggerOut also clears existing particles, while TriggerOn
            // only stops new emission.
            itsEmitterComponent.ClearParticles();
        }
    }

    public override bool GetStatus()
    {
        return isPowerActive;
    }

    public override int GetArmamentId()
    {
        return 60;
    }

    public override string GetDisplayName()
    {
        return "Attractor";
    }

    public override bool GetOffsetMode()
    {
        return false;
    }

    public override Vector4 GetActionRange()
    {
        return new Vector4(30f, 180f, 0f, -1f);
    }

    public override int WreckToLevel(int theWreckCount)
    {
        int level = default(int);
        if (theWreckCount < 5)
            level = 0;
        else
            level = 1;
        return level;
    }
}
