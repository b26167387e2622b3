/// <summary>
/// Closes in with NORMAL mode on a target under 100 units; otherwise it patrols with
/// PatrolAround(-1) when itsProwlRange is zero or more, or roams free. Separately, isJugglerActive
/// remembers the last requested armament state, so SwitchArmament runs once per change rather than
/// on every call.
/// </summary>
[System.Serializable]
public class EnemyD41Controller : EnemyMainController
{
	private bool isJugglerActive;	
	
	public override void StartControll()
	{
		isJugglerActive = false;
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 100)
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
		else if (0 <= itsProwlRange)
			itsNavigator.PatrolAround(-1);
		else
			itsNavigator.GoFree();
			
		if (isJugglerActive)
		{
			// On below 25, off above 26; the 1 unit band stops toggling every tick.
			if (26 < theTargetDistance)
			{
				itsArmSwitcher.SwitchArmament(false);
				isJugglerActive = false;
			}
		}
		else
		{
			if (theTargetDistance < 25)
			{
				itsArmSwitcher.SwitchArmament(true);
				isJugglerActive = true;
			}
		}
	}
	
	
	public override int GetEnemyId()
	{
		return 41;
	}
}
