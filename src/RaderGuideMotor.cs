using UnityEngine;

[System.Serializable]
public class RaderGuideMotor : MonoBehaviour {
	public GameObject itsTarget;
	Transform itsTransform;
	Transform itsTargetTransform;

  	public virtual void Awake() {
		itsTransform = transform;
	}

	public virtual void Start() {
		itsTargetTransform = itsTarget.transform;
	}

	public virtual void Update() {
		var itsVector3 = default(Vector3);

		if (itsTargetTransform) {
			itsVector3 = -itsTargetTransform.up;
			// Skips the update when the target's down vector is mostly along Z, because the 2D
			// angle there would be unreliable.
			if (Mathf.Abs(itsVector3.z) < 0.9f) itsTransform.localEulerAngles = new Vector3(0, 0, Vector2.Angle(itsVector3, -Vector2.up) * Mathf.Sign(itsVector3.x));
		}
	}
}
