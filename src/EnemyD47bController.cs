/*
 * MainControll gives no orders until DockingAction(false) starts phase 1 with a random wait of 0.9
 * to 1.1 seconds. Phase 1 roams free until the target angle is within 75 either way or the wait
 * ends. Phase 2 then chases in NORMAL mode and keeps the armament on only while the target is
 * under 7. A later DockingAction(false) restarts phase 1.
 */
using UnityEngine;

[System.Serializable]
public class EnemyD47bController : EnemyMainController
{
	private int itsDockPhase;
	private float itsWaightTime;
	private bool isWhiskerbeamActive;
	
	public override void StartControll()
	{
		itsDockPhase = 0;
		isWhiskerbeamActive = false;
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		switch (itsDockPhase)
		{
		case 1:
			itsNavigator.GoFree();
			if (Mathf.Abs(theTargetAngle) < 75)
				itsDockPhase = 2;
			else if (itsWaightTime < Time.time)
				itsDockPhase = 2;
			break;
		case 2:
			itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
			if (theTargetDistance < 7)
			{
				// isWhiskerbeamActive limits SwitchArmament to calls on a change of state.
				if (!isWhiskerbeamActive)
				{
					itsArmSwitcher.SwitchArmament(true);
					isWhiskerbeamActive = true;
				}
			}
			else if (isWhiskerbeamActive)
			{
				itsArmSwitcher.SwitchArmament(false);
				isWhiskerbeamActive = false;
			}
			break;
		}
	}
	
	public override void DockingAction(bool theStatus)
	{
		if (!theStatus)
		{
			itsDockPhase = 1;
			itsWaightTime = Time.time + Random.Range(0.9f, 1.1f);
		}
	}
	
	
	public override int GetEnemyId()
	{
		return 47;
	}
}
