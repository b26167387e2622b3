/*
 * Holds a blip plane at a fixed world rotation, turned 180° about y in stealth mode. While the
 * plane is visible the chosen rotation is reapplied every 0.1 s, undoing any turn inherited from
 * its parent; while it is hidden, visibility is checked once a second.
 */
using UnityEngine;
using System.Collections;

public class BlipPlaneMotor : MonoBehaviour
{
	private Transform itsTransform;
	private Renderer itsRenderer;
	private Quaternion itsNormalRotation;
	private Quaternion itsReverseRotation;
	private Quaternion itsRotation;

	public void Awake()
	{
		itsTransform = transform;
		itsRenderer = GetComponent<Renderer>();
		itsNormalRotation = itsTransform.rotation;
		// The reverse rotation is the starting rotation with 180° added to its y angle.
		itsReverseRotation.eulerAngles = itsNormalRotation.eulerAngles + new Vector3(0f, 180f, 0f);
		itsRotation = itsNormalRotation;
	}

	public IEnumerator Start()
	{
		while (true)
		{
			while (!itsRenderer.isVisible)
			{
				yield return new WaitForSeconds(1f);
			}

			while (itsRenderer.isVisible)
			{
				yield return new WaitForSeconds(0.1f);

				itsTransform.rotation = itsRotation;
			}
		}
	}

	public void SetStealthMode(bool theValue)
	{
		itsRotation = theValue ? itsReverseRotation : itsNormalRotation;
		// The rotation is applied at once instead of waiting for the next coroutine pass.
		itsTransform.rotation = itsRotation;
	}
}
