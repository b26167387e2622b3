/*
 * Chooses its movement from a phase cycle, while the attractor armament toggles by distance on its
 * own. Phase 0 idles until the target is under 100. Phase 1 approaches in SHOOTING and drops back
 * at 150. Phase 2 charges in NORMAL for up to 5 seconds, and phases 3 and 4 turn left or right
 * until the angle is within 30, then charge again. Phases 2 to 4 return to idle at 300.
 */
using UnityEngine;

[System.Serializable]
public class EnemyD60Controller : EnemyMainController
{
	private int itsAttackPhase;
	private float itsPhaseLimit;
	private bool isAttractorActive;	
	
	public override void StartControll()
	{
		itsAttackPhase = 0;
		itsPhaseLimit = Mathf.Infinity;
		isAttractorActive = false;
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		switch (itsAttackPhase)
		{
		case 0:
			itsNavigator.GoIdle();
			if (theTargetDistance < 100)
				itsAttackPhase = 1;
			break;
		case 1:
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.SHOOTING);
			if (150 <= theTargetDistance)
				itsAttackPhase = 0;
			else if (theTargetDistance < 25 && Mathf.Abs(theTargetAngle) < 30)
			{
				itsAttackPhase = 2;
				itsPhaseLimit = Time.time + 5;
			}
			break;
		case 2:
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
			if (300 <= theTargetDistance)
				itsAttackPhase = 0;
			else if (theTargetDistance < 40 || itsPhaseLimit < Time.time)
				itsAttackPhase = (0 < theTargetAngle ? 4 : 3);
			break;
		case 3:
			itsNavigator.TurnLeft();
			if (300 <= theTargetDistance)
				itsAttackPhase = 0;
			else if (Mathf.Abs(theTargetAngle) < 30)
			{
				itsAttackPhase = 2;
				itsPhaseLimit = Time.time + 5;
			}
			break;
		case 4:
			itsNavigator.TurnRight();
			if (300 <= theTargetDistance)
				itsAttackPhase = 0;
			else if (Mathf.Abs(theTargetAngle) < 30)
			{
				itsAttackPhase = 2;
				itsPhaseLimit = Time.time + 5;
			}
			break;
		}
		
		
		if (isAttractorActive)
		{
			// On below 29.5, off above 30.5; the band stops flicker.
			if (30.5f < theTargetDistance)
			{
				itsArmSwitcher.SwitchArmament(false);
				isAttractorActive = false;
			}
		}
		else
		{
			if (theTargetDistance < 29.5f)
			{
				itsArmSwitcher.SwitchArmament(true);
				isAttractorActive = true;
			}
		}
			
	}
	
	
	
	public override int GetEnemyId()
	{
		return 60;
	}
}
