/*
 * Each frame pushes other bodies out of a sphere of itsRadius around this object. It gathers
 * colliders in a sphere half a unit larger and ignores those in its own root hierarchy. Only
 * colliders whose DamageDetector reports a main body are affected, and each one gets a HitForce
 * directed away from the center.
 */
using UnityEngine;

[System.Serializable]
public class PortalDriver : MonoBehaviour {
   public float itsRadius;
   public float itsForce;
   Transform itsTransform;
   Transform itsRootTransform;
   float itsTestRadius;

   public virtual void Start() {
      itsTransform = transform;
      itsRootTransform = itsTransform.root;
      // The larger test radius catches colliders whose edges overlap even when their centers sit
      // just outside.
      itsTestRadius = itsRadius + 0.5f;
   }

   public virtual void Update() {
      Collider[] itsColliders = null;
      Transform itsCTransform = null;
      DamageDetector itsDamageDetector = null;
      float itsRange;
      Vector3 itsResultForce;

      itsColliders = Physics.OverlapSphere(itsTransform.position, itsTestRadius);
      if (itsColliders != null) {
         foreach(Collider itsCollider in itsColliders) {
            itsCTransform = itsCollider.transform;
            if (itsCTransform.root != itsRootTransform) {
               itsDamageDetector = itsCollider.GetComponent<DamageDetector>();
               if (itsDamageDetector && itsDamageDetector.RefMainBody()) {
                  itsRange = (itsCTransform.position - itsTransform.position).magnitude;
                  // The range is measured to the collider's transform position, not its surface,
                  // so only centers inside itsRadius are pushed.
                  if (itsRange < itsRadius) {
                     // The push grows with depth but is capped at 5 before scaling. Example:
                     // radius 10, range 7 and force 2 give (10 - 7) * 2 = 6; at range 2 the depth
                     // of 8 caps to 5, giving 10.
                     itsResultForce = (itsCTransform.position - itsTransform.position).normalized
                                    * Mathf.Clamp(itsRadius - itsRange, 0, 5)
                                    * itsForce;
                     itsDamageDetector.HitForce(itsResultForce, 1);
                  }
               }
            }
         }
      }
   }
}
