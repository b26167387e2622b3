/*
 * Moves toward a target inside 300 units in itsAttackMode and fires only under 28 units. Beyond
 * that range it prowls if itsProwlRange is not negative and goes free otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyF33Controller : EnemyMainController
{
    private EnemyNavigatorMode itsAttackMode;

    public EnemyF33Controller()
    {
    }

    public override void StartControll()
    {
        itsAttackMode = EnemyNavigatorMode.SHOOTING1;
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        if (!(theTargetDistance >= 300f)) {
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)itsAttackMode);
            if (!(theTargetDistance >= 28f))
                itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
        }
        else if (!(0f > itsProwlRange)) {
            itsNavigator.ProwlAround();
        }
        else {
            itsNavigator.GoFree();
        }
    }

    /// <summary>
    /// Drops the attack mode from SHOOTING1 to NORMAL; only another StartControll call restores it.
    /// </summary>
    public override void LifeCritical()
    {
        itsAttackMode = EnemyNavigatorMode.NORMAL;
    }

    public override int GetEnemyId()
    {
        return 33;
    }
}
