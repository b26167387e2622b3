/*
 * Follows the target within 300 units; otherwise it prowls if a prowl area is set, or roams
 * freely.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyX03Controller : EnemyMainController
{
	private bool isFlowerstormActive;
	
	public override void StartControll ()
	{
		isFlowerstormActive = false;
	}
	
	public override void MainControll (float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 300) {
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
		} else if (0 <= itsProwlRange) {
			itsNavigator.ProwlAround();
		} else {
			itsNavigator.GoFree();
		}
		// Switches the armament on below 99.5 and off above 100.5; the one-unit gap stops a target
		// near 100 from toggling it every frame.
		if (isFlowerstormActive) {
			if (100.5f < theTargetDistance) {
				itsArmSwitcher.SwitchArmament(false);
				isFlowerstormActive = false;
			}
		} else if (99.5f > theTargetDistance) {
			itsArmSwitcher.SwitchArmament(true);
			isFlowerstormActive = true;
		}
	}
	
	public override int GetEnemyId ()
	{
		return 3;
	}
}
