/*
 * Fires at a target under 30 units in every phase. Once undocked, it goes free and ends itself
 * after a random delay. DockingAction(false) sets phase 1 with a deadline 0.1 to 0.6 seconds
 * ahead. After the deadline, MainControll calls ForceEnding and moves to phase 2, so the call
 * happens once.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyG12bController : EnemyMainController
{
    private int itsDockPhase;

    private float itsLifeTime;

    public EnemyG12bController()
    {
    }

    public override void StartControll()
    {
        itsDockPhase = 0;
        itsLifeTime = float.PositiveInfinity;
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        if (!(theTargetDistance >= 30f)) itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
        if (itsDockPhase == 1) {
            itsNavigator.GoFree();
            if (!(itsLifeTime >= Time.time)) {
                itsDockPhase = 2;
                GetComponent<LifeManager>().ForceEnding();
            }
        }
    }

    public override void DockingAction(bool theStatus)
    {
        if (!theStatus) {
            itsDockPhase = 1;
            itsLifeTime = Time.time + UnityEngine.Random.Range(0.1f, 0.6f);
        }
    }

    public override int GetEnemyId()
    {
        // Returns 12, the same id as EnemyG12aController.
        return 12;
    }
}
