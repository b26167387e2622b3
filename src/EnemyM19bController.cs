/*
 * Takes a detachable child through docked, released, chasing and armed phases. Phase 0 does
 * nothing until DockingAction(false) sets phase 1 with a 0.5 second wait. Phase 1 goes free until
 * the target is within 75 degrees of ahead or the wait ends. Then phase 2 chases in NORMAL mode.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyM19bController : EnemyMainController
{
    private int itsDockPhase;

    private float itsWaightTime;

    public EnemyM19bController()
    {
    }

    public override void StartControll()
    {
        itsDockPhase = 0;
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        int num = itsDockPhase;
        if (num == 0) return;
        if (num == 2) {
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
            // Under 8 units the fuse is unlocked, and phase 3 keeps chasing without unlocking
            // again.
            if (!(theTargetDistance >= 8f)) {
                itsDockPhase = 3;
                itsWarheadAction.UnlockFuse();
            }
        }
        else if (num == 1) {
            itsNavigator.GoFree();
            if (!(Mathf.Abs(theTargetAngle) >= 75f)) {
                itsDockPhase = 2;
            }
            else if (!(itsWaightTime >= Time.time)) {
                itsDockPhase = 2;
            }
        }
        else if (num == 3) {
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)EnemyNavigatorMode.NORMAL);
        }
    }

    public override void LifeCritical()
    {
        itsWarheadAction.SelfFire(0.05f);
    }

    public virtual void LifeOver()
    {
        Transform carrier = null;
        // Only a child that dies while still docked notifies its parent, which must carry
        // EnemyM19aController.
        if (itsDockPhase == 0) {
            carrier = itsTransform.parent;
            if (carrier) carrier.GetComponent<EnemyM19aController>().ChildLost();
        }
    }

    public override void DockingAction(bool theStatus)
    {
        if (!theStatus) {
            itsDockPhase = 1;
            itsWaightTime = Time.time + 0.5f;
        }
    }

    public override int GetEnemyId()
    {
        return 19;
    }
}
