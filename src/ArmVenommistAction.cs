/*
 * Sprays particles from a rotating point on a unit circle in the local x-y plane while toggled on,
 * adding the carrier's smoothed velocity so the mist moves with it. Update keeps a particle clock
 * that emits one particle per 0.02 seconds up to Time.time, and tracks position and speed every
 * frame even when idle so the velocity estimate is ready on firing.
 */
using UnityEngine;

public class ArmVenommistAction : ArmamentAction
{
	Transform itsTransform;
	ParticleEmitter itsEmitter;

	bool	isFireActive;

	Vector3 itsLastPosition;
	Vector3 itsLastSpeed;

	float itsParticleTime;


	public override void Awake()
	{
		itsTransform = transform;

		isFireActive = false;
		itsLastPosition = itsTransform.position;
		itsLastSpeed = Vector3.zero;
	}

	public override void Start()
	{
		itsEmitter = itsTransform.Find("FireEmitter").GetComponent<ParticleEmitter>();
		itsEmitter.GetComponent<RadiusDamage>().SetPowerRate(GetRuntimeLevel());
	}

	public override void Update()
	{
		float theCurrentTime;
		float theCurAngle = 0;
		Vector3 theDirection = new Vector3();
		Vector3 theVelocity;
		Vector3 thePosition = new Vector3();
		Vector3 theSpeed = new Vector3();

		// Velocity is averaged with the previous frame's estimate to smooth jitter. A frame with
		// zero deltaTime keeps the last estimate.
		theVelocity = (0 < Time.deltaTime) ? ((itsTransform.position - itsLastPosition)/Time.deltaTime + itsLastSpeed) * 0.5f : itsLastSpeed;
		if (isFireActive)
		{
			theCurrentTime = Time.time;
			// Catch-up loop: a long frame emits every particle owed since the last one, e.g. 0.1
			// seconds gives five.
			for (;itsParticleTime <= theCurrentTime;)
			{
				// Each step advances the angle by 0.02 × 43.2 = 0.864 radians, so consecutive
				// particles land far apart around the circle.
				theCurAngle = itsParticleTime * 43.2f;
				theDirection = new Vector3(Mathf.Cos(theCurAngle), Mathf.Sin(theCurAngle), 0);
				thePosition = itsTransform.TransformPoint(theDirection) - theVelocity * 0.018f;
				theSpeed = itsTransform.TransformDirection(theDirection * 35) + theVelocity;
				itsEmitter.Emit(thePosition, theSpeed, Random.Range(0.8f, 1.2f), Random.Range(3, 3.5F), Color.white);
				itsParticleTime += 0.02f;
			}
		}
		itsLastSpeed = theVelocity;
		itsLastPosition = itsTransform.position;
	}

	public override void TriggerOn()
	{
		if (isFireActive) isFireActive = false;
		else
		{
			isFireActive = true;
			// Resetting the clock to now prevents a backlog burst for the time spent off.
			itsParticleTime = Time.time;
		}
	}

	public override void TriggerOut()
	{
		if (isFireActive) isFireActive = false;
	}

	public override bool GetStatus() { return isFireActive; }
	public override int GetArmamentId() { return 93; }
	public override string GetDisplayName() { return "Venommist"; }
	public override bool GetOffsetMode() { return false; }

	public override Vector4 GetActionRange()
	{
		return new Vector4(30, 180, 1, -1);
	}

	public override int WreckToLevel(int theWreckCount)
	{
		int theLevel;
		if (theWreckCount < 5) theLevel = 0;
		else theLevel = 1;
		return theLevel;
	}
}
