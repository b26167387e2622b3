/*
 * Rotates this object about z to match the target's down direction as projected onto the XY plane;
 * itsTarget must be assigned before Start.
 */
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
		var targetDown = default(Vector3);

		if (itsTargetTransform) {
			targetDown = -itsTargetTransform.up;
			// The update is skipped when the target's down vector points mostly along z (|z| ≥
			// 0.9), since its XY projection is then too short to give a reliable angle.
			if (Mathf.Abs(targetDown.z) < 0.9f) itsTransform.localEulerAngles = new Vector3(0, 0, Vector2.Angle(targetDown, -Vector2.up) * Mathf.Sign(targetDown.x));
		}
	}
}
