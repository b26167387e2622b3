/*
 * A head that idles while docked. DockingAction(false) starts a 0.2 second wait, during which it
 * goes free. After the wait it unlocks its fuse, switches armament on and chases the target in
 * NORMAL mode.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyM29bController : EnemyMainController
{
    private int itsDockPhase;

    private float itsWaightTime;

    public EnemyM29bController()
    {
    }

    public override void StartControll()
    {
        itsDockPhase = 0;
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        int num = itsDockPhase;
        if (num == 0) {
            itsNavigator.GoIdle();
        }
        else if (num == 1) {
            itsNavigator.GoFree();
            if (!(itsWaightTime >= Time.time)) {
                itsDockPhase = 2;
                itsWarheadAction.UnlockFuse();
                itsArmSwitcher.SwitchArmament(true);
            }
        }
        else if (num == 2) {
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
        }
    }

    public override void DockingAction(bool theStatus)
    {
        // Only undocking is handled, and it resets to phase 1 and restarts the wait from any
        // phase.
        if (!theStatus) {
            itsDockPhase = 1;
            itsWaightTime = Time.time + 0.2f;
        }
    }

    public override int GetEnemyId()
    {
        return 29;
    }
}
