/*
 * Faces a target under 50 units; otherwise it turns right while the camera is within 300 units and
 * idles beyond that. Armament is on from the start, and LifeCritical calls SelfFire with 0.05.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyM14Controller : EnemyMainController
{
    public EnemyM14Controller()
    {
    }

    public override void StartControll()
    {
        itsArmSwitcher.SwitchArmament(true);
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        if (!(theTargetDistance >= 50f))
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.FACE);
        else if (!(theCameraDistance >= 300f))
            itsNavigator.TurnRight();
        else
            itsNavigator.GoIdle();
    }

    public override void LifeCritical()
    {
        itsWarheadAction.SelfFire(0.05f);
    }

    public override int GetEnemyId()
    {
        return 14;
    }
}
