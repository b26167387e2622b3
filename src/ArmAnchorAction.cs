/*
 * A toggled anchor: while powered, it adds a fixed drag weight to the ThrustMotor on its parent
 * every frame and shows an effect plane. TriggerOn flips the power state, TriggerOut only switches
 * it off, and GetStatus reports it.
 */
using System;
using UnityEngine;

[Serializable]
public class ArmAnchorAction : ArmamentAction
{
    public float itsAnchorWeight;
    private Transform itsTransform;
    private AudioSource itsAudioSource;
    private GameObject itsEffect;
    private Renderer itsEffectRenderer;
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
        itsEffect = itsTransform.Find("EffectPlane").gameObject;
        itsEffectRenderer = itsEffect.GetComponent<Renderer>();
        // The motor is looked up on the direct parent; with no parent, or no motor there, the
        // anchor still toggles its effect but adds no drag.
        itsThrustMotor =
        !itsTransform.parent
            ? null
            : itsTransform.parent.GetComponent(typeof(ThrustMotor)) as
                ThrustMotor;
    }

    public override void Update()
    {
        if (isPowerActive && itsThrustMotor)
        {
            // Drag is requested again each frame the power is on, so it acts only while
            // isPowerActive stays true.
            itsThrustMotor.AddExternalDrag(itsAnchorWeight);
        }
    }

    public override void TriggerOn()
    {
        if (isPowerActive)
        {
            isPowerActive = false;
            itsEffectRenderer.enabled = false;
        }
        else
        {
            isPowerActive = true;
            // Sound plays only when switching on; switching off is silent.
            itsAudioSource.Play();
            itsEffectRenderer.enabled = true;
        }
    }

    public override void TriggerOut()
    {
        if (isPowerActive)
        {
            isPowerActive = false;
            itsEffectRenderer.enabled = false;
        }
    }

    public override bool GetStatus()
    {
        return isPowerActive;
    }

    public override int GetArmamentId()
    {
        return 55;
    }

    public override string GetDisplayName()
    {
        return "Anchor";
    }

    public override bool GetOffsetMode()
    {
        return false;
    }

    public override Vector4 GetActionRange()
    {
        return new Vector4(0f, 180f, 0f, -1f);
    }

    public override int WreckToLevel(int theWreckCount)
    {
        // Two levels: fewer than 5 wrecks gives 0, so 4 wrecks gives 0 and 5 gives 1.
        int level = default(int);
        if (theWreckCount < 5)
            level = 0;
        else
            level = 1;
        return level;
    }
}
