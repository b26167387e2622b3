/*
 * Chooses this enemy's action from the target distance each time MainControll is called. Under 300
 * units it steers toward the target in SHOOTING2 mode, and under 30 it also fires. Farther away it
 * prowls when itsProwlRange is zero or more, and otherwise goes free; GetEnemyId reports 1.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyA01Controller : EnemyMainController {
    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance) {
        if (!(300 <= theTargetDistance)) {
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.SHOOTING2);
            if (!(30 <= theTargetDistance)) {
                itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
            }
        } else if (!(0 > itsProwlRange)) {
            itsNavigator.ProwlAround();
        } else {
            itsNavigator.GoFree();
        }
        return;
    }

    public override int GetEnemyId() {
        return 1;
    }

}
