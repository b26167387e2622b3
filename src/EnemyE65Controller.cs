/// <summary>
/// Within 30 of the target, it approaches in SHOOTING2 and fires when the angle is below 90, which
/// includes every negative angle, and turns left otherwise. Farther out, it turns left while the
/// camera is under 45 away, else idles.
/// </summary>
[System.Serializable]
public class EnemyE65Controller : EnemyMainController
{
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{		
		if (theTargetDistance < 30)
		{
			if (theTargetAngle < 90)
			{
				itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.SHOOTING2);
				itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
			}
			else
				itsNavigator.TurnLeft();
		}
		else if (theCameraDistance < 45)
			itsNavigator.TurnLeft();
		else
			itsNavigator.GoIdle();
	}
	
	public override int GetEnemyId()
	{
		return 65;
	}
}
