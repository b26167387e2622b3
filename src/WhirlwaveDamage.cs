/*
 * Applies a radial push and a torque to each DamageDetector its particles hit, with the push
 * scaled by a clamped rate and a luck factor.
 */
using UnityEngine;

[System.Serializable]
public class WhirlwaveDamage : MonoBehaviour
{
	public float itsRadiusPower;
	public float itsTorquePower;
	
	private Transform itsTransform;
	
	private float itsPowerRate;
	private float itsLuckShift;
	private float itsActualPower;
	
	public virtual void Awake ()
	{
		itsTransform		= transform;
		itsPowerRate		= 1.0f;
		itsLuckShift		= 1.0f;
		itsActualPower		= itsRadiusPower;
	}

	public virtual void OnParticleCollision (GameObject theTarget)
	{
		DamageDetector theDamageDetector	= null;
		
		theDamageDetector		= theTarget.GetComponent<DamageDetector>();
		if(theDamageDetector){
			// The direction runs from this object to the target, so hits push outward.
			theDamageDetector.HitRadius(itsActualPower * (theTarget.transform.position - itsTransform.position).normalized, 0, false);
			theDamageDetector.HitTorque(itsTorquePower, 0);
		}
	}

	public virtual void SetPowerRate (float theValue)
	{
		// Clamps the rate to 0.5..10; with luck 20, rate 3 gives itsRadiusPower * 3 * 1.2.
		itsPowerRate		= Mathf.Clamp(theValue, 0.5f, 10.0f);
		itsActualPower		= itsRadiusPower * itsPowerRate * itsLuckShift;
	}

	public virtual void SetLuckLevel (int theLevel)
	{
		itsLuckShift		= 1.0f + theLevel * 0.01f;
		itsActualPower		= itsRadiusPower * itsPowerRate * itsLuckShift;
	}
}
