/*
 * Plays a looping sprite animation on a unit plane by stepping its UV rectangle through the
 * quarters of a 2x2 texture sheet, and shows the renderer only while running. StartEffect and
 * StopEffect set a phase (0 idle, 1 running, 2 stopping) that the single coroutine checks once per
 * cycle.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EffectAnimator : MonoBehaviour
{
	public float itsStepTime;
	
	private UnitPlaneUtil itsUnitPlaneUtil;
	private Renderer itsRenderer;
	private AudioSource itsAudioSource;
	
	private int itsPhase;
	
	public virtual void Awake ()
	{
		itsUnitPlaneUtil		= GetComponent(typeof(UnitPlaneUtil)) as UnitPlaneUtil;
		itsRenderer				= GetComponent<Renderer>();
		itsAudioSource			= GetComponent<AudioSource>();
		itsPhase				= 0;
	}

	public virtual void Start ()
	{
		// Effects under a root tagged Player play their sound without spatial blending.
		if(transform.root.tag == "Player" && itsAudioSource)	itsAudioSource.spatialBlend = 0.0f;
	}

	public virtual void StartEffect ()
	{
		switch(itsPhase){
		case 0:
			itsPhase		= 1;
			StartCoroutine(EffectSequence());
			break;
		// A stop the coroutine has not yet seen is cancelled instead of starting a second
		// coroutine.
		case 2:
			itsPhase		= 1;
			break;
		}
	}
	
	public virtual void StopEffect ()
	{
		if(itsPhase == 1)	itsPhase		= 2;
	}
	
	private IEnumerator EffectSequence()
	{
		itsRenderer.enabled			= true;
		// The phase is checked only between full cycles, so a stop takes effect after the current
		// cycle of eight step times.
		while(itsPhase == 1){
			if(itsAudioSource)	itsAudioSource.Play();
			itsUnitPlaneUtil.SetUV(new Rect(0.0f, 0.0f, 0.5f, 0.5f), 0);
			yield return new WaitForSeconds(itsStepTime);
			itsUnitPlaneUtil.SetUV(new Rect(0.5f, 0.0f, 0.5f, 0.5f), 0);
			yield return new WaitForSeconds(itsStepTime);
			itsUnitPlaneUtil.SetUV(new Rect(0.0f, 0.5f+0.0f, 0.5f, 0.5f), 0);
			yield return new WaitForSeconds(itsStepTime);
			itsUnitPlaneUtil.SetUV(new Rect(0.5f, 0.5f+0.0f, 0.5f, 0.5f), 0);
			yield return new WaitForSeconds(itsStepTime * 2);
			itsUnitPlaneUtil.SetUV(new Rect(0.0f, 0.5f+0.0f, 0.5f, 0.5f), 0);
			yield return new WaitForSeconds(itsStepTime);
			itsUnitPlaneUtil.SetUV(new Rect(0.5f, 0.0f, 0.5f, 0.5f), 0);
			yield return new WaitForSeconds(itsStepTime);
			itsUnitPlaneUtil.SetUV(new Rect(0.0f, 0.0f, 0.5f, 0.5f), 0);
			yield return new WaitForSeconds(itsStepTime);
		}
		itsRenderer.enabled			= false;
		itsPhase					= 0;
	}
}
