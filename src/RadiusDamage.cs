/*
 * Pushes damage outward from this object onto any target its particles hit, away from this object
 * toward the target. Base power is scaled by a power rate and a luck shift, and both setters keep
 * the product cached in the actual power.
 */
using UnityEngine;

[System.Serializable]
public class RadiusDamage : MonoBehaviour
{
//Defines
	//Enemy Object
	public float itsPower;
	public bool isPiercing;

	//Misc

//Variables
	//Components
	private Transform itsTransform;

	//Components 
	//Actions

	//Status
	private float itsPowerRate;
	private float itsLuckShift;
	private float itsActualPower;


//MonoBehaviour Functions
	public virtual void Awake()
	{
		//Components
		itsTransform = transform;

		//Statse
		itsPowerRate = 1;
		itsLuckShift = 1;
		itsActualPower = itsPower;
	}

	public virtual void OnParticleCollision(GameObject theTarget)
	{
		//Check
		DamageDetector theDetector = null;
		theDetector = (DamageDetector)theTarget.GetComponent(typeof(DamageDetector));
		// Targets without a DamageDetector are skipped. The vector's length is the actual power.
		if (theDetector)
			theDetector.HitRadius(itsActualPower * (theTarget.transform.position - itsTransform.position).normalized, 0, isPiercing);
	}

	//EnemyShell Functions
	public virtual void SetPowerRate(float theValue)
	{
		// Rate is clamped to 0.5–10. For example, base 10 with a requested rate of 20 gives rate
		// 10, and with luck shift 1.05 that gives actual power 105.
		itsPowerRate = Mathf.Clamp(theValue, 0.5f, 10);
		itsActualPower = itsPower * itsPowerRate * itsLuckShift;
	}

	public virtual void SetLuckLevel(int theLevel)
	{
		// Each luck level adds 1%, so level 5 gives 1.05. A negative level lowers the shift, and
		// level -100 makes it 0.
		itsLuckShift = 1 + theLevel * 0.01f;
		itsActualPower = itsPower * itsPowerRate * itsLuckShift;
	}
}
