/*
 * Chases the target when it is within 100 units. Otherwise it prowls if a prowl area is set, or
 * roams freely if not. Reports enemy id 0.
 */
using UnityEngine;

[System.Serializable]
public class EnemyT00Controller : EnemyMainController
{
	public override void MainControll (float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 100) {
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
		} else if (0 <= itsProwlRange) {
			itsNavigator.ProwlAround();
		} else {
			itsNavigator.GoFree();
		}
	}
	
	public override int GetEnemyId ()
	{
		return 0;
	}
}
