/*
 * Turns particle hits into blast damage. Each collision with an object carrying a DamageDetector
 * calls HitBlast with a vector pointing from this emitter to the target, scaled by itsPower times
 * a clamped power rate times a luck factor.
 */
using System;
using UnityEngine;

[Serializable]
public class BlastDamage : MonoBehaviour
{
    public float itsPower;

    private Transform itsTransform;

    private float itsPowerRate;

    private float itsLuckShift;

    private float itsActualPower;

    public virtual void Awake()
    {
        itsTransform = transform;
        itsPowerRate = 1;
        itsLuckShift = 1;
        // Awake resets the power to the unscaled base, so the setters only take effect when called
        // after Awake.
        itsActualPower = itsPower;
    }

    public virtual void OnParticleCollision(GameObject theTarget)
    {
        DamageDetector theDetector = null;
        theDetector = (DamageDetector)theTarget.GetComponent(typeof(DamageDetector));
        if (theDetector)
            theDetector.HitBlast(itsActualPower * (theTarget.transform.position - itsTransform.position).normalized, 0);
    }

    public virtual void SetPowerRate(float theValue)
    {
        itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);
        itsActualPower = itsPower * itsPowerRate * itsLuckShift;
    }

    public virtual void SetLuckLevel(int theLevel)
    {
        // Luck adds one percent per level and is recomputed with the stored rate, so either setter
        // may be called first. For example, level 25 with itsPower 40 and rate 2 gives 40 × 2 ×
        // 1.25 = 100.
        itsLuckShift = 1 + theLevel * 0.01f;
        itsActualPower = itsPower * itsPowerRate * itsLuckShift;
    }

    public virtual void Main()
    {
    }
}
