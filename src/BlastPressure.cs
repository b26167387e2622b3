/*
 * Pushes any object that has a DamageDetector and is hit by this object's particles, via HitForce.
 * The push points from the emitter toward the target and is scaled by itsPower times the power
 * rate.
 */
using System;
using UnityEngine;

[Serializable]
public class BlastPressure : MonoBehaviour
{
    public float itsPower;

    private Transform itsTransform;

    private float itsPowerRate;

    private float itsActualPower;

    public virtual void Awake()
    {
        itsTransform = transform;
        itsPowerRate = 1;
        itsActualPower = itsPower;
    }

    public virtual void OnParticleCollision(GameObject theTarget)
    {
        DamageDetector theDetector = null;
        theDetector = (DamageDetector)theTarget.GetComponent(typeof(DamageDetector));
        if (theDetector)
            theDetector.HitForce(itsActualPower * (theTarget.transform.position - itsTransform.position).normalized, 0);
    }

    public virtual void SetPowerRate(float theValue)
    {
        // The rate is held between 0.5 and 10, so a rate of 20 acts as 10 and a rate of 0 acts as
        // 0.5.
        itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);
        itsActualPower = itsPower * itsPowerRate;
    }

    public virtual void Main()
    {
    }
}
