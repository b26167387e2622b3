[System.Serializable]
public class EnemyD09Controller : EnemyMainController
{
	private bool isDeflectorActive;	

	public override void StartControll()
	{
		isDeflectorActive = false;
	}	
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		// Always patrols, whatever the target distance.
		if (0 <= itsProwlRange)
			itsNavigator.PatrolAround(1);
		else
			itsNavigator.GoFree();
			
		if (isDeflectorActive)
		{
			// The 44.5 to 45.5 band is a hysteresis band so the switch does not flicker at the
			// boundary: on below 44.5, off above 45.5.
			if (45.5f < theTargetDistance)
			{
				itsArmSwitcher.SwitchArmament(false);
				isDeflectorActive = false;
			}
		}
		else
		{
			if (theTargetDistance < 44.5f)
			{
				itsArmSwitcher.SwitchArmament(true);
				isDeflectorActive = true;
			}
		}
	}
	
	public override int GetEnemyId()
	{
		return 9;
	}
}
