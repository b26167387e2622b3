using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Particle hit that deals radius damage and spawns a secondary burst at the contact point found by
/// a 50-unit ray.
/// </summary>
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
        itsHitEmitter = ((Component)itsTransform.Find("HitEmitter")).gameObject;
    }

    public virtual void OnParticleCollision(GameObject theTarget)
    {
        DamageDetector theDetector = null;
        RaycastHit[] theHTs = null;
        int theCounter = default(int);
        Vector3 theHP = default(Vector3);
        GameObject theObject = null;
        theDetector = (DamageDetector)theTarget.GetComponent<DamageDetector>();
        if ((bool)theDetector)
            theDetector.HitRadius(itsActualPower * (theTarget.transform.position - itsTransform.position).normalized, 0, false);
        // If the target is off the ray or beyond 50 units, no burst spawns, but the damage above
        // still applies.
        theHTs = Physics.RaycastAll(itsTransform.position, (Vector3)itsTransform.up, (float)50);
        if (0 < theHTs.Length)
        {
            theCounter = (int)(theHTs.Length - 1);
            for (; 0 <= theCounter; theCounter--)
            {
                if (((Component)theHTs[theCounter].collider).gameObject == theTarget)
                {
                    // The 0.3 offset along the surface normal keeps the burst outside the surface.
                    theHP = (Vector3)(theHTs[theCounter].point + theHTs[theCounter].normal * (float)0.3);
                    // The clone's RadiusDamage receives the power rate but not the luck, so the
                    // burst scales with level only.
                    theObject = (GameObject)Instantiate(itsHitEmitter, theHP, Quaternion.identity);
                    ((RadiusDamage)theObject.GetComponent<RadiusDamage>()).SetPowerRate(itsPowerRate);
                    ((AudioSource)theObject.GetComponent<AudioSource>()).Play();
                    ((ParticleEmitter)theObject.GetComponent<ParticleEmitter>()).emit = true;
                    break;
                }
            }
        }
    }

    public virtual void SetPowerRate(float theValue)
    {
        itsPowerRate = Mathf.Clamp(theValue, 0.5f, (float)10);
        itsActualPower = (float)(itsPower * itsPowerRate * itsLuckShift);
        // itsHitEmitter is set in Start. Before that, only this component's own power is updated.
        if ((bool)itsHitEmitter)
            ((RadiusDamage)itsHitEmitter.GetComponent(typeof(RadiusDamage))).SetPowerRate(itsPowerRate);
    }

    public virtual void SetLuckLevel(int theLevel)
    {
        itsLuckShift = (float)(1 + (float)theLevel * 0.01f);
        // Luck does not reach the burst template.
        itsActualPower = (float)(itsPower * itsPowerRate * itsLuckShift);
    }

    public virtual void Main()
    {
    }
}
