/*
 * Runs a shield orb that, once given an owner, makes the DamageDetectors under the owner's parent
 * pass hits on to the orb's own detector. While the owner lives it pulses the orb's alpha, and it
 * destroys itself once the owner is gone. Update steps through phases: 0 waits for SetOwner, 1
 * runs once to set the scapegoats, and 2 pulses or ends. SetShieldLevel scales the defence values
 * that Awake read, on both the orb and its sub-shield.
 */
using UnityEngine;

[System.Serializable]
public class ShieldorbController : MonoBehaviour
{
//Defines
	//Enemy Object

	//Misc

//Variables
	//Components
	private Transform itsTransform;
	private GameObject itsOwner;
	private Transform itsOwnersParent;
	private Transform itsBodyTransform;
	private Transform itsSubBodyTransform;
	private Material itsBodyMaterial;
	private DamageDetector itsDamageDetector;
	private DamageDetector itsSubDamageDetector;

	//Actions

	//Status
	private float itsImpactDefence;
	private float itsBlastDefence;
	private float itsRadiusDefence;

	//Misc
	private int itsPhase;


//MonoBehaviour Functions
	public virtual void Awake()
	{
		//Components
		itsTransform = transform;
		itsBodyTransform = itsTransform.Find("ShieldOrb");
		itsSubBodyTransform = itsBodyTransform.Find("SubShield");
		itsBodyMaterial = itsBodyTransform.GetComponent<Renderer>().material;
		itsDamageDetector = itsBodyTransform.GetComponent<DamageDetector>();
		itsSubDamageDetector = itsSubBodyTransform.GetComponent<DamageDetector>();

		// The base defences are captured once, so repeated SetShieldLevel calls scale from the
		// same values instead of compounding.
		itsImpactDefence = itsDamageDetector.itsImpactDefenceA;
		itsBlastDefence = itsDamageDetector.itsBlastDefenceA;
		itsRadiusDefence = itsDamageDetector.itsRadiusDefenceA;
		itsOwner = null;

		//Status
		itsPhase = 0;

		// Keeps the orb and its sub-shield from colliding with each other.
		Physics.IgnoreCollision(itsBodyTransform.GetComponent<Collider>(), itsSubBodyTransform.GetComponent<Collider>());
	}

	public virtual void Update()
	{
		switch (itsPhase)
		{
		case 1:
			//Set Scapegoat
			DamageDetector[] theDetectors = null;

			// This searches the owner's parent, not the owner, so every detector on that whole
			// body is redirected.
			theDetectors = itsOwnersParent.GetComponentsInChildren<DamageDetector>();
			if (theDetectors != null)
				foreach (DamageDetector theDetector in theDetectors)
				{
					theDetector.SetScapegoat(itsDamageDetector, 1);
				}

			//Go to Next Phase
			itsPhase = 2;
			break;

		case 2:
			//If Owner Exists
			if (itsOwner)
			{
				// The sine has a period of about 0.2 s, so alpha swings between 0.901 and 0.999
				// about five times a second.
				float theAlpha = 0.95f + Mathf.Sin(Time.time * 31.416f) * 0.049f;
				Color theColor = itsBodyMaterial.color;
				theColor.a = theAlpha;
				itsBodyMaterial.color = theColor;
			}
			//But Not Owner
			else
			{
				//Go to Death
				itsPhase = 3;
				// Phase 3 matches no case, so nothing more runs before the destroy takes effect.
				Destroy(this.gameObject);
				break;
			}
			break;
		}
	}

	//EnemyShell Functions
	public virtual void SetOwner(GameObject theOwner)
	{
		Collider[] theColliders = null;

		//Find
		itsOwner = theOwner;
		// The owner must have a parent transform, because every later step reads it.
		itsOwnersParent = itsOwner.transform.parent;

		// A parent tagged "DummyBody" gets no hinge link and no collision ignoring, but the phase
		// still advances to 1.
		if (itsOwnersParent.tag != "DummyBody")
		{

			//Register as Bbit's Child
			this.GetComponent<HingeJoint>().connectedBody = itsOwnersParent.GetComponent<Rigidbody>();

			//Go Interact Immediately
			if (itsOwnersParent.tag == "EnemyBody")
			{
				//Ignore Colliders of Bbit
				theColliders = itsOwnersParent.GetComponentsInChildren<Collider>();
				// The orb and sub-shield ignore every collider on the owner's body, so the joint
				// does not push against it.
				if (theColliders != null)
					foreach (Collider theCollider in theColliders)
					{
						Physics.IgnoreCollision(theCollider, itsBodyTransform.GetComponent<Collider>());
						Physics.IgnoreCollision(theCollider, itsSubBodyTransform.GetComponent<Collider>());
					}
			}
		}

		//Go to Phase A
		itsPhase = 1;
	}

	public virtual void SetLayer(int theLayer)
	{
		//Set Layer Recurrently
		if (theLayer != this.gameObject.layer)
		{
			this.gameObject.layer = theLayer;
			itsBodyTransform.gameObject.layer = theLayer;
			itsSubBodyTransform.gameObject.layer = theLayer;
		}
	}

	public virtual void SetShieldLevel(int theLevel, int theLuck)
	{
		//Check Sign
		float theScale = 0;
		// For example, level 2 with luck 4 gives 2 × 1.2 = 2.4. Level 0 sets every defence to
		// zero.
		theScale = theLevel * (1 + theLuck * 0.05f);

		//For Main Body
		itsDamageDetector.itsImpactDefenceA = itsImpactDefence * theScale;
		itsDamageDetector.itsBlastDefenceA = itsBlastDefence * theScale;
		itsDamageDetector.itsRadiusDefenceA = itsRadiusDefence * theScale;

		//For Sub Body
		itsSubDamageDetector.itsImpactDefenceA = itsImpactDefence * theScale;
		itsSubDamageDetector.itsBlastDefenceA = itsBlastDefence * theScale;
		itsSubDamageDetector.itsRadiusDefenceA = itsRadiusDefence * theScale;
	}

	public virtual void LifeCritical()
	{
		//Critical Mood
		itsBodyMaterial.color = new Color(1, 1, 0);
	}

	public virtual void LifeEnding()
	{
		//Ending Mood
		itsBodyMaterial.color = new Color(1, 0, 0);
	}
}
