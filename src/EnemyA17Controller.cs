/// <summary>
/// Steers at a target within 300 units in itsAttackMode and fires once it is under 20. Beyond that
/// range it prowls when itsProwlRange is zero or more, otherwise roams free. LifeCritical swaps the
/// mode to ESCAPE, which only StartControll undoes.
/// </summary>
[System.Serializable]
public class EnemyA17Controller : EnemyMainController
{
	private EnemyNavigatorMode itsAttackMode;
	
	public override void StartControll()
	{
		itsAttackMode = EnemyNavigatorMode.SHOOTING2;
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
		return 17;
	}
}
