/// <summary>
/// Fires at a target under 30 from the start, but only steers toward it in SHOOTING mode after
/// DockingAction reports false. Until then it sets no movement, and a later DockingAction(true)
/// does not clear isDockOff.
/// </summary>
[System.Serializable]
public class EnemyA67bController : EnemyMainController
{
	private bool isDockOff;
	
	public override void StartControll()
	{
		isDockOff = false;
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (isDockOff)
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.SHOOTING);
		if (theTargetDistance < 30)
        	itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
	}
	
	public override void DockingAction(bool theStatus)
	{
		if (!theStatus)
			isDockOff = true;
	}
	public override int GetEnemyId()
	{
		return 67;
	}
}
