/*
 * Fires a one-shot radial wave from twelve cloned turrets spaced 30 degrees apart around the z
 * axis. Start builds the clones from the "Turret" child and passes the runtime level to each
 * clone's damage component; TriggerOn then runs FireSequence, which starts every emitter motor's
 * ParticleFire coroutine and blocks new shots for 1.45 seconds through isFireActive.
 */
using UnityEngine;
using System.Collections;

public class ArmWhirlwaveAction : ArmamentAction
{
	Transform	itsTransform;
	AudioSource itsAudioSource;

	Transform[]	itsTurret;
	Transform[] itsEmitter;
	ParticleEmitterMotor[] itsEmitterMotor;

	bool	isFireActive;

	public override void Awake()
	{
		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();

		isFireActive = false;
	}

	public override void Start()
	{
		int theRuntimeLevel;
		Transform theRotator;
		Transform theZero;
		float theOffset;
		int theIndex;
		Vector3 theRotatorPosition;

		theRuntimeLevel = GetRuntimeLevel();
		theOffset = itsTransform.localPosition.y;

		theRotator = itsTransform.Find("Turret");
		theZero = theRotator.Find(gameObject.layer == 11 ? "FireEmitterP" : "FireEmitterE");
		theRotatorPosition = theRotator.localPosition;
		// The template is shifted by the negative of this arm's own local height before cloning,
		// cancelling that offset.
		theRotatorPosition.y = -theOffset;
		theRotator.localPosition = theRotatorPosition;

		itsTurret = new Transform[12];
		itsEmitter = new Transform[12];
		itsEmitterMotor = new ParticleEmitterMotor[12];

		for (theIndex=0;theIndex<12;theIndex++)
		{
			itsTurret[theIndex] = Instantiate(theRotator.gameObject, theRotator.position, theRotator.rotation).transform;
			itsTurret[theIndex].parent = itsTransform;

			// Emitter child name depends on whether the arm is on layer 11.
			itsEmitter[theIndex] = itsTurret[theIndex].Find(gameObject.layer == 11 ? "FireEmitterP" : "FireEmitterE");
			itsEmitter[theIndex].GetComponent<WhirlwaveDamage>().SetPowerRate(theRuntimeLevel);
			itsEmitterMotor[theIndex] = itsEmitter[theIndex].GetComponent<ParticleEmitterMotor>();

			// World rotation, not local: clone 0 sits at 0 degrees and clone 11 at 330.
			itsTurret[theIndex].rotation = Quaternion.Euler(0, 0, 30 * theIndex);
		}
	}

	public override void TriggerOn()
	{
		// Presses during the 1.45-second window are ignored.
		if(!isFireActive) StartCoroutine(FireSequence());
	}

	IEnumerator FireSequence()
	{
		isFireActive = true;
		if ( itsAudioSource ) itsAudioSource.Play();
		foreach (ParticleEmitterMotor theEmitterMotor in itsEmitterMotor)
		{
			StartCoroutine(theEmitterMotor.ParticleFire(0));
		}
		yield return new WaitForSeconds(1.45f);
		isFireActive = false;
	}

	public override bool GetStatus() { return isFireActive; }
	public override int GetArmamentId() { return 61; }
	public override string GetDisplayName() { return "Whirlwave"; }

	public override Vector4 GetActionRange()
	{
		return new Vector4(50, 180, 0.6f, 1.5f);
	}

	public override int WreckToLevel(int theWreckCount)
	{
		int theLevel;
		// Thresholds 5, 15, 50, 150 and 500 give levels 0 to 5; e.g. 20 wrecks give 2 and 200 give
		// 4.
		if (theWreckCount < 50)
		{
			if (theWreckCount < 5) theLevel = 0;
			else if (theWreckCount < 15) theLevel = 1;
			else theLevel = 2;
		}
		else
		{
			if (theWreckCount < 150) theLevel = 3;
			else if (theWreckCount < 500) theLevel = 4;
			else theLevel = 5;
		}
		return theLevel;
	}
}
