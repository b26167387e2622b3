/// <summary>
/// Approaches a target within 300 units in NORMAL mode, otherwise prowls when itsProwlRange is zero
/// or more, or roams free. Separately, it switches the shaker armament by target distance, and
/// isShakerActive holds the last requested state so SwitchArmament is called only on a change.
/// </summary>
[System.Serializable]
public class EnemyD88Controller : EnemyMainController
{
	private bool isShakerActive;	
	
	public override void StartControll()
	{
		isShakerActive = false;
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 300)
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
		else if (0 <= itsProwlRange)
			itsNavigator.ProwlAround();
		else
			itsNavigator.GoFree();
			
		if (isShakerActive)
		{
			// On below 14.5, off above 15.5.
			if (15.5f < theTargetDistance)
			{
				itsArmSwitcher.SwitchArmament(false);
				isShakerActive = false;
			}
		}
		else
		{
			if (theTargetDistance < 14.5f)
			{
				itsArmSwitcher.SwitchArmament(true);
				isShakerActive = true;
			}
		}
	}
	
	
	public override int GetEnemyId()
	{
		return 88;
	}
}
