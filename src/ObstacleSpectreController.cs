/*
 * Spins constantly at rotation 1 with zero thrust.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleSpectreController : MonoBehaviour {
   ThrustMotor itsThrustMotor;

	public virtual void Awake() {
      itsThrustMotor = (ThrustMotor)GetComponent(typeof(ThrustMotor));
	}

	public virtual void Update() {
      itsThrustMotor.SetThrust(0);
      itsThrustMotor.SetRotate(1);
	}
}
