/// <summary>
/// Steers at a target within 300 units in itsAttackMode, which starts as NORMAL, and fires when it
/// is under 20. Farther targets make it prowl when itsProwlRange is zero or more, otherwise roam
/// free. LifeCritical swaps the mode to ESCAPE until StartControll runs again.
/// </summary>
[System.Serializable]
public class EnemyA59Controller : EnemyMainController
{
	private EnemyNavigatorMode itsAttackMode;

	public override void StartControll()
	{
		itsAttackMode = EnemyNavigatorMode.NORMAL;
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 300)
		{
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)itsAttackMode);
			if (theTargetDistance < 20)
	        	itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
		}
		else if (0 <= itsProwlRange)
			itsNavigator.ProwlAround();
		else
			itsNavigator.GoFree();
	}
	
	public override void LifeCritical()
	{
		itsAttackMode = EnemyNavigatorMode.ESCAPE;
	}	
	
	public override int GetEnemyId()
	{
		return 59;
	}
}
