/// <summary>
/// Moves toward a target within 300 units in the fixed DISTANCE mode and fires only while it is
/// between 12 and 30 units away, both ends excluded. Farther targets make it prowl when
/// itsProwlRange is zero or more, otherwise roam free.
/// </summary>
[System.Serializable]
public class EnemyB84Controller : EnemyMainController
{
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 300)
		{
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.DISTANCE);
			if (theTargetDistance < 30 && 12 < theTargetDistance)
	        	itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
		}
		else if (0 <= itsProwlRange)
			itsNavigator.ProwlAround();
		else
			itsNavigator.GoFree();
			
	}
	public override int GetEnemyId()
	{
		return 84;
	}
}
