/*
 * A renderer that starts disabled is kept hidden until its grandparent is destroyed, then enabled;
 * a renderer that starts enabled is left as it is.
 */
using UnityEngine;
using System.Collections;

public class BlipPlaneStarter : MonoBehaviour
{
	private Renderer itsRenderer;
	private Transform itsGrandparent;

	public IEnumerator Start()
	{
		itsRenderer = GetComponent<Renderer>();
		itsGrandparent = transform.parent.parent;

		if (! itsRenderer.enabled)
		{
			// A destroyed Transform compares as false, which ends the 0.1 s polling.
			while (itsGrandparent)
			{
				yield return new WaitForSeconds(0.1f);
			}

			itsRenderer.enabled = true;
		}
	}
}
