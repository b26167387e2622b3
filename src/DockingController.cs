/*
 * Joins a module to the rigidbody of its parent on Start and releases it on DockOff. itsLinkType
 * records the kind of link: 1 reuses a Joint already on the object, 2 adds an unbreakable
 * FixedJoint to the parent body, and 3 keeps a kinematic body and makes its direct child bodies
 * kinematic too. 0 means the module has no rigidbody and is held only by parenting. Docking and
 * undocking both send DockingAction with the new state to this object and to its direct children
 * that are not docked modules themselves.
 */
using System;
using UnityEngine;

[Serializable]
public class DockingController : MonoBehaviour {
    public bool isFreeJoint;
    private Transform itsTransform;
    private Rigidbody itsRigidbody;
    private Rigidbody itsParentBody;
    private int itsLinkType;
    private Joint itsJoint;
    private bool isDockOn;

    public virtual void Awake() {
        itsTransform = this.transform;
        itsRigidbody = this.GetComponent<Rigidbody>();
        itsLinkType = 0;
        return;
    }

    public virtual void Start() {
        if (itsTransform.parent) {
            itsParentBody = itsTransform.parent.GetComponent<Rigidbody>();
            // Docking happens only when the parent has a rigidbody; otherwise isDockOn stays false
            // and DockOff does nothing.
            isDockOn = itsParentBody != null;
        }
        if (isDockOn) {
            if (itsRigidbody) {
                itsJoint = this.GetComponent(typeof(Joint)) as Joint;
                if (itsJoint) {
                    itsLinkType = 1;
                } else if (itsRigidbody.isKinematic) {
                    itsLinkType = 3;
                    SetKinematic(true);
                } else {
                    itsLinkType = 2;
                    itsJoint = this.gameObject.AddComponent<FixedJoint>();
                    itsJoint.connectedBody = itsParentBody;
                    itsJoint.breakForce = float.PositiveInfinity;
                    itsJoint.breakTorque = float.PositiveInfinity;
                    // Infinite break force and torque keep physics from ever breaking this link,
                    // so only DockOff ends it.
                    itsJoint.enablePreprocessing = false;
                }
            }
            DockingMessage(true);
        }
        return;
    }

    public virtual void DockOff() {
        if (isDockOn) {
            isDockOn = false;
            // Unparenting comes first, so the module is already its own root when the joint or
            // kinematic hold is removed.
            itsTransform.parent = null;
            if (2 == itsLinkType || 1 == itsLinkType) {
                Destroy(itsJoint);
            } else if (3 == itsLinkType) {
                SetKinematic(false);
            }
            DockingMessage(false);
        }
        return;
    }

    private void SetKinematic(bool theValue) {
        Rigidbody[] bodies = this.GetComponentsInChildren<Rigidbody>();
        if (bodies != null) {
            foreach (Rigidbody body in bodies) {
                // Child bodies with their own DockingController are skipped because their own
                // controller handles them. With isFreeJoint set, children held by a HingeJoint
                // also keep their state.
                if (body.transform == itsTransform) {
                    body.isKinematic = theValue;
                } else if (body.transform.parent == itsTransform && !body.GetComponent(typeof(DockingController))) {
                    if (!isFreeJoint || !body.GetComponent<HingeJoint>()) {
                        body.isKinematic = theValue;
                    }
                }
            }
        }
        return;
    }

    private void DockingMessage(bool theStatus) {
        this.SendMessage("DockingAction", theStatus, SendMessageOptions.DontRequireReceiver);
        Transform[] transforms = this.GetComponentsInChildren<Transform>();
        if (transforms != null) {
            foreach (Transform child in transforms) {
                // Only direct children are chosen here, and docked child modules are skipped. The
                // broadcast still reaches everything below each chosen child.
                if (child.parent == itsTransform && !child.GetComponent(typeof(DockingController))) {
                    child.BroadcastMessage("DockingAction", theStatus, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        return;
    }

    public virtual void Main() {
        return;
    }

}
