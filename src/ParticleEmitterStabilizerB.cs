using UnityEngine;

[System.Serializable]
public class ParticleEmitterStabilizerB : MonoBehaviour
{
//Defines
	//Enemy Object

	//Misc

//Variables
	//Components
	private Transform itsTransform;
	private ParticleEmitter itsEmitter;
	//Components
	//Actions

	//Status

	//Misc
	private Quaternion itsRotation;

//MonoBehaviour Functions
	public virtual void Awake()
	{
		//Components
		itsTransform = transform;
		itsEmitter = GetComponent<ParticleEmitter>();

		//Get Initial Rotation
		itsRotation = itsTransform.rotation;
	}

	/// <summary>
	/// The rotation from Awake is enforced only while particles exist; when none are alive the
	/// emitter turns freely with its parent.
	/// </summary>
	public virtual void Update()
	{
		//Just Fix Rotation while Particles are Left
		if (0 < itsEmitter.particleCount)
			itsTransform.rotation = itsRotation;
	}
}
