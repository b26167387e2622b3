using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The armaments that launch objects, hang orbs on the ship, work on what is around it, or change
/// the ship itself.
/// </summary>
public static class DeviceArmamentPrefabs {

	public static void Build(Transform theTemplates, List<GameObject> theArmaments) {
	}

}
