/*
 * Alternates between shooting and short escapes on a timer while a target is within 300 units.
 * Phase 0 waits for the target to come under 45 units. Phase 1 shoots until itsPhaseLimit passes,
 * and phase 2 escapes for one second. Leaving the 300-unit range resets to phase 0 and SHOOTING1.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyF40Controller : EnemyMainController
{
    private EnemyNavigatorMode itsAttackMode;

    private int itsAttackPhase;

    private float itsPhaseLimit;

    public EnemyF40Controller()
    {
    }

    public override void StartControll()
    {
        itsAttackMode = EnemyNavigatorMode.SHOOTING1;
        itsAttackPhase = 0;
        itsPhaseLimit = float.PositiveInfinity;
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        if (!(theTargetDistance >= 300f)) {
            int num = itsAttackPhase;
            if (num == 1) {
                // When the shooting period ends, an escape starts only if the target is under 30
                // units; otherwise the check moves 5 seconds later. For example, with a limit of
                // 107 and the target at 20 at time 107.1, it escapes until 108.1.
                if (!(itsPhaseLimit >= Time.time)) {
                    if (!(theTargetDistance >= 30f)) {
                        itsAttackMode = EnemyNavigatorMode.ESCAPE;
                        itsAttackPhase = 2;
                        itsPhaseLimit = Time.time + 1f;
                    }
                    else {
                        itsPhaseLimit = Time.time + 5f;
                    }
                }
            }
            else if (num == 2) {
                if (!(itsPhaseLimit >= Time.time)) {
                    itsAttackMode = EnemyNavigatorMode.SHOOTING2;
                    itsAttackPhase = 1;
                    // Random.Range with ints excludes the upper bound, so this lasts 10 to 19
                    // whole seconds. The first period after phase 0 keeps SHOOTING1 and lasts 5 to
                    // 9.
                    itsPhaseLimit = Time.time + UnityEngine.Random.Range(10, 20);
                }
            }
            else if (!(theTargetDistance >= 45f)) {
                itsAttackPhase = 1;
                itsPhaseLimit = Time.time + UnityEngine.Random.Range(5, 10);
            }
            itsNavigator.MoveDirection(theTargetAngle, theTargetDistance, theTargetSpeed, (int)itsAttackMode);
            // Firing under 25 units happens in every phase, escape included.
            if (!(theTargetDistance >= 25f))
                itsGunner.FireDirection(theTargetAngle, theTargetDistance, theTargetSpeed);
        }
        else {
            if (0 < itsAttackPhase) {
                itsAttackMode = EnemyNavigatorMode.SHOOTING1;
                itsAttackPhase = 0;
            }
            if (!(0f > itsProwlRange)) {
                itsNavigator.ProwlAround();
            }
            else {
                itsNavigator.GoFree();
            }
        }
    }

    public override int GetEnemyId()
    {
        return 40;
    }
}
