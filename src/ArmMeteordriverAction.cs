/*
 * Provides a toggleable push field that, on each frame while active, shoves every damageable main
 * body within 28 units away from this object. TriggerOn flips the power on or off, along with its
 * audio and effect emitter. TriggerOut only turns it off and also clears the particles in flight.
 * Update performs the push.
 */
using UnityEngine;

[System.Serializable]
public class ArmMeteordriverAction : ArmamentAction
{
	public float itsPower;
	private Transform itsTransform;
	private AudioSource itsAudioSource;
	private GameObject itsEmitter;
	private ParticleEmitter itsEmitterComponent;
	private bool isPowerActive;
	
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
		
		// Turn 3D-audio off when it's a player's motorcycle.
		if (itsTransform.root.tag == "Player")
			itsAudioSource.spatialBlend = 0.0f;
	}
	
	public override void Update()
	{
		Collider[] theColliders;
		Transform theRoot;
		DamageDetector theDetector;
		Vector3 theForce;

		if (isPowerActive)
		{
			theColliders = Physics.OverlapSphere(itsTransform.position, 28.0f);
			if (theColliders != null)
			{
				theRoot = itsTransform.root;
				foreach (Collider theCollider in theColliders)
				{
					// Skip oneself.
					if (theCollider.transform.root != theRoot)
					{
						// Damageable?
						theDetector = theCollider.GetComponent<DamageDetector>();
						// Only colliders whose DamageDetector reports a main body receive force.
						if (theDetector && theDetector.RefMainBody())
						{
							// A target 10 units due east with itsPower 50 gets a force of (50, 0,
							// 0), and this is reapplied every frame the field stays on.
							theForce = (theCollider.transform.position - itsTransform.position).normalized * itsPower;
							theDetector.HitForce(theForce, 1);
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
			
			// Switching off by toggle only stops emission, so particles already out finish
			// naturally, while TriggerOut clears them.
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
	
	// Query the state.
	public override bool GetStatus()
	{
		return isPowerActive;
	}
		
	// Query the palette ID.
	public override int GetArmamentId()
	{
		return 0x10;
	}
	
	// Query the display name.
	public override string GetDisplayName()
	{
		return "Meteordriver";
	}

	// Query the offset mode.
	public override bool GetOffsetMode()
	{
		return false;
	}
	
	// Query the affecting range parameter.
	public override Vector4 GetActionRange()
	{
		return new Vector4(28.0f, 180.0f, 0.0f, -1.0f); 
	}
	
	// Query the equivalent method level against wreck count:
	//  0: < 5
	//  1: >= 5
	public override int WreckToLevel(int theWreckCount)
	{
		return (theWreckCount < 5) ? 0 : 1;
	}
}
