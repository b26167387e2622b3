/// <summary>
/// Turns its armament on once in StartControll, and nothing here turns it off. It then approaches a
/// target within 300 units in NORMAL mode, otherwise prowls when itsProwlRange is zero or more, or
/// roams free.
/// </summary>
[System.Serializable]
public class EnemyD46Controller : EnemyMainController
{
	public override void StartControll()
	{
		itsArmSwitcher.SwitchArmament(true);
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 300)
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
		else if (0 <= itsProwlRange)
			itsNavigator.ProwlAround();
		else
			itsNavigator.GoFree();
	}
	
	public override int GetEnemyId()
	{
		return 46;
	}
}
