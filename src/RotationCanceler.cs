/*
 * Each physics step undoes any z rotation since the previous step, holding the z angle fixed until
 * LifeEnding turns it off.
 */
using System;
using UnityEngine;

[Serializable]
public class RotationCanceler : MonoBehaviour
{
	private Transform itsTransform;

	private float itsLastRotation;

	private bool isCancelerActive;

	public virtual void Awake()
	{
		itsTransform = transform;
		itsLastRotation = itsTransform.eulerAngles.z;
		isCancelerActive = true;
	}

	public virtual void FixedUpdate()
	{
		float num = default(float);
		if (isCancelerActive)
		{
			num = itsTransform.eulerAngles.z;
			// Wraps the change into -180..180 and negates it. For example, last 10 and now 30 give
			// Repeat(520, 360) - 180 = -20.
			float theZ = Mathf.Repeat(540f - (num - itsLastRotation), 360f) - 180f;
			itsTransform.Rotate(0f, 0f, theZ);
			itsLastRotation = itsTransform.eulerAngles.z;
		}
	}

	public virtual void LifeEnding()
	{
		isCancelerActive = false;
	}
}
