/// <summary>
/// Turns its armament on at start, then turns left while the camera is under 50 away and otherwise
/// gives no navigator order.
/// </summary>
[System.Serializable]
public class EnemyD85Controller : EnemyMainController
{
	public override void StartControll()
	{
		itsArmSwitcher.SwitchArmament(true);
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theCameraDistance < 50)
			itsNavigator.TurnLeft();
	}

	public override int GetEnemyId()
	{
		return 85;
	}
}
