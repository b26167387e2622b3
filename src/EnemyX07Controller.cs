/*
 * Runs an attack cycle. Phase 0 prowls or roams until the target comes within 200. Phase 1 chases
 * in NORMAL mode until within 10. Phase 2 keeps chasing for 8 s. Phase 3 flees in ESCAPE mode for
 * 2 s, then resumes phase 1 if within 300, or otherwise drops back to 0. Armament is switched on
 * at start.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyX07Controller : EnemyMainController
{
	private int itsAttackPhase;
	private EnemyNavigatorMode itsAttackMode;
	private float itsTimeLimit;
	
	public override void StartControll ()
	{
		itsAttackPhase = 0;
		itsArmSwitcher.SwitchArmament(true);
	}
	
	public override void MainControll (float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		switch (itsAttackPhase) {
			case 0:
				if (200 > theTargetDistance) {
					itsAttackPhase = 1;
					itsAttackMode = EnemyNavigatorMode.NORMAL;
				}
				break;
			case 1:
				if (10 > theTargetDistance) {
					itsAttackPhase = 2;
					itsTimeLimit = Time.time + 8;
				}
				break;
			case 2:
				if (itsTimeLimit < Time.time) {
					itsAttackPhase = 3;
					itsAttackMode = EnemyNavigatorMode.ESCAPE;
					itsTimeLimit = Time.time + 2;
				}
				break;
			case 3:
				if (itsTimeLimit < Time.time) {
					if (300 > theTargetDistance) {
						itsAttackPhase = 1;
						itsAttackMode = EnemyNavigatorMode.NORMAL;
					} else {
						itsAttackPhase = 0;
					}
				}
				break;
		}
		// Every phase above 0 steers with the current attack mode, so phase 2 keeps the NORMAL
		// approach.
		if (0 < itsAttackPhase) {
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)itsAttackMode);
		} else if (0 <= itsProwlRange) {
			itsNavigator.ProwlAround();
		} else {
			itsNavigator.GoFree();
		}
	}
	
	/// <summary>
	/// Jumps to phase 3 in NORMAL mode; the phase ends once the stored time limit has passed.
	/// </summary>
	public override void LifeCritical ()
	{
		itsAttackMode = EnemyNavigatorMode.NORMAL;
		itsAttackPhase = 3;
	}
	
	public override int GetEnemyId ()
	{
		return 7;
	}
}
