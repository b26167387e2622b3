/*
 * Fires a fan of five particle needles at once. Start clones the FireEmitter child four times and
 * turns each clone's motor by an angle from a shared table. FireSequence starts each motor, emits
 * one particle from each emitter, and reports busy for 0.49 s.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ArmNeedlefanAction : ArmamentAction
{
	private Transform itsTransform;
	private AudioSource itsAudioSource;
	private ParticleEmitter[] itsEmitter;
	private ParticleEmitterMotor[] itsEmitterMotor;
	private Vector3 itsEmitPosition;
	private Vector3 itsEmitVelocity;
	private bool isFireActive;

	/// <summary>
	/// This table is static and filled by the first Awake only. Entry i is the turn for emitter i,
	/// and entry 0 is never applied because the source emitter keeps its own rotation.
	/// </summary>
	[System.NonSerialized]
	private static float[] itsEmitterAngle;
	
	public override void Awake()
	{
		if (itsEmitterAngle == null)
		{
			itsEmitterAngle = new float[5];
			itsEmitterAngle[0] = 0.0f;
			itsEmitterAngle[1] = 15.0f;
			itsEmitterAngle[2] = -15.0f;
			itsEmitterAngle[3] = 30.0f;
			itsEmitterAngle[4] = -30.0f;
		}
		
		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();

		itsEmitPosition = Vector3.up * -1.5f;
		itsEmitVelocity = Vector3.up * 100.0f;
	
		isFireActive = false;
	}
	
	public override void Start()
	{
		Transform theSource = null;
		GameObject theSourceObject;
		ParticleEmitter theSystem;
		
		Vector3 theFirePosition;
		Quaternion theFireRotation;
		int theLevel;

		int i;
		
		// Resolve required components.
		itsEmitter = new ParticleEmitter[5];
		itsEmitterMotor = new ParticleEmitterMotor[5];
		
		// First item must be named "FireEmitter".
		theSource = itsTransform.Find("FireEmitter");
		theSourceObject = theSource.gameObject;
		
		itsEmitter[0] = theSource.GetComponent<ParticleEmitter>();
		itsEmitterMotor[0] = itsEmitter[0].GetComponent<ParticleEmitterMotor>();
		
		theFirePosition = theSource.position;
		theFireRotation = theSource.rotation;
		
		theSystem = itsEmitter[0];
		theLevel = GetRuntimeLevel();
		// A level of 3 sets both the minimum and maximum emission to 3, while levels 0 and 1 keep
		// the prefab values. This is set before cloning, so the four copies inherit it.
		if (1 < theLevel)
		{
			theSystem.maxEmission = theLevel;
			theSystem.minEmission = theLevel;
		}
		
		// Instantiate GameObjects with following particle emitters.
		for (i = 1; i < 5; ++i)
		{
			itsEmitter[i] = Instantiate(theSourceObject, theFirePosition, theFireRotation).GetComponent<ParticleEmitter>();
			itsEmitter[i].transform.parent = itsTransform;	
			
			// Apply rotation.
			itsEmitterMotor[i] = itsEmitter[i].GetComponent<ParticleEmitterMotor>();
			itsEmitterMotor[i].SetRotation(itsEmitterAngle[i]);
		}		
	}
	
	public override void TriggerOn()
	{
		// Presses during the 0.49 s busy window are dropped rather than queued.
		if (isFireActive)
			return;
		
		StartCoroutine(FireSequence());
	}
	
	private IEnumerator FireSequence()
	{
		int theIndex;
		
		isFireActive = true;
		
		if (itsAudioSource)
			itsAudioSource.Play();
		
		for (theIndex = 0; theIndex < 5; ++theIndex)
		{
			// Each motor's ParticleStart runs as a coroutine owned by this component.
			StartCoroutine(itsEmitterMotor[theIndex].ParticleStart());
			// Emits one particle per emitter, with size 0.7 and a lifetime of 0.27 s.
			itsEmitter[theIndex].Emit(itsEmitPosition, itsEmitVelocity,  0.7f, 0.27f, Color.white);
		}
		
		yield return new WaitForSeconds(0.49f);
		
		isFireActive = false;
	}

	// Query the state.
	public override bool GetStatus()
	{
		return isFireActive;
	}
	
	// Query the palette ID.
	public override int GetArmamentId()
	{
		return 0x49;
	}
	
	// Query the display name.
	public override string GetDisplayName()
	{
		return "Needlefan";
	}
	
	// Query the affecting range parameter.
	public override Vector4 GetActionRange()
	{
		return new Vector4(25.0f, 30.0f, 0.25f, 0.50f); 
	}
	
	// Query the equivalent method level against wreck count:
	//  0: < 3
	//  1: < 10
	//  2: >= 10
	public override int WreckToLevel(int theWreckCount)
	{
		if (theWreckCount < 3) 
			return 0;
		else 
		{
			return (theWreckCount < 10) ? 1 : 2;
		}
	}
}
