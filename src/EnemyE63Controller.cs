/*
 * Turns left while the camera is under 45 away, otherwise idles, and keeps bringing its armament
 * back on. It checks GetArmamentStatus at the first call after each hold time, about once a
 * second. After reading false at, say, t = 4, it switches the armament on again at the first call
 * after t = 9.
 */
using UnityEngine;

[System.Serializable]
public class EnemyE63Controller : EnemyMainController
{
	private float itsHoldTime;
	private bool isShieldActive;
	
	public override void StartControll()
	{
		itsHoldTime = Time.time;
		itsArmSwitcher.SwitchArmament(true);
		isShieldActive = true;
	}
	
	public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theCameraDistance < 45)
			itsNavigator.TurnLeft();
		else
			itsNavigator.GoIdle();
		
		if (itsHoldTime < Time.time)
		{
			if (isShieldActive)
			{
				if (itsArmSwitcher.GetArmamentStatus())
					itsHoldTime = Time.time + 1;
				else
				{
					isShieldActive = false;
					itsHoldTime = Time.time + 5;
				}
			}
			else
			{
				itsArmSwitcher.SwitchArmament(true);
				isShieldActive = true;
				itsHoldTime = Time.time + 1;
			}
		}
	}
	
	public override int GetEnemyId()
	{
		return 63;
	}
}
