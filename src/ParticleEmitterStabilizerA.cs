using UnityEngine;
using System.Collections;

[System.Serializable]
public class ParticleEmitterStabilizerA : MonoBehaviour
{
//Defines
	//Enemy Object

	//Misc

//Variables
	//Components
	//Components
	//Actions

	//Status

	//Misc

//MonoBehaviour Functions
	public virtual IEnumerator Start()
	{
		Transform theTransform = null;
		ParticleEmitter theEmitter = null;
		Quaternion theRotation = new Quaternion();

		//Find Components
		theTransform = transform;
		theEmitter = GetComponent<ParticleEmitter>();

		//Get Initial Rotation
		theRotation = theTransform.rotation;

		// Loops forever, holding the world rotation captured at Start through each emit and until
		// its last particle is gone.
		while (true)
		{
			//Wait For Emitting Start
			while (!theEmitter.emit)
				yield return new WaitForSeconds(0.1f);

			//While Emitting
			while (theEmitter.emit)
			{
				//Fix Rotation
				theTransform.rotation = theRotation;
				// While emitting, the rotation is pinned every frame; the idle wait polls every
				// 0.1 seconds instead.
				yield return null;
			}

			//While Particles are Left
			while (0 < theEmitter.particleCount)
			{
				//Fix Rotation
				theTransform.rotation = theRotation;
				yield return null;
			}
		}
	}
}
