using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The armaments that fire particles: streams, bursts and repeaters.
/// </summary>
public static class ShotArmamentPrefabs {

	public static void Build(Transform theTemplates, List<GameObject> theArmaments) {
	}

}
