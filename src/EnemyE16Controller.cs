/// <summary>
/// Turns its armament on at start, then turns left while the camera is under 45 away and idles
/// otherwise; the target values are not used.
/// </summary>
[System.Serializable]
public class EnemyE16Controller : EnemyMainController
{
	public override void StartControll()
	{
		itsArmSwitcher.SwitchArmament(true);
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theCameraDistance < 45)
			itsNavigator.TurnLeft();
		else
			itsNavigator.GoIdle();
	}
	
	public override int GetEnemyId()
	{
		return 16;
	}
}
