/*
 * Holds the object at its spawn point and reacts to the object tagged "Player". While the player
 * is in sight it spins and lights its sub light. A spring-like force pulls it back toward the
 * anchor whenever it drifts.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleMonumentController : MonoBehaviour {

   Transform itsTransform;
   ThrustMotor itsThrustMotor;
   Light itsSubLight;
   Transform itsTarget;
   Vector3 itsAnchorPoint;
   bool isInSight;

	public virtual void Awake() {
      itsTransform = transform;
      itsThrustMotor = (ThrustMotor)GetComponent(typeof(ThrustMotor));
      itsSubLight = itsTransform.Find("BlipPlane").Find("SubLight").GetComponent<Light>();
      itsAnchorPoint = itsTransform.position;
      isInSight = false;
	}

   public virtual void Start() {
      var player = GameObject.FindWithTag("Player");
      itsTarget = player ? player.transform : null;
   }

   public virtual void Update() {
      var toTarget = default(Vector2);
      var toAnchor = default(Vector2);

      itsThrustMotor.SetThrust(0);
      if (itsTarget) {
         // Assigning to a Vector2 drops z, so the distance is measured in the XY plane only.
         toTarget = itsTarget.position - itsTransform.position;
         if (isInSight) {
            itsThrustMotor.SetRotate(1);
            // The gap between 70 and 80 keeps the state from flickering: sight is gained below 70
            // and lost only beyond 80, so at 75 the current state holds.
            if (80 < toTarget.magnitude) {
               isInSight = false;
               itsSubLight.enabled = false;
            }
         } else {
            itsThrustMotor.SetRotate(0);
            if (toTarget.magnitude < 70) {
               isInSight = true;
               itsSubLight.enabled = true;
            }
         }
      } else itsThrustMotor.SetRotate(0);
      toAnchor = itsAnchorPoint - itsTransform.position;
      // The pull has a constant strength of 5 toward the anchor and is skipped within 0.1 units,
      // which avoids normalizing a near-zero vector.
      if (0.1f < toAnchor.magnitude) itsThrustMotor.AddExternalForce(toAnchor.normalized * 5);
   }
}
