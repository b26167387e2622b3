/*
 * Fires a rotating pool of eight particle emitters at a fixed cadence while the trigger is held.
 * Start finds the FireEmitter child, sets its emission from the runtime level, clones it seven
 * times under this transform, gives all eight the same blast power rate and caches their motors.
 * TriggerOn starts FireSequence, which fires the next motor and plays the audio every 0.125
 * seconds until TriggerOff clears isFireActive. isFireBusy stops a second FireSequence from
 * running its loop while an earlier one is still alive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;


[Serializable]
public class ArmPumpkinbelchAction : ArmamentAction
{
	private UnityEngine.Transform itsTransform;

	private UnityEngine.AudioSource itsAudioSource;

	/// <summary>
	/// Index 0 is the scene child found in Start; indices 1 to 7 are its clones.
	/// </summary>
	private UnityEngine.GameObject[] itsEmitter;

	private ParticleEmitterMotor[] itsEmitterMotor;

	private UnityEngine.ParticleEmitter itsEffectEmitter;

	/// <summary>
	/// Index of the emitter that fires next, cycling through 0 to 7.
	/// </summary>
	private int itsCurrentEmitter;

	private bool isFireActive;

	/// <summary>
	/// If TriggerOff is followed by TriggerOn within one wait, the new coroutine sees this flag and
	/// exits, and the old loop carries on because isFireActive is true again.
	/// </summary>
	private bool isFireBusy;

	public ArmPumpkinbelchAction()
	{
	}

	public override void Awake()
	{
		itsTransform = transform;
		itsAudioSource = GetComponent<UnityEngine.AudioSource>();
		itsCurrentEmitter = 0;
		isFireActive = false;
		isFireBusy = false;
	}

	public override void Start()
	{
		UnityEngine.Transform source = null;
		UnityEngine.Vector3 position = default(UnityEngine.Vector3);
		UnityEngine.Quaternion rotation = default(UnityEngine.Quaternion);
		UnityEngine.ParticleEmitter particleEmitter = null;
		int level = default(int);
		itsEmitter = new UnityEngine.GameObject[8];
		source = itsTransform.Find("FireEmitter");
		itsEmitter[0] = source.gameObject;
		position = source.position;
		rotation = source.rotation;
		particleEmitter = itsEmitter[0].GetComponent<UnityEngine.ParticleEmitter>();
		level = GetRuntimeLevel();
		// Emission is only overridden above level 1; at level 3, for example, both min and max
		// emission become 3.
		if (1 < level)
		{
			particleEmitter.maxEmission = level;
			particleEmitter.minEmission = level;
		}
		// The clones are made after the emission change, so they copy the adjusted emitter.
		itsEmitter[1] = UnityEngine.Object.Instantiate(itsEmitter[0], position, rotation);
		itsEmitter[1].transform.parent = itsTransform;
		itsEmitter[2] = UnityEngine.Object.Instantiate(itsEmitter[0], position, rotation);
		itsEmitter[2].transform.parent = itsTransform;
		itsEmitter[3] = UnityEngine.Object.Instantiate(itsEmitter[0], position, rotation);
		itsEmitter[3].transform.parent = itsTransform;
		itsEmitter[4] = UnityEngine.Object.Instantiate(itsEmitter[0], position, rotation);
		itsEmitter[4].transform.parent = itsTransform;
		itsEmitter[5] = UnityEngine.Object.Instantiate(itsEmitter[0], position, rotation);
		itsEmitter[5].transform.parent = itsTransform;
		itsEmitter[6] = UnityEngine.Object.Instantiate(itsEmitter[0], position, rotation);
		itsEmitter[6].transform.parent = itsTransform;
		itsEmitter[7] = UnityEngine.Object.Instantiate(itsEmitter[0], position, rotation);
		itsEmitter[7].transform.parent = itsTransform;
		// All eight emitters, the original included, get the runtime level as their BlastDamage
		// power rate.
		itsEmitter[0].GetComponent<BlastDamage>().SetPowerRate(level);
		itsEmitter[1].GetComponent<BlastDamage>().SetPowerRate(level);
		itsEmitter[2].GetComponent<BlastDamage>().SetPowerRate(level);
		itsEmitter[3].GetComponent<BlastDamage>().SetPowerRate(level);
		itsEmitter[4].GetComponent<BlastDamage>().SetPowerRate(level);
		itsEmitter[5].GetComponent<BlastDamage>().SetPowerRate(level);
		itsEmitter[6].GetComponent<BlastDamage>().SetPowerRate(level);
		itsEmitter[7].GetComponent<BlastDamage>().SetPowerRate(level);
		itsEmitterMotor = new ParticleEmitterMotor[8];
		itsEmitterMotor[0] = itsEmitter[0].GetComponent<ParticleEmitterMotor>();
		itsEmitterMotor[1] = itsEmitter[1].GetComponent<ParticleEmitterMotor>();
		itsEmitterMotor[2] = itsEmitter[2].GetComponent<ParticleEmitterMotor>();
		itsEmitterMotor[3] = itsEmitter[3].GetComponent<ParticleEmitterMotor>();
		itsEmitterMotor[4] = itsEmitter[4].GetComponent<ParticleEmitterMotor>();
		itsEmitterMotor[5] = itsEmitter[5].GetComponent<ParticleEmitterMotor>();
		itsEmitterMotor[6] = itsEmitter[6].GetComponent<ParticleEmitterMotor>();
		itsEmitterMotor[7] = itsEmitter[7].GetComponent<ParticleEmitterMotor>();
		// A separate visual emitter that FireSequence switches on and off around the firing loop.
		itsEffectEmitter = itsTransform.Find("EffectEmitter").GetComponent<UnityEngine.ParticleEmitter>();
	}

	public override void TriggerOn()
	{
		if (!isFireActive)
		{
			isFireActive = true;
			StartCoroutine(FireSequence());
		}
	}

	public override void TriggerOff()
	{
		if (isFireActive)
		{
			isFireActive = false;
		}
	}

	private IEnumerator FireSequence()
	{
		if (!isFireBusy)
		{
			isFireBusy = true;
			itsEffectEmitter.emit = true;
			while (isFireActive)
			{
				// The audio source is optional; the Unity object check skips playback when the
				// component is missing.
				if (itsAudioSource)
				{
					itsAudioSource.Play();
				}
				StartCoroutine(itsEmitterMotor[itsCurrentEmitter].ParticleFire(0f));
				// Wraps after index 7, giving the order 0, 1, …, 7, 0; at 0.125 seconds per shot,
				// each emitter fires once per second.
				itsCurrentEmitter = (7 > itsCurrentEmitter) ? 1 + itsCurrentEmitter : 0;
				yield return new UnityEngine.WaitForSeconds(0.125f);
			}
			// Reached only after the loop sees isFireActive false, so the effect can run for up to
			// 0.125 seconds after TriggerOff.
			itsEffectEmitter.emit = false;
			isFireBusy = false;
		}
	}

	public override bool GetStatus()
	{
		return isFireActive;
	}

	public override int GetArmamentId()
	{
		return 48;
	}

	public override string GetDisplayName()
	{
		return "Pumpkinbelch";
	}

	public override UnityEngine.Vector4 GetActionRange()
	{
		return new UnityEngine.Vector4(24, 25, 0.8f, 0);
	}

	/// <summary>
	/// Below 3 wrecks gives level 0, 3 to 9 gives 1, and 10 or more gives 2.
	/// </summary>
	public override int WreckToLevel(int theWreckCount)
	{
		if (theWreckCount < 3)
		{
			return 0;
		}
		return (theWreckCount < 10) ? 1 : 2;
	}
}
