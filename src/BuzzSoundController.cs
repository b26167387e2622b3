/*
 * Plays the looped sound when the GameMonitor object comes within 59 units and stops it beyond 61
 * units; the gap between the two distances stops the sound toggling at the boundary.
 */
using UnityEngine;
using System.Collections;

public class BuzzSoundController : MonoBehaviour
{
	private Transform itsTransform;
	private LoopAudio itsLoopAudio;
	private Transform itsTarget;

	private bool isActive;

	public void Awake()
	{
		itsTransform = transform;
		itsLoopAudio = GetComponent<LoopAudio>();

		isActive = false;
	}

	public IEnumerator Start()
	{
		itsTarget = GameObject.Find("GameMonitor").transform;

		while (true)
		{
			while (59 < (itsTarget.position - itsTransform.position).magnitude)
			{
				yield return new WaitForSeconds(0.1f);
			}

			itsLoopAudio.PlayAudio(0.1f);
			// The one-second waits after each start or stop give the 0.1 fades time to finish
			// before distance is checked again.
			yield return new WaitForSeconds(1);

			while ((itsTarget.position - itsTransform.position).magnitude < 61)
			{
				yield return new WaitForSeconds(0.1f);
			}

			itsLoopAudio.StopAudio(0.1f);
			yield return new WaitForSeconds(1);
		}
	}
}
