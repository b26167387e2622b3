/*
 * Tracks a part's life and moves it through phases in Update. Phase 0 heals from a limited repair
 * budget until life drops below the critical level; phase 1 drains 0.5% of max life per second,
 * phase 2 drains 1% per second, and phase 3 spawns the explosion and destroys the object. Each
 * phase change sends LifeCritical, LifeEnding, LifeOver or LifeGone to this object and its
 * children, and LifeOver also undocks docked modules. Damage arrives through AddDamage, optionally
 * filtered by a DamageAbsorber. Update clears external repair, so it must be added again before
 * every Update.
 */
using System;
using UnityEngine;

[Serializable]
public class LifeManager : MonoBehaviour {
    public float itsMaxLife;
    public float itsMaxRepair;
    public float itsCriticalRate;
    public GameObject itsExplosion;
    public bool isImpactMessage;
    private Transform itsTransform;
    private float itsLife;
    private float itsCriticalLife;
    private float itsRepair;
    private int itsPhase;
    private float itsExternalRepair;
    private DamageAbsorber itsDamageAbsorber;

    public virtual void Awake() {
        itsTransform = this.transform;
        itsLife = itsMaxLife;
        // The rate is clamped to 0.001..1, so the critical level is never zero and never above
        // max. For example, max 100 with rate 0.3 gives 30.
        itsCriticalLife = itsMaxLife * Mathf.Clamp(itsCriticalRate, 0.001f, 1);
        itsRepair = itsMaxRepair;
        itsPhase = 0;
        itsExternalRepair = 0;
        itsDamageAbsorber = null;
    }

    public virtual void Update() {
        float deltaTime;
        deltaTime = default(float);
        float heal;
        heal = default(float);
        int phase = itsPhase;
        if (phase == 0) {
            // Healing only happens while life is at or above critical. Once below critical, the
            // phase never returns to 0.
            if (itsLife < itsMaxLife) {
                if (itsLife < itsCriticalLife) {
                    itsPhase = 1;
                    SelectMessage("LifeCritical", false);
                } else if (0 < itsRepair) {
                    deltaTime = UnityEngine.Time.deltaTime;
                    // Base repair heals 1 life per second, and external repair adds its full
                    // amount in one frame. The sum is capped at the missing life.
                    heal = Mathf.Min(deltaTime + itsExternalRepair, itsMaxLife - itsLife);
                    itsLife = itsLife + heal;
                    // For example, dt 0.02 with external 0.08 heals 0.1 but uses only 0.02 of the
                    // repair budget; a frame with no time and no external repair heals and uses none.
                    if (0 < heal) itsRepair = itsRepair - heal * (deltaTime / (deltaTime + itsExternalRepair));
                }
            }
        } else if (phase == 1) {
            // With max 100 and critical 30, this phase drains 0.5 per second and ends below 15,
            // about 30 seconds later if no further damage comes.
            itsLife -= itsMaxLife * 0.005f * UnityEngine.Time.deltaTime;
            if (itsLife < itsCriticalLife * 0.5f) {
                itsPhase = 2;
                SelectMessage("LifeEnding", false);
            }
        } else if (phase == 2) {
            itsLife -= itsMaxLife * 0.01f * UnityEngine.Time.deltaTime;
            // Continuing the example, draining 1 per second from 15 reaches zero in about 15
            // seconds; damage taken meanwhile shortens this.
            if (itsLife < 0) {
                itsPhase = 3;
                // The true flag makes SelectMessage detach docked modules before this object is
                // destroyed.
                SelectMessage("LifeOver", true);
            }
        } else if (phase == 3) {
            // Phase 3 is entered one Update after LifeOver, so the explosion and destruction
            // happen on the following frame.
            if (itsExplosion) {
                Instantiate(itsExplosion, this.transform.position, Quaternion.identity);
            }
            SelectMessage("LifeGone", false);
            Destroy(this.gameObject);
        }
        // External repair is cleared every frame, including in phases that never use it.
        itsExternalRepair = 0;
        return;
    }

    /// <summary>
    /// Messages go first to this object's own components, then to each direct child that has no
    /// DockingController. Docked child modules get no message and are only detached when asked.
    /// </summary>
    private void SelectMessage(string theMessage, bool theDetouchOption) {
        Transform[] children = null;
        Transform child = null;
        DockingController docking = null;
        this.SendMessage(theMessage, SendMessageOptions.DontRequireReceiver);
        docking = itsTransform.GetComponent<DockingController>();
        if (docking) {
            if (theDetouchOption) {
                docking.DockOff();
            }
        }
        children = this.GetComponentsInChildren<Transform>();
        if (children != null) {
            foreach (object obj in children) {
                child = (Transform)obj;
                if (child.parent == itsTransform) {
                    docking = child.GetComponent<DockingController>();
                    if (docking) {
                        if (theDetouchOption) {
                            docking.DockOff();
                        }
                    } else {
                        child.BroadcastMessage(theMessage, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        return;
    }

    public virtual void BombActivate() {
        if (itsPhase < 3) {
            // Only phases below 3 can switch to 9. No branch in Update handles phase 9, so life
            // neither heals nor drains there, and GetLifeActive stays true.
            itsPhase = 9;
        }
        return;
    }

    public virtual void LeaveForHome() {
        if (itsPhase < 3) {
            itsPhase = 9;
        }
        return;
    }

    public virtual void AddDamage(float theDamage, int theType) {
        if (itsDamageAbsorber) {
            // The absorber decides how much of the damage reaches life, and its result is
            // subtracted in full.
            itsLife = itsLife - itsDamageAbsorber.TestDamage(theDamage);
        } else {
            itsLife = itsLife - theDamage;
        }
        if (isImpactMessage && 1 == theType) {
            // Only impact damage, type 1, triggers the broadcast, and the broadcast goes to the
            // whole hierarchy under the root.
            itsTransform.root.BroadcastMessage("ImpactOccurred", SendMessageOptions.DontRequireReceiver);
        }
        return;
    }

    public virtual void SetDamageAbsorber(DamageAbsorber theDamageAbsorber) {
        itsDamageAbsorber = theDamageAbsorber;
        return;
    }

    public virtual void ForceEnding() {
        if (itsPhase < 2) {
            // Life at 49% of critical sits just under the 50% threshold for phase 2. From phase 0,
            // the next Update enters phase 1 and the one after enters phase 2, which skips the
            // slow critical drain.
            itsLife = itsCriticalLife * 0.49f;
        }
        return;
    }

    public virtual void SelfDestroy() {
        if (itsPhase < 3) {
            // From phase 0 this takes four Updates: phase 1, then phase 2 at once because life is
            // already below half critical, then phase 3 once life drains below zero, then
            // destruction.
            itsLife = 0;
        }
        return;
    }

    public virtual void AddExternalRepair(float theExternalRepair) {
        itsExternalRepair = itsExternalRepair + theExternalRepair;
        return;
    }

    public virtual bool GetLifeActive() {
        return itsPhase < 3;
    }

    public virtual float GetLifeRate() {
        // The result is clamped at 0 because life goes negative in the final phase.
        return Mathf.Max(itsLife / itsMaxLife, 0);
    }

    public virtual float GetRepairRate() {
        return Mathf.Max(itsRepair / itsMaxRepair, 0);
    }

    public virtual void Main() {
        return;
    }

}
