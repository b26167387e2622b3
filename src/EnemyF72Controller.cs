/*
 * Moves toward a target inside 300 units in SHOOTING1 and fires under 25 units. Farther out it
 * prowls if itsProwlRange is not negative and goes free otherwise. It keeps no state of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyF72Controller : EnemyMainController
{
    public EnemyF72Controller()
    {
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        if (!(theTargetDistance >= 300f)) {
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.SHOOTING1);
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

    public override int GetEnemyId()
    {
        return 72;
    }
}
