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
			// On at 14.5 and above, off at 15.5 and below.
			if (theTargetDistance <= 15.5f)
			{
				itsArmSwitcher.SwitchArmament(false);
				isShakerActive = false;
			}
		}
		else
		{
			if (14.5f <= theTargetDistance)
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
