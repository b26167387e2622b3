/*
 * Within 150 units it moves toward the target in its attack mode and fires once within 25.
 * Otherwise it prowls if a prowl area is set, or roams freely.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyX48Controller : EnemyMainController
{
	private EnemyNavigatorMode itsAttackMode;
	
	public override void StartControll ()
	{
		itsAttackMode = EnemyNavigatorMode.SHOOTING2;
	}
	
	public override void MainControll (float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 150) {
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)itsAttackMode);
			if (theTargetDistance < 25) {
				itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
			}
		} else if (0 <= itsProwlRange) {
			itsNavigator.ProwlAround();
		} else {
			itsNavigator.GoFree();
		}
	}
	
	/// <summary>
	/// Switches the attack mode from SHOOTING2 to ESCAPE. StartControll runs only once, so the
	/// change lasts for the rest of the enemy's life.
	/// </summary>
	public override void LifeCritical ()
	{
		itsAttackMode = EnemyNavigatorMode.ESCAPE;
	}
	
	public override int GetEnemyId ()
	{
		return 48;
	}
}
