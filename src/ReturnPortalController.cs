/*
 * Runs a timed portal sequence once OpenPortal starts it. It spawns an effect at this object and
 * broadcasts PortalActivated through the whole root hierarchy after one second. It then pushes the
 * root to z 100 while moving the effect the opposite way. Once the effect has destroyed itself, it
 * sends PortalClosed to the root and destroys the root object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ReturnPortalController : MonoBehaviour
{
	public GameObject itsEffect;

	private Transform itsTransform;

	private Transform itsRootTransform;

	public virtual void Awake()
	{
		itsTransform = transform;
		itsRootTransform = itsTransform.root;
	}

	public virtual bool OpenPortal()
	{
		StartCoroutine(PortalSequence());
		return true;
	}

	private IEnumerator PortalSequence()
	{
		GameObject theEffectInstance = null;
		// Placed one unit along negative z from this object and parented to it, so it follows this
		// object.
		theEffectInstance = Instantiate(itsEffect, itsTransform.position - Vector3.forward, Quaternion.identity);
		theEffectInstance.transform.parent = itsTransform;
		yield return new WaitForSeconds(1f);
		// DontRequireReceiver lets hierarchies with no PortalActivated handler pass without an
		// error.
		itsRootTransform.BroadcastMessage("PortalActivated", SendMessageOptions.DontRequireReceiver);
		yield return null;
		Vector3 theRootPosition = itsRootTransform.position;
		theRootPosition.z = 100f;
		itsRootTransform.position = theRootPosition;
		Vector3 theEffectPosition = theEffectInstance.transform.localPosition;
		// This local offset counters the root's jump to z 100, keeping the effect apart from the
		// rest of the moved hierarchy.
		theEffectPosition.z = -101f;
		theEffectInstance.transform.localPosition = theEffectPosition;
		yield return new WaitForSeconds(0.95f);
		// A destroyed Unity object compares as false, so this waits until the effect removes
		// itself.
		while (theEffectInstance)
		{
			yield return null;
		}
		yield return null;
		// Unlike the broadcast, this uses the default options, which require a receiver on the
		// root.
		itsRootTransform.SendMessage("PortalClosed");
		Destroy(itsRootTransform.gameObject);
	}
}
