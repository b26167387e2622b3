/*
 * A toggled sticky field: while powered, each frame it gathers colliders within 10 units, finds
 * the ThrustMotor on each foreign root, and passes itsBirdlimeFriction to AddExternalDragAdd and
 * itsBirdlimeFrictionA to AddExternalAdragAdd on every such motor once. An EffectAnimator on the
 * EffectPlane child is started and stopped with the power. The holder itself is never slowed,
 * since its own root is skipped.
 */
using System;
using UnityEngine;

[Serializable]
public class ArmBirdlimeAction : ArmamentAction
{
    public float itsBirdlimeFriction;
    public float itsBirdlimeFrictionA;
    private Transform itsTransform;
    private GameObject itsEffect;
    private EffectAnimator itsEffectAnimator;
    private bool isPowerActive;

    public override void Awake()
    {
        itsTransform = transform;
        isPowerActive = false;
    }

    public override void Start()
    {
        itsEffect = itsTransform.Find("EffectPlane").gameObject;
        itsEffectAnimator = itsEffect.GetComponent(typeof(EffectAnimator)) as
            EffectAnimator;
    }

    public override void Update()
    {
        Collider[] colliders = null;
        Collider collider = null;
        Transform root = null;
        ThrustMotor motor = null;
        ThrustMotor[] motors = null;
        ThrustMotor listedMotor = null;
        int size = default(int);
        bool isListed = default(bool);
        if (isPowerActive)
        {
            colliders = Physics.OverlapSphere(
                itsTransform.position,
                10f
            );
            if (colliders != null)
            {
                root = itsTransform.root;
                // Sized to the collider count, the most distinct motors possible; size counts the
                // filled entries and the rest stay null.
                motors = new ThrustMotor[colliders.Length];
                size = 0;
                foreach (var item in colliders)
                {
                    collider = item;
                    if (collider.transform.root != root)
                    {
                        // The motor is taken from the collider's root, so all colliders of one
                        // hierarchy resolve to the same motor.
                        motor =
                        collider.transform.root.GetComponent(
                                typeof(ThrustMotor)
                            ) as
                                ThrustMotor;
                        if (motor)
                        {
                            isListed = false;
                            // Linear search over the motors already handled this frame; for
                            // example a root with three colliders in range gets the friction on
                            // its first collider only.
                            foreach (var item2 in motors)
                            {
                                listedMotor = item2;
                                if (listedMotor == motor)
                                {
                                    isListed = true;
                                    break;
                                }
                            }
                            if (!isListed)
                            {
                                // Applied inside the duplicate check, so a motor receives each
                                // value once per frame no matter how many of its colliders
                                // overlap.
                                motor.AddExternalDragAdd(
                                    itsBirdlimeFriction
                                );
                                motor.AddExternalAdragAdd(
                                    itsBirdlimeFrictionA
                                );
                                motors[size] = motor;
                                size++;
                            }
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
            // The effect and the power flag change together, so GetStatus matches what is shown.
            itsEffectAnimator.StopEffect();
        }
        else
        {
            isPowerActive = true;
            itsEffectAnimator.StartEffect();
        }
    }

    /// <summary>
    /// TriggerOut only switches off; an inactive field is left as is.
    /// </summary>
    public override void TriggerOut()
    {
        if (isPowerActive)
        {
            isPowerActive = false;
            itsEffectAnimator.StopEffect();
        }
    }

    public override bool GetStatus()
    {
        return isPowerActive;
    }

    public override int GetArmamentId()
    {
        return 95;
    }

    public override string GetDisplayName()
    {
        return "Birdlime";
    }

    public override bool GetOffsetMode()
    {
        return false;
    }

    public override Vector4 GetActionRange()
    {
        return new Vector4(10f, 180f, 0f, -1f);
    }

    public override int WreckToLevel(int theWreckCount)
    {
        int level = default(int);
        // Two levels: 5 or more wrecks gives 1.
        if (theWreckCount < 5)
            level = 0;
        else
            level = 1;
        return level;
    }
}
