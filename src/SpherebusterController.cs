/*
 * Delivers one short lightning burst. Start waits 0.05 s, then FireAction records a DamageDetector
 * and a damage vector for each collider in an 18-unit sphere. Update applies those vectors every
 * frame while the beam is active. After about 0.05 s the beam stops, the texture offset steps
 * through two more frames, and the object destroys itself. The values set by SetShellLevel only
 * count if they are set before FireAction runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpherebusterController : MonoBehaviour
{
//Defines
	//Enemy Object
	public float itsPower;

	//Misc

//Variables
	//Components
	private Material itsMaterial;
	private GameObject itsEffectEmitter;

	//Components 
	//Actions

	//Status
	private DamageDetector[] itsHitTargets;
	private Vector2[] itsHitDamage;
	private int itsHitCount;
	private int itsHitMask;

	private int itsPowerRate;
	private float itsLuckShift;
	private float itsActualPower;
	private float itsSelfDamage;

	//Misc
	private bool isBeamActive;


//MonoBehaviour Functions
	public virtual void Awake()
	{
		//Status
		itsHitCount = 0;
		itsPowerRate = 1;
		itsLuckShift = 1;
		itsActualPower = itsPower;
		// Damage to its own body defaults to 1% of base power.
		itsSelfDamage = itsPower * 0.01f;

		//Misc
		isBeamActive = false;
	}

	public virtual IEnumerator Start()
	{
		//Get Prefabs and Material
		itsMaterial = this.transform.Find("Spherebuster").GetComponent<Renderer>().material;
		itsEffectEmitter = this.transform.Find("EffectEmitter").gameObject;

		//Set Mask
		itsHitMask = (this.gameObject.layer != 11) ? 63488 : 59392;

		//Hold a While
		yield return new WaitForSeconds(0.05f);

		//Fire Lightning Recurrently
		FireAction();
		// The flag is raised only after FireAction has filled the arrays, so Update never reads
		// them unset.
		isBeamActive = true;

		itsMaterial.mainTextureOffset = new Vector2(0.3f, 0);
		yield return new WaitForSeconds(0.05f);

		//All Rays are Leaving
		isBeamActive = false;
		itsMaterial.mainTextureOffset = new Vector2(0.55f, 0);
		yield return new WaitForSeconds(0.05f);
		itsMaterial.mainTextureOffset = new Vector2(0.8f, 0);
		yield return new WaitForSeconds(0.05f);

		//Destroy Self Game Object
		Destroy(this.gameObject);
	}

	public virtual void Update()
	{
		//Apply Damage Recurrently
		int theCounter = 0;
		// Each frame of the active window, every recorded target is hit again with its stored
		// vector, with 20 and piercing passed along.
		if (isBeamActive && 0 < itsHitCount)
			for (theCounter = 0; theCounter < itsHitCount; theCounter++)
				itsHitTargets[theCounter].HitRadius(itsHitDamage[theCounter], 20, true);
	}

	private void FireAction()
	{
		Transform theTransform = null;
		Transform theRoot = null;
		Collider[] theColliders = null;
		Vector3 theOrigin = new Vector3();
		float theDistance = 0;
		RaycastHit[] theHits = null;
		float theDamage = 0;
		DamageDetector theDetector = null;

		//Get Components
		theTransform = transform;
		theRoot = theTransform.root;

		//Gather Hitted Objects' Detectors
		theColliders = Physics.OverlapSphere(theTransform.position, 18);
		if (theColliders != null)
		{
			// The arrays are sized to the overlap count, and each collider adds at most one entry.
			itsHitTargets = new DamageDetector[theColliders.Length];
			itsHitDamage = new Vector2[theColliders.Length];
			theOrigin = theTransform.position;

			foreach (Collider theCollider in theColliders)
			{
				// Colliders under the same root skip the sphere cast and get only the self-damage,
				// carried in the vector's y component.
				if (theCollider.transform.root == theRoot)
				{
					//Just Hit Own Object
					theDetector = (DamageDetector)theCollider.GetComponent(typeof(DamageDetector));
					if (theDetector)
					{
						theDamage = itsSelfDamage;
						itsHitTargets[itsHitCount] = theDetector;
						itsHitDamage[itsHitCount] = new Vector2(0, theDamage);
						itsHitCount++;
					}
				}
				else
				{
					// Distance is measured to the nearest point on the collider's bounds, so large
					// objects whose centre lies beyond 18 can still qualify.
					theDistance = (theCollider.ClosestPointOnBounds(theOrigin) - theOrigin).magnitude;

					//Define Shock Effect
					if (theDistance < 18)
					{
						//Do Boom
						theHits = Physics.SphereCastAll(theOrigin, 1, theCollider.bounds.center - theOrigin, 18, itsHitMask);

						foreach (RaycastHit theHit in theHits)
						{
							if (theHit.collider == theCollider)
							{
								//Hit Forward
								theDamage = (1 - Mathf.Pow((theHit.point - theOrigin).magnitude / 18, 3)) * itsActualPower;
								if (0 < theDamage)
								{
									theDetector = (DamageDetector)theCollider.GetComponent(typeof(DamageDetector));
									if (theDetector)
									{
										itsHitTargets[itsHitCount] = theDetector;
										// The stored vector points from the origin to the target's
										// transform, with the falloff damage as its length.
										itsHitDamage[itsHitCount] = theDamage * (theCollider.transform.position - theOrigin).normalized;
										itsHitCount++;
	
										//Do Effect
										Instantiate(itsEffectEmitter, theHit.point, Quaternion.identity).GetComponent<ParticleEmitter>().emit = true;
									}
								}
								// Only the first matching hit is used for each collider.
								break;
							}
						}
					}
				}
			}
		}
	}

//EnemyShell Functions
	public virtual void SetShellLevel(int theLevel, int theLuck)
	{
		//Set Status
		itsPowerRate = theLevel;
		itsLuckShift = 1 + theLuck * 0.01f;
		itsActualPower = itsPower * itsPowerRate * itsLuckShift;
		// Luck raises power but lowers self-damage. For example, level 3 with luck 10 gives shift
		// 1.1, power ×3.3 and self-damage about 0.0273 × base.
		itsSelfDamage = itsPower * itsPowerRate / itsLuckShift * 0.01f;
	}
}
