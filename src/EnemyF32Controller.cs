/*
 * Moves toward a target inside 150 units in itsAttackMode and fires once the target is under 30
 * units. Farther out it calls PatrolAround(-1) if itsProwlRange is not negative, or goes free
 * otherwise. LifeCritical switches the mode to ESCAPE, while close-range firing continues.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyF32Controller : EnemyMainController
{
    private EnemyNavigatorMode itsAttackMode;

    public EnemyF32Controller()
    {
    }

    public override void StartControll()
    {
        itsAttackMode = EnemyNavigatorMode.SHOOTING2;
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        if (!(theTargetDistance >= 150f)) {
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)itsAttackMode);
            if (!(theTargetDistance >= 30f))
                itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
        }
        else if (!(0f > itsProwlRange)) {
            itsNavigator.PatrolAround(-1);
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
        return 32;
    }
}
