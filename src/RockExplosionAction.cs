/*
 * Waits one frame after start, then spawns up to five stones around this object. Each stone is
 * pushed outward along its offset plus random jitter. The offsets are shared by all instances and
 * built only once.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class RockExplosionAction : MonoBehaviour
{
	public GameObject itsStone;

	[NonSerialized]
	public static Vector3[] itsOffset;

	public virtual IEnumerator Start()
	{
		Vector3 thePosition = default(Vector3);
		int theIndex = default(int);
		if (itsOffset == null)
		{
			// Unit vectors 72 degrees apart form a regular pentagon, starting straight up.
			itsOffset = new Vector3[5];
			itsOffset[0] = new Vector3(0f, 1f, 0f);
			itsOffset[1] = new Vector3(0.951f, 0.309f, 0f);
			itsOffset[2] = new Vector3(0.588f, -0.809f, 0f);
			itsOffset[3] = new Vector3(-0.588f, -0.809f, 0f);
			itsOffset[4] = new Vector3(-0.951f, 0.309f, 0f);
		}
		yield return null;
		thePosition = transform.position;
		for (theIndex = 0; theIndex < 5; theIndex++)
		{
			// Each point gets a stone with an 80% chance, so one blast yields zero to five stones.
			if (!(UnityEngine.Random.value >= 0.8f))
			{
				// The push is (offset + a random point in the unit circle) × 500, passed to the
				// stone's ThrustMotor.
				GameObject theStone = Instantiate(itsStone, thePosition + itsOffset[theIndex], Quaternion.identity);
				((ThrustMotor)theStone.GetComponent(typeof(ThrustMotor))).AddExternalForce((itsOffset[theIndex] + (Vector3)UnityEngine.Random.insideUnitCircle) * 500f);
			}
		}
	}
}
