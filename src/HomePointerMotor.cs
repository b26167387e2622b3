/*
 * Shows a pointer and turns it toward the origin while the object is more than 299 units from the
 * origin in the XY plane, and hides it otherwise; the flag stops the renderer from being toggled
 * every frame.
 */
using UnityEngine;

[System.Serializable]
public class HomePointerMotor : MonoBehaviour {
   Transform itsTransform;
   Renderer itsRenderer;
   bool isMarkerActive;

	public virtual void Awake() {
      itsTransform = transform;
      itsRenderer = itsTransform.Find("HomePointerPlane").GetComponent<Renderer>();
      isMarkerActive = false;
	}

   public virtual void Update() {
      Vector2 direction = itsTransform.position;
      
      if (299 < direction.magnitude) {
         if (!isMarkerActive) {
            isMarkerActive = true;
            itsRenderer.enabled = true;
         }
         // Example: at position (300, 0) the angle to straight down is 90 and the sign of x is +1,
         // so the z rotation becomes 90.
         itsTransform.localEulerAngles = new Vector3(0 , 0, Vector2.Angle(direction, -Vector2.up) * Mathf.Sign(direction.x));
      } else {
         if (isMarkerActive) {
            isMarkerActive = false;
            itsRenderer.enabled = false;
         }
      }
   }
}
