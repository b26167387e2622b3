/*
 * Pulls wrecks toward this object while toggled on. Each frame Update collects colliders within
 * itsNetRange, keeps those whose root is tagged "WreckBody", calls HoldLife on the root's
 * EnemyWreckController and, where the collider has a DamageDetector, applies a pull toward the
 * centre plus a drag against its velocity. TriggerOn toggles power, audio and the effect emitter;
 * TriggerOut only switches off, and also clears particles.
 */
using UnityEngine;

public class ArmWreckagenetAction : ArmamentAction
{
	public float itsNetRange;
	Transform		itsTransform;
	AudioSource		itsAudioSource;
	GameObject		itsEmitter;
	ParticleEmitter	itsEmitterComponent;
	bool	isPowerActive;

	public override void Awake()
	{
		itsTransform = transform;
		itsAudioSource = GetComponent<AudioSource>();

		isPowerActive = false;
	}

	public override void Start()
	{
		itsEmitter = itsTransform.Find("EffectEmitter").gameObject;
		itsEmitterComponent = itsEmitter.GetComponent<ParticleEmitter>();

		// On the player's own object the sound is fully 2D.
		if (itsTransform.root.tag == "Player" ) itsAudioSource.spatialBlend = 0;
	}

	public override void Update()
	{
		Collider[] colliders = null;
		Transform theTargetObject = null;
		DamageDetector theDamageDetector = null;
		Rigidbody theTargetRigidbody = null;
		Vector2 thePositionToCenter = new Vector2();
		Vector2 thePullForce = new Vector2();
		Vector2 theTargetVelocity = new Vector2();

		if (isPowerActive)
		{
			colliders = Physics.OverlapSphere(itsTransform.position, itsNetRange);
			if (colliders != null)
			{
				foreach ( Collider theTarget in colliders )
				{
					theTargetObject = theTarget.transform.root;
					if ( theTargetObject.tag == "WreckBody" )
					{
						// Runs once per matching collider each frame, so a wreck with several
						// colliders gets several calls; its root must carry an
						// EnemyWreckController.
						theTargetObject.GetComponent<EnemyWreckController>().HoldLife();

						theDamageDetector = theTarget.GetComponent<DamageDetector>();
						if ( theDamageDetector )
						{
							// Stored as Vector2, so z is dropped and the pull acts in the x-y
							// plane.
							thePositionToCenter = itsTransform.position - theTarget.transform.position;
							// Pull is 100 within 4 units of the centre and 1000 beyond.
							thePullForce = thePositionToCenter.normalized * (thePositionToCenter.magnitude < 4 ? 100 : 1000);
							theTargetRigidbody = theTarget.GetComponent<Rigidbody>();
							if ( theTargetRigidbody )
							{
								theTargetVelocity = theTargetRigidbody.velocity;
								// Factor cos(angle) - 2 lies between -3 and -1, so this term
								// always opposes velocity: ×80 for a wreck heading straight in,
								// ×240 for one heading straight out.
								thePullForce += theTargetVelocity * (Mathf.Cos(Vector2.Angle(thePositionToCenter, theTargetVelocity) * Mathf.Deg2Rad) - 2) * 80;
							}
							theDamageDetector.HitForce(thePullForce, 1);
						}
					}
				}
			}
		}
	}

	public override void TriggerOn()
	{
		if (isPowerActive)
		{
			isPowerActive = false;
			itsAudioSource.Stop();
			itsEmitterComponent.emit = false;
		}
		else
		{
			isPowerActive = true;
			itsAudioSource.Play();
			itsEmitterComponent.emit = true;
		}
	}

	public override void TriggerOut()
	{
		if (isPowerActive)
		{
			isPowerActive = false;
			itsAudioSource.Stop();
			itsEmitterComponent.emit = false;
			itsEmitterComponent.ClearParticles();
		}
	}

	public override bool GetStatus() { return isPowerActive; }
	public override int GetArmamentId() { return 94; }
	public override string GetDisplayName() { return "Wreckagenet"; }
	public override bool GetOffsetMode() { return false; }

	public override Vector4 GetActionRange()
	{
		return new Vector4(itsNetRange, 180, 0, -1);
	}

	public override int WreckToLevel(int theWreckCount)
	{
		int theLevel;
		if (theWreckCount < 5) theLevel = 0;
		else theLevel = 1;
		return theLevel;
	}
}
