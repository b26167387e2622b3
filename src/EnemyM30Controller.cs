/*
 * Faces a target under 50 units and fires under 30. Otherwise it idles until itsHoldTime passes,
 * then turns right while the camera is within 70 units.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyM30Controller : EnemyMainController
{
    private float itsHoldTime;

    public EnemyM30Controller()
    {
    }

    public override void StartControll()
    {
        itsHoldTime = Time.time + 10f;
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        if (!(theTargetDistance >= 50f)) {
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.FACE);
            // Each call with the target in range moves the hold 2 seconds ahead, so a target last
            // seen at time 20 keeps it idle until 22. The first hold lasts 10 seconds from
            // StartControll.
            itsHoldTime = Time.time + 2f;
            if (!(theTargetDistance >= 30f))
                itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
        }
        else if (!(itsHoldTime >= Time.time)) {
            if (!(theCameraDistance >= 70f)) {
                itsNavigator.TurnRight();
            }
            else {
                itsNavigator.GoIdle();
            }
        }
        else {
            itsNavigator.GoIdle();
        }
    }

    public override int GetEnemyId()
    {
        return 30;
    }
}
