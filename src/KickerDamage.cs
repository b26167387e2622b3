/*
 * Pushes any particle-hit object that has a DamageDetector with a fixed force of itsPower along
 * this emitter's up axis, wherever the target lies, with no rate or luck scaling.
 */
using System;
using UnityEngine;

[Serializable]
public class KickerDamage : MonoBehaviour
{
    public float itsPower;

    private Transform itsTransform;

    public virtual void Awake()
    {
        itsTransform = transform;
    }

    public virtual void OnParticleCollision(GameObject theTarget)
    {
        DamageDetector theDetector = null;
        theDetector = (DamageDetector)theTarget.GetComponent(typeof(DamageDetector));
        if (theDetector)
            theDetector.HitForce(itsPower * itsTransform.up, 0);
    }

    public virtual void Main()
    {
    }
}
