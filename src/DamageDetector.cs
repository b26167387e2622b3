/*
 * Turns collisions, blasts and radius hits into damage and push for the ship part it sits on.
 * Start walks up the parents to the nearest object carrying a DockingController, or to the root,
 * and takes that object's LifeManager and ThrustMotor. Damage goes to the LifeManager and pushes
 * go to the ThrustMotor; either may be missing, and then that effect is dropped. Each hit
 * subtracts a flat defence, divides by a second defence and scales by a luck factor, and only
 * positive results count. A scapegoat set by SetScapegoat takes impacts and blasts in full, and
 * radius hits in whole or in part.
 */
using System;
using UnityEngine;

[Serializable]
public class DamageDetector : MonoBehaviour {
    public bool isMainBody;
    public GameObject itsImpactEffect;
    public float itsImpactDefenceA;
    public float itsImpactDefenceB;
    public float itsBlastDefenceA;
    public float itsBlastDefenceB;
    public float itsRadiusDefenceA;
    public float itsRadiusDefenceB;
    private Transform itsTransform;
    private LifeManager itsLifeManager;
    private ThrustMotor itsThrustMotor;
    private DamageDetector itsScapegoat;
    /// <summary>
    /// Share of a piercing radius hit that this detector keeps while a scapegoat is set.
    /// SetScapegoat keeps it in 0..1, and the default of 1 keeps the whole hit here.
    /// </summary>
    private float itsPierceAffect;
    /// <summary>
    /// Damage multiplier set by SetLuckLevel; it stays at 1 until then, so luck has no effect by
    /// default.
    /// </summary>
    private float itsLuckShift;

    public virtual void Awake() {
        itsTransform = this.transform;
        itsScapegoat = null;
        itsPierceAffect = 1;
        itsLuckShift = 1;
        return;
    }

    public virtual void Start() {
        Transform ancestor = null;
        Transform nextAncestor = null;
        // The search starts at the parent, so components on this object itself are not looked at.
        // With no parent nothing is found, and hits cause neither damage nor push.
        ancestor = this.transform.parent;
        while (ancestor != null) {
            if (ancestor.GetComponent<DockingController>()) {
                itsLifeManager = ancestor.GetComponent<LifeManager>();
                itsThrustMotor = ancestor.GetComponent<ThrustMotor>();
                break;
            }
            nextAncestor = ancestor.parent;
            // If the root is reached without any DockingController on the way, the root's own
            // components are used.
            if (nextAncestor){
                ancestor = nextAncestor;
            }else {
                itsLifeManager = ancestor.GetComponent<LifeManager>();
                itsThrustMotor = ancestor.GetComponent<ThrustMotor>();
                break;
            }
        }
        return;
    }

    public virtual void OnCollisionEnter(Collision theCollision) {
        // Only hits from bodies with a rigidbody count. Hits from objects under the same root,
        // such as the ship's own parts, are ignored.
        if (theCollision.rigidbody && theCollision.transform.root != itsTransform.root) {
            HitImpact(theCollision);
        }
        return;
    }

    public virtual void HitImpact(Collision theCollision) {
        float damage;
        damage = default(float);
        if (itsScapegoat != null) {
            itsScapegoat.HitImpact(theCollision);
        } else {
            // For example, a relative speed of 10 against mass 2 gives 20. With defence B 5,
            // defence A 3 and luck 1, the damage is (20 - 5) / 3 = 5. Any speed times mass at or
            // below 5 does nothing.
            damage = (theCollision.relativeVelocity.magnitude * theCollision.rigidbody.mass - itsImpactDefenceB) / itsImpactDefenceA * itsLuckShift;
            if (!(0 >= damage)) {
                if (itsImpactEffect) {
                    MakeImpactEffect(theCollision);
                }
                // Type 1 marks impact damage; LifeManager uses it to decide on its ImpactOccurred
                // broadcast.
                RaiseDamage(damage, 1);
            }
        }
        return;
    }

    private void MakeImpactEffect(Collision theCollision) {
        ContactPoint[] contacts = null;
        Vector3 point = default(Vector3);
        Vector3 centre = default(Vector3);
        GameObject effect = null;
        centre = itsTransform.position;
        contacts = theCollision.contacts;
        foreach (ContactPoint contact in contacts) {
            point = contact.point;
            // One effect is made per contact point, facing outward from this part's centre and
            // parented to it so it moves with the part.
            effect = Instantiate(itsImpactEffect, point, Quaternion.LookRotation(point - centre));
            effect.layer = this.gameObject.layer;
            effect.transform.parent = itsTransform;
            effect.SendMessage("SetImpactTarget", theCollision.gameObject, SendMessageOptions.DontRequireReceiver);
        }
        return;
    }

    public virtual void HitBlast(Vector3 thePower, int theGranuleCount) {
        float damage;
        damage = default(float);
        if (itsScapegoat != null) {
            itsScapegoat.HitBlast(thePower, theGranuleCount);
        } else {
            damage = (thePower.magnitude - itsBlastDefenceB) / itsBlastDefenceA * itsLuckShift;
            // A positive granule count treats the power as a per-second rate spread over frames;
            // deltaTime 0.02 with 3 granules scales it by 0.06. Zero or negative counts apply it
            // once in full.
            if (0 < theGranuleCount) {
                damage *= UnityEngine.Time.deltaTime * theGranuleCount;
            }
            if (!(0 >= damage)) {
                RaiseDamage(damage, 2);
            }
            if (itsThrustMotor) {
                if (0 < theGranuleCount) {
                    // The push is 20 times the blast vector, scaled the same way. AddExternalForce
                    // takes a Vector2, so the z part is dropped.
                    itsThrustMotor.AddExternalForce(thePower * 20 * UnityEngine.Time.deltaTime * theGranuleCount);
                } else {
                    itsThrustMotor.AddExternalForce(thePower * 20);
                }
            }
        }
        return;
    }

    public virtual void HitRadius(Vector3 thePower, int theGranuleCount, bool isPiercing) {
        float power;
        power = default(float);
        float piercedPower;
        piercedPower = default(float);
        float passedPower;
        passedPower = default(float);
        float damage;
        damage = default(float);
        power = thePower.magnitude;
        if (itsScapegoat != null) {
            if (isPiercing) {
                // For example, power 10 with pierce 0.3 gives 3 taken here and 7 passed on. The
                // default pierce of 1 keeps all 10 here and passes nothing.
                piercedPower = power * itsPierceAffect;
                passedPower = power - piercedPower;
                damage = (piercedPower - itsRadiusDefenceB) / itsRadiusDefenceA * itsLuckShift;
                if (0 < theGranuleCount) {
                    damage *= UnityEngine.Time.deltaTime * theGranuleCount;
                }
                if (!(0 >= damage)) {
                    RaiseDamage(damage, 3);
                }
                if (!(0 >= passedPower)) {
                    // The power vector is rescaled to the remaining magnitude passedPower while its
                    // direction is kept.
                    itsScapegoat.HitRadius(thePower * passedPower / power, theGranuleCount, isPiercing);
                }
            } else {
                // Without piercing, the whole hit goes to the scapegoat and this part takes none.
                // The scapegoat may pass it on again to its own scapegoat.
                itsScapegoat.HitRadius(thePower, theGranuleCount, isPiercing);
            }
        } else {
            damage = (power - itsRadiusDefenceB) / itsRadiusDefenceA * itsLuckShift;
            if (0 < theGranuleCount) {
                damage *= UnityEngine.Time.deltaTime * theGranuleCount;
            }
            if (!(0 >= damage)) {
                RaiseDamage(damage, 3);
            }
        }
        return;
    }

    /// <summary>
    /// Damage is dropped when Start found no LifeManager.
    /// </summary>
    private void RaiseDamage(float theDamege, int theType) {
        if (itsLifeManager) {
            itsLifeManager.AddDamage(theDamege, theType);
        }
        return;
    }

    public virtual void SetScapegoat(DamageDetector theScapegoat, float thePierceAffect) {
        itsScapegoat = theScapegoat;
        // Passing null clears the scapegoat, so hits are taken here again.
        itsPierceAffect = Mathf.Clamp01(thePierceAffect);
        return;
    }

    public virtual void HitForce(Vector3 thePower, int theGranuleCount) {
        if (itsThrustMotor) {
            if (0 < theGranuleCount) {
                // Unlike HitBlast, the force is passed as given, with no factor of 20 and no
                // damage.
                itsThrustMotor.AddExternalForce(thePower * UnityEngine.Time.deltaTime * theGranuleCount);
            } else {
                itsThrustMotor.AddExternalForce(thePower);
            }
        }
        return;
    }

    public virtual void HitTorque(float thePower, int theGranuleCount) {
        if (itsThrustMotor) {
            if (0 < theGranuleCount) {
                // Torque acts around the z axis only. A positive granule count scales it by
                // deltaTime, as in HitBlast.
                itsThrustMotor.AddExternalTorque(Vector3.forward * thePower * UnityEngine.Time.deltaTime * theGranuleCount);
            } else {
                itsThrustMotor.AddExternalTorque(Vector3.forward * thePower);
            }
        }
        return;
    }

    public virtual void SetLuckLevel(int theLevel) {
        // Each level removes one percent of damage. Level 10 gives 0.9, so 5 damage becomes 4.5;
        // negative levels raise the damage.
        itsLuckShift = 1 - theLevel * 0.01f;
        return;
    }

    public virtual bool RefMainBody() {
        return isMainBody;
    }

    public virtual void Main() {
        return;
    }

}
