/*
 * Drives a ship body in the 2D plane. SetThrust and SetRotate set the wanted thrust along the
 * local up axis and the spin around the local forward axis, and FixedUpdate turns them into
 * acceleration on the rigidbody. AddExternalForce and AddExternalTorque pile up until the next
 * FixedUpdate consumes and clears them. The drag adders pile up until LateUpdate applies and
 * resets them. A kinematic motor hands a fifth of its external push to its parent's motor instead,
 * and LifeEnding cuts control for good and sets the body spinning.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ThrustMotor : MonoBehaviour {
    public GameObject itsBody;
    public GameObject[] itsJets;
    public float itsMaxSpeed;
    public float itsMaxThrust;
    public float itsMaxRotate;
    public float itsExternalForceRate;
    private Transform itsTransform;
    private Rigidbody itsRigidbody;
    private ParticleEmitter[] itsJetEmitters;
    private ConcurrentAudio itsJetAudio;
    private HingeJoint itsBodyJoint;
    /// <summary>
    /// Half of this is the largest spring target that SetRotate sets on the body's hinge; a value
    /// of 1 or less turns the steering off.
    /// </summary>
    private float itsJointLimit;
    private GameObject itsShieldObject;
    /// <summary>
    /// Multiplies thrust: 1.5 while a shield object exists, 1 otherwise.
    /// </summary>
    private float itsShieldBoost;
    private Vector2 itsSpeed;
    private bool isThrustDown;
    private bool isJetActive;
    private float itsThrust;
    private float itsRotate;
    /// <summary>
    /// Summed by AddExternalForce and cleared in each FixedUpdate, so a push must be added every
    /// physics step to last.
    /// </summary>
    private Vector2 itsExternalForce;
    private Vector3 itsExternalTorque;
    private float itsExternalDrag;
    private float itsExternalDragAdd;
    private float itsExternalAdrag;
    private float itsExternalAdragAdd;
    /// <summary>
    /// This field and the three after it hold the drag rates and adds last applied to the
    /// rigidbody. LateUpdate compares each frame's requests against them so it does not rewrite
    /// drag every frame.
    /// </summary>
    private float itsDragRate;
    private float itsDragAdd;
    private float itsAdragRate;
    private float itsAdragAdd;
    /// <summary>
    /// The drag values read from the rigidbody in Awake; they are the base that the rates multiply.
    /// </summary>
    private float itsBaseDrag;
    private float itsBaseAdrag;

    public virtual void Awake() {
        itsTransform = this.transform;
        itsRigidbody = GetComponent<Rigidbody>();
        itsShieldObject = null;
        itsShieldBoost = 1;
        itsSpeed = Vector2.zero;
        isThrustDown = false;
        isJetActive = false;
        itsThrust = 0;
        itsRotate = 0;
        itsExternalForce = Vector2.zero;
        itsExternalTorque = Vector3.zero;
        itsExternalDrag = 1;
        itsExternalDragAdd = 0;
        itsExternalAdrag = 1;
        itsExternalAdragAdd = 0;
        itsDragRate = 1;
        itsDragAdd = 0;
        itsAdragRate = 1;
        itsAdragAdd = 0;
        itsBaseDrag = itsRigidbody.drag;
        itsBaseAdrag = itsRigidbody.angularDrag;
    }

    public virtual IEnumerator Start() {
        Transform theMountItem = null;
        if (0 < itsJets.Length) {
            itsJetEmitters = new ParticleEmitter[itsJets.Length];
            for (int i = 0; i < itsJets.Length; i++) {
                itsJetEmitters[i] = itsJets[i].GetComponent<ParticleEmitter>();

            }
            // The JetAudio child is looked up only when there are jets.
            theMountItem = itsTransform.Find("JetAudio");
            itsJetAudio = theMountItem ? theMountItem.GetComponent<ConcurrentAudio>() : null;
        } else {
            itsJetEmitters = null;
            itsJetAudio = null;
        }
        itsBodyJoint = itsBody.GetComponent<HingeJoint>();
        if (itsBodyJoint) {
            if ((itsBodyJoint.useSpring)) {
                // The hinge steers the body only when it uses a spring and its axis points mostly
                // along y. It uses the upper limit when limits are on, and 40 otherwise.
                if ((0.5f < itsBodyJoint.axis.y)) {
                    itsJointLimit = itsBodyJoint.useLimits ? itsBodyJoint.limits.max : 40;
                } else {
                    itsJointLimit = 0;
                }
            } else {
                itsJointLimit = 0;
            }
        } else {
            itsJointLimit = 0;
        }

        while (true) {
            // A destroyed shield compares equal to null in Unity, so the boost drops back to 1
            // within 0.2 seconds of the shield going away.
            if (1 < itsShieldBoost && itsShieldObject == null) {
                itsShieldBoost = 1;
            }
            yield return new WaitForSeconds(0.2f);

        }
    }

    public virtual void FixedUpdate() {
        ThrustMotor parentMotor = null;
        float forwardSpeed;
        forwardSpeed = default(float);
        float thrustFade;
        thrustFade = default(float);
        Vector2 force;
        force = default(Vector2);
        Vector3 torque;
        torque = default(Vector3);
        force = itsExternalForce * itsExternalForceRate;
        torque = itsExternalTorque * itsExternalForceRate;
        // Cleared right after reading, so each push counts in exactly one physics step.
        itsExternalForce = Vector2.zero;
        itsExternalTorque = Vector3.zero;
        if (itsRigidbody.isKinematic) {
            // A kinematic motor does not move itself, so a fifth of its external force and torque
            // goes to the parent's motor for its next step.
            parentMotor = itsTransform.parent.GetComponent<ThrustMotor>();
            if (parentMotor != null) {
                parentMotor.AddExternalForce(force * 0.2f);
                parentMotor.AddExternalTorque(torque * 0.2f);
            }
        } else {
            if (!(isThrustDown)) {
                if (!(0 >= itsMaxSpeed) && !(0.001f >= Mathf.Abs(itsThrust))) {
                    forwardSpeed = itsTransform.InverseTransformDirection(itsRigidbody.velocity).y;
                    if (!(0 >= itsThrust)) {
                        // Forward thrust fades as forward speed nears max: with max 10 and speed 5
                        // it is 1 - 0.25 = 0.75, and at 10 or more it is 0. Reverse thrust fades
                        // the same way, but only while moving backward.
                        thrustFade = ((0 >= forwardSpeed)) ? 1 : (1 - Mathf.Clamp01(Mathf.Pow(forwardSpeed / itsMaxSpeed, 2)));
                    } else {
                        thrustFade = ((forwardSpeed >= 0)) ? 1 : (1 - Mathf.Clamp01(Mathf.Pow(forwardSpeed / itsMaxSpeed, 2)));
                    }
                    // The Vector3 up axis is converted to a Vector2, which drops z, and the shield
                    // boost scales the result.
                    force = force + (Vector2)(itsTransform.up * (itsThrust * thrustFade * itsShieldBoost));
                }
                // Drives angular velocity toward -forward times itsRotate with a gain of 30, so a
                // zero rotate input brakes any spin.
                torque += ((-itsTransform.forward * itsRotate) - itsRigidbody.angularVelocity) * 30;
            }
            // A total of 0.1 or less is not applied.
            if ((0.1f < torque.magnitude)) {
                itsRigidbody.AddTorque(torque, UnityEngine.ForceMode.Acceleration);
            }
            if ((0.1f < force.magnitude)) {
                itsRigidbody.AddForce(force, UnityEngine.ForceMode.Acceleration);
            }
        }
    }

    public virtual void LateUpdate() {
        bool changed;
        changed = default(bool);
        changed = false;
        // A frame's requests replace the applied values only when they differ. For example,
        // AddExternalDrag calls of 2 and 1.5 give a rate of 3, so a base drag of 0.5 becomes 1.5
        // plus any add. The first frame without requests restores the base drag.
        if (itsExternalDrag != itsDragRate) {
            itsDragRate = itsExternalDrag;
            changed = true;
        }
        if (itsExternalDragAdd != itsDragAdd) {
            itsDragAdd = itsExternalDragAdd;
            changed = true;
        }
        if ((changed)) {
            itsRigidbody.drag = ((itsBaseDrag * itsDragRate) + itsDragAdd);
        }
        // Reset to neutral, so the requests must be made again each frame.
        itsExternalDrag = 1;
        itsExternalDragAdd = 0;
        changed = false;
        if (itsExternalAdrag != itsAdragRate) {
            itsAdragRate = itsExternalAdrag;
            changed = true;
        }
        if (itsExternalAdragAdd != itsAdragAdd) {
            itsAdragAdd = itsExternalAdragAdd;
            changed = true;
        }
        if ((changed)) {
            itsRigidbody.angularDrag = ((itsBaseAdrag * itsAdragRate) + itsAdragAdd);
        }
        itsExternalAdrag = 1;
        itsExternalAdragAdd = 0;
    }

    public virtual void SetThrust(float theValue) {
        ParticleEmitter emitter = null;
        // After LifeEnding the stored thrust is frozen, but the jet switching below still runs on
        // it.
        if (!(isThrustDown)) {
            itsThrust = theValue * itsMaxThrust;
            if (!(0 <= itsThrust)) {
                // Reverse thrust is halved: a value of -1 with max 100 gives -50.
                itsThrust *= 0.5f;
            }
        }
        // Jets switch on above an absolute thrust of 0.2 and off below 0.1. Between those values
        // the jet state does not change.
        if ((isJetActive)) {
            if (!(0.1f <= itsThrust)) {
                isJetActive = false;
                if (itsJetEmitters != null) {
                    foreach (object obj in itsJetEmitters) {
                        emitter = (ParticleEmitter)obj;
                        emitter.emit = isJetActive;
                    }
                    if (itsJetAudio) {
                        itsJetAudio.StopAudio(0.3f);
                    }
                }
            }
        } else if (0.2f < itsThrust) {
            isJetActive = true;
            if (itsJetEmitters != null) {
                foreach (object obj in itsJetEmitters) {
                    emitter = (ParticleEmitter)obj;
                    emitter.emit = isJetActive;
                }
                if (itsJetAudio) {
                    itsJetAudio.PlayAudio(0.1f);
                }
            }
        }
        return;
    }

    public virtual void SetRotate(float theValue) {
        if (!(isThrustDown)) {
            itsRotate = theValue * itsMaxRotate;
            if (!(1 >= itsJointLimit)) {
                var spring = itsBodyJoint.spring;
                // Steers the body hinge opposite to the input, within half the limit: a limit of
                // 40 with a value of 1 gives -40, which is clamped to -20.
                spring.targetPosition = Mathf.Clamp(-theValue * itsJointLimit, -itsJointLimit * 0.5f, itsJointLimit * 0.5f);
                itsBodyJoint.spring = spring;
            }
        }
    }

    public virtual void AddExternalForce(Vector2 theExternalForce) {
        itsExternalForce = itsExternalForce + theExternalForce;
    }

    public virtual void AddExternalTorque(Vector3 theExternalTorque) {
        itsExternalTorque = itsExternalTorque + theExternalTorque;
    }

    /// <summary>
    /// Only factors above 1 count, and they multiply, so drag can only be raised. The adders below
    /// likewise accept only positive amounts.
    /// </summary>
    public virtual void AddExternalDrag(float theExternalDrag) {
        if (!(1 >= theExternalDrag)) {
            itsExternalDrag *= theExternalDrag;
        }
    }

    public virtual void AddExternalDragAdd(float theExternalDragAdd) {
        if (!(0 >= theExternalDragAdd)) {
            itsExternalDragAdd += theExternalDragAdd;
        }
    }

    public virtual void AddExternalAdrag(float theExternalAdrag) {
        if (!(1 >= theExternalAdrag)) {
            itsExternalAdrag *= theExternalAdrag;
        }
    }

    public virtual void AddExternalAdragAdd(float theExternalAdragAdd) {
        if (!(0 >= theExternalAdragAdd)) {
            itsExternalAdragAdd += theExternalAdragAdd;
        }
    }

    public virtual void SetShieldObject(GameObject theValue) {
        if (theValue) {
            itsShieldObject = theValue;
            itsShieldBoost = 1.5f;
        } else {
            itsShieldObject = null;
            itsShieldBoost = 1;
        }

    }

    public virtual float GetThrust() {
        // Because reverse thrust is halved, a full reverse input of -1 reads back as -0.5.
        return itsThrust / itsMaxThrust;
    }

    /// <summary>
    /// Matches the LifeEnding message that LifeManager sends.
    /// </summary>
    public virtual void LifeEnding() {
        Vector2 spin;
        spin = default(Vector2);
        // SetThrust and SetRotate stop changing thrust and rotation from here on. FixedUpdate also
        // stops applying thrust and the braking torque, so the spin is no longer damped by
        // control.
        isThrustDown = true;
        // Replacing the constraints lifts every rotation freeze and keeps only z position fixed,
        // on both this body and the body object.
        itsRigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
        itsBody.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
        // The spin scales with mass. Assigning the Vector3 to a Vector2 drops its z part, so the
        // torque acts around x and y only.
        spin = UnityEngine.Random.onUnitSphere * 70 * itsRigidbody.mass;
        AddExternalTorque(spin);
    }

    public virtual void Main() {
        return;
    }

}
