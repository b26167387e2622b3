/*
 * Hides this object's whole hierarchy while a target's z position is at or below a limit line, and
 * shows it again once the target passes beyond it. One endless coroutine polls the target and, on
 * each crossing, toggles every child renderer and light and stops or restarts the attached audio.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class A26ChamberController : MonoBehaviour {
	public GameObject	itsTarget;
	public float		itsLimitLine;
	private AudioSource	itsAudio;


	public virtual void Awake(){
		itsAudio = GetComponent<AudioSource> ();
	}
	// end of Awake

	public virtual IEnumerator Start(){
		Transform theTargetTransform;
		Renderer[]	theRenderers;
		Light[]		theLights;
		Renderer	theRenderer;
		Light		theLight;
		int			theIndex;
		
		theTargetTransform = itsTarget.transform;
		// Inactive children are included, so objects switched off at load are toggled too.
		theRenderers = GetComponentsInChildren<Renderer> (true);
		theLights = GetComponentsInChildren<Light> (true);
		while (true){
			while (itsLimitLine < theTargetTransform.position.z){
				// The farther ahead the target is, the less often this polls: a target 20 units
				// past the line waits 10 seconds, and the wait is never under 0.1.
				yield return new WaitForSeconds (Mathf.Max ((theTargetTransform.position.z - itsLimitLine) * 0.5f, 0.1f));
			}
			for (theIndex = theRenderers.Length - 1; theIndex >= 0; theIndex--){
				theRenderer = theRenderers[theIndex];
				theRenderer.enabled = false;
			}
			for (theIndex = theLights.Length - 1; theIndex >= 0; theIndex--){
				theLight = theLights[theIndex];
				theLight.enabled = false;
			}
			itsAudio.Stop ();
			while (theTargetTransform.position.z < itsLimitLine){
				// On this side the wait is capped at 0.1 seconds, so the target's return past the
				// line is noticed within a tenth of a second.
				yield return new WaitForSeconds (Mathf.Min ((itsLimitLine - theTargetTransform.position.z) * 0.5f, 0.1f));
			}
			for (theIndex = theRenderers.Length - 1; theIndex >= 0; theIndex--){
				theRenderer = theRenderers[theIndex];
				theRenderer.enabled = true;
			}
			for (theIndex = theLights.Length - 1; theIndex >= 0; theIndex--){
				theLight = theLights[theIndex];
				theLight.enabled = true;
			}
			itsAudio.Play ();
		}
	}
	// end of Start

	public virtual void Main(){}
}
// end of A26ChamberController
