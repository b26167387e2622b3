/*
 * A one-shot fire blast: TriggerOn starts FireSequence unless one is running, which plays a sound,
 * starts the emitter's particle fire, pushes the parent's ThrustMotor backwards along the local up
 * axis, and blocks further shots for 1.95 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ArmAshblasterAction : ArmamentAction
{
    private Transform itsTransform;
    private AudioSource itsAudioSource;
    private GameObject itsEmitter;
    private ParticleEmitterMotor itsEmitterMotor;
    private ThrustMotor itsThrustMotor;
    private bool isFireActive;

    public override void Awake()
    {
        itsTransform = transform;
        itsAudioSource = GetComponent<AudioSource>();
        isFireActive = false;
    }

    public override void Start()
    {
        // Layer 11 selects the child named FireEmitterP, any other layer FireEmitterE; the chosen
        // emitter's damage scales with the runtime level.
        itsEmitter = itsTransform.Find(
            gameObject.layer != 11 ? "FireEmitterE" : "FireEmitterP"
        ).gameObject;
        itsEmitter.GetComponent<CompositeDamage>().SetPowerRate(
            GetRuntimeLevel()
        );
        itsEmitterMotor = itsEmitter.GetComponent<ParticleEmitterMotor>();
        if (itsTransform.parent)
            itsThrustMotor =
                itsTransform.parent.GetComponent<ThrustMotor>();
        else
            itsThrustMotor = null;
    }

    public override void TriggerOn()
    {
        if (!isFireActive)
            StartCoroutine(FireSequence());
    }

    private IEnumerator FireSequence()
    {
        isFireActive = true;
        if (itsAudioSource)
            itsAudioSource.Play();
        StartCoroutine(
            itsEmitterMotor.ParticleFire(0f)
        );
        // The push is opposite to itsTransform.up with magnitude 100, applied once per shot.
        if (itsThrustMotor)
            itsThrustMotor.AddExternalForce(
                -itsTransform.up * 100f
            );
        // isFireActive stays true during this wait, so GetStatus reports busy and TriggerOn
        // ignores repeats.
        yield return new WaitForSeconds(1.95f);
        isFireActive = false;
    }

    public override bool GetStatus()
    {
        return isFireActive;
    }

    public override int GetArmamentId()
    {
        return 43;
    }

    public override string GetDisplayName()
    {
        return "Ashblaster";
    }

    public override Vector4 GetActionRange()
    {
        return new Vector4(40f, 45f, 0.9f, 2f);
    }

    public override int WreckToLevel(int theWreckCount)
    {
        int level = default(int);
        // Six levels with thresholds 5, 15, 50, 150 and 500; for example 120 wrecks falls between
        // 50 and 150 and gives 3.
        if (theWreckCount < 50)
            if (theWreckCount < 5)
                level = 0;
            else if (theWreckCount < 15)
                level = 1;
            else
                level = 2;
        else if (theWreckCount < 150)
            level = 3;
        else if (theWreckCount < 500)
            level = 4;
        else
            level = 5;
        return level;
    }
}
