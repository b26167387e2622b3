/*
 * Applies radius damage to a particle-hit target that has a DamageDetector, then spawns a copy of
 * the child HitEmitter on that target's surface. The surface point comes from a 36-unit RaycastAll
 * along the emitter's up axis, so the effect appears only if that ray meets the target; the damage
 * is applied either way. Power is itsPower times the clamped rate times the luck factor.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FireballDamage : MonoBehaviour
{
    public float itsPower;

    private Transform itsTransform;

    private GameObject itsHitEmitter;

    private float itsPowerRate;

    private float itsLuckShift;

    private float itsActualPower;

    public virtual void Awake()
    {
        itsTransform = transform;
        itsPowerRate = 1;
        itsLuckShift = 1;
        itsActualPower = itsPower;
    }

    public virtual void Start()
    {
        // The child found here serves as the template for every spawned effect, so Start has to
        // run before any collision.
        itsHitEmitter = itsTransform.Find("HitEmitter").gameObject;
    }

    public virtual void OnParticleCollision(GameObject theTarget)
    {
        DamageDetector theDetector = null;
        RaycastHit[] theHits = null;
        int theCounter = default(int);
        Vector3 theHitPoint = default(Vector3);
        theDetector = (DamageDetector)theTarget.GetComponent(typeof(DamageDetector));
        if (theDetector)
            theDetector.HitRadius(itsActualPower * (theTarget.transform.position - itsTransform.position).normalized, 0, false);
        theHits = Physics.RaycastAll(itsTransform.position, itsTransform.up, 36);
        if (0 < theHits.Length)
        {
            theCounter = theHits.Length - 1;
            // Scans the hits from the last one backward and stops at the first entry that belongs
            // to the target.
            for (; 0 <= theCounter; theCounter--)
            {
                if (theHits[theCounter].collider.gameObject == theTarget)
                {
                    // Lifts the effect 0.3 units off the surface along the hit normal.
                    theHitPoint = theHits[theCounter].point + theHits[theCounter].normal * 0.3f;
                    Instantiate(itsHitEmitter, theHitPoint, Quaternion.identity).GetComponent<ParticleEmitter>().emit = true;
                    break;
                }
            }
        }
    }

    public virtual void SetPowerRate(float theValue)
    {
        itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);
        itsActualPower = itsPower * itsPowerRate * itsLuckShift;
    }

    public virtual void SetLuckLevel(int theLevel)
    {
        itsLuckShift = 1 + theLevel * 0.01f;
        // Level 20 gives a factor of 1.2; with itsPower 50 and rate 1 each hit carries 60.
        itsActualPower = itsPower * itsPowerRate * itsLuckShift;
    }

    public virtual void Main()
    {
    }
}
