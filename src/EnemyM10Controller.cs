/*
 * Turns left while the camera is within 45 units and idles otherwise. It switches armament by
 * target distance and unlocks its warhead fuse once the target comes under 50 units.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyM10Controller : EnemyMainController
{
    private bool isHotflailActive;

    private bool isWarheadActive;

    public EnemyM10Controller()
    {
    }

    public override void StartControll()
    {
        isHotflailActive = false;
        isWarheadActive = false;
    }

    public override void MainControll(float theTargetAngle, float theTargetDistance, float theTargetSpeed, float theCameraDistance)
    {
        if (!(theCameraDistance >= 45f)) {
            itsNavigator.TurnLeft();
        }
        else {
            itsNavigator.GoIdle();
        }
        // Armament goes on under 70 units and off only above 80, keeping its last state in
        // between. For example, a target moving out from 65 to 75 leaves it on.
        if (isHotflailActive) {
            if (!(80f >= theTargetDistance)) {
                isHotflailActive = false;
                itsArmSwitcher.SwitchArmament(false);
            }
        }
        else if (!(theTargetDistance >= 70f)) {
            isHotflailActive = true;
            itsArmSwitcher.SwitchArmament(true);
        }
        // isWarheadActive is never cleared, so the fuse is unlocked at most once.
        if (!isWarheadActive && !(theTargetDistance >= 50f)) {
            isWarheadActive = true;
            itsWarheadAction.UnlockFuse();
        }
    }

    public override void LifeCritical()
    {
        itsWarheadAction.SelfFire(0.05f);
    }

    public override int GetEnemyId()
    {
        return 10;
    }
}
