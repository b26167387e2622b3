using UnityEngine;
using System.Collections;

[System.Serializable]
public class ParticleEmitterMotor : MonoBehaviour
{
//Defines
	//Enemy Object
	public float itsHoldTime;

	//Misc

//Variables
	//Components
	private Transform itsTransform;
	private ParticleEmitter itsParticleEmitter;

	//Components
	//Actions

	//Status

	//Misc
	private bool isActive;
	private Quaternion itsInitialRotation;
	private Quaternion itsStartRotation;
	private float itsActualHoldTime;


//MonoBehaviour Functions
	public virtual void Awake()
	{
		//Components
		itsTransform = transform;
		itsParticleEmitter = GetComponent<ParticleEmitter>();

		//Statas
		itsInitialRotation = itsTransform.localRotation;
		isActive = false;
		// The hold time is shortened by the 0.05 second emit burst, but never below 0.1 seconds;
		// for example, 0.5 gives 0.45 and 0.1 gives 0.1.
		itsActualHoldTime = Mathf.Max(itsHoldTime - 0.05f, 0.1f);
	}


	public virtual void Update()
	{
		//Always Fix Rotation While Active
		if (isActive)
			itsTransform.rotation = itsStartRotation;
	}


//EnemyShell Functions
	public virtual void SetRotation(float theAngle)
	{
		//Set Rotation
		itsTransform.localRotation = Quaternion.Euler(0, 0, theAngle);
		// This becomes the default aim that ParticleFire and ParticleStart restore before every
		// shot.
		itsInitialRotation = itsTransform.localRotation;
	}

	public virtual IEnumerator ParticleFire(float theOffset)
	{
		// A call while a shot is still running does nothing, so shots never overlap or change
		// their aim mid-flight.
		if (!isActive)
		{
			//Set Angle
			itsTransform.localRotation = itsInitialRotation;
			// A nonzero offset replaces the initial angle as an absolute local angle rather than
			// adding to it.
			if (theOffset != 0)
				itsTransform.localRotation = Quaternion.Euler(0, 0, theOffset);
			// The world rotation is stored so Update can hold it even while the parent turns.
			itsStartRotation = itsTransform.rotation;
			isActive = true;

			//Run Emitter
			itsParticleEmitter.emit = true;
			yield return new WaitForSeconds(0.05f);
			itsParticleEmitter.emit = false;
			yield return new WaitForSeconds(itsActualHoldTime);

			//Wait For All Particles are Gone
			isActive = false;
		}
	}

	public virtual IEnumerator ParticleStart()
	{
		if (!isActive)
		{
			//Set Angle
			itsTransform.localRotation = itsInitialRotation;
			itsStartRotation = itsTransform.rotation;
			isActive = true;

			//Hold While Active
			yield return new WaitForSeconds(itsHoldTime);
			isActive = false;
		}
	}
}
