/*
 * Switches armament on at start, then turns left while the camera is within 50 units and idles
 * otherwise. Target angle, distance and speed are not used.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyG35Controller : EnemyMainController
{
    public EnemyG35Controller()
    {
    }

    public override void StartControll()
    {
        itsArmSwitcher.SwitchArmament(true);
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        if (!(theCameraDistance >= 50f))
            itsNavigator.TurnLeft();
        else
            itsNavigator.GoIdle();
    }

    public override int GetEnemyId()
    {
        return 35;
    }
}
