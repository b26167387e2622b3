/*
 * Rotates by a random whole angle from 0 to 359, then builds a chain of five body-B segments
 * ending in one body-C. It fires within 50 units of the target, and turns left while the camera is
 * within 320, idling otherwise.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyX38aController : EnemyMainController
{
	public GameObject itsBodyB;
	public GameObject itsBodyC;
	
	public override void StartControll ()
	{
		GameObject theBody = null;
		Transform theParent = null;
		Transform theTransform = null;
		Rigidbody theRigidbody = null;
		int i = 0;
		itsTransform.Rotate(Vector3.forward * UnityEngine.Random.Range(0, 360));
		theParent = itsTransform;
		theRigidbody = GetComponent<Rigidbody>();
		// Each new segment is parented under the previous one, so the fixed local offset and the
		// -45 roll add up along the chain. Its hinge connects to the previous rigidbody, which is
		// this enemy's for the first segment.
		for (i = 0; i < 5; i += 1) {
			// The spawn position is only temporary; localPosition replaces it after parenting.
			theBody = Instantiate(itsBodyB, itsTransform.position - Vector3.up * 5.5f, Quaternion.identity);
			theTransform = theBody.transform;
			theTransform.parent = theParent;
			theTransform.localPosition = new Vector3(3.8891f, -1.6109f, 0);
			theTransform.localEulerAngles = Vector3.forward * -45;
			theBody.GetComponent<HingeJoint>().connectedBody = theRigidbody;
			theParent = theTransform;
			theRigidbody = theBody.GetComponent<Rigidbody>();
		}
		theBody = Instantiate(itsBodyC, itsTransform.position - Vector3.up * 5.5f, Quaternion.identity);
		theTransform = theBody.transform;
		theTransform.parent = theParent;
		theTransform.localPosition = new Vector3(3.8891f, -1.6109f, 0);
		theTransform.localEulerAngles = Vector3.forward * -45;
		theBody.GetComponent<HingeJoint>().connectedBody = theRigidbody;
	}
	
	public override void MainControll (float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 50) {
			itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
		}
		if (theCameraDistance < 320) {
			itsNavigator.TurnLeft();
		} else {
			itsNavigator.GoIdle();
		}
	}
	
	public override int GetEnemyId ()
	{
		return 38;
	}
}
