/*
 * Fires bursts of 239 particles in an upward fan every 0.333 seconds while the trigger is held.
 * The first instance to wake builds a static velocity table that every instance shares. Start
 * picks the emitter child by layer and sets its RadiusDamage power rate from the runtime level.
 * FireSequence loops until TriggerOff, and isFireBusy stops an overlapping coroutine from running
 * a second loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;


[Serializable]
public class ArmSilverpulseAction : ArmamentAction
{
	[NonSerialized]
	private static UnityEngine.Vector3[] itsVelocityTable;

	private UnityEngine.Transform itsTransform;

	private UnityEngine.AudioSource itsAudioSource;

	private UnityEngine.ParticleEmitter itsEmitter;

	private ParticleEmitterMotor itsEmitterMotor;

	private bool isFireActive;

	/// <summary>
	/// This flag is not set in Awake and starts at the default false.
	/// </summary>
	private bool isFireBusy;

	public override void Awake()
	{
		int num = default(int);
		float angle = default(float);
		if (itsVelocityTable == null)
		{
			itsVelocityTable = new UnityEngine.Vector3[239];
			for (num = 0; 239 > num; num++)
			{
				// The angle is 2·asin((n − 119)/120): n = 119 gives 0, which points straight up,
				// and n = 0 and n = 238 give about ∓2.88 radians, so the fan spreads to both
				// sides.
				angle = UnityEngine.Mathf.Asin((num - 119) / 120f) * 2;
				// The y term cos + 1.1 stays above zero at the fan's edges (about 0.13), and the
				// speed rises from 29.5 to 31.6 and back as PingPong steps through 0, 1, 2, 3, 2,
				// 1.
				itsVelocityTable[num] = new UnityEngine.Vector3(UnityEngine.Mathf.Sin(angle), UnityEngine.Mathf.Cos(angle) + 1.1f, 0) * (29.5f + UnityEngine.Mathf.PingPong(num, 3) * 0.7f);
			}
		}
		itsTransform = transform;
		itsAudioSource = GetComponent<UnityEngine.AudioSource>();
		isFireActive = false;
	}

	public override void Start()
	{
		// Layer 11 selects the FireEmitterP child, and any other layer selects FireEmitterE.
		string name = (gameObject.layer != 11) ? "FireEmitterE" : "FireEmitterP";
		itsEmitter = itsTransform.Find(name).GetComponent<UnityEngine.ParticleEmitter>();
		itsEmitter.GetComponent<RadiusDamage>().SetPowerRate(GetRuntimeLevel());
		itsEmitterMotor = itsEmitter.GetComponent<ParticleEmitterMotor>();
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
			while (isFireActive)
			{
				itsAudioSource.Play();
				StartCoroutine(itsEmitterMotor.ParticleStart());
				foreach (UnityEngine.Vector3 theVelocity in itsVelocityTable)
				{
					// Each particle starts at the emitter origin with size 0.5 and lifetime 0.3
					// seconds.
					itsEmitter.Emit(UnityEngine.Vector3.zero, theVelocity, 0.5f, 0.3f, UnityEngine.Color.white);
				}
				yield return new UnityEngine.WaitForSeconds(0.333f);
			}
			isFireBusy = false;
		}
	}

	public override bool GetStatus()
	{
		return isFireActive;
	}

	public override int GetArmamentId()
	{
		return 40;
	}

	public override string GetDisplayName()
	{
		return "Silverpulse";
	}

	public override UnityEngine.Vector4 GetActionRange()
	{
		return new UnityEngine.Vector4(20, 30, 0.32f, 0);
	}

	public override int WreckToLevel(int theWreckCount)
	{
		int num = default(int);
		if (theWreckCount < 50)
		{
			if (theWreckCount < 5)
			{
				num = 0;
			}
			else if (theWreckCount < 15)
			{
				num = 1;
			}
			else
			{
				num = 2;
			}
		}
		else if (theWreckCount < 150)
		{
			num = 3;
		}
		else if (theWreckCount < 500)
		{
			num = 4;
		}
		else
		{
			num = 5;
		}
		return num;
	}
}
