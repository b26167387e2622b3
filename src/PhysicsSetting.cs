/*
 * Applies itsSolverIterations to this object's rigidbody on Start when the value is positive; zero
 * or less leaves the rigidbody's own setting, and objects without a rigidbody are skipped.
 */
using System;
using UnityEngine;

[Serializable]
public class PhysicsSetting : MonoBehaviour {
    public int itsSolverIterations;

    public virtual void Start() {
        Rigidbody body = null;
        body = this.GetComponent<Rigidbody>();
        if (body != null && 0 < itsSolverIterations) {
            body.solverIterations = itsSolverIterations;
        }
        return;
    }

    public virtual void Main() {
        return;
    }

}
