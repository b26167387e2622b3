/// <summary>
/// Approaches a target within 300 units in the fixed SHOOTING mode and fires under 35. Beyond 300
/// it prowls when itsProwlRange is zero or more, otherwise roams free, and it keeps no state of its
/// own.
/// </summary>
[System.Serializable]
public class EnemyA43Controller : EnemyMainController
{
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 300)
		{
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.SHOOTING);
			if (theTargetDistance < 35)
	        	itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
		}
		else if (0 <= itsProwlRange)
			itsNavigator.ProwlAround();
		else
			itsNavigator.GoFree();
	}
	
	
	public override int GetEnemyId()
	{
		return 43;
	}
}
