/*
 * Presses a target within 300 units in NORMAL mode, with its armament on from the start. It breaks
 * into a timed ESCAPE when the target stays close too long, or when ImpactOccurred arrives outside
 * an escape.
 */
using UnityEngine;

[System.Serializable]
public class EnemyD89Controller : EnemyMainController
{
	private EnemyNavigatorMode itsAttackMode;
	private int itsAttackPhase;
	private float itsDistance;
	private float itsPhaseLimit;

	public override void StartControll()
	{
		itsAttackMode = EnemyNavigatorMode.NORMAL;
		itsAttackPhase = 0;
		itsDistance = 300;
		itsPhaseLimit = Mathf.Infinity;
		
		itsArmSwitcher.SwitchArmament(true);
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 300)
		{
			if (0 < itsAttackPhase)
			{
				if (itsPhaseLimit < Time.time)
				{
					itsAttackMode = EnemyNavigatorMode.NORMAL;
					itsAttackPhase = 0;
					itsDistance = theTargetDistance;
					itsPhaseLimit = Time.time + 5;
				}
			}
			else if (35 <= theTargetDistance)
			{
				// Arriving from 35 or more leaves itsDistance at 35 or above, so a target kept
				// under 35 for over a second triggers ESCAPE. Only after an escape ends inside 35
				// can a target staying at or beyond the distance recorded then renew the timer
				// below.
				itsDistance = theTargetDistance;
				itsPhaseLimit = Time.time + 1;
			}
			else if (itsDistance <= theTargetDistance)
			{
				itsDistance = theTargetDistance;
				// Random.Range with int arguments excludes the maximum, so this timer is a whole 5
				// to 9 seconds.
				itsPhaseLimit = Time.time + Random.Range(5, 10);
			}
			else if (itsPhaseLimit < Time.time)
			{
				itsAttackMode = EnemyNavigatorMode.ESCAPE;
				itsAttackPhase = 1;
				itsPhaseLimit = Time.time + Random.Range(1.5f, 2.5f);
			}
			
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)itsAttackMode);
		}
		else
		{
			if (0 <= itsProwlRange)
				itsNavigator.ProwlAround();
			else
				itsNavigator.GoFree();
		}
	}
	
	
	public override void ImpactOccurred()
	{
		if (itsAttackPhase == 0)
		{
			itsAttackMode = EnemyNavigatorMode.ESCAPE;
			itsAttackPhase = 1;
			itsPhaseLimit = Time.time + Random.Range(1.2f, 1.7f);
		}
	}
	
	public override int GetEnemyId()
	{
		return 89;
	}
}
