/// <summary>
/// Approaches a target within 300 units in the fixed SHOOTING mode and fires under 30. Farther
/// targets make it prowl when itsProwlRange is zero or more, otherwise roam free, with no state
/// kept between calls.
/// </summary>
[System.Serializable]
public class EnemyB31Controller : EnemyMainController
{
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 300)
		{
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.SHOOTING);
			if (theTargetDistance < 30)
	        	itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
		}
		else if (0 <= itsProwlRange)
			itsNavigator.ProwlAround();
		else
			itsNavigator.GoFree();
	}
	

	public override int GetEnemyId()
	{
		return 31;
	}
}
