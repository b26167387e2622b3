using UnityEngine;

/// <summary>
/// The battle field: the console, the player's ship, the monitor and the enemies of the chosen field.
/// </summary>
public static class BattleFieldScene {

	public static void Build() {
	}

}
