using UnityEngine;
using System.Collections;

/// <summary>
/// Warhead of kamikaze enemies and bombs, spawned as a child of its carrier. The fuse starts
/// locked; UnlockFuse arms it so that the next impact on the ship sets it off, and SelfFire sets it
/// off after a delay. A bomb's warhead also burns its own fuse of itsFuseTime from its start. Going
/// off fires the blast of the FireEmitter1/2 children, tells the carrier with BombActivate, and
/// removes the carrier.
/// </summary>
[System.Serializable]
public class WarheadAction : MonoBehaviour
{
//Defines
	//Fuse
	public float itsFuseTime;	// 0: only the carrier sets it off

//Variables
	//Components
	private Transform itsTransform;

	//Status
	private bool isFuseUnlocked;
	private bool isFuseBurning;


//MonoBehaviour Functions
	public virtual void Awake()
	{
		//Components
		itsTransform = transform;

		//Statas
		isFuseUnlocked = false;
		isFuseBurning = false;
	}

	public virtual IEnumerator Start()
	{
		//Burn the Own Fuse
		// It runs beside any SelfFire, so whichever comes first sets the warhead off.
		if (0 < itsFuseTime)
		{
			yield return new WaitForSeconds(itsFuseTime);
			SelfFire(0);
		}
	}


//Message Functions
	/// <summary>
	/// LifeManager broadcasts this from the root on impact damage when its isImpactMessage is set;
	/// only an unlocked fuse takes it.
	/// </summary>
	public virtual void ImpactOccurred()
	{
		if (isFuseUnlocked)
			SelfFire(0);
	}


//Warhead Functions
	public virtual void UnlockFuse()
	{
		isFuseUnlocked = true;
	}

	public virtual void SelfFire(float theDelay)
	{
		// Only the first call lights the fuse, so the warhead goes off once.
		if (!isFuseBurning)
		{
			isFuseBurning = true;
			StartCoroutine(FireSequence(theDelay));
		}
	}

	private IEnumerator FireSequence(float theDelay)
	{
		Transform theCarrier = null;

		//Wait For the Fuse
		yield return new WaitForSeconds(theDelay);

		//Fire the Blast
		itsTransform.Find("FireEmitter1").GetComponent<ParticleEmitter>().Emit();
		itsTransform.Find("FireEmitter2").GetComponent<ParticleEmitter>().Emit();

		//Tell the Carrier
		// Its armaments close, its LifeManager stops, and each ParticleCleaner, the blast's own
		// included, sets its live particles free before the carrier goes.
		theCarrier = itsTransform.parent;
		theCarrier.BroadcastMessage("BombActivate", SendMessageOptions.DontRequireReceiver);

		//Remove the Carrier
		Destroy(theCarrier.gameObject);
	}
}
