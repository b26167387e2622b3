/*
 * LifeOver detaches this object and, by chance, spawns a wreck carrying the configured id before
 * destroying itself. The chance is the release rate times a multiplier picked by the player's luck
 * level. SetupWreck or SetReleaseRate must run first; otherwise the rate is zero and nothing
 * spawns.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class WreckReleaserController : MonoBehaviour
{
	public GameObject itsWreck;

	[NonSerialized]
	private static float[] itsLuckTable;

	private int itsWreckId;

	private float itsReleaseRate;

	public virtual void Awake()
	{
		if (itsLuckTable == null)
		{
			// Shared by all instances and indexed by luck level, which is capped at 7.
			itsLuckTable = new float[8];
			itsLuckTable[0] = 1f;
			itsLuckTable[1] = 1.03f;
			itsLuckTable[2] = 1.08f;
			itsLuckTable[3] = 1.15f;
			itsLuckTable[4] = 1.24f;
			itsLuckTable[5] = 1.35f;
			itsLuckTable[6] = 1.48f;
			itsLuckTable[7] = 1.63f;
		}
	}

	public virtual void SetupWreck(int theWreckId, float theReleaseRate)
	{
		itsWreckId = theWreckId;
		itsReleaseRate = theReleaseRate;
	}

	public virtual void SetReleaseRate(float theReleaseRate)
	{
		itsReleaseRate = theReleaseRate;
	}

	public virtual IEnumerator LifeOver()
	{
		// Detached first so it outlives its former parent during the 0.1 s wait.
		transform.parent = null;
		// Spawns when the random value is below rate × multiplier. Rate 0.5 at luck 3 gives 0.575,
		// and any level above 7 uses 1.63.
		if (!(UnityEngine.Random.value >= itsReleaseRate * itsLuckTable[Mathf.Min(LuckManagerP.itsPlayerLuckLevel, 7)]))
		{
			yield return new WaitForSeconds(0.1f);
			GameObject theWreck = Instantiate(itsWreck, transform.position, Quaternion.identity);
			theWreck.GetComponent<EnemyWreckController>().SetWreckId(itsWreckId);
		}
		Destroy(gameObject);
	}
}
