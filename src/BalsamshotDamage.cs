/*
 * Applies a push-away hit to whatever its particles collide with, scaled by base power, a clamped
 * level rate and a luck shift.
 */
using UnityEngine;

public class BalsamshotDamage : MonoBehaviour
{
	public float itsPower;

	Transform	itsTransform;
	Transform	itsRoot;

	float		itsPowerRate;
	float		itsLuckShift;
	float		itsActualPower;

	public virtual void Awake()
	{
		itsTransform = transform;

		itsPowerRate = 1;
		itsLuckShift = 1;
		itsActualPower = itsPower;
	}

	public virtual void Start()
	{
		itsRoot = itsTransform.root;
	}

	public virtual void OnParticleCollision(GameObject theTarget)
	{
		DamageDetector theDamageDetector = null;
		Transform theTargetTransform = null;

		theDamageDetector = theTarget.GetComponent<DamageDetector>();
		if( theDamageDetector )
		{
			theTargetTransform = theTarget.transform;
			// The root comparison skips the shooter's own hierarchy; the push runs from this
			// emitter toward the target.
			if ( theTargetTransform.root != itsRoot ) theDamageDetector.HitRadius(itsActualPower * (theTargetTransform.position-itsTransform.position).normalized, (int)EffectLayer.BalsamshotHit, false);
		}
	}

	public virtual void SetPowerRate(float theValue)
	{
		// Rate is held to 0.5–10, so level 0 still gives half power.
		itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);
		itsActualPower = itsPower * itsPowerRate * itsLuckShift;
	}

	public virtual void SetLuckLevel(int theLevel)
	{
		itsLuckShift = 1 + theLevel * 0.01f;
		itsActualPower = itsPower * itsPowerRate * itsLuckShift;
	}
}
