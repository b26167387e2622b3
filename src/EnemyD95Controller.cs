/// <summary>
/// Approaches a target within 300 units in NORMAL mode, otherwise prowls when itsProwlRange is zero
/// or more, or roams free. Separately, it toggles the birdlime armament by target distance, using
/// isBirdlimeActive so SwitchArmament is called only when the requested state changes.
/// </summary>
[System.Serializable]
public class EnemyD95Controller : EnemyMainController
{
	private bool isBirdlimeActive;	
	
	public override void StartControll()
	{
		isBirdlimeActive = false;
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 300)
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
		else if (0 <= itsProwlRange)
			itsNavigator.ProwlAround();
		else
			itsNavigator.GoFree();
			
		if (isBirdlimeActive)
		{
			// On below 9.5, off above 10.5.
			if (10.5f < theTargetDistance)
			{
				itsArmSwitcher.SwitchArmament(false);
				isBirdlimeActive = false;
			}
		}
		else
		{
			if (theTargetDistance < 9.5f)
			{
				itsArmSwitcher.SwitchArmament(true);
				isBirdlimeActive = true;
			}
		}
	}
	
	
	public override int GetEnemyId()
	{
		return 95;
	}
}
