/*
 * Applies direct radius damage to a particle-hit target that has a DamageDetector, scaled by
 * itsPower, a rate clamped to 0.5–10 and a luck factor. It then casts a 50-unit RaycastAll along
 * the emitter's up axis. Where that ray meets the target, it spawns a copy of the HitEmitter child
 * 0.3 units off the surface and hands that copy this emitter's power rate for its own
 * RadiusDamage. The copy also plays its audio and starts emitting particles.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FireburstDamage : MonoBehaviour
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
        itsHitEmitter = itsTransform.Find("HitEmitter").gameObject;
    }

    public virtual void OnParticleCollision(GameObject theTarget)
    {
        DamageDetector theDetector = null;
        RaycastHit[] theHits = null;
        int theCounter = default(int);
        Vector3 theHitPoint = default(Vector3);
        GameObject theObject = null;
        theDetector = theTarget.GetComponent<DamageDetector>();
        if (theDetector)
            theDetector.HitRadius(itsActualPower * (theTarget.transform.position - itsTransform.position).normalized, 0, false);
        theHits = Physics.RaycastAll(itsTransform.position, itsTransform.up, 50);
        if (0 < theHits.Length)
        {
            theCounter = theHits.Length - 1;
            // Walks the hits from the end and uses the first one that lies on the target; if none
            // does, nothing is spawned.
            for (; 0 <= theCounter; theCounter--)
            {
                if (theHits[theCounter].collider.gameObject == theTarget)
                {
                    theHitPoint = theHits[theCounter].point + theHits[theCounter].normal * 0.3f;
                    theObject = Instantiate(itsHitEmitter, theHitPoint, Quaternion.identity);
                    // The copy receives only the rate, not the luck factor, so its splash damage
                    // is unaffected by luck.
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
        itsActualPower = itsPower * itsPowerRate * itsLuckShift;
        // Skipped until Start has found the template; the rate still reaches each copy when it is
        // spawned.
        if (itsHitEmitter)
            ((RadiusDamage)itsHitEmitter.GetComponent(typeof(RadiusDamage))).SetPowerRate(itsPowerRate);
    }

    public virtual void SetLuckLevel(int theLevel)
    {
        itsLuckShift = 1 + theLevel * 0.01f;
        itsActualPower = itsPower * itsPowerRate * itsLuckShift;
    }

    public virtual void Main()
    {
    }
}
