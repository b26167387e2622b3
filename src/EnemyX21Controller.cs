/*
 * Turns left while the camera distance is under 45 and idles otherwise.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyX21Controller : EnemyMainController
{
	private float itsHoldTime;
	private bool isShieldActive;
	
	public override void StartControll ()
	{
		itsHoldTime = Time.time;
		itsArmSwitcher.SwitchArmament(true);
		isShieldActive = true;
	}
	
	public override void MainControll (float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theCameraDistance < 45) {
			itsNavigator.TurnLeft();
		} else {
			itsNavigator.GoIdle();
		}
		// Checked once per second. A check that reads the armament as off leaves it off until the
		// next check, one second later, which switches it back on.
		if (itsHoldTime < Time.time) {
			if (isShieldActive) {
				isShieldActive = itsArmSwitcher.GetArmamentStatus();
			} else {
				itsArmSwitcher.SwitchArmament(true);
				isShieldActive = true;
			}
			itsHoldTime = Time.time + 1;
		}
	}
	
	public override int GetEnemyId ()
	{
		return 21;
	}
}
