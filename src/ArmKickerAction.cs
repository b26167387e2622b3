using System.Collections;
using UnityEngine;

/// <summary>
/// Kicker fires single kicks at a fixed rate from a ring of eight cloned emitters while the trigger
/// is held.
/// </summary>
[System.Serializable]
public class ArmKickerAction : ArmamentAction
{
	private Transform itsTransform;
	private AudioSource itsAudioSource;
	
	private ParticleEmitterMotor[] itsEmitterMotor;
	private int itsCurrentEmitter;
	private bool isFireActive;
	private bool isFireBusy;
	
	public override void Awake()
	{
		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();
		
		// The kicker is on standby mode at its creation.
		itsCurrentEmitter = 0;
		isFireActive = false;
		isFireBusy = false;
	}
	
	public override void Start()
	{
		Transform theSource;
		GameObject theSourceObject;
		
		Transform[] theTransforms;
		
		Vector3 theFirePosition;
		Quaternion theFireRotation;

		int i;
		
		// First item must be named "FireEmitter".
		theSource = itsTransform.Find("FireEmitter");
		// Throws if no child named "FireEmitter" exists; Start has no fallback.
		theSourceObject = theSource.gameObject;
		
		theFirePosition = theSource.position;
		theFireRotation = theSource.rotation;
		
		// Eight emitters let each kick finish its particle run before its emitter is reused, two
		// seconds later at four kicks per second.
		theTransforms = new Transform[8];
		theTransforms[0] = theSource;
		
		// Instantiate GameObjects with following particle emitters.
		for (i = 1; i < 8; ++i)
		{
			// Clones share the source's world pose and are reparented so they follow the vehicle.
			theTransforms[i] = Instantiate(theSourceObject, theFirePosition, theFireRotation).transform;
			theTransforms[i].parent = itsTransform;
		}
		
		// Resolve the required emitter components.
		itsEmitterMotor = new ParticleEmitterMotor[8];
		for (i = 0; i < 8; ++i)
			itsEmitterMotor[i] = theTransforms[i].GetComponent<ParticleEmitterMotor>();
	}
	
	public override void TriggerOn()
	{
		if (isFireActive)
			return;
			
		isFireActive = true;
		// Releasing and pressing again within a quarter second starts a second coroutine, which
		// exits at once because the first still holds isFireBusy.
		StartCoroutine(FireSequence());
	}

	public override void TriggerOff()
	{
		if (isFireActive)
			isFireActive = false;
	}

	private IEnumerator FireSequence()
	{
		if (isFireBusy)		// No Reentering
			yield break;
				
		isFireBusy = true;
		
		while (isFireActive)
		{		
			itsAudioSource.Play();
		
			StartCoroutine(itsEmitterMotor[itsCurrentEmitter].ParticleFire(0.0F));
			// Round robin over indices 0 to 7, wrapping after 7.
			itsCurrentEmitter = itsCurrentEmitter >= 7 ? 0 : itsCurrentEmitter + 1;
		
			yield return new WaitForSeconds(0.25F);		// 4 per second.
		}
				
		isFireBusy = false;
	}
	
	// Query the state.
	public override bool GetStatus()
	{
		return isFireActive;
	}
	
	// Query the palette ID.
	public override int GetArmamentId()
	{
		return 98;
	}
	
	// Query the display name.
	public override string GetDisplayName()
	{
		return "Kicker";
	}
	
	// Query the affecting range parameter.
	public override Vector4 GetActionRange()
	{
		// The x value works out to 48.
		return new Vector4(3.0f * 16.0f, 0.0f, 1.9f, 0.0f); 
	}
	
	// Query the equivalent method level against wreck count:
	//  0: < 5
	//  1: >= 5
	public override int WreckToLevel(int theWreckCount)
	{
		return (theWreckCount < 5) ? 0 : 1;
	}
}
