/*
 * Applies radius damage to particle-hit targets that carry a DamageDetector, scaled by itsPower, a
 * power rate clamped to 0.5–10 and a luck factor of one percent per level. It then casts a 37-unit
 * RaycastAll along the emitter's up axis. At the target's hit point it spawns a copy of the
 * HitEmitter child with emission switched on.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GrainybeamDamage : MonoBehaviour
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
        theDetector = theTarget.GetComponent<DamageDetector>();
        if (theDetector)
            theDetector.HitRadius(itsActualPower * (theTarget.transform.position - itsTransform.position).normalized, 0, false);
        theHits = Physics.RaycastAll(itsTransform.position, itsTransform.up, 37);
        if (0 < theHits.Length)
        {
            theCounter = theHits.Length - 1;
            // Walks the hits from the end and uses the first one that lies on the target; if none
            // does, no effect is spawned, though the damage has already been applied.
            for (; 0 <= theCounter; theCounter--)
            {
                if (theHits[theCounter].collider.gameObject == theTarget)
                {
                    // The effect sits exactly on the surface, with no offset along the normal.
                    theHitPoint = theHits[theCounter].point;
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
        // Level 10 gives a factor of 1.1; with itsPower 20 and rate 3 each hit carries 66.
        itsLuckShift = 1 + theLevel * 0.01f;
        itsActualPower = itsPower * itsPowerRate * itsLuckShift;
    }

    public virtual void Main()
    {
    }
}
