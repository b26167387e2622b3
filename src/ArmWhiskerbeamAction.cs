/*
 * Projects six short fan-shaped beams that damage what they touch, with beam life tied to an audio
 * clip. TriggerOn toggles isFireActive; Update starts the beam as soon as firing begins but stops
 * it only when the clip's playback position falls below its previous reading while firing is off.
 * Beam brightness pulses with the clip position, and damage power is base power times the
 * runtime-level rate and the luck shift.
 */
using UnityEngine;

public class ArmWhiskerbeamAction : ArmamentAction
{
	public float itsBeamPower;

	[System.NonSerialized]
	static Quaternion[] itsRendererAngle;


	Transform		itsTransform;
	AudioSource		itsAudioSource;
	int			itsAudioSize;
	int			itsAudioCurrent;

	GameObject		itsRenderer;
	Transform[]		itsRendererTransform;
	LineRenderer[] itsRendererComponent;
	Transform[]		itsHitTransform;
	ParticleEmitter[] itsHitEmitter;

	Color		itsEndColor;
	Vector3	itsLocalOrigin;

	float	itsPowerRate;
	float	itsLuckShift;
	float	itsActualPower;

	bool	isFireActive;
	bool	isBeamActive;

	public override void Awake()
	{
		if (itsRendererAngle == null)
		{
			itsRendererAngle = new Quaternion[6];
			itsRendererAngle[0] = Quaternion.Euler(0, 0, -60);
			itsRendererAngle[1] = Quaternion.Euler(0, 0, -40);
			itsRendererAngle[2] = Quaternion.Euler(0, 0, -20);
			itsRendererAngle[3] = Quaternion.Euler(0, 0, 20);
			itsRendererAngle[4] = Quaternion.Euler(0, 0, 40);
			itsRendererAngle[5] = Quaternion.Euler(0, 0, 60);
		}

		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();
		// Clip length in samples sets the period of the alpha pulse.
		itsAudioSize = itsAudioSource.clip.samples;

		itsEndColor = new Color(1, 0.8f, 0, 0.4f);
		itsLocalOrigin = new Vector3(0, -0.2f, 0);

		itsPowerRate = 1;
		itsLuckShift = 1;
		itsActualPower = itsBeamPower;

		isFireActive = false;
		isBeamActive = false;
	}

	public override void Start()
	{
		Vector3 theOrigin;
		int theIndex;

		theOrigin = itsTransform.TransformPoint(itsLocalOrigin);
		itsRenderer = itsTransform.Find("BeamRenderer").gameObject;

		itsRendererTransform = new Transform[6];
		itsRendererComponent = new LineRenderer[6];
		itsHitTransform = new Transform[6];
		itsHitEmitter = new ParticleEmitter[6];

		for (theIndex=0;theIndex<6;theIndex++)
		{
			// One copy of the "BeamRenderer" child per fan angle, each with its own "HitEmitter"
			// for impact particles.
			itsRendererTransform[theIndex] = Instantiate(itsRenderer, theOrigin, Quaternion.identity).transform;
			itsRendererTransform[theIndex].parent = itsTransform;
			itsRendererTransform[theIndex].localRotation = itsRendererAngle[theIndex];
			itsRendererComponent[theIndex] = itsRendererTransform[theIndex].GetComponent<LineRenderer>();
			itsRendererComponent[theIndex].endColor = itsEndColor;
			itsHitTransform[theIndex] = itsRendererTransform[theIndex].Find("HitEmitter");
			itsHitEmitter[theIndex] = itsHitTransform[theIndex].GetComponent<ParticleEmitter>();
		}

		SetPowerRate(GetRuntimeLevel());
	}

	public override void Update()
	{
		int theCurrentAudio;
		float theAlpha;
		RaycastHit rayHit = new RaycastHit();
		Vector3 theOrigin;
		DamageDetector theTarget = null;
		int theIndex;

		if (isBeamActive)
		{
			theCurrentAudio = itsAudioSource.timeSamples;
			// A smaller sample position than last frame means playback went back to the start;
			// only then, and only with the trigger off, does the beam shut down.
			if ( theCurrentAudio < itsAudioCurrent && !isFireActive )
			{
				isBeamActive = false;
				itsAudioSource.Stop();
				for (theIndex=0;theIndex<6;theIndex++)
				{
					itsRendererComponent[theIndex].enabled = false;
					if (itsHitEmitter[theIndex].emit)
					{
						itsHitEmitter[theIndex].emit = false;
						itsHitEmitter[theIndex].ClearParticles();
					}
				}
			}
			itsAudioCurrent = theCurrentAudio;

			if (isBeamActive)
			{
				theOrigin = itsTransform.TransformPoint(itsLocalOrigin);

				// Alpha runs from 0.41 at the clip start to 0.99 halfway and back, as cos goes 1
				// to -1 to 1.
				theAlpha = 0.7f - Mathf.Cos(Mathf.PI * 2 * itsAudioCurrent/itsAudioSize) * 0.29f;
				for (theIndex=0;theIndex<6;theIndex++)
				{
					itsRendererComponent[theIndex].startColor = new Color(1, 0.8f, 0, theAlpha);
					// Each beam casts 2.2 units along its own up axis from the shared origin.
					if (Physics.Raycast(theOrigin, itsRendererTransform[theIndex].up, out rayHit, 2.2f))
					{
						theTarget = rayHit.collider.GetComponent<DamageDetector>();
						// Push runs from the origin to the hit point, driving targets outward
						// along the beam.
						if ( theTarget ) theTarget.HitRadius(itsActualPower * (rayHit.point - theOrigin).normalized, (int)EffectLayer.WhiskerbeamHit, false);

						itsHitTransform[theIndex].position = rayHit.point;
						if (!itsHitEmitter[theIndex].emit)
						{
							itsHitEmitter[theIndex].emit = true;
							// Pre-simulating 0.1 seconds makes impact particles visible on the
							// first frame of a hit.
							itsHitEmitter[theIndex].Simulate(0.1f);
						}
					}
					else
					{
						if (itsHitEmitter[theIndex].emit)
						{
							itsHitEmitter[theIndex].emit = false;
							itsHitEmitter[theIndex].ClearParticles();
						}
					}
				}
			}
		}
		else
		{
			if (isFireActive)
			{
				isBeamActive = true;
				itsAudioSource.Play();
				// Resetting the last sample read stops a stale large value from tripping the
				// shutdown check on the first beam frame.
				itsAudioCurrent = 0;
				for (theIndex=0;theIndex<6;theIndex++) itsRendererComponent[theIndex].enabled = true;
			}
		}
	}

	void SetPowerRate(float theValue)
	{
		// Level 3 gives rate 3; with luck level 20 (shift 1.2) power is base × 3.6. Level 0 clamps
		// up to 0.5.
		itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);
		itsActualPower = itsBeamPower * itsPowerRate * itsLuckShift;
	}

	public override void SetLuckLevel(int theLevel)
	{
		// Each luck level adds 1 percent power.
		itsLuckShift = 1 + theLevel * 0.01f;
		itsActualPower = itsBeamPower * itsPowerRate * itsLuckShift;
	}

	public override void TriggerOn()
	{
		if (isFireActive) isFireActive = false;
		else isFireActive = true;
	}

	public override void TriggerOut()
	{
		if (isFireActive) isFireActive = false;
	}

	public override bool GetStatus() { return isFireActive; }
	public override int GetArmamentId() { return 47; }
	public override string GetDisplayName() { return "Whiskerbeam"; }
	public override bool GetOffsetMode() { return true; }

	public override Vector4 GetActionRange()
	{
		return new Vector4(20, 30, 0, -1);
	}

	public override int WreckToLevel(int theWreckCount)
	{
		int theLevel;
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
