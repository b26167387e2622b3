/*
 * Spawns a single obstacle and then destroys itself. Setup must supply the obstacle, the target
 * and the wait time before Start gets past its wait loop.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ObstacleStarterController : MonoBehaviour {
   Transform itsTransform;
   Transform itsTarget;
   GameObject itsObstacle;
   float itsWaitTime;
   bool isImmediate;

	public virtual void Awake() {
      itsTransform = transform;
      itsTarget = null;
      itsObstacle = null;
      itsWaitTime = 0;
      isImmediate = false;
	}

   public virtual IEnumerator Start() {
      yield return null;
      while ( ! itsTarget ) yield return null;
      yield return new WaitForSeconds(itsWaitTime + 0.05f);
      // In immediate mode the obstacle spawns right after the wait, whatever the distance.
      // Otherwise the target is polled every second until it comes within 350 units, and a random
      // 0.05 to 1.05 second delay follows.
      if (isImmediate) Object.Instantiate(itsObstacle, itsTransform.position, Quaternion.identity);
      else for ( ; ; ) {
         if (itsTarget) {
            // InverseTransformPoint measures in this object's local space, so the object's scale
            // changes the effective 350 range.
            if (itsTransform.InverseTransformPoint(itsTarget.position).magnitude < 350) {
               yield return new WaitForSeconds(Random.Range(0.05f,1.05f));
               Object.Instantiate(itsObstacle, itsTransform.position, Quaternion.identity);
               break;
            }
         } else {
            // A lost target ends the loop without spawning, but the starter is still destroyed.
            break;
         }
         yield return new WaitForSeconds(1f);
      }
     Object.Destroy(gameObject);
   }

   public virtual void Setup(GameObject theObstacle, GameObject theTarget, float theWaitTime) {
      itsObstacle = theObstacle;
      itsTarget = theTarget.transform;
      itsWaitTime = Mathf.Abs(theWaitTime);
      // The sign of the wait time picks the mode: -2 waits 2 seconds and then spawns at once,
      // while 2 waits 2 seconds and then watches the distance.
      isImmediate = theWaitTime < 0;
   }
}
