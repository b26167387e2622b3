using System;
using UnityEngine;

[Serializable]
public class PhysicsSetting : MonoBehaviour {
    public int itsSolverIterations;

    public virtual void Start() {
        Rigidbody a = null;
        a = this.GetComponent<Rigidbody>();
        if (a != null && 0 < itsSolverIterations) {
            a.solverIterations = itsSolverIterations;
        }
        return;
    }

    public virtual void Main() {
        return;
    }

}
