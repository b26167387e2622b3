/*
 * Cycles a target within 300 units through four phases: FLYBY until the target is under 20, a
 * close pass of up to 10 seconds, a brief ESCAPE, then 10 seconds of DISTANCE with
 * SwitchArmament(true), before FLYBY again. Leaving the 300 range restores the StartControll
 * values before it prowls or roams.
 */
using UnityEngine;

[System.Serializable]
public class EnemyB77Controller : EnemyMainController
{
	private EnemyNavigatorMode itsAttackMode;
	private int itsAttackPhase;
	private float itsDistance;
	private float itsPhaseLimit;
	
	public override void StartControll()
	{
		itsAttackMode = EnemyNavigatorMode.FLYBY;
		itsAttackPhase = 0;
		itsDistance = 300;
		itsPhaseLimit = Mathf.Infinity;
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 300)
		{
			switch (itsAttackPhase)
			{
			case 1:
				// Ends the close pass when the target gets under 15 or recedes faster than 20
				// units per second. For example, with itsDistance 10 and deltaTime 0.02, a new
				// distance of 10.5 gives 10 < 10.1 and triggers ESCAPE.
				if (itsDistance < theTargetDistance - 20 * Time.deltaTime || theTargetDistance < 15)
				{
					itsAttackMode = EnemyNavigatorMode.ESCAPE;
					itsAttackPhase = 2;
					itsPhaseLimit = Time.time + 0.1f;
				}
				else if (itsPhaseLimit < Time.time)
				{
					itsAttackMode = EnemyNavigatorMode.ESCAPE;
					itsAttackPhase = 2;
					// A timed-out pass escapes for 0.5 seconds, rather than the 0.1 used when the
					// target pulls away or comes too close.
					itsPhaseLimit = Time.time + 0.5f;
				}
				else
					itsDistance = theTargetDistance;
				break;
			case 2:
				if (itsPhaseLimit < Time.time)
				{
					itsArmSwitcher.SwitchArmament(true);
					itsAttackMode = EnemyNavigatorMode.DISTANCE;
					itsAttackPhase = 3;
					itsPhaseLimit = Time.time + 10;
				}
				break;
			case 3:
				if (itsPhaseLimit < Time.time)
				{
					itsAttackMode = EnemyNavigatorMode.FLYBY;
					itsAttackPhase = 0;
					itsDistance = theTargetDistance;
					itsPhaseLimit = Mathf.Infinity;
				}
				break;
			default:
				if (theTargetDistance < 20)
				{
					itsAttackPhase = 1;
					itsPhaseLimit = Time.time + 10;
				}					
				break;
			}
			
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)itsAttackMode);
		}
		else
		{
			if (0 < itsAttackPhase)
			{
				itsAttackMode = EnemyNavigatorMode.FLYBY;
				itsAttackPhase = 0;
				itsDistance = 300;
				itsPhaseLimit = Mathf.Infinity;
			}
			
			if (0 <= itsProwlRange)
				itsNavigator.ProwlAround();
			else
				itsNavigator.GoFree();
		}
	}
	
	public override int GetEnemyId()
	{
		return 77;
	}
}
