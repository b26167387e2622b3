/*
 * Pushes nearby bodies in time with an audio clip while toggled on. Once the power is on, Update
 * starts the clip and then reads the playback sample position each frame. It stops the clip when
 * playback wraps to the start with the power off, so the current cycle finishes first. The clip is
 * split into halves, and at the start of each half every DamageDetector on another root within 20
 * units gets a force of bias plus or minus power that fades with distance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;


[Serializable]
public class ArmShakerAction : ArmamentAction
{
	public float itsPower;

	public float itsBias;

	private UnityEngine.Transform itsTransform;

	private UnityEngine.AudioSource itsAudioSource;

	/// <summary>
	/// The clip length in samples, used to find the clip's midpoint.
	/// </summary>
	private int itsAudioSize;

	private int itsAudioCurrent;

	private int itsShakePhase;

	private UnityEngine.GameObject itsEmitter;

	private UnityEngine.ParticleEmitter itsEmitterComponent;

	private bool isPowerActive;

	private bool isShakerActive;

	public override void Awake()
	{
		itsTransform = transform;
		itsAudioSource = GetComponent<UnityEngine.AudioSource>();
		// Awake needs an AudioSource with a clip assigned on this object.
		itsAudioSize = itsAudioSource.clip.samples;
		isPowerActive = false;
		isShakerActive = false;
	}

	public override void Start()
	{
		itsEmitter = itsTransform.Find("EffectEmitter").gameObject;
		itsEmitterComponent = itsEmitter.GetComponent<UnityEngine.ParticleEmitter>();
		// For objects under the player root, the sound is made fully 2D.
		if (itsTransform.root.tag == "Player")
		{
			itsAudioSource.spatialBlend = 0;
		}
	}

	public override void Update()
	{
		int currentSample = default(int);
		UnityEngine.Collider[] colliders = null;
		UnityEngine.Collider collider = null;
		UnityEngine.Transform root = null;
		DamageDetector damageDetector = null;
		float pushPower = default(float);
		UnityEngine.Vector3 vector = default(UnityEngine.Vector3);
		if (isShakerActive)
		{
			currentSample = itsAudioSource.timeSamples;
			// A drop in sample position means playback wrapped to the start of the clip.
			if (currentSample < itsAudioCurrent && !isPowerActive)
			{
				isShakerActive = false;
				itsAudioSource.Stop();
			}
			itsAudioCurrent = currentSample;
			if (isShakerActive)
			{
				colliders = UnityEngine.Physics.OverlapSphere(itsTransform.position, 20.0f);
				if (colliders != null)
				{
					// The first half of the clip pushes with bias+power and emits once; the second
					// half uses bias−power. pushPower is only set when the phase changes, so on other
					// frames it stays 0.
					if (itsAudioCurrent * 2 < itsAudioSize)
					{
						if (itsShakePhase != 0)
						{
							itsShakePhase = 0;
							pushPower = itsBias + itsPower;
							itsEmitterComponent.Emit();
						}
					}
					else if (itsShakePhase != 1)
					{
						itsShakePhase = 1;
						pushPower = itsBias - itsPower;
					}
					// Colliders under this object's own root are skipped, so the shaker never
					// pushes its owner.
					root = itsTransform.root;
					System.Collections.IEnumerator enumerator = colliders.GetEnumerator();
					while (enumerator.MoveNext())
					{
						object current = enumerator.Current;
						if (!(current is UnityEngine.Collider))
						{
							// Elements that are not already a Collider are converted through the
							// Boo runtime before the cast.
							current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(UnityEngine.Collider));
						}
						collider = (UnityEngine.Collider)current;
						if (collider.transform.root != root)
						{
							damageDetector = (DamageDetector)collider.GetComponent(typeof(DamageDetector));
							if (damageDetector && damageDetector.RefMainBody())
							{
								vector = itsTransform.position - collider.transform.position;
								// The vector points from the collider toward this object; the
								// factor (20 − d) / 18 is 1 at d = 2, 0.5 at d = 11 and 0 at d =
								// 20.
								damageDetector.HitForce(vector.normalized * ((20 - vector.magnitude) / 18 * pushPower), 1);
							}
						}
					}
				}
			}
		}
		else if (isPowerActive)
		{
			isShakerActive = true;
			itsAudioSource.Play();
			itsAudioCurrent = 0;
			// Setting phase 1 means the first frame in the clip's first half switches to phase 0,
			// emits, and pushes.
			itsShakePhase = 1;
		}
	}

	public override void TriggerOn()
	{
		if (isPowerActive)
		{
			isPowerActive = false;
		}
		else
		{
			isPowerActive = true;
		}
	}

	public override void TriggerOut()
	{
		if (isPowerActive)
		{
			isPowerActive = false;
		}
	}

	public override bool GetStatus()
	{
		return isPowerActive;
	}

	public override int GetArmamentId()
	{
		return 88;
	}

	public override string GetDisplayName()
	{
		return "Shaker";
	}

	public override bool GetOffsetMode()
	{
		return false;
	}

	public override UnityEngine.Vector4 GetActionRange()
	{
		return new UnityEngine.Vector4(20, 180, 0, -1);
	}

	/// <summary>
	/// Fewer than 5 wrecks gives level 0, and any higher count gives level 1.
	/// </summary>
	public override int WreckToLevel(int theWreckCount)
	{
		int num = default(int);
		if (theWreckCount < 5)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		return num;
	}
}
