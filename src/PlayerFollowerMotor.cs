/*
 * Keeps this object directly under or over the target at height zero. Each LateUpdate copies the
 * target's position with its y removed, so itsTarget must be set before Start.
 */
using UnityEngine;

[System.Serializable]
public class PlayerFollowerMotor : MonoBehaviour {
	public GameObject itsTarget;
	private Transform itsTransform;
	private Transform itsTargetTransform;

	public virtual void Awake() {
		itsTransform = transform;
	}

	public virtual void Start() {
		itsTargetTransform = itsTarget.transform;
	}

	public virtual void LateUpdate() {
		itsTransform.position = itsTargetTransform.position - Vector3.up * itsTargetTransform.position.y;
	}

}
