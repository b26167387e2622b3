/// <summary>
/// Alternates between a SHOOTING2 approach and an ESCAPE retreat around a target within 300 units,
/// firing under 30 in either mode. Leaving that range turns a retreat back into an approach before
/// it prowls or roams.
/// </summary>
[System.Serializable]
public class EnemyA58Controller : EnemyMainController
{
	private EnemyNavigatorMode itsAttackMode;
	private int itsAttackPhase;
	
	public override void StartControll()
	{
		itsAttackMode = EnemyNavigatorMode.SHOOTING2;
		itsAttackPhase = 0;
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 300)
		{
			switch (itsAttackPhase)
			{
			// Too close (under 15): back off with ESCAPE until 50 away.
			case 1:
				if (theTargetDistance < 15)
				{
					itsAttackMode = EnemyNavigatorMode.ESCAPE;
					itsAttackPhase = 2;
				}
				break;
			case 2:
				// Back at 50 or more it approaches again.
				if (50 <= theTargetDistance)
				{
					itsAttackMode = EnemyNavigatorMode.SHOOTING2;
					itsAttackPhase = 1;
				}
				break;
			// Phase 0 passes to phase 1 on the first in-range call, and that call still moves in
			// the SHOOTING2 mode set by StartControll.
			case 0:
				itsAttackPhase = 1;
				break;
			}
			
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)itsAttackMode);
			if (theTargetDistance < 30)
	        	itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
		}
		else
		{
			if (itsAttackPhase == 2)
			{
				itsAttackMode = EnemyNavigatorMode.SHOOTING2;
				itsAttackPhase = 1;
			}

			if (0 <= itsProwlRange)
				itsNavigator.ProwlAround();
			else
				itsNavigator.GoFree();
		}
	}
	
	public override void LifeCritical()
	{
		// No case matches phase 3 and it is not 2, so MainControll never changes it afterwards.
		// The NORMAL mode therefore stays, and the enemy still fires under 30.
		itsAttackMode = EnemyNavigatorMode.NORMAL;
		itsAttackPhase = 3;
	}
	
	public override int GetEnemyId()
	{
		return 58;
	}
}
