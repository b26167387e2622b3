/*
 * Holds up to ten collected wreck ids in slots and drops them back into the world one at a time.
 * PickupWreck fills the next slot. DropWreck empties a chosen slot, spawns that wreck below this
 * object and shifts later slots down. isBusy blocks pickups and further drops until that sequence
 * ends. SaveBooty writes the slots to user prefs.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class WreckCatcherP : MonoBehaviour
{
	public GameObject itsWreck;

	public AudioClip itsDropSoundClip;

	public float itsDropSoundVolume;

	private GamePlayerController2 itsPlayerController;

	/// <summary>
	/// Filled ids sit at the front of the array, and zero marks an empty slot.
	/// </summary>
	private int[] itsWrecks;

	private int itsWreckCount;

	private bool isBusy;

	public virtual void Awake()
	{
		itsPlayerController = GetComponent<GamePlayerController2>();
		itsWrecks = new int[10];
		itsWreckCount = 0;
		isBusy = false;
	}

	public virtual bool PickupWreck(int theWreckId)
	{
		// Refuses, returning false, when all slots are full or while a drop is still shifting
		// slots.
		if (itsWreckCount < itsWrecks.Length && !isBusy)
		{
			itsWrecks[itsWreckCount] = theWreckId;
			itsWreckCount++;
			if (itsWreckCount == itsWrecks.Length)
			{
				itsPlayerController.SetHudString("Full load");
			}
			return true;
		}
		return false;
	}

	public virtual int GetWreckCount()
	{
		return itsWreckCount;
	}

	public virtual void SaveBooty()
	{
		if (0 < itsWreckCount)
		{
			// Writes all ten slots, including the zeros of empty ones.
			UserPrefsManager.SetIntTable("01C00", itsWrecks);
		}
	}

	public virtual int GetWreckId(int theRoomIndex)
	{
		// Has no range check, so the index must be 0 to 9.
		return itsWrecks[theRoomIndex];
	}

	public virtual bool RefBusy()
	{
		return isBusy;
	}

	public virtual void DropWreck(int theRoomIndex)
	{
		// A zero id marks an empty slot, so nothing drops from it.
		if (0 < itsWrecks[theRoomIndex] && !isBusy)
		{
			isBusy = true;
			StartCoroutine(DropSequence(theRoomIndex));
		}
	}

	public virtual IEnumerator DropSequence(int theRoomIndex)
	{
		int theWreckId = itsWrecks[theRoomIndex];
		// Cleared at once so the slot already reads empty during the wait below.
		itsWrecks[theRoomIndex] = 0;
		// Waits until nothing lies within 3.7 units below, just past the 3.6-unit drop point.
		while (Physics.Raycast(transform.position, transform.up * -1f, 3.7f))
		{
			yield return null;
		}
		Vector3 theDropPosition = transform.TransformPoint(new Vector3(0f, -3.6f, 0f));
		AudioSource.PlayClipAtPoint(itsDropSoundClip, theDropPosition, itsDropSoundVolume);
		GameObject theWreck = Instantiate(itsWreck, theDropPosition, Quaternion.identity);
		theWreck.GetComponent<Rigidbody>().AddForce(transform.TransformDirection(Vector3.up * -50f), ForceMode.VelocityChange);
		yield return null;
		theWreck.GetComponent<EnemyWreckController>().SetWreckId(theWreckId);
		if (theRoomIndex < itsWrecks.Length - 1)
		{
			// Moves each later slot down one every 0.1 s. Dropping slot 2 moves 3 into 2, 4 into 3
			// and so on, which takes 0.7 s.
			for (int theIndex = theRoomIndex + 1; theIndex < itsWrecks.Length; theIndex++)
			{
				yield return new WaitForSeconds(0.1f);
				itsWrecks[theIndex - 1] = itsWrecks[theIndex];
				itsWrecks[theIndex] = 0;
			}
		}
		itsWreckCount--;
		yield return new WaitForSeconds(0.2f);
		// Pickups and drops resume only after the shift plus a further 0.2 s.
		isBusy = false;
	}
}
