/// <summary>
/// Phase 0 only faces a target within 100 units; otherwise it turns right while the camera is under
/// 50 away, or idles. A target under 50 moves it to phase 1, which only StartControll undoes. In
/// phase 1 it approaches in SHOOTING2 and fires under 30, and beyond 100 it prowls or idles.
/// </summary>
[System.Serializable]
public class EnemyA22Controller : EnemyMainController
{
	private int itsAttackPhase;
	
	public override void StartControll()
	{
		itsAttackPhase = 0;
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 100)
		{
			if (0 < itsAttackPhase)
			{
				itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.SHOOTING2);
				if (theTargetDistance < 30)
					itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
			}
			else
			{
				itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.FACE);
				if (theTargetDistance < 50)
				{
					// This call has already moved in FACE mode, so SHOOTING2 takes over from the
					// next call.
					itsAttackPhase = 1;
				}
			}
		}
		else
		{
			if (0 < itsAttackPhase)
			{
				if (0 <= itsProwlRange)
					itsNavigator.ProwlAround();
				else
					itsNavigator.GoIdle();
			}
			else
			{
				if (theCameraDistance < 50)
				{
					itsNavigator.TurnRight();
				}
				else
					itsNavigator.GoIdle();
			}
		}
	}
	public override int GetEnemyId()
	{
		return 22;
	}
}
