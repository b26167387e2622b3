/*
 * Accepts every wreck pickup request and stores nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class WreckCatcherE : MonoBehaviour
{
	public virtual bool PickupWreck()
	{
		return true;
	}
}
