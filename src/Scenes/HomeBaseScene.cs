using UnityEngine;

/// <summary>
/// The home base: the console, the player and the base on the grid.
/// </summary>
public static class HomeBaseScene {

	public static void Build() {
	}

}
