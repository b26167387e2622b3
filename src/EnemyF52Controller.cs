/*
 * Moves toward a target inside 300 units in itsAttackMode and fires under 25 units. Beyond that
 * range it prowls or goes free, depending on whether itsProwlRange is negative. LifeCritical swaps
 * SHOOTING2 for ESCAPE, and firing continues.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyF52Controller : EnemyMainController
{
    private EnemyNavigatorMode itsAttackMode;

    public EnemyF52Controller()
    {
    }

    public override void StartControll()
    {
        itsAttackMode = EnemyNavigatorMode.SHOOTING2;
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        if (!(theTargetDistance >= 300f)) {
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)itsAttackMode);
            if (!(theTargetDistance >= 25f))
                itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
        }
        else if (!(0f > itsProwlRange)) {
            itsNavigator.ProwlAround();
        }
        else {
            itsNavigator.GoFree();
        }
    }

    public override void LifeCritical()
    {
        itsAttackMode = EnemyNavigatorMode.ESCAPE;
    }

    public override int GetEnemyId()
    {
        return 52;
    }
}
