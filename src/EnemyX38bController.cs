/*
 * Uses the same firing and turning rules as the chained variant but builds no segments, and shares
 * enemy id 38. When DockingAction reports false, it calls ForceEnding on the object's LifeManager.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyX38bController : EnemyMainController
{
	public override void MainControll (float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
	{
		if (theTargetDistance < 50) {
			itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
		}
		if (theCameraDistance < 320) {
			itsNavigator.TurnLeft();
		} else {
			itsNavigator.GoIdle();
		}
	}
	
	public override void DockingAction (bool theStatus)
	{
		if (!theStatus) {
			((LifeManager)GetComponent(typeof(LifeManager))).ForceEnding();
		}
	}
	
	public override int GetEnemyId ()
	{
		return 38;
	}
}
