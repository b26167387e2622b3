/*
 * Switches armament on at start, turns left while the camera is within 45 units and idles
 * otherwise. Target angle, distance and speed are ignored, and LifeCritical calls SelfFire with
 * 0.05.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyM55Controller : EnemyMainController
{
    public EnemyM55Controller()
    {
    }

    public override void StartControll()
    {
        itsArmSwitcher.SwitchArmament(true);
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        if (!(theCameraDistance >= 45f))
            itsNavigator.TurnLeft();
        else
            itsNavigator.GoIdle();
    }

    public override void LifeCritical()
    {
        itsWarheadAction.SelfFire(0.05f);
    }

    public override int GetEnemyId()
    {
        return 55;
    }
}
