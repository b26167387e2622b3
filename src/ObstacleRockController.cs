/*
 * Spins with zero thrust. For itsStartWait plus 0.1 seconds the rotation stays 0; it is then set
 * at random to 1 or -1 and kept.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ObstacleRockController : MonoBehaviour {
   public float itsStartWait;
   ThrustMotor itsThrustMotor;
   float itsRotate;

	public virtual void Awake() {
      itsThrustMotor = (ThrustMotor)GetComponent(typeof(ThrustMotor));
      itsRotate = 0;
	}

   public virtual IEnumerator Start() {
      yield return new WaitForSeconds(itsStartWait + 0.1f);
      itsRotate = Random.value >= 0.5f ? 1 : -1;
   }

   public virtual void Update() {
      itsThrustMotor.SetThrust(0);
      itsThrustMotor.SetRotate(itsRotate);
   }
}
