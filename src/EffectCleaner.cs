/*
 * Destroys its game object after one second, once any attached AudioSource has stopped playing and
 * every child is gone, polling every 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EffectCleaner : MonoBehaviour
{
	public virtual IEnumerator Start ()
	{
		Transform theTransform			= null;
		AudioSource theAudioSource		= null;
	
		yield return new WaitForSeconds(1.0f);
		theAudioSource				= GetComponent<AudioSource>();
		if(theAudioSource){
			while(theAudioSource.isPlaying){
				yield return new WaitForSeconds(0.1f);
			}
		}

		theTransform				= transform;
		while(0 < theTransform.childCount){
			yield return new WaitForSeconds(0.1f);
		}
		
		Destroy(gameObject);
	}
}
