/*
 * Each particle hit on a target with a DamageDetector deals both radius and blast damage along the
 * direction from this emitter to the target. A 50-unit RaycastAll along the emitter's up axis then
 * locates the target's surface. There a copy of the HitEmitter child is spawned 0.3 units off the
 * surface, given this emitter's power rate for its own RadiusDamage, and set playing its sound and
 * particles. Both base powers share one clamped rate and one luck factor.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HeatcannonDamage : MonoBehaviour
{
    public float itsRadiusPower;

    public float itsBlastPower;

    private Transform itsTransform;

    private GameObject itsHitEmitter;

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

    public virtual void Start()
    {
        itsHitEmitter = itsTransform.Find("HitEmitter").gameObject;
    }

    public virtual void OnParticleCollision(GameObject theTarget)
    {
        Vector3 theEmitterPosition = default(Vector3);
        DamageDetector theDetector = null;
        Vector3 theDirection = default(Vector3);
        RaycastHit[] theHits = null;
        int theCounter = default(int);
        Vector3 theHitPoint = default(Vector3);
        GameObject theObject = null;
        // The position is read once and reused as both the origin of the damage direction and the
        // origin of the ray.
        theEmitterPosition = itsTransform.position;
        theDetector = theTarget.GetComponent<DamageDetector>();
        if (theDetector)
        {
            theDirection = (theTarget.transform.position - theEmitterPosition).normalized;
            theDetector.HitRadius(itsActualRadius * theDirection, 0, false);
            theDetector.HitBlast(itsActualBlast * theDirection, 0);
        }
        theHits = Physics.RaycastAll(theEmitterPosition, itsTransform.up, 50);
        if (0 < theHits.Length)
        {
            theCounter = theHits.Length - 1;
            // Scanning stops at the first hit, counting from the end, that belongs to the target;
            // if there is no such hit, nothing is spawned.
            for (; 0 <= theCounter; theCounter--)
            {
                if (theHits[theCounter].collider.gameObject == theTarget)
                {
                    theHitPoint = theHits[theCounter].point + theHits[theCounter].normal * 0.3f;
                    theObject = Instantiate(itsHitEmitter, theHitPoint, Quaternion.identity);
                    theObject.GetComponent<RadiusDamage>().SetPowerRate(itsPowerRate);
                    theObject.GetComponent<AudioSource>().Play();
                    theObject.GetComponent<ParticleEmitter>().emit = true;
                    break;
                }
            }
        }
    }

    public virtual void SetPowerRate(float theValue)
    {
        itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);
        itsActualRadius = itsRadiusPower * itsPowerRate * itsLuckShift;
        itsActualBlast = itsBlastPower * itsPowerRate * itsLuckShift;
        // Updates the template's RadiusDamage once Start has found it; copies also receive the
        // rate directly when they are spawned.
        if (itsHitEmitter)
            itsHitEmitter.GetComponent<RadiusDamage>().SetPowerRate(itsPowerRate);
    }

    public virtual void SetLuckLevel(int theLevel)
    {
        // Luck scales both powers but is not passed to the spawned RadiusDamage.
        itsLuckShift = 1 + theLevel * 0.01f;
        itsActualRadius = itsRadiusPower * itsPowerRate * itsLuckShift;
        itsActualBlast = itsBlastPower * itsPowerRate * itsLuckShift;
    }

    public virtual void Main()
    {
    }
}
