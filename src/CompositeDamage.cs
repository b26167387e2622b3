/*
 * Applies two kinds of damage for each particle hit: HitRadius and HitBlast on the target's
 * DamageDetector, both along the same unit vector from this emitter to the target. Each base power
 * is scaled by the shared power rate and luck factor, and both are recomputed whenever either
 * setter runs.
 */
using System;
using UnityEngine;

[Serializable]
public class CompositeDamage : MonoBehaviour
{
    public float itsRadiusPower;

    public float itsBlastPower;

    private Transform itsTransform;

    private float itsPowerRate;

    private float itsLuckShift;

    private float itsActualRadius;

    private float itsActualBlast;

    public virtual void Awake()
    {
        itsTransform = transform;
        itsPowerRate = 1;
        itsLuckShift = 1;
        itsActualRadius = itsRadiusPower;
        itsActualBlast = itsBlastPower;
    }

    public virtual void OnParticleCollision(GameObject theTarget)
    {
        DamageDetector theDetector = null;
        Vector3 theDirection = default(Vector3);
        theDetector = (DamageDetector)theTarget.GetComponent(typeof(DamageDetector));
        if (theDetector)
        {
            theDirection = (theTarget.transform.position - itsTransform.position).normalized;
            theDetector.HitRadius(itsActualRadius * theDirection, 0, false);
            theDetector.HitBlast(itsActualBlast * theDirection, 0);
        }
    }

    public virtual void SetPowerRate(float theValue)
    {
        // Both powers use the same rate, clamped between 0.5 and 10, so a shell level of 0 still
        // yields half of each base power.
        itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);
        itsActualRadius = itsRadiusPower * itsPowerRate * itsLuckShift;
        itsActualBlast = itsBlastPower * itsPowerRate * itsLuckShift;
    }

    public virtual void SetLuckLevel(int theLevel)
    {
        itsLuckShift = 1 + theLevel * 0.01f;
        itsActualRadius = itsRadiusPower * itsPowerRate * itsLuckShift;
        // Luck level 50 gives a factor of 1.5; with itsBlastPower 10 and rate 2 the blast becomes
        // 30.
        itsActualBlast = itsBlastPower * itsPowerRate * itsLuckShift;
    }

    public virtual void Main()
    {
    }
}
