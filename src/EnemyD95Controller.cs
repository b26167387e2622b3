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
			// On at 9.5 and above, off at 10.5 and below.
			if (theTargetDistance <= 10.5f)
			{
				itsArmSwitcher.SwitchArmament(false);
				isBirdlimeActive = false;
			}
		}
		else
		{
			if (9.5f <= theTargetDistance)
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
