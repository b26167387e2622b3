using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Particle hit that deals radius and blast damage and spawns a secondary burst at the contact
/// point.
/// </summary>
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
        itsHitEmitter = ((Component)itsTransform.Find("HitEmitter")).gameObject;
    }

    public virtual void OnParticleCollision(GameObject theTarget)
    {
        Vector3 theEP = default(Vector3);
        DamageDetector theDetector = null;
        Vector3 theDirection = default(Vector3);
        RaycastHit[] theHTs = null;
        int theCounter = default(int);
        Vector3 theHP = default(Vector3);
        GameObject theObject = null;
        // The emitter position is read once and used for both the damage direction and the ray
        // origin.
        theEP = itsTransform.position;
        theDetector = theTarget.GetComponent<DamageDetector>();
        if ((bool)theDetector)
        {
            theDirection = (theTarget.transform.position - theEP).normalized;
            theDetector.HitRadius(itsActualRadius * theDirection, 0, false);
            theDetector.HitBlast(itsActualBlast * theDirection, 0);
        }
        // Only a target lying on the 50-unit forward ray gets the burst. The damage above applies
        // regardless.
        theHTs = Physics.RaycastAll(theEP, (Vector3)itsTransform.up, (float)50);
        if (0 < theHTs.Length)
        {
            theCounter = (int)(theHTs.Length - 1);
            for (; 0 <= theCounter; theCounter--)
            {
                if (((Component)theHTs[theCounter].collider).gameObject == theTarget)
                {
                    // The 0.3 offset along the surface normal keeps the burst outside the surface.
                    theHP = (Vector3)(theHTs[theCounter].point + theHTs[theCounter].normal * (float)0.3);
                    // The clone's RadiusDamage takes the power rate but not the luck.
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
        // For example, radius 6 and blast 2 at rate 4 with luck 0 give 24 and 8.
        itsActualRadius = (float)(itsRadiusPower * itsPowerRate * itsLuckShift);
        itsActualBlast = (float)(itsBlastPower * itsPowerRate * itsLuckShift);
        // itsHitEmitter is null until Start, so only the template update is skipped before then.
        if ((bool)itsHitEmitter)
            ((RadiusDamage)itsHitEmitter.GetComponent<RadiusDamage>()).SetPowerRate(itsPowerRate);
    }

    public virtual void SetLuckLevel(int theLevel)
    {
        itsLuckShift = (float)(1 + (float)theLevel * 0.01f);
        itsActualRadius = (float)(itsRadiusPower * itsPowerRate * itsLuckShift);
        itsActualBlast = (float)(itsBlastPower * itsPowerRate * itsLuckShift);
    }

    public virtual void Main()
    {
    }
}
